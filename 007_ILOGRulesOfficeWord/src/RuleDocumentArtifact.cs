/*
 * Keeps one rule artifact of a Word document tied to the content controls that show it, and runs
 * the parse and error-reporting cycle for its rule text. The rule control, body control and
 * diagram control are looked up lazily and cached. Bits in a BitVector32 mark each cache as stale,
 * and Invalidate or InvalidateBody set them again after a COM failure or a document change. The
 * parser calls OnStartParsing, then OnParsingError for each diagnostic, then OnEndParsing, which
 * post-processes the collected errors, hands them to the document validator and updates
 * ErrorState. Offsets in the body text are turned into document positions by adding the body range
 * start, which error navigation, fix application and property-control insertion all rely on.
 * StoreState snapshots the properties and content so IsModified can compare against them later.
 */
namespace ILOG.Rules.Office.Word
{
    using System;
    using System.Linq;
    using System.ComponentModel;
    using System.Xml;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Runtime.InteropServices;

    using System.Windows.Forms;
    using System.Drawing;
    using System.Collections;
    using System.Security.Permissions;
    using System.Globalization;
    using System.Text;

    using ILOG.Rules.Brl;
    using ILOG.Rules.Brl.Parsing;
    using ILOG.Rules.Brl.SyntaxTree;
    using ILOG.Rules.Brl.Semantic;
    using ILOG.Rules;

    using ILOG.Rules.Model;
    using ILOG.Rules.Parser;
    using ILOG.Rules.Office.Common.Forms;
    using ILOG.Rules.Office.Common;
    using ILOG.Rules.Office.Word.Data;
    using ILOG.Rules.Office.Word.Utilities;
    using ILOG.Rules.Office.Word.Services;
    using ILOG.Rules.Office.Word.Forms;
    using ILOG.Rules.Windows.Forms;
    using ILOG.Rules.Xml;
    using ILOG.Rules.Blx.Office;
    using ILOG.Rules.ComponentModel;
    using ILOG.Rules.ComponentModel.Design;
    using ILOG.Rules.Vocabulary.Model;
    using ILOG.J2CsMapping.Collections;

    using Word = Microsoft.Office.Interop.Word;

    public class RuleDocumentArtifact : RuleArtifact, IRuleParserInput, IEditorContext, IlrBRLElement, IlrBRLSemanticContext.SyntaxTreeListener
    {
        /// <summary>
        /// Passed by reference for optional COM parameters that are not supplied, as in the
        /// InsertXML call of InsertPropertyControl.
        /// </summary>
        public static object missing = System.Reflection.Missing.Value;

        /// <summary>
        /// Masks into _flags, assigned in the static constructor; each is a distinct bit, so the
        /// flags never overlap.
        /// </summary>
        protected static readonly int RuleControlInvalidFlag;
        protected static readonly int RuleBodyControlInvalidFlag;
        protected static readonly int RuleflowDiagramControlInvalidFlag;
        protected static readonly int RuleNodeInvalidFlag;
        protected static readonly int BodyNodeInvalidFlag;
        protected static readonly int IsReportingErrorsFlag;
        protected static readonly int ParsingRequestedFlag;
        protected static readonly int MaxErrorLimitReachedFlag;
        protected static readonly int MissingBodyReportedFlag;
        protected static readonly int NestedControlInBodyReportedFlag;
        protected static readonly int HasNestedControlInBodyFlag;

        /// <summary>
        /// Holds the stale-cache bits for the control lookups together with the parsing and
        /// reporting status bits exposed by the boolean properties below.
        /// </summary>
        private System.Collections.Specialized.BitVector32 _flags;
        /// <summary>
        /// Cached rule content control; only meaningful while RuleControlInvalidFlag is clear.
        /// </summary>
        private Word.ContentControl _control;
        /// <summary>
        /// Shared by BodyControl and DiagramControl: for a BRL rule it holds the body control, for
        /// a ruleflow the diagram control.
        /// </summary>
        private Word.ContentControl _bodyControl;
        /// <summary>
        /// Set only through the ErrorState property so that changes raise PropertyChanged.
        /// </summary>
        private RuleArtifactErrorState _errorState;
        private readonly RulePropertyBindingCollection _bindings;
        /// <summary>
        /// Replaced on each OnEndParsing with the placeholders collected from the new syntax tree.
        /// </summary>
        private List<RulePlaceHolder> _placeHolders;
        /// <summary>
        /// Filled by OnParsingError and OnEndParsing, cleared only by OnStartParsing when errors
        /// are being reported.
        /// </summary>
        private readonly List<RuleParsingError> _parsingErrors;
        private IlrSyntaxTree _syntaxTree;
        /// <summary>
        /// InvalidateBody resets this to null so the next parse is not treated as a repeat of the
        /// same text.
        /// </summary>
        private string _lastParsedText;
        /// <summary>
        /// Backs both LastErrorReportingText and LastSyntaxStylingText, so writing one also changes
        /// the other.
        /// </summary>
        private string _lastErrorReportingText;
        /// <summary>
        /// Snapshot written by StoreState; while null, IsModified always answers true.
        /// </summary>
        private Dictionary<string, object> _savedState;
        /// <summary>
        /// Reset to zero at the start of every parse by OnStartParsing.
        /// </summary>
        private int _skipParsingCount;

