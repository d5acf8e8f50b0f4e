/*
 * Turns one decision table check error into a worksheet location and a severity, then paints or
 * restores the matching cells. The constructor maps the error's model element to a column offset
 * and a set of table lines. It converts them to sheet row and column numbers and records a text
 * location such as "B5;B8". GetErrorRange later builds and caches an Excel range from those
 * numbers. SetWorksheetCellsFormat and RestoreDefaultFormats pass that range to SetCellsFormat,
 * with a style chosen from the severity or from the element kind.
 */
using System;
using System.Text;
using System.Collections.Generic;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Services.Check;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Office.Excel.Utilities;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Xml;


namespace ILOG.Rules.Office.Excel.Forms {
    using Excel = Microsoft.Office.Interop.Excel;
    internal class DecisionTableError {
        /// <summary>
        /// Every address computed here is an offset from the store's first table row, first
        /// condition row and first table column, so those must already describe the sheet layout.
        /// </summary>
        public DecisionTableError(WorkbookStore store, DTError dtError) {
            StringBuilder ranges = new StringBuilder();
            DecisionTableErrorSeverity severity = DecisionTableErrorSeverity.Error;

            // Problems found by the table check (overlaps and gaps) are shown as overlap or gap
            // warnings depending on the cause; any other problem keeps Error.
            if (dtError.Cause == DTErrorCause.Overlap || dtError.Cause == DTErrorCause.Gap)
                severity = dtError.Cause == DTErrorCause.Overlap ? DecisionTableErrorSeverity.OverlapWarning : DecisionTableErrorSeverity.GapWarning;

            // The raw check message goes through TryReplaceMessage so a friendlier text is shown
            // where one is available; the Description setter does the same.
            _description = DTFriendlyMessage.TryReplaceMessage(dtError.MessageText);
            _errorCode = severity;

            DTElement errorElement = dtError.Element;
            // Runs before any address work so the element's normal style kind is known later to
            // RestoreDefaultFormats.
            this.StoreDefaultFormat(errorElement);

            int rowOffset = store.FirstConditionRow - store.FirstDTRow - 1; // minus the row of definition
            DTActionSet actionSet;
            // The starting column offset from FirstDTColumn is the count reported for the index
            // two below DTColumn; the branches below may replace or shift it.
            int column = store.DTEdit.GetColumnsCount(dtError.DTColumn - 1 - 1);

            if (errorElement is DTDefinition) {
                _rows = new List<int>(new int[] { 0 });
                rowOffset = 0;
            } else if (errorElement is DTPartition) {
                _rows = dtError.DTLines;
                // column remains at the 1st condition
            } else if (errorElement is DTCondition) {
                DTCondition condition = errorElement as DTCondition;
                actionSet = condition.GetFirstActionSet();
                // Without a first action set no rows are recorded, so no location text or range is
                // produced for this condition.
                if (actionSet != null) {
                    // Unless the condition is overlapped, the column moves right by the index of
                    // the first invalid parameter; with parameters 0 and 1 where only 1 is invalid
                    // it grows by 1, and if none is invalid it stays put.
                    if (!DTCheckUtilities.IsOverlapped(condition)) {
                        //Find invalid parameter
                        int paramsCount = condition.Expression.Parameters.Count;
                        for (int param = 0; param < paramsCount; param++) {
                            if (!condition.Expression.IsParameterValid(param)) {
                                column += param;
                                break;
                            }
                        }
                    }
                    _rows = dtError.DTLines;
                }
            } else if (errorElement is DTAction) {
                DTAction action = errorElement as DTAction;
                actionSet = action.ActionSet;
                if (actionSet != null) {
                    _rows = dtError.DTLines;
                }
                // Action columns follow all condition columns, so the lookup index is shifted by
                // ConditionCount: with two conditions, action definition 0 uses
                // GetColumnsCount(1).
                int index = action.DefinitionIndex + store.DTEdit.ConditionCount - 1;
                column = store.DTEdit.GetColumnsCount(index);
            } else if (errorElement is DTExpressionInstance) {
                DTExpressionInstance expressionInstance = errorElement as DTExpressionInstance;
                // No rows are assigned in this branch, so the column is computed but no cell
                // address, RefColumn or RefRow is set for an expression instance.
                int index = expressionInstance.ExpressionDefinition.Definition.DefinitionIndex;
                if (!expressionInstance.IsConditionExpression) {
                    index += store.DTEdit.ConditionCount;
                }
                column = store.DTEdit.GetColumnsCount(index);
            } else if (errorElement is DTPreconditions) {
                // Preconditions have no table column; -1 skips the address building and the
                // location becomes the localized preconditions label instead.
                column = -1;
                ranges.Append(ExcelAddInResources.GetString("DecisionTableError.PreconditionsErrorColumnName"));
            }

            // If column is ok build up the range address
            // else the error could be affecting an unbounded number of cells so do not build the range
            if (column >= 0) {
                // The sheet column is FirstDTColumn plus the offset; the same number becomes
                // RefColumn below.
                string columnName = ExcelUtilities.GetColumnName(store.FirstDTColumn + column);

                if (_rows != null && _rows.Count > 0) {
                    // Sorting first makes RefRow the smallest row and keeps the location text
                    // ascending; each entry is then overwritten in place with its sheet row
                    // number.
                    _rows.Sort();
                    for (int i = 0; i < _rows.Count; i++) {

                        _rows[i] = store.FirstDTRow + _rows[i] + rowOffset;
                        ranges.Append(columnName);
                        ranges.Append(_rows[i]);
                        if (i < _rows.Count - 1) ranges.Append(";");
                    }

                    // RefColumn and RefRow are set only when at least one row exists; otherwise
                    // they stay -1 and GetErrorRange returns null.
                    _refColumn = store.FirstDTColumn + column;
                    _refRow = _rows[0];
                }
            }

            // Calculate the column with. It handles the case where the error involves the header decision table (Definition, Condition, Action and ExpressionInstance)
            // where the exact column width cannot be determined.
            _refColumnWidth = _refColumn >= 0 ? (store.DTEdit.GetColumnsCount(dtError.DTColumn - 1) - store.DTEdit.GetColumnsCount(dtError.DTColumn - 2) - 1) : -1;

            // Make sure common columns do not end up included in the error range. Look for the exact error column. 
            if (column != dtError.DTColumn - 1) {
                // When the column found differs from the error's own column, the range covers a
                // single column. Otherwise the width is the gap between the two column counts
                // minus one: counts 3 and 6 give 2, spanning RefColumn to RefColumn + 2.
                _refColumnWidth = 0;
            }

            // Empty when neither a row-based address nor the preconditions label was appended.
            _errorLocation = ranges.ToString();
        }

