/*
 * Accept side of a visitor pattern: an implementer is handed an IlrVisitor.
 */
namespace ILOG.CoreRuleEngine.Util {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrVisitable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Accept(IlrVisitor visitor);
    }
}