        /// <summary>
        /// Each CreateMask call returns the next bit after the mask it is given, so the assignment
        /// order fixes the bit positions: RuleNodeInvalidFlag is 1, RuleControlInvalidFlag 2,
        /// RuleBodyControlInvalidFlag 4, and so on up to HasNestedControlInBodyFlag at 1024.
        /// </summary>
        static RuleDocumentArtifact()
        {
            RuleNodeInvalidFlag = BitVector32.CreateMask();
            RuleControlInvalidFlag = BitVector32.CreateMask(RuleNodeInvalidFlag);
            RuleBodyControlInvalidFlag = BitVector32.CreateMask(RuleControlInvalidFlag);
            RuleflowDiagramControlInvalidFlag = BitVector32.CreateMask(RuleBodyControlInvalidFlag);
            BodyNodeInvalidFlag = BitVector32.CreateMask(RuleflowDiagramControlInvalidFlag);
            IsReportingErrorsFlag = BitVector32.CreateMask(BodyNodeInvalidFlag);
            ParsingRequestedFlag = BitVector32.CreateMask(IsReportingErrorsFlag);
            MaxErrorLimitReachedFlag = BitVector32.CreateMask(ParsingRequestedFlag);
            MissingBodyReportedFlag = BitVector32.CreateMask(MaxErrorLimitReachedFlag);
            NestedControlInBodyReportedFlag = BitVector32.CreateMask(MissingBodyReportedFlag);
            HasNestedControlInBodyFlag = BitVector32.CreateMask(NestedControlInBodyReportedFlag);

            // Warning ids listed here are dropped by OnParsingError before they reach
            // _parsingErrors, so they never show up in the validator or in the highlights.
            _discardedWarnings = new HashSet<string>();
            _discardedWarnings.Add("InvalidConceptCategory");
            _discardedWarnings.Add("InvalidVariableCategory");
            _discardedWarnings.Add("InvalidSentenceCategory");
            _discardedWarnings.Add("InvalidInstanceCategory");
            _discardedWarnings.Add("VariableNotUsed");
        }

        public RuleDocumentArtifact(RuleArtifactType type, RuleProperties properties) : base(type, properties)
        {
            // All five invalid bits start set, so the first read of Control, BodyControl or
            // DiagramControl performs a lookup. The reporting and status bits start clear.
            _flags = new System.Collections.Specialized.BitVector32(RuleNodeInvalidFlag | BodyNodeInvalidFlag | RuleControlInvalidFlag | RuleBodyControlInvalidFlag | RuleflowDiagramControlInvalidFlag);

            _bindings = new RulePropertyBindingCollection(this);
            _placeHolders = new List<RulePlaceHolder>();
            _parsingErrors = new List<RuleParsingError>();
        }

        // Accessors

        public RuleDocumentManager DocumentManager
        {
            get
            {
                // Null when the model is not a RuleDocumentModel; most members below go through
                // this property to reach the document, its store and its parser.
                RuleDocumentModel model = Model as RuleDocumentModel;
                return (model != null) ? model.DocumentManager : null;
            }
        }

        public CultureInfo Culture
        {
            get
            {
                // The rule culture comes from the document store, so a DocumentManager is required
                // here.
                return DocumentManager.DocumentStore.RuleCulture;
            }
        }

        public bool ParsingRequested
        {
            get
            {
                // Cleared by OnEndParsing once a parse finishes, whether or not errors were
                // reported.
                return _flags[ParsingRequestedFlag];
            }
            set
            {
                _flags[ParsingRequestedFlag] = value;
            }
        }

        public int SkipParsingCount
        {
            get
            {
                return _skipParsingCount;
            }
            set
            {
                _skipParsingCount = value;
            }
        }

        public bool MaxErrorLimitReached
        {
            get
            {
                // Set by OnEndParsing when the collected errors reach MaxErrorLimitCount.
                return _flags[MaxErrorLimitReachedFlag];
            }
            private set
            {
                _flags[MaxErrorLimitReachedFlag] = value;
            }
        }

        public int MaxErrorLimitCount
        {
            get
            {
                // Fixed threshold. With 10 or more collected errors, OnEndParsing sets
                // MaxErrorLimitReached.
                return 10;
            }
        }

        [Browsable(false)]
        public string BodyText
        {
            get
            {
                // Null when the artifact is not a BRL rule or its body control cannot be found.
                Word.Range bodyRange = BodyRange;
                return (bodyRange != null) ? bodyRange.Text : null;
            }
        }

        // Geometry

        [Browsable(false)]
        public Word.Range ControlRange
        {
            get
            {
                // Range covers only the contents of the control. Widening it by one position on
                // each side also takes in the control's start and end marks. For example, contents
                // 100..150 become 99..151.
                Word.Range range = Range;
                if (range != null)
                {
                    // SetRange changes the Range object that was just returned, not the control
                    // itself.
                    range.SetRange(range.Start - 1, range.End + 1);
                }
                return range;
            }
        }

        // Content controls

        [Browsable(false)]
        public Word.Range Range
        {
            // A COMException from the control (for example after its deletion in Word) clears
            // every cached control so the next access searches again, and null is returned.
            get
            {
                Word.ContentControl control = Control;
                if (control != null)
                {
                    try
                    {
                        return control.Range;
                    }
                    catch (COMException)
                    {
                        Invalidate();
                    }
                }
                return null;
            }
        }

        [Browsable(false)]
        public Word.Range BodyRange
        {
            // Same recovery as Range, applied to the body control; a failure here also drops the
            // rule control cache.
            get
            {
                Word.ContentControl bodyControl = BodyControl;
                if (bodyControl != null)
                {
                    try
                    {
                        return bodyControl.Range;
                    }
                    catch (COMException)
                    {
                        Invalidate();
                    }
                }
                return null;
            }
        }

        [Browsable(false)]
        public Word.ContentControl Control
        {
            get
            {
                // The lookup searches by the artifact Guid. The flag is cleared even when nothing
                // is found, so a missing control stays null until Invalidate is called. Without a
                // DocumentManager the cached value is returned as is.
                if (_flags[RuleControlInvalidFlag] && (DocumentManager != null))
                {
                    _control = WordAddInUtilities.FindRuleArtifactControl(DocumentManager, Guid);
                    _flags[RuleControlInvalidFlag] = false;
                }
                return _control;
            }
        }

