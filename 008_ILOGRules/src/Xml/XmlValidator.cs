using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Xml
{
    /// <summary>
    /// Reads XML while validating it against schemas, and keeps the validation messages.
    /// </summary>
    public class XmlValidator
    {
        private readonly XmlSchemaValidationFlags _flags;
        private readonly List<ErrorMessage> _errors = new List<ErrorMessage>();

        public XmlValidator(XmlSchemaValidationFlags flags)
        {
            _flags = flags;
        }

        /// <summary>
        /// A reader that validates the stream against the schemas as it is read.
        /// </summary>
        public XmlReader CreateReader(Stream input, XmlSchemaSet schemas, bool closeInput)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CloseInput = closeInput;
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationFlags = _flags | XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.Schemas = schemas;
            settings.ValidationEventHandler += OnValidation;
            return XmlReader.Create(input, settings);
        }

        private void OnValidation(object sender, ValidationEventArgs e)
        {
            ErrorMessage message = new ErrorMessage(
                e.Severity == XmlSeverityType.Error ? ErrorMessageSeverity.Error : ErrorMessageSeverity.Warning,
                string.Empty, e.Message);
            message.Exception = e.Exception;
            if (e.Exception != null)
            {
                message.Line = e.Exception.LineNumber;
                message.Column = e.Exception.LinePosition;
                message.Url = e.Exception.SourceUri;
            }
            _errors.Add(message);
        }

        /// <summary>
        /// The validation errors met so far; warnings are not counted.
        /// </summary>
        public ErrorMessage[] GetErrors()
        {
            return _errors.FindAll(e => e.Severity == ErrorMessageSeverity.Error).ToArray();
        }
    }
}
