namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    /// <summary>
    /// What a wizard page answers when it is left.
    /// </summary>
    public enum wizardOnLeavePage
    {
        /// <summary>The page may not be left yet; the wizard stays on it.</summary>
        wizardOnLeavePageFailure = 0,

        /// <summary>The page may be left; the wizard goes on to the next page.</summary>
        wizardOnLeavePageSuccess = 1
    }
}