        string _description;
        public string Description {
            get { return _description; }
            set {
                _description = DTFriendlyMessage.TryReplaceMessage(value);
            }
        }

        private readonly DecisionTableErrorSeverity _errorCode;
        public DecisionTableErrorSeverity ErrorCode {
            get { return _errorCode; }
        }
        readonly string _errorLocation = string.Empty;

        /// <summary>
        /// Gets error location in a worksheet
        /// </summary>
        /// <remarks>
        /// error location is noted as cell addresses separated by ';', for example "B5;B8" which indicates
        /// the cells at column B, rows #5 and #8 in the worksheet
        /// </remarks>
        public string ErrorLocation {
            get {
                return _errorLocation;
            }

        }

        /// <summary>
        /// Caches the first range built; once set, later calls return it whatever sheet is passed.
        /// </summary>
        Excel.Range _errorRange;
        /// <summary>
        /// Evaluates and returns a range of cells containing the error
        /// </summary>
        /// <returns>Range of erroneous cells or null if the range cannot be evaluated</returns>
        public Excel.Range GetErrorRange(Excel.Worksheet sheet) {
            // A range is built only when the reference column and row are positive and a sheet is
            // given. Each sorted row contributes a span from RefColumn to RefColumn +
            // RefColumnWidth, and the spans are joined with Union. Otherwise null is returned.
            if (_errorRange == null && RefColumn > 0 && RefRow > 0 && sheet != null) {
                Excel.Range aRange = sheet.GetRange(Rows[0], Rows[0], RefColumn, RefColumn + RefColumnWidth);
                for (int i = 1; i < Rows.Count; ++i) {
                    Excel.Range xRange = sheet.GetRange(Rows[i], Rows[i], RefColumn, RefColumn + RefColumnWidth);
                    aRange = aRange == null ? xRange : aRange.Union(xRange);
                }
                _errorRange = aRange;
            }

            return _errorRange;
        }

