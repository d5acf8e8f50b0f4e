using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Parts of a task definition, used as the place of an error (IlrParserError.errorPlace) and as
    /// the section being parsed; UNDEFINED when no part is being explored.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class LocationKind
    {
        internal const int UNDEFINED = -1;
        internal const int INITIAL_ACTIONS = IlrParserError.INITIAL_ACTION;
        internal const int BODY = IlrParserError.BODY;
        internal const int AGENDAFILTER = IlrParserError.AGENDA_FILTER;
        internal const int PROPERTY = IlrParserError.PROPERTY;
        internal const int ORDERING = IlrParserError.ORDERING;
        internal const int FIRINGLIMIT = IlrParserError.FIRING_LIMIT;
        internal const int MATCHKEYWORD = IlrParserError.MATCHED_CLASSES;
        internal const int ITERATOR = IlrParserError.ITERATOR;
        internal const int COMPLETIONFLAG = IlrParserError.COMPLETION_FLAG;
        internal const int SCOPE = IlrParserError.SCOPE;
        internal const int FINAL_ACTIONS = IlrParserError.FINAL_ACTION;
    }
}
