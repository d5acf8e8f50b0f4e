// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The open documents, indexed from 1 or by name.</summary>
	public class Documents : IEnumerable
	{
		private readonly Application _application;
		private readonly List<Document> _documents = new List<Document>();
		private int _created;

		internal Documents(Application application)
		{
			_application = application;
		}

		public int Count
		{
			get { return _documents.Count; }
		}

		public Document this[object Index]
		{
			get { return Index is string ? _documents.Find(d => d.Name == (string)Index || d.FullName == (string)Index) : _documents[System.Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>Creates an empty document and raises NewDocument.</summary>
		public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
		{
			Document document = new Document(_application, null, "Document" + (++_created), false);
			_documents.Add(document);
			_application.OnDocumentAdded(document, false);
			return document;
		}

		/// <summary>Opens a document saved by the stand-in (its body and custom XML parts) and raises DocumentOpen.</summary>
		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
			ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
			ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
		{
			string fullName = Path.GetFullPath((string)FileName);
			Document document = new Document(_application, fullName, Path.GetFileName(fullName), ReadOnly is bool && (bool)ReadOnly);
			// A file that does not exist opens here as an empty document under that name, whereas
			// Word raises an error.
			if (File.Exists(fullName))
			{
				document.Load(fullName);
			}
			_documents.Add(document);
			_application.OnDocumentAdded(document, true);
			return document;
		}

		internal bool Contains(Document document)
		{
			return _documents.Contains(document);
		}

		internal void Remove(Document document)
		{
			_documents.Remove(document);
			if (_documents.Count > 0)
			{
				_application.Activate(_documents[_documents.Count - 1]);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _documents.GetEnumerator();
		}
	}
}
