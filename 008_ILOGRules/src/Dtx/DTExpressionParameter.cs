using System;
using System.Collections.Specialized;

namespace ILOG.Rules.Dtx
{
    /// <summary>
    /// Represents a parameter of a <see cref="DTExpressionInstance"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Each parameter is associated with a rule language parameter.
    /// </para>
    /// </remarks>
    public class DTExpressionParameter : DTElement
    {
        protected static readonly int IsStringParamFlag;

        static DTExpressionParameter()
        {
            // Takes the next free bit after the base class's flags and then moves LastUsedFlag on,
            // so subclasses that allocate after it get a distinct bit.
            IsStringParamFlag = BitVector32.CreateMask(LastUsedFlag);
            LastUsedFlag = IsStringParamFlag;
        }

        /// <summary>
        /// Constructs a <c>DTExpressionParameter</c> instance.
        /// </summary>
        /// <param name="dtDocument">The owning decision table document.</param>
        protected internal DTExpressionParameter(DTDocument dtDocument)
            : base(null, "Param", "http://schemas.ilog.com/Rules/7.0/DecisionTable", dtDocument)
        {
        }

        protected override void InvalidateCore()
        {
            base.InvalidateCore();
        }

        protected override void ValidateCore()
        {
        }

        /// <summary>
        /// The text of this expression parameter.
        /// </summary>
        /// <returns>
        /// The expression parameter text.
        /// </returns>
        public String ParameterText
        {
            get
            {
                // Null, not an empty string, signals an empty parameter; callers must tell null
                // apart from "".
                return (!IsEmpty ? InnerText : null);
            }
        }

        /// <summary>
        /// Sets the text of this <c>DTExpressionParameter</c> element,
        /// optionally wrapping the content in a CDATA section.
        /// </summary>
        /// <param name="text">The new text for the element.</param>
        /// <param name="useCData">Specifies whether the text
        /// should be wrapped in a CDATA section.</param>
        public void SetParameterText(String text, bool useCData)
        {
            DTUtilities.SetElementText(this, text, useCData);
        }

        /// <summary>
        /// Checks the validity of the content of this element.
        /// </summary>
        /// <seealso cref="ParameterText"/>
        [Obsolete("Use DTExpressionInstance.IsParameterValid instead")]
        public bool IsValid
        {
            get
            {
                // Validate runs before the flag is read so the result reflects the current text
                // rather than a stale cached state.
                Validate();
                return GetFlag(IsValidFlag);
            }
        }

        /// <summary>
        /// Indicates whether this element is empty.
        /// </summary>
        /// <value>
        /// <c>true</c> if the element has no content or an empty string as its content;
        /// otherwise <c>false</c>.
        /// </value>
        public new bool IsEmpty
        {
            // An element with no child nodes counts as empty even when the base flag says
            // otherwise.
            get { return base.IsEmpty || !HasChildNodes; }
            set { base.IsEmpty = value; }
        }

        /// <summary>
        /// Gets the Decision Table expression
        /// that is the parent of this parameter.
        /// </summary>
        /// <returns>
        /// The Decision Table expression.
        /// </returns>
        public DTExpressionInstance Expression
        {
            get
            {
                // The cast throws if the parameter sits under a parent node that is not an
                // expression instance.
                return (DTExpressionInstance)ParentNode;
            }
        }
    }
}
