using System;
using System.Collections.Generic;
using System.Xml;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Xml
{
    /// <summary>
    /// What loading or migrating a document gave: the document (null when it failed), the
    /// messages, and whether a migration changed it.
    /// </summary>
    public class DocumentLoaderResult
    {
        private readonly List<ErrorMessage> _errors = new List<ErrorMessage>();

        public DocumentLoaderResult(XmlDocument document, ErrorMessage[] errors, bool migrationPerformed)
        {
            Document = document;
            MigrationPerformed = migrationPerformed;
            if (errors != null)
            {
                _errors.AddRange(errors);
            }
        }

        public XmlDocument Document { get; private set; }

        /// <summary>
        /// True if a migration step changed the document.
        /// </summary>
        public bool MigrationPerformed { get; private set; }

        public ErrorMessage[] Errors
        {
            get { return _errors.ToArray(); }
        }

        /// <summary>
        /// True when there is a document to go on with.
        /// </summary>
        public bool Completed
        {
            get { return Document != null; }
        }

        /// <summary>
        /// True when there is a document and no error or fatal message.
        /// </summary>
        public bool Succeeded
        {
            get
            {
                return Completed && !_errors.Exists(e => e.Severity == ErrorMessageSeverity.Fatal || e.Severity == ErrorMessageSeverity.Error
                    || e.Severity == ErrorMessageSeverity.SystemError || e.Severity == ErrorMessageSeverity.SemanticError);
            }
        }

        /// <summary>
        /// Takes in the result of a next step: its document and messages.
        /// </summary>
        public void Combine(DocumentLoaderResult next)
        {
            Document = next.Document;
            MigrationPerformed |= next.MigrationPerformed;
            _errors.AddRange(next._errors);
        }
    }
}
