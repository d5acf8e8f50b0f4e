namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	using ILOG.J2CsMapping.XML.Sax;
	using System.Collections;

	/// <summary>
	/// A content handler that records the elements and text it receives, so that they can be sent
	/// later, in the same order, to the handler of a parser.
	/// </summary>
	internal class SAXRecorder : DefaultHandler
	{
		/// <summary>The events: a string[3] (uri, local name, qualified name) with its attributes
		/// for a start tag, a string[3] alone for an end tag, a string for text.</summary>
		private IList events = new ArrayList();

		public override void StartElement(string uri, string localName, string qName, IAttributes attributes)
		{
			Attributes copy = new Attributes();
			for (int i = 0; i < attributes.GetLength(); i++)
			{
				copy.AddAttribute(attributes.GetURI(i), attributes.GetLocalName(i), attributes.GetQName(i),
					attributes.GetType(i), attributes.GetValue(i));
			}
			events.Add(new object[] { new string[] { uri, localName, qName }, copy });
		}

		public override void EndElement(string uri, string localName, string qName)
		{
			events.Add(new string[] { uri, localName, qName });
		}

		public override void Characters(char[] ch, int start, int length)
		{
			events.Add(new string(ch, start, length));
		}

		/// <summary>
		/// Sends the recorded events to the handler that the parser has when each event is sent.
		/// </summary>
		public void PlayBack(SaxParser reader)
		{
			foreach (object e in events)
			{
				if (e is string)
				{
					char[] text = ((string)e).ToCharArray();
					reader.Handler.Characters(text, 0, text.Length);
				}
				else if (e is string[])
				{
					string[] names = (string[])e;
					reader.Handler.EndElement(names[0], names[1], names[2]);
				}
				else
				{
					string[] names = (string[])((object[])e)[0];
					reader.Handler.StartElement(names[0], names[1], names[2], (IAttributes)((object[])e)[1]);
				}
			}
		}
	}
}
