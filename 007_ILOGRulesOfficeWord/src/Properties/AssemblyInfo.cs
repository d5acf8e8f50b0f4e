using System.Runtime.CompilerServices;

// The host example and the tests start the add-in as Word does and reach its internal parts.
[assembly: InternalsVisibleTo("WordHost")]
[assembly: InternalsVisibleTo("ILOG.Rules.Office.Word.Tests")]
