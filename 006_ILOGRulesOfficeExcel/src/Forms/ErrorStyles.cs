/*
 * Builds and looks up the cell formatting that marks decision table errors, gap warnings and
 * overlap warnings in an Excel workbook. InitializeDTExcelStyles adds the three named workbook
 * styles when they are absent. InitializeDefaultColors reads those and a few other styles into a
 * shared static dictionary, falling back to built-in colors where a style is missing. Keys combine
 * StyleType flags, and GetValue, GetBoolean and GetColor read them back. Each
 * InitializeDefaultColors call clears the dictionary first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace ILOG.Rules.Office.Excel.Forms
{
  using Excel = Microsoft.Office.Interop.Excel;
  /// <summary>
  /// Bits are combined into one key: an element kind (Condition, Action), a place (Header, Cell), a
  /// state and a property such as FontColor, for example Error | Cell | InteriorColor.
  /// </summary>
  [Flags]
  internal enum StyleType
  {
    Condition = 1,
    Action = 2,
    Header = 4,
    Cell = 8,
    NoError = 16,
    Error = 32,
    GapWarning = 64,
    OverlapWarning = 128,
    InteriorColor = 256,
    InteriorPattern = 512,
    InteriorPatternColor = 1024,
    StrikeThrough = 2048,
    FontName = 4096,
    FontStyle = 8192,
    FontSize = 16384,
    FontColor = 32768
  }

  internal enum DecisionTableErrorSeverity
  {
    GapWarning,
    OverlapWarning,
    Error
  }

  class ErrorStyles
  {
    #region Color Definition
    /// <summary>
    /// Colors are kept as OLE colors, the BGR integers that Excel's Color properties take.
    /// </summary>
    private static readonly int DefaultErrorInteriorColor = ColorTranslator.ToOle(Color.FromArgb(0xcc, 0xcc, 0xff));
    private static readonly int DefaultErrorFontColor = ColorTranslator.ToOle(Color.FromArgb(0x06, 0x00, 0x9c));

    private static readonly int DefaultGapWarningInteriorColor = ColorTranslator.ToOle(Color.FromArgb(0xcc, 0xff, 0xff));
    private static readonly int DefaultOverlapWarningInteriorColor = ColorTranslator.ToOle(Color.FromArgb(0x99, 0xcc, 0xff));
    private static readonly int DefaultWarningFontColor = ColorTranslator.ToOle(Color.FromArgb(0x00, 0x00, 0x00));
    #endregion

    /// <summary>
    /// Shared by every workbook. A key can hold null, since RegisterValue adds absent keys even
    /// when the value is null.
    /// </summary>
    private static readonly Dictionary<StyleType, object> _styles = new Dictionary<StyleType, object>();

    internal static string DTErrorStyleName = ExcelAddInResources.GetString("Style.DTError");
    internal static string DTOverlapWarningStyleName = ExcelAddInResources.GetString("Style.DTOverlapWarning");
    internal static string DTGapWarningStyleName = ExcelAddInResources.GetString("Style.DTGapWarning");

    internal static void InitializeDefaultColors(Excel.Workbook workbook)
    {
      _styles.Clear();
      Excel.Style style = GetExcelStyle(workbook, DTErrorStyleName);
      RegisterStyleFormat(StyleType.Error, style, DefaultErrorInteriorColor, DefaultErrorFontColor);

      style = GetExcelStyle(workbook, DTGapWarningStyleName);
      RegisterStyleFormat(StyleType.GapWarning, style, DefaultGapWarningInteriorColor, DefaultWarningFontColor);

      style = GetExcelStyle(workbook, DTOverlapWarningStyleName);
      RegisterStyleFormat(StyleType.OverlapWarning, style, DefaultOverlapWarningInteriorColor, DefaultWarningFontColor);

      style = GetExcelStyle(workbook, "Normal");
      // The Normal style supplies the fallback colors for condition cells, and its font color is
      // also used for condition headers.
      double interiorColor = style == null ? ColorTranslator.ToOle(Color.White) : (double)style.Interior.Color;
      double fontColor = style == null ? ColorTranslator.ToOle(Color.Black) : (double)style.Font.Color;
      style = GetExcelStyle(workbook, "Condition");
      RegisterStyleFormat(StyleType.Condition | StyleType.Cell, style, interiorColor, fontColor);

      style = GetExcelStyle(workbook, "DT Header1");
      RegisterStyleFormat(StyleType.Condition | StyleType.Header, style, ToBgr("FFECE9D8"), fontColor);

      style = GetExcelStyle(workbook, "DT Header2");
      RegisterStyleFormat(StyleType.Action | StyleType.Header, style, ToBgr("FFECE9D8"), ToBgr("FF000000"));

      style = GetExcelStyle(workbook, "Action");
      RegisterStyleFormat(StyleType.Action | StyleType.Cell, style, ToBgr("FF376091"), ToBgr("FF000000"));
    }

    /// <summary>
    /// Parses an ARGB hex string and converts it to an OLE color, which drops alpha and orders
    /// bytes blue, green, red: "FF112233" gives 0x332211. The unchecked cast lets values above
    /// int.MaxValue, such as any with alpha FF, become a negative int.
    /// </summary>
    private static int ToBgr(string argbHex)
    {
      return ColorTranslator.ToOle(Color.FromArgb(unchecked((int)Convert.ToUInt32(argbHex, 16))));
    }

    /// <summary>
    /// Style values win over the defaults. Strikethrough, font name and size are registered only
    /// when the style exists, and the pattern and its color only when the pattern is neither none
    /// nor automatic.
    /// </summary>
    private static void RegisterStyleFormat(StyleType type, Excel.Style excelStyle, double defaultInteriorColor, double defaultFontColor)
    {
      object interiorColor = excelStyle == null ? defaultInteriorColor : (double)excelStyle.Interior.Color;
      RegisterValue(type | StyleType.InteriorColor, interiorColor);
      object fontColor = excelStyle == null || excelStyle.Font == null ? defaultFontColor : (double)excelStyle.Font.Color;
      RegisterValue(type | StyleType.FontColor, fontColor);
      if (excelStyle != null)
      {
        RegisterValue(type | StyleType.StrikeThrough, excelStyle.Font.Strikethrough);
        RegisterValue(type | StyleType.FontName, excelStyle.Font.Name);
        RegisterValue(type | StyleType.FontSize, excelStyle.Font.Size);
        if (Convert.ToInt32(excelStyle.Interior.Pattern) != Convert.ToInt32(Excel.XlPattern.xlPatternNone)
          && Convert.ToInt32(excelStyle.Interior.Pattern) != Convert.ToInt32(Excel.XlPattern.xlPatternAutomatic))
        {
          RegisterValue(type | StyleType.InteriorPattern, excelStyle.Interior.Pattern);
          RegisterValue(type | StyleType.InteriorPatternColor, excelStyle.Interior.PatternColor);
        }
      }
    }

    /// <summary>
    /// Replaces or removes an existing entry, or adds a new one. A non-null value under a key with
    /// neither Cell nor Header is also copied to the Cell and Header variants that are not yet set.
    /// Registering Error | InteriorColor fills Error | InteriorColor | Cell and Error |
    /// InteriorColor | Header. The recursive calls carry Cell or Header, so they do not propagate
    /// again.
    /// </summary>
    private static void RegisterValue(StyleType key, object value)
    {
      if (_styles.ContainsKey(key))
      {
        if (value != null)
          _styles[key] = value;
        else
          _styles.Remove(key);
      }
      else
        _styles.Add(key, value);

      // propagate error styles to cells, header cells
      if (value != null && (key & StyleType.Cell) != StyleType.Cell && (key & StyleType.Header) != StyleType.Header)
      {
        StyleType typeToCopy = key | StyleType.Cell;
        if (!_styles.ContainsKey(typeToCopy))
          RegisterValue(typeToCopy, value);

        typeToCopy = key | StyleType.Header;
        if (!_styles.ContainsKey(typeToCopy))
          RegisterValue(typeToCopy, value);
      }
    }

    internal static object GetValue(StyleType type)
    {
      object val = null;
      if (_styles.ContainsKey(type))
        val = _styles[type];
      return val;
    }

    internal static bool GetBoolean(StyleType type, bool defaultValue)
    {
      bool result = defaultValue;
      object val = GetValue(type);
      if (val != null)
      {
        try
        {
          result = Convert.ToBoolean(val);
        }
        catch (Exception) { }
      }
      return result;
    }

    /// <summary>
    /// Returns 0.0, which is black as an OLE color, when the key is missing or its value does not
    /// convert to a double.
    /// </summary>
    internal static double GetColor(StyleType type)
    {
      double result = 0.0;
      object val = GetValue(type);
      if (val != null)
      {
        try
        {
          result = Convert.ToDouble(val);
        }
        catch (Exception) { }
      }
      return result;
    }

    /// <summary>
    /// The error style copies the built-in Bad style's colors. Both warning styles take Normal's
    /// font color and their own default fill.
    /// </summary>
    internal static void InitializeDTExcelStyles(Excel.Workbook wb)
    {
      CreateExcelStyle(wb, DTErrorStyleName, "Bad", null, null);
      CreateExcelStyle(wb, DTOverlapWarningStyleName, "Normal", DefaultOverlapWarningInteriorColor, null);
      CreateExcelStyle(wb, DTGapWarningStyleName, "Normal", DefaultGapWarningInteriorColor, null);
    }

    private static void CreateExcelStyle(Excel.Workbook wb, string styleName, string parentStyle, object interiorColor, object fontColor)
    {
      CreateExcelStyle(wb, styleName, parentStyle, interiorColor, fontColor, null, null);
    }

    /// <summary>
    /// Does nothing if the style already exists. The new style starts with no pattern. Its fill is
    /// the given color or else the parent's, and its font color likewise. The Include flags limit
    /// the style to what was set, so applying it leaves alignment, borders, number format and
    /// protection untouched.
    /// </summary>
    private static void CreateExcelStyle(Excel.Workbook wb, string styleName, string parentStyle, object interiorColor, object fontColor, object pattern, object patternColor)
    {
      Excel.Style style = GetExcelStyle(wb, styleName);
      if (style == null)
      {
        Excel.Styles styles = wb.Styles;
        Excel.Style pStyle = GetExcelStyle(wb, parentStyle);
        style = styles.Add(styleName, System.Type.Missing);
        style.Interior.Pattern = Excel.XlPattern.xlPatternNone;
        style.Interior.PatternColorIndex = Excel.XlColorIndex.xlColorIndexNone;
        bool includePatterns = false;
        if ((pStyle != null) || interiorColor != null || pattern != null)
        {
          if ((pStyle != null) || interiorColor != null)
          {
            Object intColor = interiorColor == null ? pStyle.Interior.Color : interiorColor;
            style.Interior.Color = intColor;
            includePatterns = true;
          }
          if (pattern != null)
          {
            style.Interior.Pattern = pattern;
            Object patColor = patternColor == null ? (pStyle == null ? null : pStyle.Interior.PatternColor) : patternColor;
            if (patColor != null) style.Interior.PatternColor = patColor;
            includePatterns = true;
          }
        }
        style.IncludePatterns = includePatterns;
        if (pStyle != null || fontColor != null)
        {
          Object intColor = fontColor == null ? pStyle.Font.Color : fontColor;
          style.Font.Color = intColor;
        }
        else
          style.IncludeFont = false;
        style.IncludeAlignment = style.IncludeBorder = style.IncludeNumber = style.IncludeProtection = false;
      }
    }

    /// <summary>
    /// Scans the 1-based Styles collection for an exact, case-sensitive name match. Returns null
    /// for an empty name, when nothing matches, or when any call during the scan throws.
    /// </summary>
    internal static Excel.Style GetExcelStyle(Excel.Workbook workbook, string styleName)
    {
      if (string.IsNullOrEmpty(styleName))
        return null;

      Excel.Style style = null;
      try
      {
        string sn;
        for (int i = 1; i <= workbook.Styles.Count; i++)
        {
          sn = workbook.Styles[i].Name;
          if (!string.IsNullOrEmpty(sn) && sn.Equals(styleName))
          {
            style = workbook.Styles[i];
            break;
          }
        }
      }
      catch { }
      return style;
    }
  }
}
