// --------------------------------------------------------------------------------------------
// <summary>
// Provides facilities to access the resources  for this package.
// </summary>
// --------------------------------------------------------------------------------------------
using System;
using System.Globalization;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Office.Word
{
  /// <summary>
  /// Provides facilities to access the resources  for this package.
  /// </summary>
  internal static class WordAddInMessages
  {
    #region Public

    /// <summary>
    /// Access to the Resource provider of this in the proper culture
    /// </summary>
    public static ResourceProvider Provider
    {
      // Double-checked lazy creation: the outer test avoids the lock once the provider exists, and
      // the inner test stops two threads that both saw null from each creating one.
      get
      {
        if (_provider == null)
        {
          Type type = typeof(WordAddInMessages);
          // Locks on the shared Type object, so any other code that locks the same type contends
          // with this one.
          lock (type)
          {
            if (_provider == null)
              _provider = new ResourceProvider(type.FullName, type.Assembly);
          }
        }
        return _provider;
      }
    }

    /// <summary>
    /// Gets a resource string in the current culture without any arguments.
    /// </summary>
    /// <param name="name">the name of the localized string to retrieve.</param>
    /// <returns>the localized string .</returns>
    public static string GetString(string name)
    {
      // Passes an empty argument array rather than null to the provider.
      return Provider.GetString(name, new object[0]);
    }

    /// <summary>
    /// Gets a resource string in the current culture and formats it with the supplied arguments.
    /// </summary>
    /// <param name="name">The name of the localized string to retrieve.</param>
    /// <param name="args">The arguments to replace in the localized string.</param>
    /// <returns>the localized string formatted with arguments.</returns>
    public static string GetString(string name, params object[] args)
    {
      return Provider.GetString(name, args);
    }

    /// <summary>
    /// Gets a resource string in the specified culture and formats it with the supplied arguments.
    /// </summary>
    /// <remarks>To specify the current culture, use <see cref="CultureInfo.CurrentCulture"/>.</remarks>
    /// <param name="culture">A <see cref="CultureInfo"/> defining the culture.</param>
    /// <param name="name">the name of the localized string to retrieve</param>
    /// <param name="args">the arguments to replace in the localized string.</param>
    /// <returns>the localized string formatted with arguments.</returns>
    public static string GetString(CultureInfo culture, string name, params object[] args)
    {
      return Provider.GetString(culture, name, args);
    }
    #endregion

    #region Private

    static private ResourceProvider _provider;
    #endregion
  }
}