        private readonly int _refColumn = -1;
        internal int RefColumn {
            get { return _refColumn; }
        }

        private readonly int _refColumnWidth = -1;
        internal int RefColumnWidth {
            get { return _refColumnWidth; }
        }

        private readonly int _refRow = -1;
        internal int RefRow {
            get { return _refRow; }
        }

        /// <summary>
        /// Stays null for elements that set no lines; after construction with a valid column it
        /// holds sorted sheet row numbers.
        /// </summary>
        private List<int> _rows;
        internal List<int> Rows {
            get { return _rows; }
        }

        /// <summary>
        /// Default format values keyed by the element style combined with one format flag.
        /// </summary>
        private readonly Dictionary<StyleType, object> _defaultFormats = new Dictionary<StyleType, object>();
        private StyleType _elementStyleType;
        /// <summary>
        /// Picks the element's normal style kind: header for action and condition definitions, cell
        /// otherwise. Actions and action expression instances are action cells, and every other
        /// element, including partitions and preconditions, falls to condition cell. It then
        /// registers the eight format values for that kind.
        /// </summary>
        private void StoreDefaultFormat(DTElement element) {
            if (element is DTActionDefinition)
                _elementStyleType = StyleType.Action | StyleType.Header;
            else if (element is DTConditionDefinition)
                _elementStyleType = StyleType.Condition | StyleType.Header;
            else if (element is DTAction || (element is DTExpressionInstance && !((DTExpressionInstance)element).IsConditionExpression))
                _elementStyleType = StyleType.Action | StyleType.Cell;
            else
                _elementStyleType = StyleType.Condition | StyleType.Cell;

            RegisterDefaultFormat(_elementStyleType, StyleType.InteriorColor);
            RegisterDefaultFormat(_elementStyleType, StyleType.InteriorPattern);
            RegisterDefaultFormat(_elementStyleType, StyleType.InteriorPatternColor);
            RegisterDefaultFormat(_elementStyleType, StyleType.StrikeThrough);
            RegisterDefaultFormat(_elementStyleType, StyleType.FontName);
            RegisterDefaultFormat(_elementStyleType, StyleType.FontStyle);
            RegisterDefaultFormat(_elementStyleType, StyleType.FontSize);
            RegisterDefaultFormat(_elementStyleType, StyleType.FontColor);
        }

        /// <summary>
        /// Each key is the element style with one format flag OR'd in; an existing entry is
        /// replaced, and a null style value leaves the key absent.
        /// </summary>
        private void RegisterDefaultFormat(StyleType elementStyleType, StyleType format) {
            StyleType formatType = elementStyleType | format;
            if (_defaultFormats.ContainsKey(formatType)) _defaultFormats.Remove(formatType);
            object value = ErrorStyles.GetValue(formatType);
            if (value != null) {
                _defaultFormats.Add(formatType, value);
            }
        }

        /// <summary>
        /// Gap and overlap warnings get their own styles; every other severity uses the error
        /// style.
        /// </summary>
        internal void SetWorksheetCellsFormat(Excel.Worksheet sheet) {
            Excel.Range errorRange = GetErrorRange(sheet);
            StyleType type;
            switch (ErrorCode) {
                case DecisionTableErrorSeverity.GapWarning:
                    type = StyleType.GapWarning;
                    break;
                case DecisionTableErrorSeverity.OverlapWarning:
                    type = StyleType.OverlapWarning;
                    break;
                default:
                    type = StyleType.Error;
                    break;
            }

            SetCellsFormat(errorRange, type);
        }

