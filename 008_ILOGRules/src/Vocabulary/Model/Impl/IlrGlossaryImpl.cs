using System;
using System.Collections;
using System.IO;
using System.Xml;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Vocabulary.Model.Helper;

using ILOG.Rules.Vocabulary.Model.Event;

namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// The terms of a glossary by label. Adding or removing a term notifies feature
	/// <see cref="TERMS"/>; the changes of its terms are passed on to its listeners.
	/// </summary>
	public class IlrGlossaryImpl : IlrNotifierImpl, IlrGlossary
	{
		/// <summary>
		/// Feature identifier carried by the add and remove notifications for terms.
		/// </summary>
		public const int TERMS = 121;

		private readonly Hashtable _terms = new Hashtable();
		/// <summary>
		/// One listener is shared by all terms, so the duplicate check in AddListener and the match
		/// in RemoveListener both find it.
		/// </summary>
		private readonly TermListener _termListener;

		public IlrGlossaryImpl()
		{
			_termListener = new TermListener(this);
		}

		public ISet IdSet()
		{
			return new HashedSet(_terms.Keys);
		}

		public ISet TermSet()
		{
			return new HashedSet(_terms.Values);
		}

		public int GetTermCount()
		{
			return _terms.Count;
		}

		public bool AddTerm(IlrTerm term)
		{
			// Labels are unique. A term whose label is already present is refused, and nothing is
			// notified.
			if (_terms.ContainsKey(term.GetLabel()))
			{
				return false;
			}
			// The key is the label at adding time. A later SetLabel does not change the key, so
			// GetTerm still finds the term by its old label.
			_terms[term.GetLabel()] = term;
			// A term that is not a notifier is stored, but its changes are not passed on.
			IlrNotifier notifier = term as IlrNotifier;
			if (notifier != null)
			{
				notifier.AddListener(_termListener);
			}
			// On add the old value is null and the term is the new value.
			Notify(new IlrNotificationImpl(this, TERMS, IlrNotificationImpl.ADD, null, term));
			return true;
		}

		public bool RemoveTerm(IlrTerm term)
		{
			// The term is looked up by identity, so a term whose label changed is still found.
			object key = null;
			foreach (DictionaryEntry entry in _terms)
			{
				if (entry.Value == term)
				{
					key = entry.Key;
					break;
				}
			}
			if (key == null)
			{
				return false;
			}
			_terms.Remove(key);
			IlrNotifier notifier = term as IlrNotifier;
			if (notifier != null)
			{
				notifier.RemoveListener(_termListener);
			}
			// A remove notification carries the term as both old and new value.
			Notify(new IlrNotificationImpl(this, TERMS, IlrNotificationImpl.REMOVE, term, term));
			return true;
		}

		public bool ContainTerm(IlrTerm term)
		{
			// Linear scan over the values using Equals.
			return _terms.ContainsValue(term);
		}

		public IlrTerm GetTerm(string termLabel)
		{
			// A null label gives null instead of reaching the Hashtable, which throws on a null
			// key.
			return termLabel == null ? null : (IlrTerm)_terms[termLabel];
		}

		/// <summary>
		/// Adds the terms written by <see cref="Write"/>.
		/// </summary>
		public void Read(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			// With no resolver, external DTDs and entities referenced by the document are not
			// fetched.
			document.XmlResolver = null;
			document.Load(stream);
			foreach (XmlNode node in document.DocumentElement.ChildNodes)
			{
				XmlElement termElement = node as XmlElement;
				// Comments, whitespace and elements other than Term are skipped.
				if (termElement == null || termElement.LocalName != "Term")
				{
					continue;
				}
				// A label already in the glossary reuses that term, so reading merges gender and
				// properties into it instead of adding a second term.
				IlrTerm term = GetTerm(termElement.GetAttribute("Label"));
				if (term == null)
				{
					term = IlrGlossaryHelper.CreateTerm(termElement.GetAttribute("Label"));
					AddTerm(term);
				}
				if (termElement.HasAttribute("Gender"))
				{
					term.SetGender(IlrGender.Get(termElement.GetAttribute("Gender")));
				}
				foreach (XmlNode child in termElement.ChildNodes)
				{
					XmlElement property = child as XmlElement;
					if (property != null && property.LocalName == "Property")
					{
						// A Property replaces any value of the same name, so the last element
						// wins.
						term.AddTermProperty(property.GetAttribute("Name"), property.InnerText);
					}
				}
			}
		}

		/// <summary>
		/// Writes the terms as XML: one Term element a term, with its properties.
		/// </summary>
		public void Write(Stream stream)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			// CloseOutput is left false, so the stream stays open after the writer is disposed.
			// Disposing flushes the output.
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				writer.WriteStartElement("Glossary");
				// Terms come out in hashtable order, not in the order they were added.
				foreach (IlrTerm term in _terms.Values)
				{
					writer.WriteStartElement("Term");
					writer.WriteAttributeString("Label", term.GetLabel());
					if (term.GetGender() != null)
					{
						// The term also stores gender as a property, so it is written both here
						// and as a Property element.
						writer.WriteAttributeString("Gender", term.GetGender().GetName());
					}
					foreach (DictionaryEntry property in term.GetTermProperties())
					{
						writer.WriteStartElement("Property");
						writer.WriteAttributeString("Name", (string)property.Key);
						writer.WriteString((string)property.Value);
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		private class TermListener : IlrListener
		{
			private readonly IlrGlossaryImpl _glossary;

			public TermListener(IlrGlossaryImpl glossary)
			{
				_glossary = glossary;
			}

			public void NotifyChanged(IlrNotification notification)
			{
				// Notifications are passed on unchanged, so their notifier is the term, not the
				// glossary.
				_glossary.Notify(notification);
			}
		}
	}
}
