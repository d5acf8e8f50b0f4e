/*
 * Wraps a decision-table ExpressionDefinition XML element. The expression text and the PlaceHolder
 * children, which hold a default value per position, are read and written directly in the XML. A
 * parsed business expression definition and two bit flags are rebuilt from them by ValidateCore.
 * Getters that depend on the parsed result call Validate first, and the ExpressionText and
 * DefaultValues setters call Invalidate after editing the XML. Validity, error listing and
 * completeness all come from that parsed definition and the default values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dt.Expression;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Dtx
{
    /// <summary>Models and validates <code>ExpressionDefinition</code> element from decision table.</summary>
    public class DTExpressionDefinition : DTElement
    {
        /// <summary>
        /// Shared zero-length result for PlaceHolders when there is no expression text, so no
        /// definition is consulted in that case.
        /// </summary>
        private static readonly IlrDTExpressionPlaceHolder[] NoPlaceHolder =
            new IlrDTExpressionPlaceHolder[0];

        private ExpressionDefinition _brlExpressionDefinition;

        /// <summary>
        /// Field initializers run in order before the static constructor, and CreateMask doubles
        /// its argument: if the base's LastUsedFlag were 4, IsCompleteFlag would be 8 and
        /// IsSpecifiedFlag 16.
        /// </summary>
        protected static readonly int IsCompleteFlag = BitVector32.CreateMask(LastUsedFlag);
        protected static readonly int IsSpecifiedFlag = BitVector32.CreateMask(IsCompleteFlag);

        static DTExpressionDefinition()
        {
            // Records the highest bit taken, so further masks created from LastUsedFlag start
            // above both of these.
            LastUsedFlag = IsSpecifiedFlag;
        }

        public DTExpressionDefinition(DTDocument dtDocument) :
            base(null, "ExpressionDefinition", "http://schemas.ilog.com/Rules/7.0/DecisionTable", dtDocument) {}

        /// <summary>Gets the associated definition element.</summary>
        public DTDefinition Definition
        {
            get { return ParentNode as DTDefinition; }
        }

        /// <summary>Gets the associated business expression definition.</summary>
        public ExpressionDefinition BrlExpressionDefinition
        {
            get
            {
                Validate();
                return _brlExpressionDefinition;
            }
        }

        /// <summary>
        /// Does every place holder have a default value.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                Validate();
                return GetFlag(IsCompleteFlag);
            }
        }

        public bool IsSpecified
        {
            get
            {
                Validate();
                return GetFlag(IsSpecifiedFlag);
            }
        }

        /// <summary>
        /// There is no error to report.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // An empty expression counts as valid whatever errors the blank definition holds;
                // otherwise a missing syntax tree or any recorded error makes it invalid.
                if (!IsSpecified) return true;

                ExpressionDefinition expressionDefinition = BrlExpressionDefinition;

                if (expressionDefinition.GetSyntaxTree() == null)
                    return false;

                return expressionDefinition.GetErrorManager().IsEmpty();
            }
        }

        /// <summary>
        /// Does at least one place holder have a default value.
        /// </summary>
        public bool HasDefaultValue
        {
            get
            {
                IList<string> values = DefaultValues;
                // Empty strings do not count as defaults, and with no PlaceHolder elements
                // DefaultValues is null.
                return values != null && values.Any(s => !string.IsNullOrEmpty(s));
            }
        }

        public IList<IlrDTExpressionPlaceHolder> PlaceHolders
        {
            get
            {
                return string.IsNullOrEmpty(ExpressionText) 
                    ? NoPlaceHolder 
                    : BrlExpressionDefinition.GetPlaceHolders();
            }
        }

        public void ResetExpression()
        {
            BrlExpressionDefinition.Reset();
        }

        protected override void ValidateCore()
        {
            bool isSpecified;
            _brlExpressionDefinition = CreateBrlExpressionDefinition(out isSpecified);

            IList<IlrDTExpressionPlaceHolder> placeHolders = PlaceHolders;
            IList<string> defaultValues = DefaultValues;
            // With no defaults at all, the expression is complete only when it has no
            // placeholders, and the loop's isComplete test then stops it before the null list is
            // read. Example: two placeholders with defaults ["a"] fail at index 1 because the list
            // is too short.
            var isComplete = defaultValues != null || placeHolders.Count == 0;

            for (int i = 0; i < placeHolders.Count && isComplete != false; i++)
            {
                if (i >= defaultValues.Count || defaultValues[i] == null)
                {
                    isComplete = false;
                }
            }

            SetFlag(IsCompleteFlag, isComplete);
            SetFlag(IsSpecifiedFlag, isSpecified);
        }

        private ExpressionDefinition CreateBrlExpressionDefinition(out bool isSpecified)
        {
            string brlText = ExpressionText;
            if (string.IsNullOrEmpty(brlText))
            {
                // No text, so a blank definition is built, shaped by whether the parent is a
                // condition definition.
                isSpecified = false;
                return DTExpressionUtilities.CreateBrlExpressionDefinition(
                    ExpressionManager, IsConditionExpression);
            }

            isSpecified = true;
            return ExpressionManager.CreateDefinitionExpression(brlText, DefaultValues);
        }

        private bool IsConditionExpression
        {
            get { return ParentNode is DTConditionDefinition; }
        }

        public string ExpressionText
        {
            get
            {
                string expression = DTUtilities.GetExpressionText(this);
                // Null from the XML helper becomes empty, so callers test for emptiness, not null.
                return expression ?? string.Empty;
            }
            set
            {
                DTUtilities.SetExpressionText(this, value, true);
                Invalidate();
            }
        }

        public IList<string> DefaultValues
        {
            get
            {
                IEnumerable<XmlElement> phElements = this.Elements("PlaceHolder");
                if (!phElements.Any())
                    return null;

                var results = new List<string>();
                foreach (XmlElement phElement in phElements)
                {
                    // Position must parse as an integer or XmlConvert throws. Gaps before it are
                    // padded with null, so the list index equals Position when elements come in
                    // ascending order: a lone Position 2 with default "a" gives [null, null, "a"].
                    int position = XmlConvert.ToInt32(phElement.GetAttribute("Position"));
                    position = System.Math.Min(position, 1000); // never create more than 1000 elements.

                    while (results.Count < position) results.Add(null);
                    XmlElement defaultValue = phElement.Element("DefaultValue");
                    results.Add(defaultValue != null ? defaultValue.InnerText : null);
                }
                return results;
            }
            set
            {
                // Existing PlaceHolder elements are copied to an array before removal, so the XML
                // is not changed while it is being enumerated.
                foreach (var ph in this.Elements("PlaceHolder").ToArray())
                    ph.Remove();
                if (value == null)
                    return;
                for (var i = 0; i < value.Count; i++)
                {
                    // Null entries are written as gaps, which the getter refills with null. So
                    // ["a", null, "b"] round-trips, while trailing nulls are dropped.
                    if (value[i] == null)
                        continue;
                    var placeHolder = OwnerDocument.CreateElement(null, "PlaceHolder", NamespaceURI);
                    placeHolder.SetAttribute("Position", XmlConvert.ToString(i));
                    XmlUtilities.AppendElement(placeHolder, "DefaultValue").AppendChild(
                        OwnerDocument.CreateCDataSection(value[i]));
                    AppendChild(placeHolder);
                }
                Invalidate();
            }
        }

        public IEnumerable<IlrDTError> GetBrlErrors()
        {
            IEnumerable<IlrDTError> errors = BrlExpressionDefinition.GetErrorManager().GetErrors().Cast<IlrDTError>();
            if (IsValid)
            {
                // Errors of severity 2 are hidden only while IsValid holds; the filter is lazy and
                // runs when the caller enumerates.
                errors = errors.Where(error => error.GetSeverity() != 2);
            }
            return errors;
        }

        public bool HasBrlErrors
        {
            // Unlike IsValid, this ignores IsSpecified and counts errors of every severity.
            get { return !BrlExpressionDefinition.GetErrorManager().IsEmpty(); }
        }
    }
}
