using ILOG.Rules.Utilities;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// The BomMessage class encapsulates a message describing an error or a warning related to a named element
    /// of an object model, and provides also information about the severity of the message.
    /// </summary>
    [System.Serializable]
    public class BomMessage : ErrorMessage
    {
        private string _memberName;

        /// <summary>
        /// Constructs a BomMessage object with the specified severity, caption, and message.
        /// </summary>
        /// <param name="severity">The severity of the message.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="message">The content of the message.</param>
        public BomMessage(ErrorMessageSeverity severity, string caption, string message)
            : base(severity, caption, message)
        {
        }

        /// <summary>
        /// Constructs a BomMessage object with the specified severity, caption, message, and member.
        /// </summary>
        /// <param name="severity">The severity of the message.</param>
        /// <param name="caption">The caption of the message.</param>
        /// <param name="message">The content of the message.</param>
        /// <param name="memberName">The member to which this error applies.</param>
        public BomMessage(ErrorMessageSeverity severity, string caption, string message, string memberName)
            : base(severity, caption, message)
        {
            _memberName = memberName;
        }

        /// <summary>
        /// Gets the unique name of the BOM member to which this message applies.
        /// </summary>
        /// <value>The unique name of the BOM member to which this message applies.</value>
        public string MemberName
        {
            get { return _memberName; }
        }

        /// <summary>
        /// Gets a suitable display name from the specified name.
        /// </summary>
        /// <param name="uniqueName">The type unique name.</param>
        /// <returns>A string that contains the display name of the specified type name.</returns>
        public static string GetDisplayName(string uniqueName)
        {
            // A declaring type name is stripped along with the separator after it; for "A.B" with
            // declaring type "A" the result is "B".
            string declaringTypeName = BomUtilities.GetDeclaringTypeName(uniqueName);
            if (declaringTypeName.Length > 0)
            {
                return uniqueName.Substring(declaringTypeName.Length + 1);
            }
            return uniqueName;
        }
    }  // End of class BomMessage
}
