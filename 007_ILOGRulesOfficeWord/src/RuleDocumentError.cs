/*
 * Holds one entry of the error list: the artifact it belongs to, a description, an error code, an
 * arbitrary cause object and an optional navigation callback. All fields are readonly and set once
 * in the constructor. Derived properties work from these values: ErrorLevel ranks severity from
 * the code, ArtifactName reads the artifact's name, and Origin is taken from the cause when it is
 * an ErrorMessage. NavigateTo passes this entry as sender to the stored callback.
 */
using System;
using ILOG.Rules.Utilities;
using ILOG.Rules;

using System.ComponentModel;
using Microsoft.Office.Tools.Word;

namespace ILOG.Rules.Office.Word {
    /// <summary>
    /// Description of an item in the error list.
    /// </summary>
    internal class RuleDocumentError {

        private readonly RuleDocumentArtifact _artifact;
        private readonly string _description;
        private readonly RuleDocumentErrorCode _errorCode;
        private readonly object _cause;
        private readonly EventHandler _navigationHandler;

        public RuleDocumentError(RuleDocumentArtifact artifact, string description, RuleDocumentErrorCode errorCode, object cause, EventHandler navigationHandler) {
            _artifact = artifact;
            // A null description stays null instead of going through ReplaceNewLines with a space.
            _description = (description != null) ? description.ReplaceNewLines(" ") : null;
            _errorCode = errorCode;
            _cause = cause;
            _navigationHandler = navigationHandler;
        }


        public string Description {
            get { return _description; }
        }

        /// <summary>
        /// Browsable(false) keeps the artifact, and likewise Cause, out of property-browsing UI.
        /// </summary>
        [Browsable(false)]
        public RuleDocumentArtifact Artifact {
            get {
                return _artifact;
            }
        }

        public RuleDocumentErrorCode ErrorCode {
            get {
                return _errorCode;
            }
        }

        public int ErrorLevel {
            get {
                // Both warning codes give 0; every other code, including values not listed, falls
                // to default and gives 1.
                switch (ErrorCode) {
                    case RuleDocumentErrorCode.Warning:
                    case RuleDocumentErrorCode.RuleflowWarning: return 0;
                    case RuleDocumentErrorCode.InvalidPropertyValue:
                    case RuleDocumentErrorCode.SyntaxError:
                    case RuleDocumentErrorCode.TemplateError:
                    case RuleDocumentErrorCode.RuleflowError:
                    case RuleDocumentErrorCode.Unknown:
                    default: return 1;
                }
            }
        }

        public string ArtifactName {
            get {
                if (_artifact == null) {
                    // With no artifact the name is the empty string, not null.
                    return string.Empty;
                }
                return _artifact.Name.ReplaceNewLines(" ");
            }
        }

        public string Origin {
            get {
                // A null cause, or one that is not an ErrorMessage, yields a null Origin.
                ErrorMessage error = Cause as ErrorMessage;
                return error != null ? error.Origin : null;
            }
        }

        /// <summary>
        /// Executes the action associated to the error, if any.
        /// </summary>
        public void NavigateTo() {
            // Without a handler, navigation does nothing.
            if (_navigationHandler != null) {
                _navigationHandler(this, EventArgs.Empty);
            }
        }

        [Browsable(false)]
        public object Cause {
            get {
                return _cause;
            }
        }
    }
}