        [Browsable(false)]
        public Word.ContentControl BodyControl
        {
            get
            {
                // Only BRL rules have a body control; for other artifact types this returns null
                // without touching the cache.
                if (!ArtifactType.IsA(RuleArtifactType.BrlRule))
                {
                    return null;
                }
                if (_flags[RuleBodyControlInvalidFlag])
                {
                    // The body is searched only once the rule control resolves; otherwise the flag
                    // stays set and the lookup is retried on the next read.
                    if (Control != null)
                    {
                        _bodyControl = WordAddInUtilities.FindRuleBodyControl(this);
                        _flags[RuleBodyControlInvalidFlag] = false;
                    }
                    // Recomputed on every read that finds the flag set: true when the body control
                    // has at least one child content control. OnParsingError and OnEndParsing both
                    // depend on this value.
                    HasNestedControlInBody = _bodyControl != null && WordUtilities.GetChildControls(_bodyControl).GetEnumerator().MoveNext();
                }
                return _bodyControl;
            }
        }

        [Browsable(false)]
        public Word.ContentControl DiagramControl
        {
            get
            {
                // Only ruleflows have a diagram control.
                if (!ArtifactType.IsA(RuleArtifactType.Ruleflow))
                {
                    return null;
                }
                if (_flags[RuleflowDiagramControlInvalidFlag] && Control != null)
                {
                    // Writes the shared _bodyControl field but uses its own stale bit, which is
                    // why InvalidateBody sets both bits together.
                    _bodyControl = WordAddInUtilities.FindRuleflowDiagramControl(this);
                    _flags[RuleflowDiagramControlInvalidFlag] = false;
                }
                return _bodyControl;
            }
        }

