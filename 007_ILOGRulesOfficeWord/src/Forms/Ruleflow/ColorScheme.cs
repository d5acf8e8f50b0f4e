/*
 * Holds a named map from ColorSchemeIndex to Color, built either from a live Office theme color
 * scheme or from a theme colors XML file. Looking up an index that is absent gives Color.Empty
 * instead of failing, so the pickers can draw every index. Clone and the copying constructor build
 * a new sorted map, while the first constructor keeps the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;
using Microsoft.Office.Core;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow {
    public class ColorScheme : ICloneable {
        private readonly string _name;
        private readonly IDictionary<ColorSchemeIndex, Color> _colors;
        /// <summary>
        /// The given dictionary itself is stored, not copied, so changes the caller makes later
        /// show through this scheme.
        /// </summary>
        public ColorScheme(string name, IDictionary<ColorSchemeIndex, Color> colors) {
            _name = name;
            _colors = colors;
        }
        public ColorScheme(string name, ColorScheme colorScheme) {
            _name = name;
            _colors = new SortedList<ColorSchemeIndex, Color>(colorScheme._colors);
        }
        public string Name { get { return _name; } }
        public Color this[ColorSchemeIndex index] {
            get { Color color; return _colors.TryGetValue(index, out color) ? color : Color.Empty; }
        }
        public IEnumerable<Color> Colors { get { return _colors.Values; } }
        public object Clone() { return new ColorScheme(Name, this); }
        /// <summary>
        /// Reads just the six accent colors, and FromOle turns each Office RGB value into a Color.
        /// Each key is distinct, so Add never meets a duplicate here.
        /// </summary>
        public static ColorScheme FromOfficeColorScheme(string themeName, ThemeColorScheme msoScheme) {
            SortedList<ColorSchemeIndex, Color> colors = new SortedList<ColorSchemeIndex, Color>();
            colors.Add(ColorSchemeIndex.Accent1, ColorTranslator.FromOle(msoScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent1).RGB));
            colors.Add(ColorSchemeIndex.Accent2, ColorTranslator.FromOle(msoScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent2).RGB));
            colors.Add(ColorSchemeIndex.Accent3, ColorTranslator.FromOle(msoScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent3).RGB));
            colors.Add(ColorSchemeIndex.Accent4, ColorTranslator.FromOle(msoScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent4).RGB));
            colors.Add(ColorSchemeIndex.Accent5, ColorTranslator.FromOle(msoScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent5).RGB));
            colors.Add(ColorSchemeIndex.Accent6, ColorTranslator.FromOle(msoScheme.Colors(MsoThemeColorSchemeIndex.msoThemeAccent6).RGB));
            return new ColorScheme(themeName, colors);
        }
        public static ColorScheme LoadOfficeSchemeColors(string path) {
            XDocument doc = XDocument.Load(path);
            // Without a root element there is nothing to read, and this is reported as
            // FormatException.
            if (doc.Root == null)
                throw new FormatException();
            string name = doc.Root.GetAttribute("name");
            SortedList<ColorSchemeIndex, Color> colors = new SortedList<ColorSchemeIndex, Color>();
            foreach (XElement child in doc.Root.Elements()) {
                XElement sRgbClr = child.LocalElement("srgbClr");
                // Only children whose local name starts with accent and that carry an srgbClr
                // element are read. The name is parsed case-insensitively, so accent1 maps to
                // Accent1.
                if (sRgbClr != null && child.Name.LocalName.StartsWith("accent")) {
                    // A failure in any step, such as an unknown enum name or bad hex, drops only
                    // that entry, and the rest of the scheme still loads.
                    try {
                        ColorSchemeIndex index = (ColorSchemeIndex)Enum.Parse(typeof(ColorSchemeIndex), child.Name.LocalName, true);
                        string val = sRgbClr.GetAttribute("val");
                        int argb = Int32.Parse(val, System.Globalization.NumberStyles.HexNumber);
                        // The hex value has no alpha byte: for example, 4F81BD parses to
                        // 0x004F81BD and becomes the opaque 0xFF4F81BD.
                        argb = unchecked((int)0xFF000000) | argb; // force alpha
                        // Assigning through the indexer lets a repeated accent overwrite an
                        // earlier one instead of throwing.
                        colors[index] = Color.FromArgb(argb);
                    }
                    catch {
                        // XML format change?
                    }
                }
            }
            return new ColorScheme(name, colors);
        }
    }
}
