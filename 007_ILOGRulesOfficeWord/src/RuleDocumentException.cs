/*
 * Serializable exception for failures in rule document operations; its four constructors only
 * forward a message, an inner exception or both to System.Exception.
 */
using System;

namespace ILOG.Rules.Office.Word
{
    /// <summary> Exception for rule documents operations
    /// 
    /// </summary>
    [System.Serializable]
    public class RuleDocumentException:System.Exception
    {
        public RuleDocumentException()
        {
        }
        public RuleDocumentException(System.String message):base(message)
        {
        }
        public RuleDocumentException(System.String message, System.Exception innerException):base(message, innerException)
        {
        }
        /// <summary>
        /// Reuses the inner exception's message as its own, so innerException must not be null,
        /// since its Message is read before the base constructor runs.
        /// </summary>
        public RuleDocumentException(System.Exception innerException):base(innerException.Message, innerException)
        {
        }
    }
}
