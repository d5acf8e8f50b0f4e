namespace ILOG.Rules.Office.Word.Utilities {

  using System.Globalization;
  using System.Resources;

  /// <summary>
  /// The culture-dependent texts that the markup of new content controls carries, such as the
  /// date format of a date picker.
  /// </summary>
  internal static class DesignResources {

    private static readonly ResourceManager Resources =
      new ResourceManager(typeof(DesignResources).FullName, typeof(DesignResources).Assembly);

    /// <summary>The text of a name in the culture; a null culture is the current UI culture.</summary>
    public static string GetString(CultureInfo culture, string name) {
      return Resources.GetString(name, culture);
    }
  }
}
