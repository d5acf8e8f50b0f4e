/*
 * Adapts one column of the edited decision table model to the IDTColumn interface for a table
 * shown in Excel. The column's definition is looked up once from its descriptor and then backs the
 * header texts, parameter formats and per-row expression instances. Layout and colour members
 * return fixed values and their setters discard the input. Expression edits are wrapped in
 * commands and run through the table's command manager when it has one, or directly otherwise.
 */
using System;
using System.Drawing;
using ILOG.Rules.Dtx;
using System.Collections.Generic;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Dtx.Forms;
using System.Globalization;

namespace ILOG.Rules.Office.Excel.Forms {
    /// <summary>
    /// Represents a column in an Excel decision table.
    /// </summary>
    public class ExcelDTColumn : IDTColumn {
#region Attributes
        IDTable _table;
        DTDefinition _definition;
        DTEdit _matrix;
        DTColumnDescriptor _columnDescriptor;

#endregion
#region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="table">the decision table owning the column.</param>
        /// <param name="matrix">the edited decision table model.</param>
        /// <param name="columnDescriptor">the descriptor of the column.</param>
        public ExcelDTColumn(IDTable table, DTEdit matrix, DTColumnDescriptor columnDescriptor) {
            _table = table;
            _matrix = matrix;
            _columnDescriptor = columnDescriptor;
            // The definition is resolved once here; every later member uses this cached one even
            // if the descriptor changes.
            _definition = _matrix.GetDefinition(_columnDescriptor);
        }

#endregion
#region IDTColumn Members
        /// <summary>
        /// The object model element containing the properties 
        /// for the column.
        /// </summary>
        public DTDefinition Definition {
            get { return _definition; }
        }

        /// <summary>
        /// Gets the collection of errors related to this object.
        /// </summary>
        public System.Collections.Generic.ICollection<DTError> Errors {
            get {
                // Only the errors of the column expression are reported for the column definition;
                // overlaps and gaps are filtered out by this query.
                return DTErrorReporter.GetErrors(Definition, DTErrorCause.Expression);
            }
        }

        public IDTable IDTable {
            get { return _table; }
        }

        public int LeftMargin {
            get {
                return 0;
            }
        }

        /// <summary>
        /// Always reports 100; assigned widths are discarded.
        /// </summary>
        public int Width {
            get {
                return 100;
            }
            set {
            }
        }

        public Color DefaultBackColor {
            get {
                return Color.White;
            }
        }

        /// <summary>
        /// Always null, and ExpressionFont returns this same null.
        /// </summary>
        public Font Font {
            get {
                return null;
            }
            set {
            }
        }

        public Font ExpressionFont {
            get {
                return Font;
            }
        }

        /// <summary>
        /// Any read throws NotSupportedException.
        /// </summary>
        public ILOG.Rules.Dtx.Forms.Design.DTableElementDescriptor ComponentDescriptor {
            get {
                throw new NotSupportedException();
            }
        }

        public void PaintDTHeader(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Drawing.Brush foreground, System.Drawing.Brush background, bool rightToLeft) {
        }

        /// <summary>
        /// Text is stored per Language, the current UI culture, so a different UI culture reads and
        /// writes a separate header text; the sub-header texts follow the same rule.
        /// </summary>
        public string MainHeaderText {
            get {
                return DTResourceUtilities.GetHeaderText(_definition, Language);
            }
            set {
                DTResourceUtilities.SetHeaderText(_definition, Language, value);
            }
        }

        public string[] SubHeaderTexts {
            get {
                return DTResourceUtilities.GetSubHeaderTexts(_definition, Language);
            }
            set {
                DTResourceUtilities.SetSubHeaderTexts(_definition, Language, value);
            }
        }

        public StringAlignment TextAlign {
            get {
                return StringAlignment.Center;
            }
            set {
            }
        }

        public Color ForeColor {
            get {
                return Color.Black;
            }
            set {
            }
        }

        public Color BackColor {
            get {
                return Color.White;
            }
            set {
            }
        }

        public Color GetBackColor(int rowIndex, int subColumn) {
            return BackColor;
        }

        public int GetPreferredCellWidth(System.Drawing.Graphics g, ref int rowIndex) {
            return 0;
        }

        /// <summary>
        /// The cell descriptor uses the action grid for action definitions and the condition grid
        /// otherwise, with this row and the definition's index; the model's answer is returned as
        /// is.
        /// </summary>
        public DTExpressionInstance GetExpressionInstanceAtRow(int rowIndex) {
            DTCellDescriptor cellDescriptor = new DTCellDescriptor(_definition is DTActionDefinition ? DTGridType.ActionCell : DTGridType.ConditionCell, rowIndex, _definition.DefinitionIndex);
            return _matrix.GetExpressionInstance(cellDescriptor);
        }

