/*
 * Exception type derived from RuntimeException that adds no fields or behavior of its own. It is
 * marked serializable and offers only a parameterless constructor and one that passes a message
 * straight to the base class.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential {

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Serializable]
    public class IlrJitterException : ILOG.J2CsMapping.RuntimeException {
        #region Constructor

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrJitterException()
            :
            base() {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrJitterException(System.String message)
            :
            base(message) {
        }

        #endregion Constructor

    }
}
