// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace ILOG.J2CsMapping.XML.Sax
{
	/// <summary>
	/// A namespace-aware SAX parser over System.Xml.XmlReader (org.xml.sax.XMLReader). Events go
	/// to whichever Handler is set at the time of each event, so handlers may pass control on
	/// while the document is read. Schema validation is on when the schema validation feature is
	/// set and schema sources are given.
	/// </summary>
	public class SaxParser
	{
		private const string SchemaValidationFeature = "http://apache.org/xml/features/validation/schema";
		private const string SchemaSourceProperty = "http://java.sun.com/xml/jaxp/properties/schemaSource";

		private readonly Dictionary<string, bool> features = new Dictionary<string, bool>();
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public IContentHandler Handler { get; set; }

		public IErrorHandler ErrorHandler { get; set; }

		public void SetFeature(string name, bool value)
		{
			features[name] = value;
		}

		public void SetProperty(string name, object value)
		{
			properties[name] = value;
		}

		/// <summary>
		/// Reads the whole document and sends its events. A malformed document is reported to
		/// the error handler as a fatal error and thrown as SAXParseException.
		/// </summary>
		public virtual void Parse(TextReader input)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Parse;
			settings.XmlResolver = null;
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			bool validate;
			object sources;
			if (features.TryGetValue(SchemaValidationFeature, out validate) && validate && properties.TryGetValue(SchemaSourceProperty, out sources))
			{
				settings.ValidationType = ValidationType.Schema;
				settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
				foreach (object source in sources is string ? new object[] { sources } : (IEnumerable)sources)
					settings.Schemas.Add(null, source.ToString());
				settings.ValidationEventHandler += OnValidation;
			}
			try
			{
				using (XmlReader reader = XmlReader.Create(input, settings))
				{
					IContentHandler handler = Handler;
					if (handler != null)
					{
						handler.SetDocumentLocator(new ReaderLocator((IXmlLineInfo)reader));
						handler.StartDocument();
					}
					while (reader.Read())
						SendEvent(reader);
					if (Handler != null)
						Handler.EndDocument();
				}
			}
			catch (XmlException e)
			{
				SAXParseException exception = new SAXParseException(e.Message, new Locator(e.LineNumber, null), e);
				if (ErrorHandler != null)
					ErrorHandler.FatalError(exception);
				throw exception;
			}
		}

		private void SendEvent(XmlReader reader)
		{
			IContentHandler handler = Handler;
			if (handler == null)
				return;
			switch (reader.NodeType)
			{
				case XmlNodeType.Element:
					string uri = reader.NamespaceURI, localName = reader.LocalName, qName = reader.Name;
					bool empty = reader.IsEmptyElement;
					Attributes attributes = new Attributes();
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
							attributes.AddAttribute(reader.NamespaceURI, reader.LocalName, reader.Name, "CDATA", reader.Value);
					}
					reader.MoveToElement();
					handler.StartElement(uri, localName, qName, attributes);
					if (empty && Handler != null)
						Handler.EndElement(uri, localName, qName);
					break;
				case XmlNodeType.EndElement:
					handler.EndElement(reader.NamespaceURI, reader.LocalName, reader.Name);
					break;
				case XmlNodeType.Text:
				case XmlNodeType.CDATA:
				case XmlNodeType.Whitespace:
				case XmlNodeType.SignificantWhitespace:
					char[] text = reader.Value.ToCharArray();
					handler.Characters(text, 0, text.Length);
					break;
			}
		}

		private void OnValidation(object sender, ValidationEventArgs e)
		{
			SAXParseException exception = new SAXParseException(e.Message,
				new Locator(e.Exception == null ? -1 : e.Exception.LineNumber, null), e.Exception);
			if (ErrorHandler == null)
				return;
			if (e.Severity == XmlSeverityType.Warning)
				ErrorHandler.Warning(exception);
			else
				ErrorHandler.Error(exception);
		}

		/// <summary>Follows the line of the reader.</summary>
		private sealed class ReaderLocator : Locator
		{
			private readonly IXmlLineInfo lineInfo;

			internal ReaderLocator(IXmlLineInfo lineInfo)
			{
				this.lineInfo = lineInfo;
			}

			public override int LineNumber
			{
				get { return lineInfo.HasLineInfo() ? lineInfo.LineNumber : -1; }
			}
		}
	}
}
