/*
 * Keeps per-artifact synchronization state, keyed by Guid, alongside optional version strings for
 * the business model, ruleset parameters and user schemas, plus a language name. Each artifact's
 * state is a "version.flag" string. The public setters build that string and GetStatus turns its
 * final character into a SynchronizationStatus. The XmlReader constructor loads the same XML that
 * Save writes, so the two round-trip. ToString gives that XML as indented text.
 */
using System;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class ArtifactSynchronizationStatus
	{
		private const string UserSchemasTagName = "UserSchemas";
		private const string RulesetParametersTagName = "RulesetParameters";
		private const string BomTagName = "BOM";
		private const string LanguageTagName = "Language";
		private const string ItemTagName = "Item";

		private string _bomVersion;
		private string _language;
		private string _ruleSetParametersVersion;
		private string _userSchemasVersion;

		/// <summary>
		/// Values are strings such as "7.0" or "7.1". A SortedList orders keys by Guid comparison,
		/// so Save writes Item elements in that order, not in insertion order.
		/// </summary>
		private readonly System.Collections.SortedList _status = new System.Collections.SortedList();


		public ArtifactSynchronizationStatus()
		{
		}

		public ArtifactSynchronizationStatus(System.Xml.XmlReader xmlReader)
		{
			ReadContent(xmlReader);
		}


		public SynchronizationStatus GetStatus(Guid uuid)
		{
			return GetStatus(GetStatusString(uuid));
		}

		private string GetStatusString(Guid uuid)
		{
			return _status[uuid] as string;
		}

		private static SynchronizationStatus GetStatus(string internalStatus)
		{
			SynchronizationStatusState state = SynchronizationStatusState.Uninitialized;

			// No entry gives Uninitialized. Otherwise only the last character counts: "4.0" gives
			// Synchronized, while "4.1" or "0.1" gives Modified.
			if (internalStatus != null)
			{
				int length = internalStatus.Length - 2;
				bool isModified = internalStatus[length + 1] != '0';
				state = isModified ? SynchronizationStatusState.Modified : SynchronizationStatusState.Synchronized;
			}

			return new SynchronizationStatus(state);
		}

		private void SetStatusString(Guid uuid, string newStatus)
		{
			_status[uuid] = newStatus;
		}

		public void RemoveStatus(Guid uuid)
		{
			_status.Remove(uuid);
		}


		public void SetSynchronizedStatus(Guid uuid, int version)
		{
			// Int32.MaxValue is rejected with ArithmeticException before anything is stored; the
			// version properties below do the same.
			if (version == Int32.MaxValue)
			{
				throw new ArithmeticException();
			}
			// A version of 7 is stored as "7.0", the synchronized form.
			SetStatusString(uuid, version.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".0");
		}

		public void SetModifiedStatus(Guid uuid)
		{
			string status = GetStatusString(uuid);
			string status2;
			if (status != null)
			{
				// "7.0" becomes "7.1". A string that is already modified, such as "7.1", has no
				// ".0" and stays the same.
				status2 = status.Replace(".0", ".1");
				SetStatusString(uuid, status2);
			}
			else
			{
				// An artifact with no entry yet is recorded as "1.1", which reads back as
				// Modified.
				SetStatusString(uuid, "1.1");
			}
		}

		public void SetNewStatus(Guid uuid)
		{
			// "0.1" ends in '1', so GetStatus reports Modified for a new artifact.
			SetStatusString(uuid, "0.1");
		}


		public int BusinessModelVersion
		{
			get
			{
				// An unset value reads as 0 here but as -1 in the other two version properties.
				// Setting -1 clears the field, so it reads back as 0 here.
				return _bomVersion != null ? System.Xml.XmlConvert.ToInt32(_bomVersion) : 0;
			}
			set
			{
				if (value == Int32.MaxValue)
				{
					throw new ArithmeticException();
				}
				// XmlConvert writes culture-independent digits, the form the getter's
				// XmlConvert.ToInt32 expects.
				_bomVersion = value == -1 ? null : System.Xml.XmlConvert.ToString(value);
			}
		}

		public string Language
		{
			get { return (_language == null) ? "" : _language; }
			set { _language = value; }
		}

		public int RuleSetParametersVersion
		{
			get
			{
				return _ruleSetParametersVersion != null ? System.Xml.XmlConvert.ToInt32(_ruleSetParametersVersion) : -1;
			}
			set
			{
				if (value == Int32.MaxValue)
				{
					throw new ArithmeticException();
				}
				_ruleSetParametersVersion = value == -1 ? null : System.Xml.XmlConvert.ToString(value);
			}
		}

		public int UserSchemasVersion
		{
			get
			{
				return _userSchemasVersion != null ? System.Xml.XmlConvert.ToInt32(_userSchemasVersion) : -1;
			}
			set
			{
				if (value == Int32.MaxValue)
				{
					throw new ArithmeticException();
				}
				_userSchemasVersion = value == -1 ? null : System.Xml.XmlConvert.ToString(value);
			}
		}


		private void ReadContent(System.Xml.XmlReader reader)
		{
			// MoveToContent positions the reader on the root element, and Read steps past it. The
			// loop then visits every later element at any depth. Names not listed are ignored, and
			// a repeated element overwrites the earlier value.
			reader.MoveToContent();
			while (reader.Read())
			{
				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					switch (reader.LocalName)
					{
						case ItemTagName:
							{
								reader.MoveToAttribute("guid");
								reader.ReadAttributeValue();
								// new Guid throws FormatException if the attribute is not in a
								// recognized Guid format.
								Guid uuid = new Guid(reader.Value);
								reader.MoveToAttribute("status");
								reader.ReadAttributeValue();
								_status[uuid] = reader.Value;
							}
							break;
						case LanguageTagName:
							{
								reader.MoveToAttribute("name");
								reader.ReadAttributeValue();
								_language = reader.Value;
							}
							break;
						case BomTagName:
							{
								reader.MoveToAttribute("status");
								reader.ReadAttributeValue();
								_bomVersion = reader.Value;
							}
							break;
						case RulesetParametersTagName:
							{
								reader.MoveToAttribute("status");
								reader.ReadAttributeValue();
								_ruleSetParametersVersion = reader.Value;
							}
							break;
						case UserSchemasTagName:
							{
								reader.MoveToAttribute("status");
								reader.ReadAttributeValue();
								_userSchemasVersion = reader.Value;
							}
							break;
					}
				}
			}
		}

		public void Save(System.Xml.XmlWriter writer)
		{
			Save(writer, true);
		}

		/// <summary>
		/// With writeDocument false, only the Items element is written, so a caller can embed it in
		/// a larger document. Null fields are left out and stay null when the XML is read back.
		/// </summary>
		public void Save(System.Xml.XmlWriter writer, bool writeDocument)
		{
			if (writeDocument)
			{
				// Passing true writes standalone="yes" in the XML declaration.
				writer.WriteStartDocument(true);
			}
			writer.WriteStartElement("Items");
			var it = _status.Keys.GetEnumerator();
			while (it.MoveNext())
			{
				var key = (Guid)it.Current;
				writer.WriteStartElement(ItemTagName);
					writer.WriteAttributeString("guid", key.ToString());
					writer.WriteAttributeString("status", _status[key] as string);
				writer.WriteEndElement();
			}
			if (_language != null)
			{
				writer.WriteStartElement(LanguageTagName);
					writer.WriteAttributeString("name", _language);
				writer.WriteEndElement();
			}
			if (_bomVersion != null)
			{
				writer.WriteStartElement(BomTagName);
					writer.WriteAttributeString("status", _bomVersion);
				writer.WriteEndElement();
			}
			if (_ruleSetParametersVersion != null)
			{
				writer.WriteStartElement(RulesetParametersTagName);
					writer.WriteAttributeString("status", _ruleSetParametersVersion);
				writer.WriteEndElement();
			}
			if (_userSchemasVersion != null)
			{
				writer.WriteStartElement(UserSchemasTagName);
					writer.WriteAttributeString("status", _userSchemasVersion);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			if (writeDocument)
			{
				writer.WriteEndDocument();
			}
		}

		public override string ToString()
		{
			using (var writer = new System.IO.StringWriter())
			{
				System.Xml.XmlTextWriter xmlTextWriter = null;
				try
				{
					xmlTextWriter = new System.Xml.XmlTextWriter(writer)
					{
						Formatting = System.Xml.Formatting.Indented
					};
					Save(xmlTextWriter);
				}
				finally
				{
					// Closing the XmlTextWriter flushes its buffer into the StringWriter before
					// writer.ToString reads the text.
					if (xmlTextWriter != null)
					{
						xmlTextWriter.Close();
					}
				}
				return writer.ToString();
			}
		}
	}

}
