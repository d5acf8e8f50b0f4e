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

        /// <summary>
        /// A validator with the flags of a default XmlReaderSettings.
        /// </summary>
        public XmlValidator()
            : this(XmlSchemaValidationFlags.ProcessIdentityConstraints | XmlSchemaValidationFlags.AllowXmlAttributes)
        {
        }

        public XmlValidator(XmlSchemaValidationFlags flags)
        {
            _flags = flags;
        }

        /// <summary>
        /// Reader settings that validate against their Schemas and report to this validator.
        /// </summary>
        public XmlReaderSettings CreateReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationFlags = _flags | XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += OnValidation;
            return settings;
        }

        /// <summary>
        /// A reader that validates the stream against the schemas as it is read.
        /// </summary>
        public XmlReader CreateReader(Stream input, XmlSchemaSet schemas, bool closeInput)
        {
            XmlReaderSettings settings = CreateReaderSettings();
            settings.CloseInput = closeInput;
            settings.Schemas = schemas;
            return XmlReader.Create(input, settings);
        }

        /// <summary>
        /// A reader that validates the text against the schemas as it is read.
        /// </summary>
        public XmlReader CreateReader(TextReader input, XmlSchemaSet schemas)
        {
            XmlReaderSettings settings = CreateReaderSettings();
            settings.Schemas = schemas;
            return XmlReader.Create(input, settings);
        }

        /// <summary>
        /// The errors met in reading the whole text against the schemas; a text that is not
        /// well-formed gives one error.
        /// </summary>
        public static ErrorMessage[] Validate(TextReader input, XmlSchemaSet schemas)
        {
            XmlValidator validator = new XmlValidator();
            try
            {
                using (XmlReader reader = validator.CreateReader(input, schemas))
                {
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (XmlException e)
            {
                ErrorMessage message = new ErrorMessage(ErrorMessageSeverity.Error, string.Empty, e.Message);
                message.Exception = e;
                message.Line = e.LineNumber;
                message.Column = e.LinePosition;
                validator._errors.Add(message);
            }
            return validator.GetErrors();
        }

        /// <summary>
        /// The errors, one a line, or null when there are none.
        /// </summary>
        public static string GetErrorLog(ErrorMessage[] errors)
        {
            if (errors == null || errors.Length == 0)
            {
                return null;
            }
            return string.Join(Environment.NewLine, Array.ConvertAll(errors, e => e.ToString()));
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

        public bool HasError
        {
            get { return _errors.Exists(e => e.Severity == ErrorMessageSeverity.Error); }
        }

        /// <summary>
        /// The validation errors met so far, one a line, or null when there are none.
        /// </summary>
        public string GetErrorLog()
        {
            return GetErrorLog(GetErrors());
        }
    }
}
