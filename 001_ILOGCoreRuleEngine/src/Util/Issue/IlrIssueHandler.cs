/*
 * Accumulates errors and warnings through one overloaded Add, returns each kind as a collection,
 * and answers HasErrors so callers can test for failure without reading the list.
 */
namespace ILOG.CoreRuleEngine.Util.Issue {
    using System.Collections.Generic;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrIssueHandler {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Add(IlrError error);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void Add(IlrWarning warning);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ICollection<IlrError> GetErrors();

        [EditorBrowsable(EditorBrowsableState.Never)]
        ICollection<IlrWarning> GetWarnings();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool HasErrors();
    }
}
