namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	using ILOG.J2CsMapping.XML.Sax;
	using System.Text;

	/// <summary>
	/// A SAX handler that takes over the events of the parser for one element. The parent activates
	/// it on the start tag of that element; it collects the text of the elements inside and hands the
	/// events back to its parent on the end tag (see IsEnclosingTag).
	/// </summary>
	internal abstract class ChainedSAXHandler : DefaultHandler
	{
		private ChainedSAXHandler parent;
		private Locator locator;
		private StringBuilder buffer = new StringBuilder();

		/// <summary>
		/// Tells whether the end tag named localName closes the element this handler reads.
		/// </summary>
		public abstract bool IsEnclosingTag(string localName);

		internal ChainedSAXHandler GetParent()
		{
			return parent;
		}

		/// <summary>
		/// The parser that sends the events: the one of the root handler.
		/// </summary>
		public virtual SaxParser GetReader()
		{
			return parent.GetReader();
		}

		/// <summary>
		/// The locator of the document, kept by the root handler.
		/// </summary>
		internal Locator GetLocator()
		{
			return (locator == null && parent != null) ? parent.GetLocator() : locator;
		}

		public override void SetDocumentLocator(Locator locator)
		{
			this.locator = locator;
		}

		/// <summary>
		/// The text read since the last start or end tag.
		/// </summary>
		internal string GetBuffer()
		{
			return buffer.ToString();
		}

		/// <summary>
		/// Makes this handler receive the events of the parser until the end of the element whose
		/// start tag carried the attributes.
		/// </summary>
		public virtual void Activate(ChainedSAXHandler parent, IAttributes attributes)
		{
			this.parent = parent;
			buffer.Length = 0;
			GetReader().Handler = this;
		}

		/// <summary>
		/// Gives the events back to the parent and tells it this handler is done.
		/// </summary>
		public virtual void Deactivate()
		{
			GetReader().Handler = parent;
			parent.ChildDeactivated(this);
		}

		/// <summary>
		/// Called when a handler activated by this one has read its element.
		/// </summary>
		public virtual void ChildDeactivated(ChainedSAXHandler child)
		{
		}

		public override void StartElement(string uri, string localName, string qName, IAttributes attributes)
		{
			buffer.Length = 0;
		}

		public override void EndElement(string uri, string localName, string qName)
		{
			buffer.Length = 0;
			if (IsEnclosingTag(localName))
			{
				Deactivate();
			}
		}

		public override void Characters(char[] ch, int start, int length)
		{
			buffer.Append(ch, start, length);
		}
	}
}