        [Browsable(false)]
        public Word.InlineShape DiagramShape
        {
            get
            {
                Word.ContentControl diagramControl = DiagramControl;
                if (diagramControl == null)
                {
                    return null;
                }
                try
                {
                    // Takes the first inline shape inside the diagram control. The result is null
                    // when there is none or when Word raises a COM error.
                    return diagramControl.Range.InlineShapes.Cast<Word.InlineShape>().FirstOrDefault();
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Used when the caller already knows the controls. The cache is filled directly and all
        /// three stale bits are cleared, so no lookup runs on the next access.
        /// </summary>
        internal void InitControls(Word.ContentControl control, Word.ContentControl bodyControl, bool nestedControlInBody)
        {
            _control = control;
            _bodyControl = bodyControl;
            HasNestedControlInBody = nestedControlInBody;

            _flags[RuleControlInvalidFlag] = false;
            _flags[RuleBodyControlInvalidFlag] = false;
            _flags[RuleflowDiagramControlInvalidFlag] = false;
        }

        /// <summary>
        /// Drops the rule control and, through InvalidateBody, the body and diagram caches, so
        /// every control is looked up again on its next access.
        /// </summary>
        internal void Invalidate()
        {
            _control = null;
            _flags[RuleControlInvalidFlag] = true;

            InvalidateBody();
        }

        /// <summary>
        /// Clears the shared body/diagram cache, marks both as stale, and forgets the last parsed
        /// text so the next parse request actually reparses.
        /// </summary>
        internal void InvalidateBody()
        {
            _bodyControl = null;
            _flags[RuleBodyControlInvalidFlag] = true;
            _flags[RuleflowDiagramControlInvalidFlag] = true;

            _lastParsedText = null;  // To force a reparsing
        }

        public int PositionInDocument
        {
            get
            {
                Word.Range range = Range;
                // Returns -1 when the control range cannot be resolved; otherwise the model
                // computes the position.
                return (range == null) ? -1 : ((RuleDocumentModel)Model).GetArtifactPosition(this);
            }
        }

        // -----------------------------------------------------------
        // INotifyPropertyChanged implementation wrappers
        // -----------------------------------------------------------

        [Browsable(false)]
        [Transient(true)]
        public RuleArtifactErrorState ErrorState
        {
            get
            {
                return _errorState;
            }
            set
            {
                // PropertyChanged is raised only on an actual change, and it carries the previous
                // value.
                if (_errorState != value)
                {
                    RuleArtifactErrorState oldValue = _errorState;
                    _errorState = value;
                    OnPropertyChanged(this, new ExtPropertyChangedEventArgs("ErrorState", oldValue));
                }
            }
        }

        [Browsable(false)]
        [Transient(true)]
        public int ArtifactSortIndex
        {
            get
            {
                // BRL rules start at 10, other types at 0, and any non-NoError state adds 5. For
                // example, a BRL rule with a warning gets 15 and a clean ruleflow gets 0.
                int sortIndex = 0;
                if (IsA(RuleArtifactType.BrlRule))
                {
                    sortIndex = 10;
                }
                if (ErrorState != RuleArtifactErrorState.NoError)
                {
                    sortIndex += 5;
                }
                return sortIndex;
            }
        }

        // -----------------------------------------------------------
        // IEditorContext implementation
        // -----------------------------------------------------------

        public object Definition { get; set; }

        internal RuleTemplateInfo TemplateInfo { get; set; }

        // -----------------------------------------------------------
        // Artifact manipulation
        // -----------------------------------------------------------

        public void Select(bool selectBody, bool scrollIntoView)
        {
           // Nothing can be selected without a document manager.
           if (DocumentManager == null)
            {
                return;
            }
            Word.Range selectionRange = null;
            if (IsA(RuleArtifactType.BrlRule))
            {
                // A BRL rule selects its body or the whole control including its marks; if the
                // body cannot be found, it falls back to the whole control.
                selectionRange = (selectBody) ? BodyRange : ControlRange;
                if (selectionRange == null)
                {
                    selectionRange = ControlRange;
                }
            }
            else if (IsA(RuleArtifactType.Ruleflow))
            {
                // A ruleflow selects its diagram shape when the body is requested and a shape
                // exists, and otherwise its whole control.
                if (selectBody)
                {
                    Word.InlineShape diagram = DiagramShape;
                    if (diagram != null)
                    {
                        selectionRange = diagram.Range;
                    }
                }
                if (selectionRange == null)
                {
                    selectionRange = ControlRange;
                }
            }
            if (selectionRange != null)
            {
                selectionRange.Select();
                if (scrollIntoView)
                {
                    try
                    {
                        // Word's ScrollIntoView takes this argument by reference. COM errors while
                        // scrolling are swallowed, and the selection made above is kept.
                        object pFoundInViewAlready = true;
                        selectionRange.Document.ActiveWindow.ScrollIntoView(selectionRange, ref pFoundInViewAlready);
                    }
                    catch (COMException)
                    {
                    }
                }
            }
        }

        public int PositionToOffset(int position)
        {
            // Converts a document position into an offset within the body text. For a body
            // starting at 200, position 215 gives offset 15. Returns -1 when there is no body.
            Word.Range bodyRange = BodyRange;
            return (bodyRange == null) ? -1 : position - bodyRange.Start;
        }

        public int OffsetToPosition(int offset)
        {
            // Inverse of PositionToOffset: offset 15 in a body starting at 200 gives position 215.
            // Returns -1 when there is no body.
            Word.Range bodyRange = BodyRange;
            return (bodyRange == null) ? -1 : bodyRange.Start + offset;
        }

        public Word.Range RegionToRange(RuleTextRegion region)
        {
            // The region's offset is relative to the body text. The resulting range spans Length
            // characters from the mapped start, or is null when the body is missing.
            int start = OffsetToPosition(region.Offset);
            return (start < 0) ? null :
                            WordUtilities.CreateRange(DocumentManager.Document,
                                                      start,
                                                      start + region.Length);
        }


        // -----------------------------------------------------------
        // Property browsing
        // -----------------------------------------------------------

        public List<PropertyDescriptor> GetBrowsableProperties()
        {
            // Collects only browsable descriptors. This leaves out the [Browsable(false)] members
            // of this class, such as Range, Control and ErrorState.
            var browsableProperties = new List<PropertyDescriptor>();
            var properties = TypeDescriptor.GetProperties(this);
            foreach (PropertyDescriptor property in properties)
            {
                if (property.IsBrowsable)
                {
                    browsableProperties.Add(property);
                }
            }
            browsableProperties.Sort(
                delegate(PropertyDescriptor prop1, PropertyDescriptor prop2)
                {
                    // Sorted by display name with string.CompareTo, which compares using the
                    // current culture.
                    return prop1.DisplayName.CompareTo(prop2.DisplayName);
                });
            return browsableProperties;
        }

        public string GetPropertyAsString(string propertyName, CultureInfo culture)
        {
            // propertyName must name a property of Properties. The value is formatted by the
            // descriptor's converter in the given culture.
            PropertyDescriptor prop = GetPropertyDescriptor(propertyName);
            object value = prop.GetValue(Properties);
            return prop.Converter.ConvertToString(null, culture, value);
        }

        internal PropertyDescriptor GetPropertyDescriptor(string propertyName)
        {
            // The lookup is by the descriptor's full name; IlrBRLElement.GetPropertyValue also
            // accepts the local part of a qualified name.
            return Properties.GetProperties()[propertyName];
        }

        // -----------------------------------------------------------
        // IRuleParserInput implementation
        // -----------------------------------------------------------

        public IlrBRLParserInput ConvertToBRLParserInput()
        {
            return null;
        }

        public IlrBRLParserConfigurationDef ParserConfiguration
        {
            get
            {
                // A fresh configuration is built on each read. Its variable provider comes from
                // the document parser, error reporting follows IsReportingErrors, a template
                // matcher is added when TemplateInfo supplies one, and this artifact is registered
                // as the syntax tree listener so SyntaxTreeBuilt sees each tree.
                IlrBRLDefaultParserConfiguration parserConfiguration = new IlrBRLDefaultParserConfiguration();
                parserConfiguration.SetVariableProvider(DocumentManager.Parser.VariableProvider);
                parserConfiguration.SetReportingErrors(IsReportingErrors);
                if (TemplateInfo != null)
                {
                    IlrSyntaxTreeTemplateMatcherProcessor templateMatcher = TemplateInfo.GetTemplateMatcher(this);
                    if (templateMatcher != null)
                    {
                        parserConfiguration.SetSyntaxTreeProcessors(templateMatcher);
                    }
                }
                parserConfiguration.SetSyntaxTreeListener(this);
                return parserConfiguration;
            }
        }

        public string RuleText
        {
            get
            {
                // The parser reads the rule from the Word body control, so this is null whenever
                // the body cannot be resolved.
                return BodyText;
            }
        }

        public string LastParsedText
        {
            get
            {
                return _lastParsedText;
            }
            set
            {
                _lastParsedText = value;
            }
        }

        public string LastErrorReportingText
        {
            get
            {
                return _lastErrorReportingText;
            }
            set
            {
                _lastErrorReportingText = value;
            }
        }

        public string LastSyntaxStylingText
        {
            get
            {
                // Reads and writes the same field as LastErrorReportingText.
                return _lastErrorReportingText;
            }
            set
            {
                _lastErrorReportingText = value;
            }
        }

        public List<RulePlaceHolder> PlaceHolders
        {
            get
            {
                return _placeHolders;
            }
        }

        public bool IsReportingErrors
        {
            get
            {
                // When set, a parse clears and rebuilds the error list, raises missing-body or
                // nested-control errors, and reports to the validator; when clear, only the syntax
                // tree and placeholders are updated.
                return _flags[IsReportingErrorsFlag];
            }
            set
            {
                _flags[IsReportingErrorsFlag] = value;
            }
        }

        public bool MissingBodyReported
        {
            get
            {
                return _flags[MissingBodyReportedFlag];
            }
            private set
            {
                _flags[MissingBodyReportedFlag] = value;
            }
        }

        public bool NestedControlInBodyReported
        {
            get
            {
                return _flags[NestedControlInBodyReportedFlag];
            }
            private set
            {
                _flags[NestedControlInBodyReportedFlag] = value;
            }
        }

        public bool HasNestedControlInBody
        {
            get
            {
                return _flags[HasNestedControlInBodyFlag];
            }
            private set
            {
                _flags[HasNestedControlInBodyFlag] = value;
            }
        }

        public string[] Categories
        {
            get
            {
                // Cast straight from the properties bag; the stored value must be a string array
                // or null.
                return (string[])Properties["Categories"];
            }
        }

#pragma warning disable
        public void OnStartParsing(RuleParser parser)
        {
            // Errors and the two "reported" markers are reset only when this parse reports errors,
            // so a non-reporting parse leaves the previous errors in place.
            _skipParsingCount = 0;
            if (IsReportingErrors)
            {
                _parsingErrors.Clear();
                MissingBodyReported = false;
                NestedControlInBodyReported = false;
            }
        }
#pragma warning restore

        public void OnEndParsing(RuleParser parser, IlrSyntaxTree syntaxTree)
        {
            // Stored first so that SyntaxTree reflects the new parse even when no errors are
            // reported.
            _syntaxTree = syntaxTree;

            // The previous list is passed in along with the tree; the returned list replaces it.
            _placeHolders = RuleParserUtilities.CollectPlaceHolders(syntaxTree, _placeHolders);

            if (IsReportingErrors)
            {
                // Structural problems take precedence: a missing body or a nested control produces
                // a single extra error, and in those cases post-processing is skipped. While a
                // nested control exists, OnParsingError has already dropped every parser error.
                if (BodyControl == null)
                {
                    _parsingErrors.Add(new MissingRuleBodyError());
                    MissingBodyReported = true;
                }
                else if (HasNestedControlInBody)
                {
                    _parsingErrors.Add(new NestedControlIxbeLixBodyError());
                    NestedControlInBodyReported = true;
                }
                else
                {
                    PostProcessParsingErrors();
                }
                // Evaluated after post-processing, which may add placeholder errors. For example,
                // 9 parser errors plus 1 placeholder error reach the limit of 10.
                MaxErrorLimitReached = _parsingErrors.Count >= MaxErrorLimitCount;
                ReportParsingErrors();

                if (TemplateInfo != null)
                {
                    // The template info is told about the result only after the errors have gone
                    // to the validator.
                    TemplateInfo.OnEndParsing(this);
                }
            }
            // Cleared at the end of every parse, including non-reporting ones.
            ParsingRequested = false;
        }

        /// <summary>
        /// Filled once in the static constructor and shared by all instances.
        /// </summary>
        static readonly HashSet<string> _discardedWarnings;

        public void OnParsingError(RuleParser parser, RuleParsingError error)
        {
            // Information-level diagnostics are never kept, and nothing is kept while the body
            // contains a nested content control.
            if (HasNestedControlInBody || error.ErrorLevel == RuleParsingErrorLevel.Information)
            {
                return;
            }
            if (error.ErrorLevel == RuleParsingErrorLevel.Warning && error.Marker != null)
            {
                // Only warnings whose marker descriptor id is in _discardedWarnings are dropped;
                // errors with the same id are kept.
                var mk = error.Marker.GetDescriptor();
                if (mk != null && _discardedWarnings.Contains(mk.GetId()))
                {
                    return;
                }
            }
            _parsingErrors.Add(error);
        }

        public List<RuleParsingError> ParsingErrors
        {
            get
            {
                return _parsingErrors;
            }
        }

        public IlrSyntaxTree SyntaxTree
        {
            get
            {
                return _syntaxTree;
            }
        }

        // --- Errors ---

        void PostProcessParsingErrors()
        {
            // Only the first error carrying an IncompleteRule marker is removed; the loop breaks
            // right after RemoveAt, so the index shift after removal does not matter. That error
            // is then replaced by one RulePlaceHolderError for each placeholder of the latest
            // parse.
            bool hasIncompleteRuleMarker = false;
            for (int errorIndex = 0; errorIndex < _parsingErrors.Count; errorIndex++)
            {
                RuleParsingError error = _parsingErrors[errorIndex];
                IlrBRLMarker marker = error.Marker;
                if (marker != null)
                {
                    IlrBRLMarker.Descriptor mk = marker.GetDescriptor();
                    if (mk != null && mk.GetId() == "IncompleteRule")
                    {
                        hasIncompleteRuleMarker = true;
                        _parsingErrors.RemoveAt(errorIndex);
                        break;
                    }
                }
            }
            string ruleText = RuleText;
            if (hasIncompleteRuleMarker)
            {
                foreach (RulePlaceHolder ph in _placeHolders)
                {
                    _parsingErrors.Add(new RulePlaceHolderError(ph, ruleText));
                }
            }
            // Coordinates are clamped against the current rule text, and the list is then sorted.
            // GetNextError depends on that order.
            foreach (RuleParsingError error in _parsingErrors)
            {
                AdjustErrorCoordinates(error, ruleText);
            }
            _parsingErrors.Sort();
        }

        static void AdjustErrorCoordinates(RuleParsingError error, string ruleText)
        {
            // With no rule text the error is left unchanged.
            if (ruleText != null)
            {
                int offset = error.Offset;
                int length = error.Length;
                // An error at or past the end of the text is pulled back to the last character
                // with length 1. For example, with text length 20 and offset 25, the error becomes
                // offset 19, length 1.
                if (offset >= ruleText.Length)
                {
                    // avoid end of text regions
                    offset = ruleText.Length - 1;
                    length = 1;
                }
                // For single-character errors the offset walks back over whitespace to the
                // preceding visible character. For example, in "age is " an error at offset 6 (the
                // trailing space) moves to offset 5. This test uses the error's own Length, not
                // the clamped length.
                if (error.Length == 1)
                {
                    // restrict errors to identifiers
                    for (; offset >= 0 && char.IsWhiteSpace(ruleText[offset]); offset--)
                    {
                    }
                }
                error.Move(offset, length);
            }
        }

        // --- Errors ---

        void ReportParsingErrors()
        {
            // Each parsing error is wrapped as a document error and classified. Template errors
            // and non-warning errors make the state Error; warnings make it Warning only while it
            // is still NoError. So one error among several warnings gives Error regardless of
            // order.
            RuleDocumentValidator validator = DocumentManager.Validator;
            List<RuleDocumentError> document_errors = new List<RuleDocumentError>();
            EventHandler navigate_handler = OnNavigateToError;
            RuleArtifactErrorState eltErrorState = RuleArtifactErrorState.NoError;
            foreach (RuleParsingError error in this._parsingErrors)
            {
                RuleDocumentErrorCode errorCode;
                // Template errors count as errors even when their level is Warning, matching
                // HasErrorLevel.
                if (WordAddInUtilities.IsTemplateError(error))
                {
                    errorCode = RuleDocumentErrorCode.TemplateError;
                    if (eltErrorState != RuleArtifactErrorState.Error)
                    {
                        eltErrorState = RuleArtifactErrorState.Error;
                    }
                }
                else if (error.ErrorLevel == RuleParsingErrorLevel.Warning)
                {
                    errorCode = RuleDocumentErrorCode.Warning;
                    if (eltErrorState == RuleArtifactErrorState.NoError)
                    {
                        eltErrorState = RuleArtifactErrorState.Warning;
                    }
                }
                else
                {
                    errorCode = RuleDocumentErrorCode.SyntaxError;
                    if (eltErrorState != RuleArtifactErrorState.Error)
                    {
                        eltErrorState = RuleArtifactErrorState.Error;
                    }
                }
                document_errors.Add(new RuleDocumentError(this, error.Message, errorCode, error, navigate_handler));
            }
            // The whole batch is registered with the validator under this artifact. ErrorState is
            // updated only after that.
            validator.Errors.AddRange(this, document_errors);
            ErrorState = eltErrorState;
        }

        internal RuleDocumentError CreateError(string description, RuleDocumentErrorCode errorCode, object cause)
        {
            // Uses the same navigation handler as errors created from parsing, so the validator
            // can send the user back to this artifact.
            return new RuleDocumentError(this, description, errorCode, cause, new EventHandler(OnNavigateToError));
        }

        void OnNavigateToError(Object source, EventArgs args)
        {
            // The sender is the document error whose navigation was requested.
            RuleDocumentError ruleDocumentError = (RuleDocumentError)source;
            RuleParsingError parsingError = ruleDocumentError.Cause as RuleParsingError;
            if (parsingError != null)
            {
                // Parsing errors move the selection to their text range without giving focus to
                // the window.
                NavigateToError(parsingError, false);
                return;
            }
            // Ruleflow errors select the diagram shape when there is one, and otherwise select and
            // scroll to the artifact. Other error codes without a parsing cause do nothing.
            if (ruleDocumentError.ErrorCode == RuleDocumentErrorCode.RuleflowError ||
                ruleDocumentError.ErrorCode == RuleDocumentErrorCode.RuleflowWarning)
            {
                Word.InlineShape diagram = ruleDocumentError.Artifact.DiagramShape;
                if (diagram != null)
                {
                    diagram.Select();
                    return;
                }
                ruleDocumentError.Artifact.Select(false, true);
            }
        }

        public void NavigateToError(RuleParsingError parsingError, bool focus)
        {
            bool isSelected = true;
            // For a missing body, the selection is made only when
            // MissingRuleBodyFix.CanPromoteSelection returns false.
            if (parsingError is MissingRuleBodyError)
                isSelected = !MissingRuleBodyFix.CanPromoteSelection(this);
            if (isSelected)
            {
                // A null range, for example when the body is gone, leaves the selection unchanged.
                Word.Range range = GetErrorRange(parsingError);
                if (range != null)
                {
                    range.Select();
                }
            }
            if (focus)
            {
                // Focus is given to the document window only when the caller asks for it.
                DocumentManager.Document.ActiveWindow.SetFocus();
            }
        }

        public Word.Range GetErrorRange(RuleParsingError error)
        {
            // A missing body has no body region, so the artifact's own range is used instead.
            if (error is MissingRuleBodyError)
            {
                return Range;
            }
            // For a nested-control error the whole body is the relevant region.
            if (error is NestedControlIxbeLixBodyError)
            {
                return BodyRange;
            }
            // All other errors are located from their body-relative offset and length.
            return RegionToRange(error);
        }

        public IEnumerable<RuleTextRegion> GetHighlightedErrors()
        {
            // Yields lazily. It yields errors, and warnings that are template errors, that have a
            // non-zero length; missing-body and placeholder errors are excluded.
            foreach (RuleParsingError error in this._parsingErrors)
            {
                if (HasErrorLevel(error) &&
                    !(error is MissingRuleBodyError) &&
                    !(error is RulePlaceHolderError) && error.Length > 0)
                {
                    yield return error;
                }
            }
        }

        static bool HasErrorLevel(RuleParsingError error)
        {
            // Plain errors qualify, and so do template errors reported at Warning level; other
            // warnings do not.
            return error.ErrorLevel == RuleParsingErrorLevel.Error ||
                   (error.ErrorLevel == RuleParsingErrorLevel.Warning &&
                    WordAddInUtilities.IsTemplateError(error));
        }

        internal void ApplyFixProposal(IlrBRLMarkerFixProposal proposal)
        {
            // Each correction is applied in the order returned, with offsets mapped against the
            // current body start. The rule is then reparsed so errors and placeholders match the
            // edited text.
            foreach (IlrBRLMarkerFixTextCorrection correction in proposal.GetTextCorrections())
            {
                ApplyCorrection(correction.GetOffset(), correction.GetLength(), correction.GetReplacementText());
            }
            DocumentManager.Parser.ParseRule(this, false, true);
        }

        private void ApplyCorrection(int offset, int length, string replacementText)
        {
            // When there is no body the mapped start is -1, and the correction is skipped.
            int start = OffsetToPosition(offset);
            if (start >= 0)
            {
                Word.Range range = WordUtilities.CreateRange(DocumentManager.Document, start, start + length);
                range.Text = replacementText;
            }
        }

        public RuleParsingError GetErrorAt(int offset)
        {
            // Looks up the collected error whose region contains the offset.
            return (RuleParsingError)RuleParserUtilities.GetRegionAt(_parsingErrors, offset);
        }

        public RuleParsingError GetNextError(int offset)
        {
            RuleParsingError next = null;
            // Scans in list order and returns the first error-level entry at or after the offset,
            // so it depends on the sort done in PostProcessParsingErrors. Returns null when none
            // follows.
            foreach (RuleParsingError error in this._parsingErrors)
            {
                if (HasErrorLevel(error) && error.Offset >= offset)
                {
                    next = error;
                    break;
                }
            }
            return next;
        }

        public RulePlaceHolder GetPlaceHolderAt(int offset)
        {
            return (RulePlaceHolder)RuleParserUtilities.GetRegionAt(_placeHolders, offset);
        }

        public RulePlaceHolder GetNextPlaceHolder(int offset, bool cycle)
        {
            // Looks up the placeholders of the latest parse; with cycle set, the lookup in
            // RuleParserUtilities may wrap around.
            return RuleParserUtilities.GetNextPlaceHolder(_placeHolders, offset, cycle);
        }

        public RulePlaceHolder GetPreviousPlaceHolder(int offset, bool cycle)
        {
            return RuleParserUtilities.GetPreviousPlaceHolder(_placeHolders, offset, cycle);
        }

        // --- Deletion ---

        internal void Delete()
        {
            // Word's Delete(true) removes the rule control together with its contents. It does
            // nothing when the control cannot be found.
            Word.ContentControl control = Control;
            if (control != null)
            {
                control.Delete(true);
            }
        }

        internal void Cut()
        {
            // Cuts the rule control through Word; does nothing when the control cannot be found.
            Word.ContentControl control = Control;
            if (control != null)
            {
                control.Cut();
            }
        }

        internal void Copy()
        {
            // Copies the rule control through Word; does nothing when the control cannot be found.
            Word.ContentControl control = Control;
            if (control != null)
            {
                control.Copy();
            }
        }

        // --- Property bindings ---

        internal RulePropertyBindingCollection PropertyBindings
        {
            get
            {
                return _bindings;
            }
        }

        bool InsertPropertyControl(Word.Range range, PropertyDescriptor pd, bool lockContents)
        {
            // The property needs a node in the document's data store before a control can bind to
            // it, so a missing node is created with a null value.
            RuleDocumentStore store = DocumentManager.DocumentStore;
            XmlQualifiedName qname = XmlRuleUtilities.GetQualifiedName(pd.Name);
            var propertyNode = store.GetPropertyNode(this, qname.Name, qname.Namespace);
            if (propertyNode == null)
            {
                store.CreatePropertyNode(this, qname.Name, qname.Namespace, null);
            }
            
            // The control is described as a content control bound by XPath to the property node in
            // the store's data part. This lets Word keep the displayed text and the stored
            // property value in sync.
            ContentControlBuilder builder = new ContentControlBuilder();
            builder.Title = WordDocumentUtilities.GetPropertyControlTitle(pd, store.RuleCulture);
            builder.Tag = WordDocumentUtilities.RulePropertyTag;
            builder.InsertSpaceAfter = true;
            builder.PrefixMappings = store.PrefixMappings;
            builder.XPath = store.CreateXPathExpression(this, qname.Name, qname.Namespace);
            builder.StoreItemID = store.DocumentDataPart.Id;
            builder.Culture = this.Culture;
            builder.IsReadOnly = lockContents;

            Type propertyType = pd.PropertyType;
            // DateTime properties get a date picker control; every other type gets a text control.
            if (propertyType == typeof(DateTime))
            {
                builder.ControlType = Word.WdContentControlType.wdContentControlDate;
            }
            else
            {
                builder.ControlType = Word.WdContentControlType.wdContentControlText;
            }
            string ooxml = WordAddInUtilities.CreateXmlPackageFragment(builder.CreateWordML());
            try
            {
                // A COMException during insertion is reported through the add-in, and false is
                // returned so the caller skips selecting the new control.
                range.InsertXML(ooxml, ref missing);
            }
            catch (COMException exception)
            {
                DocumentManager.AddIn.ReportException(exception);
                return false;
            }
            return true;
        }

        public void InsertPropertyBinding(Word.Range range, string propertyName, bool select)
        {
            // Unknown property names are rejected with an ArgumentException before anything is
            // inserted.
            PropertyDescriptor pd = GetPropertyDescriptor(propertyName);
            if (pd == null)
            {
                throw new ArgumentException(WordAddInMessages.GetString("UnknownPropertyError.Message",
                                                                        propertyName));
            }
            bool lockContents = false;
            // For read-only properties a dialog asks whether to insert a locked control.
            // Cancelling aborts the insertion, and the dialog is disposed either way.
            if (pd.IsReadOnly)
            {
                InsertReadOnlyPropertyDialog dialog = new InsertReadOnlyPropertyDialog(DocumentManager.AddIn);
                try
                {
                    if (dialog.ShowDialog(new Win32Window(WordUtilities.GetHwnd(range.Application))) == DialogResult.Cancel)
                        return;
                    lockContents = dialog.UseLockedControl;
                }
                finally
                {
                    if (dialog != null)
                    {
                        ((IDisposable)dialog).Dispose();
                    }
                }
            }
            Word.Range controlRange = ControlRange;
            // When the target range is the whole control including its marks, it is collapsed to
            // just inside the start mark so the property control lands inside the artifact. For
            // example, 99..151 becomes an insertion point at 100.
            if (controlRange.Start == range.Start && controlRange.End == range.End)
            {
                int position = controlRange.Start + 1;
                range.Start = range.End = position;
            }
            int index = range.Start;
            if (InsertPropertyControl(range, pd, lockContents))
            {
                if (select)
                {
                    // One position after the insertion point lies inside the new control. Its
                    // parent control is selected only if it is a rule property control.
                    range = WordUtilities.CreateRange(DocumentManager.Document, index + 1, index + 1);
                    Word.ContentControl control = range.ParentContentControl;
                    if (control != null && WordAddInUtilities.IsRulePropertyControl(control))
                    {
                        control.Range.Select();
                    }
                }
            }
        }

        // --- ICustomPropertyDescriptor implementation ---

        protected override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Appends ArtifactSortIndex when it matches the requested attributes.
            // TypeDescriptor.GetProperties(this, true) ignores the custom type descriptor, so it
            // reads the class's own reflected properties instead of calling back into this
            // override.
            PropertyDescriptorCollection tmpProperties = base.GetProperties(attributes);
            PropertyDescriptor propDesc = TypeDescriptor.GetProperties(this, true).Find("ArtifactSortIndex", false);
            if (propDesc != null && propDesc.MatchAttributes(attributes))
            {
                tmpProperties.Insert(tmpProperties.Count, propDesc);
            }
            return tmpProperties;
        }

        // --- State Saving and property comparison ---

        internal void StoreState()
        {
            // Every property value is recorded by descriptor name. Only references are stored, so
            // the comparison in IsModified relies on object.Equals of those values.
            _savedState = new Dictionary<string, object>();
            foreach (PropertyDescriptor propDesc in Properties.GetProperties())
            {
                _savedState[propDesc.Name] = propDesc.GetValue(Properties);
            }
            if (IsA(RuleArtifactType.BrlRule))
            {
                _savedState["RuleText"] = RuleText;
            }
            else if (IsA(RuleArtifactType.Ruleflow))
            {
                // The ruleflow definition is copied into a new array so that later in-place
                // changes to Definition do not also change the snapshot.
                byte[] definitionCopy = null;
                byte[] definition = Definition as byte[];
                if (definition != null)
                {
                    definitionCopy = new byte[definition.Length];
                    Array.Copy(definition, definitionCopy, definition.Length);
                }
                _savedState["Definition"] = definitionCopy;
            }
        }

        internal bool IsModified
        {
            get
            {
                // With no snapshot, the artifact is always considered modified.
                if (_savedState == null)
                    return true;
                foreach (PropertyDescriptor propDesc in Properties.GetProperties())
                {
                    // Modified when a property is missing from the snapshot or its value differs
                    // from the stored one.
                    if (!_savedState.ContainsKey(propDesc.Name) ||
                        !object.Equals(propDesc.GetValue(this.Properties), _savedState[propDesc.Name]))
                    {
                        return true;
                    }
                }
                // BRL rules compare their current body text with the snapshot, and ruleflows
                // compare definition bytes. Any other type is always reported as modified.
                if (IsA(RuleArtifactType.BrlRule))
                {
                    return !object.Equals(RuleText, _savedState["RuleText"]);
                }
                if (IsA(RuleArtifactType.Ruleflow))
                {
                    return !CompareDefinitions(_savedState["Definition"] as byte[], Definition as byte[]);
                }
                return true;
            }
        }

        static bool CompareDefinitions(byte[] d1, byte[] d2)
        {
            // The same reference, including both null, counts as equal; null against non-null or a
            // length mismatch counts as different. Otherwise the arrays are compared byte by byte.
            if (d1 == d2) return true;
            if (d1 == null || d2 == null || d1.Length != d2.Length) return false;
            for (int i=0; i<d1.Length; i++) {
                if (d1[i] != d2[i]) return false;
            }
            return true;
        }

        internal void CopyPropertiesFrom(RuleDocumentArtifact srcElt)
        {
            foreach (PropertyDescriptor propDesc in srcElt.Properties.GetProperties())
            {
                // Properties that RuleModel treats as unique are skipped, so the copy does not
                // take over the source's unique values.
                if (!RuleModel.IsUniqueProperty(propDesc))
                {
                    propDesc.SetValue(this.Properties, propDesc.GetValue(srcElt.Properties));
                }
            }
        }

        // --- Editor resources ---

        public void RequestHelp()
        {
        }

        public object GetEditorResource(string name)
        {
            // Only "BackColor" and "Font" are served, from the dialog theme; any other name gives
            // null.
            if (name == "BackColor")
            {
                return RsoUITheme.DialogBackground;
            }
            if (name == "Font")
            {
                return RsoUITheme.DialogFont;
            }
            return null;
        }

        string IlrBRLElement.GetName()
        {
            return this.Name;
        }

        string IlrBRLElement.GetDocumentation()
        {
            // Read directly from the properties bag and cast to string.
            return (string)base.Properties["Documentation"];
        }

        ISet IlrBRLElement.GetCategoryFilter()
        {
            // The filter holds only the any-category marker.
            ISet set = new HashedSet();
            set.Add(IlrCategoryManager.ANY_CATEGORY);
            return set;
        }

        CultureInfo IlrBRLElement.GetLocale()
        {
            // Same source as the Culture property.
            return this.DocumentManager.DocumentStore.RuleCulture;
        }

        object IlrBRLElement.GetPropertyValue(string propName)
        {
            PropertyDescriptorCollection propertyDescriptors = base.Properties.GetProperties();
            // An exact descriptor name wins. Otherwise the first descriptor whose qualified name
            // has the requested local part is used, and null is returned when none matches.
            PropertyDescriptor propertyDescriptor = propertyDescriptors[propName] ??
                (from pd in propertyDescriptors.Cast<PropertyDescriptor>()
                 where XmlRuleUtilities.GetQualifiedName(pd.Name).Name == propName
                 select pd).FirstOrDefault();
            return (propertyDescriptor != null) ? propertyDescriptor.GetValue(Properties) : null;
        }

        public override string ToString()
        {
            // Shows the artifact's full name wherever it is converted to text.
            return FullName;
        }

        public void SyntaxTreeBuilt(IlrSyntaxTree tree)
        {
            // Called for each tree the parser builds, because ParserConfiguration registers this
            // artifact as the listener. It marks this artifact as the element being edited.
            tree.SetEditedElement(this);
        }
    }
}
