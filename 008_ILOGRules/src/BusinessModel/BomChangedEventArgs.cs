using System;
using ILOG.Rules.BusinessObjectModel;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Provides data for the <c>Changed</c> event of a <c>BusinessModel</c> instance.
    /// </summary>
    public class BomChangedEventArgs : EventArgs
    {
        private readonly BomMember _member;
        private readonly BomChangeAction _action;

        /// <summary>
        /// The parameterless form describes a refresh with no specific member, so Member is null.
        /// </summary>
        internal BomChangedEventArgs()
            : this(BomChangeAction.Refresh, null)
        {
        }

        internal BomChangedEventArgs(BomChangeAction action, BomMember member)
            : base()
        {
            _action = action;
            _member = member;
        }

        /// <summary>
        /// Returns the member included in the change.
        /// </summary>
        public BomMember Member
        {
            get { return _member; }
        }

        /// <summary>
        /// Returns the action that occurs in the change.
        /// </summary>
        public BomChangeAction Action
        {
            get { return _action; }
        }
    }
}