        /// <summary>
        /// Counts the placeholders of the definition's expression; MaxParametersCount returns the
        /// same value.
        /// </summary>
        public int ParametersCount {
            get { return _definition.ExpressionDefinition.PlaceHolders.Count; }
        }

        public int MaxParametersCount {
            get { return ParametersCount; }
        }

        /// <summary>
        /// Returns null when the row has no expression instance.
        /// </summary>
        public object GetParameterValue(int rowIndex, int parameterIndex) {
            DTExpressionInstance expressionInstance = GetExpressionInstanceAtRow(rowIndex);
            if (expressionInstance == null) return null;
            return expressionInstance.GetParameterValue(parameterIndex);
        }

        /// <summary>
        /// Requires an expression instance at the row; a null value is written as an empty string,
        /// and any other value as its string form.
        /// </summary>
        public void SetParameterValue(int rowIndex, int parameterIndex, object newValue) {
            DTExpressionInstance expressionInstance = GetExpressionInstanceAtRow(rowIndex);
            expressionInstance.SetParameterText(parameterIndex, newValue != null ? Convert.ToString(newValue) : string.Empty);
        }

        /// <summary>
        /// A negative row index edits the header expression of the definition. Otherwise a
        /// condition column edits the cell at that row and column, and an action column edits the
        /// row's action set at an index counted past the condition columns: column 4 with 3
        /// condition columns gives action index 1.
        /// </summary>
        public void SetExpressionText(int rowIndex, string newText) {
            IDTable table = IDTable;
            ILOG.Rules.Commands.CommandManager commandManager = table.CommandManager;
            if (rowIndex < 0) {
                // Header column
                Dtx.Commands.DTSetDefinitionExpressionCommand expressionCommand = new Dtx.Commands.DTSetDefinitionExpressionCommand(IDTable, _definition, newText, null);
                if (commandManager != null){
                    commandManager.Execute(expressionCommand);
                } else {
                    expressionCommand.Execute();
                }
            } else {
                int columnIndex = _columnDescriptor.ColumnIndex;

                ILOG.Rules.Commands.ICommand command;
                if (_definition is DTConditionDefinition) {
                    // Normal cell
                    IDTCell cell = table.GetCellAt( rowIndex, columnIndex );
                    command = new Dtx.Commands.DTSetConditionExpressionCommand(table, cell, newText);
                } else {
                    // Action column
                    int index = columnIndex  - table.ConditionColumnCount;
                    command = new Dtx.Commands.DTSetActionExpressionCommand(table, table.GetActionSetAt( rowIndex ), index, newText);
                }

                if (commandManager != null) {
                    commandManager.Execute(command);
                    return;
                } else {
                    command.Execute(); 
                }
            }
        }

        /// <summary>
        /// Unlike the header texts, formats are keyed by the document's culture. Setting them also
        /// saves the document's resources when its resource manager is a DTResourceManager.
        /// </summary>
        public string[] ParameterFormats {
            get {
                return DTResourceUtilities.GetParameterFormats(_definition, _definition.DTDocument.Culture);
            }
            set {
                DTResourceUtilities.SetParameterFormats(_definition, _definition.DTDocument.Culture, value);
                DTResourceManager resourceManager = _definition.DTDocument.ResourceManager as DTResourceManager;
                if (resourceManager != null) resourceManager.Save(_definition.DTDocument, (CultureInfo)null);
            }
        }

        /// <summary>
        /// Returns an empty string when no formats exist; parameterIndex must be within the
        /// returned array.
        /// </summary>
        public string GetParameterFormat(int parameterIndex) {
            string[] formats = ParameterFormats;
            if (formats == null) return string.Empty;
            return formats[parameterIndex];
        }

        public ILOG.Views.Windows.Forms.ITreeTableCellEditor CellEditor {
            get { return null; }
        }

        /// <summary>
        /// Returns the language used by the user.
        /// </summary>
        public CultureInfo Language {
            get {
                return CultureInfo.CurrentUICulture;
            }
        }

        public event System.EventHandler FontChanged;
        /// <summary>
        /// Raises FontChanged with a null sender and EventArgs.Empty, ignoring the passed argument.
        /// </summary>
        public void OnFontChanged(System.EventArgs e) {
            if (FontChanged != null) FontChanged(null, EventArgs.Empty);
        }

#endregion 

        #region IDTColumn Members


        /// <summary>
        /// Help requests are forwarded to the owning table.
        /// </summary>
        public void ShowHelp(string helpKeyword)
        {
 	        IDTable.ShowHelp(helpKeyword);
        }

        #endregion
    }
}
