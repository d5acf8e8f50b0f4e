using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Base.Xml;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml
{
	/// <summary>
	/// <para class="JCOD_SHORT">
	/// A JRules XML document loader.
	/// </para>
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrXmlDefaultService : IlrXmlService
		, ILOG.CoreRuleEngine.Util.Xml.IlrXmlConstants
	{
		internal IlrXmlDefaultConverterManager converterManager = null;
		protected internal IlrErrorManager errorManager = null;
		/// <summary>
		/// Stored by SetValidating, but the reading code shown here does not consult it.
		/// </summary>
		internal bool validating = false;

		protected internal object transformer = null;

		public IlrXmlDefaultService(IlrErrorManager errorManager,
									bool objectGraphSupport)
			: this(errorManager, new IlrXmlDefaultConverterManager(errorManager, objectGraphSupport))
		{
		}

		public IlrXmlDefaultService(IlrErrorManager errorManager, IlrXmlDefaultConverterManager converterManager)
		{
			validating = false;
			this.errorManager = errorManager;
			this.converterManager = converterManager;
		}

		/// <summary>
		/// <para class="JCOD_SHORT">
		/// Adds a custom XML converter.</para>
		/// </summary>
		/// <param name="converter">The converter to add.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddConverter(IlrXmlConverter converter)
		{
			this.converterManager.AddConverter(converter);
		}

		/// <summary>
		/// <para class="JCOD_SHORT">
		/// Removes a custom XML converter.</para>
		/// </summary>
		/// <param name="converter">The converter to remove.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveConverter(IlrXmlConverter converter)
		{
			this.converterManager.RemoveConverter(converter);
		}

		/// <summary>
		/// <para class="JCOD_SHORT">
		/// Returns an array of warnings generated when XML data are
		/// read or write.</para>
		/// </summary>
		/// <returns>An array of warnings.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrWarning[] GetWarnings()
		{
			return this.errorManager.GetWarnings();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValidating(bool validating)
		{
			this.validating = validating;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ReadObject(TextReader reader,
								 String readerPublicId,
								 IDictionary datas,
                                 Type expectedType)
		{
			// Warnings and errors from an earlier call are cleared first, so GetWarnings reports
			// only this read.
			this.errorManager.Reset();

			object obj_ret = null;
			XmlTextReader rdr = new XmlTextReader(reader);
			// With no resolver, external entities and DTDs are not fetched while the document
			// loads.
			rdr.XmlResolver = null;
			XmlDocument doc = new XmlDocument();
			// Malformed XML throws XmlException from here, before any converter runs.
			doc.Load(rdr);
			obj_ret = converterManager.ReadObject(doc, datas, expectedType);
			return obj_ret;
		}

        public object ReadObject(Stream mask, String readerPublicId, IDictionary datas, Type expectedType)
		{
			return ReadObject(new StreamReader(mask), readerPublicId, datas, expectedType);
		}

        public virtual void WriteObject(object obj, Stream os, IDictionary datas)
        {
            WriteObject(obj, null, os, datas);
        }

        public virtual void WriteObject(object obj, IlrQName elementQName, Stream os, IDictionary datas)
        {
            StreamWriter writer = new StreamWriter(os);
            WriteObject(obj, elementQName, writer, datas);
            writer.Flush();
        }

        public void AddSingleton(String id, object singleton)
        {
            converterManager.AddSingleton(id, singleton);
        }

		private IlrXmlNamespaceManager CreateNamespaceManager() {
            IlrXmlNamespaceManager namespaceManager = new IlrXmlNamespaceManager();
            // Declares the xsi prefix for the written document, using the 2000/10 schema-instance
            // namespace.
            namespaceManager.AddNamespace("xsi", "http://www.w3.org/2000/10/XMLSchema-instance");
	        return namespaceManager;
		}

        /// <summary>
		/// <para class="JCOD_SHORT">
		/// Serializes a JRules object in a text stream.</para>
		/// </summary>
		/// <param name="obj">The JRules object to serialize.</param>
		/// <param name="writer">The output text stream.</param>
		/// <param name="datas">A hashtable containing additional data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void WriteObject(object obj, TextWriter writer, IDictionary datas)
		{
			// A null element name leaves the choice of root element to the converter manager.
			WriteObject(obj, null, writer, datas);
		}
		/// <summary>
		/// <para class="JCOD_SHORT">
		/// Serializes a JRules object in a text stream on a named element.</para>
		/// </summary>
		/// <param name="obj">The JRules object to serialize.</param>
		/// <param name="elementQName">The qualified name of the root element in the XML output.</param>
		/// <param name="writer">The output text stream.</param>
		/// <param name="datas">A hashtable containing additional data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void WriteObject(object obj, IlrQName elementQName, TextWriter writer, IDictionary datas)
		{
			// Errors are cleared first so that the check after writing sees only this call's
			// errors.
			this.errorManager.Reset();

			XmlDocument doc = new XmlDocument();
			converterManager.WriteObject(obj, elementQName, CreateNamespaceManager(), doc, datas);
			// The document is written out before errors are checked, so output may already have
			// been produced when the exception is thrown.
			WriteDocument(doc, writer);
			if (this.errorManager.HasErrors())
				throw this.errorManager.CreateException();
		}

		private void WriteDocument(XmlDocument doc, TextWriter writer)
		{
			// The writer is neither flushed nor closed here, so flushing the text writer is the
			// caller's task.
			XmlWriter wr = new XmlTextWriter(writer);
			doc.WriteContentTo(wr);
		}
	}
}
