using ILOG.Rules.Dt.Error;
using System;
using System.Collections;

namespace ILOG.Rules.Dtx
{
    /// <summary>
    /// An element for decision tables preconditions.
    /// </summary>
    public class DTPreconditions : DTElement
    {
        /// <summary>
        /// Constructs a <c>DTPreconditions</c> instance.
        /// </summary>
        /// <param name="dtDocument">The owning decision table document.</param>
        protected internal DTPreconditions(DTDocument dtDocument)
            : base(null, "Preconditions", "http://schemas.ilog.com/Rules/7.0/DecisionTable", dtDocument)
        {
        }

        /// <summary>
        /// Checks the validity of the content of this element.
        /// </summary>
        /// <seealso cref="ExpressionText"/>
        public bool IsValid
        {
            get
            {
                // Empty text counts as valid, as does a precondition with no owning document;
                // otherwise the tree must parse and the error manager must hold no errors.
                return
                    ExpressionText.Length == 0 ||
                    DTDocument == null ||
                    (DTDocument.ExpressionManager.GetPreconditionsTree() != null &&
                    DTDocument.ExpressionManager.GetErrorManager().GetErrors().Count == 0);
            }
        }

        /// <summary>
        /// Returns the preconditions errors if any.
        /// </summary>
        /// <returns>Non-null collection of errors.</returns>
        internal ICollection GetBrlErrors()
        {
            if (IsValid)
            {
                // An empty array is returned so callers never get null, as the summary promises.
                return new IlrDTError[0];
            }
            // These are all errors held by the document's error manager, not only those raised by
            // the preconditions.
            return DTDocument.ExpressionManager.GetErrorManager().GetErrors();
        }

        /// <summary>
        /// Gets or sets the text describing the preconditions.
        /// </summary>
        /// <remarks>
        /// <para>
        ///  The "dt" namespace qualifier must be removed.
        /// </para>
        /// <example>
        /// For instance:
        /// <code>
        ///  DTPreconditions preconds = ar.DTDocument.Preconditions;
        ///  preconds.ExpressionText = "age>=18";
        /// </code>
        /// </example>
        /// </remarks>
        public String ExpressionText
        {
            get
            {
                String precond = DTUtilities.GetExpressionText(this);
                // A missing expression is given as an empty string, never null, so IsValid's
                // length check is always safe.
                return (precond != null) ? precond : String.Empty;
            }
            set
            {
                DTUtilities.SetExpressionText(this, value, true);
            }
        }
    }
}
