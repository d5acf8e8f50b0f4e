namespace ILOG.Rules.TeamServer.Synchronization
{
    /// <summary>
    /// String helpers of the drivers.
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// The part of the text before the last occurrence of the separator, or the whole text
        /// when the separator does not occur.
        /// </summary>
        public static string SubstringBeforeLast(this string text, string separator)
        {
            int index = text.LastIndexOf(separator, System.StringComparison.Ordinal);
            return index < 0 ? text : text.Substring(0, index);
        }
    }
}
