using System;
using System.ComponentModel;
using ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer.Synchronization {
    /// <summary>
    /// Represents the statuses of a rule artifact to show in the status detection dialog box.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class RuleArtifactStatus {
        /// <summary>
        /// One row of the status detection dialog. The available actions depend on the operation,
        /// both modification states and the artifact type.
        /// </summary>
        private readonly Guid _ruleArtifactId;
        private readonly SynchronizeOperation _operation;
        private readonly RuleArtifactType _artifactType;

        /// <summary>
        /// Creates a new RuleArtifactStatus structure using the specified
        /// rule name, rule ID, RuleStudio modification state, Team Server
        /// modification state, and action.
        /// </summary>
        public RuleArtifactStatus(string ruleName, Guid ruleId,
                                  RuleArtifactState ruleStudioState,
                                  RuleArtifactState teamServerState,
                                  SynchronizeOperation operation,
                                  RuleArtifactType artifactType) {
            RuleArtifactName = ruleName;
            _ruleArtifactId = ruleId;
            RuleStudioState = ruleStudioState;
            TeamServerState = teamServerState;
            _operation = operation;
            _artifactType = artifactType;
            // Action starts as the first available action, or None if there is none.
            Action = DefaultAction;
        }

        /// <summary>
        /// Gets the name of the rule artifact.
        /// </summary>
        [ReadOnly(true)]
        public string RuleArtifactName { get; set; }

        /// <summary>
        /// Gets the ID of the rule artifact.
        /// </summary>
        [Browsable(false)]
        public Guid RuleArtifactId { get { return _ruleArtifactId; } }

        /// <summary>
        /// Gets the modification state of the artifact in RuleStudio.
        /// </summary>
        [ReadOnly(true)]
        public RuleArtifactState RuleStudioState { get; set; }

        /// <summary>
        /// Gets the modification state of the artifact in Team Server.
        /// </summary>
        [ReadOnly(true)]
        public RuleArtifactState TeamServerState { get; set; }

        /// <summary>
        /// Returns an array of the actions that are authorized as
        /// synchronization operations.
        /// </summary>
        public RuleArtifactSynchronizeAction[] QueryAvailableActions() {
            return SynchronizationSettings.GetAvailableActions(_operation, RuleStudioState, TeamServerState, _artifactType);
        }

        /// <summary>
        /// Gets a value that indicates whether the action can be reset
        /// to its default state.
        /// </summary>
        public bool CanResetAction {
            // DefaultAction recomputes the available actions on each read. Changing
            // RuleStudioState or TeamServerState after construction therefore changes the default
            // and can make this true without touching Action.
            get { return Action != DefaultAction; }
        }

        /// <summary>
        /// Resets the Action property of this RuleArtifactStatus object to
        /// the default value.
        /// </summary>
        public void ResetAction() {
            Action = DefaultAction;
        }

        /// <summary>
        /// Gets or sets the action to perform when the artifact is to be synchronized.
        /// </summary>
        public RuleArtifactSynchronizeAction Action { get; set; }

        /// <summary>
        /// Returns the synchronization action that is automatically set as default.
        /// </summary>
        public RuleArtifactSynchronizeAction DefaultAction {
            get {
                RuleArtifactSynchronizeAction[] actions = QueryAvailableActions();
                // The first entry returned by SynchronizationSettings is the default; a null or
                // empty result gives None.
                return actions != null && actions.Length > 0 ?
                    actions[0]
                    : RuleArtifactSynchronizeAction.None;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether there is a conflict.
        /// </summary>
        [Browsable(false)]
        public bool HasConflict {
            get {
                // A conflict is a local modification while the server copy changed in any way, or
                // a local deletion while the server copy was modified. Example: deleted on both
                // sides is no conflict, nor is locally deleted with the server copy unchanged.
                return (RuleStudioState == RuleArtifactState.Modified && TeamServerState != RuleArtifactState.Unchanged)
                    || (RuleStudioState == RuleArtifactState.Deleted && TeamServerState == RuleArtifactState.Modified);
            }
        }
    }
}
