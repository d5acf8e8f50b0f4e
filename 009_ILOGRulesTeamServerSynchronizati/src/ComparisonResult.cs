/*
 * Immutable carrier for an array of artifact statuses and two flags, all fixed by the constructor;
 * the array reference is stored as given, so later changes to the caller's array show through
 * Status.
 */
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct ComparisonResult {
        private readonly bool _inTransaction;
        private readonly bool _mustUpdate;

        private readonly RuleArtifactStatus[] _status;

        /// <summary>
        /// For default(ComparisonResult), Status is null and both flags are false.
        /// </summary>
        public ComparisonResult(RuleArtifactStatus[] status, bool mustUpdate, bool inTransaction) {
            _inTransaction = inTransaction;
            _mustUpdate = mustUpdate;
            _status = status;
        }

        public RuleArtifactStatus[] Status {
            get {
                return _status;
            }
        }

        public bool MustUpdate {
            get {
                return _mustUpdate;
            }
        }

        public bool InTransaction {
            get {
                return _inTransaction;
            }
        }
    }
}
