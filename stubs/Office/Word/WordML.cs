// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Converts between a document's text and WordprocessingML in a flat package (the form of
	/// Range.WordOpenXML and Range.InsertXML): paragraphs, runs of text with their font (name, size,
	/// bold, italic, colour, underline), tabs and breaks, content controls (tag, id, lock, type,
	/// temporary, data binding) and inline shapes.
	/// </summary>
	internal static class WordML
	{
		internal static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
		internal static readonly XNamespace Pkg = "http://schemas.microsoft.com/office/2006/xmlPackage";

		/// <summary>The flat package of a range: the main document part and the document's custom XML parts.</summary>
		internal static string ToPackage(Document document, int start, int end)
		{
			int position = start;
			XElement body = new XElement(W + "body", Blocks(document, ref position, end, '\0'));
			// This stub writes only the main document part and the custom XML parts, whereas
			// Word's WordOpenXML also carries parts such as styles, settings and fonts.
			XElement package = new XElement(Pkg + "package", new XAttribute(XNamespace.Xmlns + "pkg", Pkg),
				Part("/word/document.xml", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml",
					new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W), body)));
			int item = 0;
			foreach (CustomXMLPart part in document.CustomXMLParts)
			{
				package.Add(Part("/customXml/item" + (++item) + ".xml", "application/xml", XElement.Parse(part.XML)));
			}
			return new XDocument(new XDeclaration("1.0", "utf-8", "yes"), package).ToString();
		}

		private static XElement Part(string name, string contentType, XElement data)
		{
			return new XElement(Pkg + "part", new XAttribute(Pkg + "name", name), new XAttribute(Pkg + "contentType", contentType), new XElement(Pkg + "xmlData", data));
		}

		/// <summary>Paragraphs (and block-level controls) up to a position or to the given closing boundary.</summary>
		private static XElement[] Blocks(Document document, ref int position, int end, char close)
		{
			System.Collections.Generic.List<XElement> blocks = new System.Collections.Generic.List<XElement>();
			XElement paragraph = new XElement(W + "p");
			while (position < end && document.CharAt(position) != close)
			{
				char c = document.CharAt(position);
				if (c == '\r')
				{
					blocks.Add(paragraph);
					paragraph = new XElement(W + "p");
					position++;
				}
				else
				{
					paragraph.Add(Inline(document, ref position, end));
				}
			}
			if (paragraph.HasElements || blocks.Count == 0)
			{
				blocks.Add(paragraph);
			}
			return blocks.ToArray();
		}

		private static object Inline(Document document, ref int position, int end)
		{
			char c = document.CharAt(position);
			ContentControl control = document.ControlAt(c);
			InlineShape shape = document.ShapeAt(c);
			position++;
			if (control != null)
			{
				XElement properties = new XElement(W + "sdtPr", new XElement(W + "id", new XAttribute(W + "val", control.ID)));
				if (control.Tag != null) properties.Add(new XElement(W + "tag", new XAttribute(W + "val", control.Tag)));
				if (control.Title != null) properties.Add(new XElement(W + "alias", new XAttribute(W + "val", control.Title)));
				if (control.LockContents || control.LockContentControl)
				{
					properties.Add(new XElement(W + "lock", new XAttribute(W + "val", control.LockContents && control.LockContentControl ? "sdtContentLocked" : control.LockContents ? "contentLocked" : "sdtLocked")));
				}
				if (control.Temporary) properties.Add(new XElement(W + "temporary"));
				if (control.XMLMapping.IsMapped)
				{
					properties.Add(new XElement(W + "dataBinding", new XAttribute(W + "prefixMappings", control.XMLMapping.PrefixMappings ?? string.Empty),
						new XAttribute(W + "xpath", control.XMLMapping.XPath), new XAttribute(W + "storeItemID", control.XMLMapping.CustomXMLPart.Id)));
				}
				// Content control types other than text, date, drop-down list and combo box are
				// written here as rich text, whereas Word keeps each control's own type.
				string type = control.Type == WdContentControlType.wdContentControlText ? "text" : control.Type == WdContentControlType.wdContentControlDate ? "date"
					: control.Type == WdContentControlType.wdContentControlDropdownList ? "dropDownList" : control.Type == WdContentControlType.wdContentControlComboBox ? "comboBox" : "richText";
				properties.Add(new XElement(W + type));
				XElement content = new XElement(W + "sdtContent");
				char closing = (char)(c + 1);
				while (position < end && document.CharAt(position) != closing)
				{
					if (document.CharAt(position) == '\r')
					{
						content.Add(new XElement(W + "r", new XElement(W + "cr")));
						position++;
					}
					else
					{
						content.Add(Inline(document, ref position, end));
					}
				}
				position++;
				return new XElement(W + "sdt", properties, content);
			}
			if (shape != null)
			{
				return new XElement(W + "r", XElement.Parse(shape.Xml));
			}
			Font font = document.FontAt(position - 1);
			StringBuilder text = new StringBuilder(c.ToString());
			while (position < end && !document.IsMarker(document.CharAt(position)) && "\r\t\v".IndexOf(document.CharAt(position)) < 0 && "\t\v".IndexOf(c) < 0
				&& document.FontAt(position).SameAs(font))
			{
				text.Append(document.CharAt(position++));
			}
			return new XElement(W + "r", RunProperties(font), c == '\t' ? new XElement(W + "tab") : c == '\v' ? new XElement(W + "br")
				: new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text.ToString()));
		}

		/// <summary>The run properties of a font, where it differs from the default one (none when it does not).</summary>
		private static XElement RunProperties(Font font)
		{
			Font plain = new Font();
			XElement properties = new XElement(W + "rPr",
				font.Name != plain.Name ? new XElement(W + "rFonts", new XAttribute(W + "ascii", font.Name), new XAttribute(W + "hAnsi", font.Name)) : null,
				font.Bold != 0 ? new XElement(W + "b") : null,
				font.BoldBi != 0 ? new XElement(W + "bCs") : null,
				font.Italic != 0 ? new XElement(W + "i") : null,
				font.ItalicBi != 0 ? new XElement(W + "iCs") : null,
				font.Color != plain.Color ? new XElement(W + "color", new XAttribute(W + "val", (font.Color & 0xFF).ToString("X2") + ((font.Color >> 8) & 0xFF).ToString("X2") + ((font.Color >> 16) & 0xFF).ToString("X2"))) : null,
				font.Size != plain.Size ? new XElement(W + "sz", new XAttribute(W + "val", (int)(font.Size * 2))) : null,
				font.Underline != WdUnderline.wdUnderlineNone ? new XElement(W + "u", new XAttribute(W + "val", "single")) : null);
			return properties.HasElements ? properties : null;
		}

		/// <summary>The font that run properties give (the default one where they say nothing).</summary>
		private static Font RunFont(XElement properties)
		{
			Font font = new Font();
			properties = properties ?? new XElement(W + "rPr");
			font.Name = (string)properties.Elements(W + "rFonts").Attributes(W + "ascii").FirstOrDefault() ?? font.Name;
			font.Bold = On(properties, "b");
			font.BoldBi = On(properties, "bCs");
			font.Italic = On(properties, "i");
			font.ItalicBi = On(properties, "iCs");
			string color = Value(properties, "color");
			if (color != null && color != "auto")
			{
				int rgb = System.Convert.ToInt32(color, 16);
				font.Color = (rgb >> 16) | (rgb & 0xFF00) | ((rgb & 0xFF) << 16);
			}
			string size = Value(properties, "sz");
			font.Size = size != null ? int.Parse(size) / 2f : font.Size;
			string underline = Value(properties, "u");
			// Every underline value but none is read here as single underline, whereas Word keeps
			// the given style, such as double or dotted.
			font.Underline = underline != null && underline != "none" ? WdUnderline.wdUnderlineSingle : WdUnderline.wdUnderlineNone;
			return font;
		}

		/// <summary>-1 when a flag of the run properties is there and not set off, else 0.</summary>
		private static int On(XElement properties, string name)
		{
			XElement flag = properties.Element(W + name);
			string value = flag == null ? "0" : (string)flag.Attribute(W + "val") ?? "1";
			return value == "0" || value == "false" || value == "off" ? 0 : -1;
		}

		/// <summary>Inserts WordprocessingML (a flat package, a document or a fragment) at a position; returns the position after it.</summary>
		internal static int Insert(Document document, int position, string xml)
		{
			XElement root = XElement.Parse(xml);
			XElement body = root.DescendantsAndSelf(W + "body").FirstOrDefault() ?? root;
			return Content(document, body, position);
		}

		private static int Content(Document document, XElement container, int position)
		{
			bool first = true;
			foreach (XElement e in container.Elements())
			{
				if (e.Name == W + "p" || (e.Name == W + "sdt" && e.Element(W + "sdtContent") != null && e.Element(W + "sdtContent").Elements(W + "p").Any()))
				{
					if (!first) Text(document, ref position, "\r");
					first = false;
				}
				position = Element(document, e, position);
			}
			return position;
		}

		private static int Element(Document document, XElement e, int position)
		{
			string name = e.Name.LocalName;
			if (e.Name.Namespace != W || name.EndsWith("Pr"))
			{
				return position;
			}
			switch (name)
			{
				case "t":
					Text(document, ref position, e.Value);
					return position;
				case "tab":
					Text(document, ref position, "\t");
					return position;
				case "br":
					Text(document, ref position, "\v");
					return position;
				case "cr":
					Text(document, ref position, "\r");
					return position;
				case "drawing":
				case "pict":
				case "object":
					document.AddShape(position, e.ToString());
					return position + 1;
				case "sdt":
					return Control(document, e, position);
				case "r":
					Font font = RunFont(e.Element(W + "rPr"));
					int after = Content(document, e, position);
					document.Format(position, after, f => font);
					return after;
				default:
					return Content(document, e, position);
			}
		}

		private static int Control(Document document, XElement sdt, int position)
		{
			XElement properties = sdt.Element(W + "sdtPr") ?? new XElement(W + "sdtPr");
			WdContentControlType type = properties.Element(W + "text") != null ? WdContentControlType.wdContentControlText
				: properties.Element(W + "date") != null ? WdContentControlType.wdContentControlDate
				: properties.Element(W + "dropDownList") != null ? WdContentControlType.wdContentControlDropdownList
				: properties.Element(W + "comboBox") != null ? WdContentControlType.wdContentControlComboBox : WdContentControlType.wdContentControlRichText;
			ContentControl control = document.AddControl(position, position, type);
			control.Tag = Value(properties, "tag");
			control.Title = Value(properties, "alias");
			control.Temporary = properties.Element(W + "temporary") != null;
			string locking = Value(properties, "lock") ?? string.Empty;
			control.LockContents = locking == "contentLocked" || locking == "sdtContentLocked";
			control.LockContentControl = locking == "sdtLocked" || locking == "sdtContentLocked";
			if (sdt.Element(W + "sdtContent") != null)
			{
				Content(document, sdt.Element(W + "sdtContent"), position + 1);
			}
			XElement binding = properties.Element(W + "dataBinding");
			CustomXMLPart part = binding == null ? null : document.CustomXMLParts.SelectByID((string)binding.Attribute(W + "storeItemID"));
			if (part != null)
			{
				control.XMLMapping.SetMapping((string)binding.Attribute(W + "xpath"), (string)binding.Attribute(W + "prefixMappings"), part);
			}
			document.OnControlAdded(control);
			return document.IndexOf((char)(control.Marker + 1)) + 1;
		}

		private static string Value(XElement properties, string name)
		{
			XElement e = properties.Element(W + name);
			return e == null ? null : (string)e.Attribute(W + "val");
		}

		private static void Text(Document document, ref int position, string text)
		{
			document.Replace(position, position, text);
			position += text.Length;
		}
	}
}
