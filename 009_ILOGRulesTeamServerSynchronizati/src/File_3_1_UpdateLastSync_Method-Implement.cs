/*
 * Defines exceptions that carry a notification message level next to the usual message and inner
 * exception. The user-interruption subtype passes Information as that level from each of its
 * constructors, so a handler reading Level sees it as Information.
 */
using System;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TeamServerSynchronizationException : TeamServerException {
        /// <summary>
        /// With no message given, this chains implicitly to the base parameterless constructor.
        /// </summary>
        public TeamServerSynchronizationException(Notification.MessageLevel messageLevel) {
            Level = messageLevel;
        }

        public TeamServerSynchronizationException(Notification.MessageLevel messageLevel, string message)
            : base(message) {
            Level = messageLevel;
        }

        public TeamServerSynchronizationException(Notification.MessageLevel messageLevel, string message, Exception innerException)
            : base(message, innerException) {
            Level = messageLevel;
        }

        public Notification.MessageLevel Level {
            get;
            // The private setter means Level is fixed once a constructor has run.
            private set;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class InterrupedByUserException : TeamServerSynchronizationException {
        /// <summary>
        /// None of these constructors takes a level, so callers cannot override Information.
        /// </summary>
        public InterrupedByUserException()
            : base(Notification.MessageLevel.Information) {
        }

        public InterrupedByUserException(string message)
            : base(Notification.MessageLevel.Information, message) {
        }

        public InterrupedByUserException(string message, Exception innerException)
            : base(Notification.MessageLevel.Information, message, innerException) {
        }
    }
}
