using System;
using System.Xml;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// The child elements of an element that have a given local name.
	/// </summary>
	public class XmlSimpleElementList : XmlElementListBase<XmlElement>
	{
		private readonly string _childName;

		public XmlSimpleElementList(XmlElement parentElement, string childName)
			: base(parentElement)
		{
			_childName = childName;
		}

		/// <summary>
		/// With no current element, count 1 gives the first matching child. Positive counts walk
		/// forward, negative ones backward, and going past the end gives null.
		/// </summary>
		protected override XmlElement GetNextElement(XmlElement currentElement, int count)
		{
			if (currentElement == null)
			{
				return count > 0 ? XmlUtilities.GetChildElement(ParentElement, _childName, count - 1) : null;
			}
			for (; count > 0 && currentElement != null; count--)
			{
				currentElement = XmlUtilities.GetNextSiblingElement(currentElement, _childName);
			}
			for (; count < 0 && currentElement != null; count++)
			{
				currentElement = XmlUtilities.GetPreviousSiblingElement(currentElement, _childName);
			}
			return currentElement;
		}
	}
}