        /// <summary>
        /// Reapplies the style of the element kind chosen in StoreDefaultFormat rather than values
        /// read back from the cells.
        /// </summary>
        internal void RestoreDefaultFormats(Excel.Worksheet sheet) {
            Excel.Range errorRange = GetErrorRange(sheet);
            SetCellsFormat(errorRange, _elementStyleType);
        }

        /// <summary>
        /// Clears the pattern and pattern colour first so a previous style does not show through,
        /// then applies each non-null value from ErrorStyles. Any exception, including one from a
        /// null range, is swallowed, which can leave some properties set and others not.
        /// </summary>
        private static void SetCellsFormat(Excel.Range range, StyleType type) {
            try {
                range.Interior.Pattern = Excel.XlPattern.xlPatternNone;
                range.Interior.PatternColorIndex = Excel.XlColorIndex.xlColorIndexNone;

                object interiorColor = ErrorStyles.GetValue(type | StyleType.InteriorColor);
                // Colours are compared as integers and written only when they differ.
                if (interiorColor != null)
                    if (Convert.ToInt32(range.Interior.Color) != Convert.ToInt32(interiorColor)) range.Interior.Color = interiorColor;

                object fontName = ErrorStyles.GetValue(type | StyleType.FontName);
                if (fontName != null)
                    range.Font.Name = fontName;

                object fontColor = ErrorStyles.GetValue(type | StyleType.FontColor);
                if (fontColor != null) {
                    // The font colour has its own handler so a failure here still lets the
                    // strike-through, style, size and pattern steps run.
                    try {
                        if (Convert.ToInt32(range.Font.Color) != Convert.ToInt32(fontColor)) range.Font.Color = fontColor;
                    } catch {
                        // Possibly the fontColor = null
                    }
                }

                object fontStrikeThrough = ErrorStyles.GetValue(type | StyleType.StrikeThrough);
                if (fontStrikeThrough != null)
                    range.Font.Strikethrough = fontStrikeThrough;

                object fontStyle = ErrorStyles.GetValue(type | StyleType.FontStyle);
                if (fontStyle != null)
                    range.Font.FontStyle = fontStyle;

                object fontSize = ErrorStyles.GetValue(type | StyleType.FontSize);
                if (fontSize != null)
                    range.Font.Size = fontSize;

                object interiorPattern = ErrorStyles.GetValue(type | StyleType.InteriorPattern);
                if (interiorPattern != null) {
                    // Automatic and none are treated as no pattern: the pattern and its colour are
                    // cleared instead of copied.
                    if (Convert.ToInt32(interiorPattern) != Convert.ToInt32(Excel.XlPattern.xlPatternAutomatic) &&
                        Convert.ToInt32(interiorPattern) != Convert.ToInt32(Excel.XlPattern.xlPatternNone)) {

                        range.Interior.Pattern = interiorPattern;

                        object interiorPatternColor = ErrorStyles.GetValue(type | StyleType.InteriorPatternColor);
                        // The pattern colour is applied only when it is a real colour; none,
                        // automatic or missing clears the pattern colour index.
                        if (interiorPatternColor != null &&
                            Convert.ToInt32(interiorPatternColor) != Convert.ToInt32(Excel.XlColorIndex.xlColorIndexNone) &&
                            Convert.ToInt32(interiorPatternColor) != Convert.ToInt32(Excel.XlColorIndex.xlColorIndexAutomatic)) {

                            range.Interior.PatternColor = interiorPatternColor;
                        } else {

                            range.Interior.PatternColorIndex = Excel.XlColorIndex.xlColorIndexNone;
                        }
                    } else {
                        range.Interior.Pattern = Excel.XlPattern.xlPatternNone;
                        range.Interior.PatternColorIndex = Excel.XlColorIndex.xlColorIndexNone;
                    }
                }
            } catch { }
        }
    }
}
