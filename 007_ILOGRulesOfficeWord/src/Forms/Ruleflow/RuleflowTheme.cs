/*
 * Supplies ruleflow diagram colors built from a color scheme and a map from element type names to
 * scheme indexes. Whenever the scheme or map is replaced, InitializeColorTable rebuilds a lookup
 * of four derived colors per element, which GetColor reads by "TypeName.ColorId" and falls back to
 * a caller default. Load and Write carry the scheme colors, gradient style and element map to and
 * from XML. SetColorScheme, UpdateTheme and a changed GradientStyle raise ThemeChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using ILOG.Rules;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Xml;

using Microsoft.Office.Core;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow {
   internal class RuleflowTheme : IRuleflowThemeService, ICloneable {
      /// <summary>
      /// Keys are "TypeName.AccentColor", "TypeName.GradientStart", "TypeName.GradientEnd" and
      /// "TypeName.StrokeColor"; the whole table is replaced rather than patched.
      /// </summary>
      private IDictionary<string, Color> _colorTable;
      private IDictionary<string, ColorSchemeIndex> _colorIndexes;
      private ColorScheme _colorScheme;
      private GradientStyle _gradientStyle;

      public event EventHandler ThemeChanged;
      public RuleflowTheme(string themeName, ThemeColorScheme msoColorScheme, IDictionary<string, ColorSchemeIndex> colorIndexes)
         : this(ColorScheme.FromOfficeColorScheme(themeName, msoColorScheme), colorIndexes) { }
      
      public RuleflowTheme(ColorScheme colorScheme, IDictionary<string, ColorSchemeIndex> colorIndexes) {
         _colorScheme = colorScheme;
         // Copying into a new SortedList means later edits to the caller's dictionary do not reach
         // this theme; null selects the defaults.
         _colorIndexes = colorIndexes != null ? new SortedList<string, ColorSchemeIndex>(colorIndexes) : GetDefaultColorIndexes();
         InitializeColorTable();
      }
      
      /// <summary>
      /// Returns a new list on each call, so a caller can modify it without touching other themes.
      /// </summary>
      public static IDictionary<string, ColorSchemeIndex> GetDefaultColorIndexes() {
         return new SortedList<string, ColorSchemeIndex>
         {
            { typeof(RuleTaskNode).Name, ColorSchemeIndex.Accent1 },
            { typeof(ActionTaskNode).Name, ColorSchemeIndex.Accent4 },
            { typeof(SubflowTaskNode).Name, ColorSchemeIndex.Accent5 }
         };
      }

      public object Clone() {
         // The scheme is cloned and the constructor copies the index map; setting GradientStyle
         // here raises ThemeChanged on the new object, which has no subscribers yet.
         return new RuleflowTheme((ColorScheme) _colorScheme.Clone(), _colorIndexes) { GradientStyle = GradientStyle };
      }

      public void SetColorScheme(ColorScheme colorScheme, IDictionary<string, ColorSchemeIndex> colorIndexes) {
         _colorScheme = colorScheme;
         _colorIndexes = colorIndexes != null ? new SortedList<string, ColorSchemeIndex>(colorIndexes) : GetDefaultColorIndexes();
         InitializeColorTable();
         OnThemeChanged();
      }
      
      /// <summary>
      /// The source's ColorScheme object is shared, not cloned, while the index map is copied; a
      /// null source throws ArgumentNullException.
      /// </summary>
      public void UpdateTheme(RuleflowTheme sourceTheme) {
         if (sourceTheme == null) {
            throw new ArgumentNullException();
         }

         _colorScheme = sourceTheme.ColorScheme;

         // A dictionary source is copied in one step; any other enumeration is copied pair by
         // pair, where a repeated key keeps its last value.
         var dic = sourceTheme.ColorIndexes as IDictionary<string, ColorSchemeIndex>;
         if (dic != null) {
            _colorIndexes = new Dictionary<string, ColorSchemeIndex>(dic);
         } else {
            _colorIndexes = new Dictionary<string, ColorSchemeIndex>();
            foreach (var c in sourceTheme.ColorIndexes) {
               _colorIndexes[c.Key] = c.Value;
            }
         }

         // The field is set directly instead of through the property so that only the single
         // ThemeChanged at the end is raised.
         _gradientStyle = sourceTheme.GradientStyle;
         InitializeColorTable();
         OnThemeChanged();
      }
      
      private void OnThemeChanged() {
         // Reading the event into a local first keeps an unsubscribe between the null check and
         // the call from causing a null invocation.
         EventHandler handler = this.ThemeChanged;
         if (handler != null) {
            handler(this, EventArgs.Empty);
         }
      }

      public ColorScheme ColorScheme {
         get { return _colorScheme; }
      }

      public IEnumerable<KeyValuePair<string, ColorSchemeIndex>> ColorIndexes {
         get { return _colorIndexes; }
      }

      public GradientStyle GradientStyle {
         get { return _gradientStyle; }
         // Assigning the current value again raises no event.
         set { if (_gradientStyle != value) { _gradientStyle = value; OnThemeChanged(); } }
      }

      /// <summary>
      /// Elements are matched by local name, so any namespace used by Write reads back;
      /// SortedList.Add throws if two Color elements share an Index.
      /// </summary>
      public static RuleflowTheme Load(TextReader reader) {
         var rootEl = XElement.Load(reader);
         var colorSchemeEl = rootEl.LocalElement("ColorScheme");
         var colors = new SortedList<ColorSchemeIndex, Color>();
         var csiConverter = TypeDescriptor.GetConverter(typeof(ColorSchemeIndex));
         var colorConverter = TypeDescriptor.GetConverter(typeof(Color));
         foreach (var colorEl in colorSchemeEl.LocalElements("Color")) {
            ColorSchemeIndex csi = (ColorSchemeIndex)csiConverter.ConvertFromInvariantString(colorEl.GetAttribute("Index"));
            Color color = (Color)colorConverter.ConvertFromInvariantString(colorEl.Value);
            colors.Add(csi, color);
         }
         var colorScheme = new ColorScheme(string.Empty, colors);
         // GradientRight is used when the Fill or GradientFill element is absent.
         var styleEl = GradientStyle.GradientRight;
         var filleEl = rootEl.LocalElement("Fill");
         if (filleEl != null) {
            filleEl = filleEl.LocalElement("GradientFill");
            if (filleEl != null) {
               // Enum.Parse here is case-sensitive and throws on a name that is not a
               // GradientStyle member.
               styleEl = (GradientStyle)Enum.Parse(typeof(GradientStyle), filleEl.GetAttribute("Style"));
            }
         }

         var indexes = new SortedList<string, ColorSchemeIndex>();
         var elementsEl = rootEl.LocalElement("Elements");
         foreach (var elementEl in elementsEl.LocalElements("Element")) {
            string elName = elementEl.GetAttribute("Name");
            var elIndex = (ColorSchemeIndex)csiConverter.ConvertFromInvariantString(elementEl.GetAttribute("ColorIndex"));
            // The indexer lets a later Element with the same Name replace an earlier one.
            indexes[elName] = elIndex;
         }
         // Scheme colors missing from the file are simply absent from the new ColorScheme.
         return new RuleflowTheme(colorScheme, indexes) { GradientStyle = styleEl };
      }

      /// <summary>
      /// Produces the layout Load expects: ColorScheme, then Fill/GradientFill, then Elements, each
      /// element in namespaceUri.
      /// </summary>
      public void Write(TextWriter writer, string namespaceUri) {
         using (XmlWriter xw = XmlWriter.Create(writer, new XmlWriterSettings { Indent = true })) {
            xw.WriteStartElement(null, "RuleflowTheme", namespaceUri);

            // Colors
            var values = Enum.GetValues(typeof(ColorSchemeIndex)).Cast<ColorSchemeIndex>().Where(index => index != ColorSchemeIndex.None);
            xw.WriteStartElement(null, "ColorScheme", namespaceUri);
            var converter = TypeDescriptor.GetConverter(typeof(Color));
            foreach (var index in values) {
               Color c = ColorScheme[index];
               // Empty colors are omitted, so a reload has no entry for those indexes.
               if (!c.IsEmpty) {
                  xw.WriteStartElement(null, "Color", namespaceUri);
                  xw.WriteAttributeString("Index", index.ToString());
                  xw.WriteString(converter.ConvertToInvariantString(c));
                  xw.WriteEndElement();
               }
            }
            xw.WriteEndElement();
            
            // GradientStyle
            xw.WriteStartElement(null, "Fill", namespaceUri);
            xw.WriteStartElement(null, "GradientFill", namespaceUri);
            xw.WriteAttributeString("Style", GradientStyle.ToString());
            xw.WriteEndElement();
            xw.WriteEndElement();

            // Element colors
            xw.WriteStartElement(null, "Elements", namespaceUri);
            foreach (var ci in ColorIndexes) {
               xw.WriteStartElement(null, "Element", namespaceUri);
               xw.WriteAttributeString("Name", ci.Key);
               xw.WriteAttributeString("ColorIndex", ci.Value.ToString());
               xw.WriteEndElement();
            }
            xw.WriteEndElement();

            xw.WriteEndElement();
         }
      }

      private void InitializeColorTable() {
         _colorTable = new Dictionary<string, Color>();
         foreach (KeyValuePair<string, ColorSchemeIndex> element in _colorIndexes) {
            // Every element gets one accent and three lighter variants taken from it.
            Color accentColor = _colorScheme[element.Value];

            _colorTable.Add("{0}.{1}".FormatString(element.Key, "AccentColor"), accentColor);
            // Negative percents lighten: for a channel of 100, -0.7 gives 100 + 155 * 0.7 = 208,
            // -0.9 gives 239 and the stroke's -0.3 gives 146.
            _colorTable.Add("{0}.{1}".FormatString(element.Key, "GradientStart"), DeriveAccentColor(accentColor, -0.7f));
            _colorTable.Add("{0}.{1}".FormatString(element.Key, "GradientEnd"), DeriveAccentColor(accentColor, -0.9f));
            _colorTable.Add("{0}.{1}".FormatString(element.Key, "StrokeColor"), DeriveAccentColor(accentColor, -0.3f));
         }
      }

      /// <summary>
      /// A negative percent moves each channel toward 255 by that fraction of the remaining gap; a
      /// positive one moves it toward 0 by that fraction of the channel, so 0.5 on 200 gives 100.
      /// Alpha is kept unchanged.
      /// </summary>
      private static Color DeriveAccentColor(Color color, float percent) {
         int r;
         int g;
         int b;
         if (percent < 0) {
            r = (int)(color.R - (255.0f - color.R) * percent);
            g = (int)(color.G - (255.0f - color.G) * percent);
            b = (int)(color.B - (255.0f - color.B) * percent);
         } else {
            r = (int)(color.R - color.R * percent);
            g = (int)(color.G - color.G * percent);
            b = (int)(color.B - color.B * percent);
         }

         // Clamping matters for percents beyond ±1, which would push channels past 255 or below 0,
         // values Color.FromArgb rejects.
         r = Math.Min(255, Math.Max(0, r));
         g = Math.Min(255, Math.Max(0, g));
         b = Math.Min(255, Math.Max(0, b));

         return Color.FromArgb(color.A, r, g, b);
      }

      GradientStyle IRuleflowThemeService.GetTaskGradientStyle() {
         return _gradientStyle;
      }

      Color IRuleflowThemeService.GetColor(Type elementType, string colorId, Color defaultColor) {
         Color color;
         // Only the simple type name is used, so two types with the same Name share colors; a
         // colorId other than the four table suffixes yields defaultColor.
         if (!_colorTable.TryGetValue("{0}.{1}".FormatString(elementType.Name, colorId), out color)) {
            color = defaultColor;
         }

         return color;
      }
   }
}
