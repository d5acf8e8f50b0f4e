using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Base
{
    /// <summary>
    /// Collects errors and warnings in two separate lists that can be read, tested and cleared. It
    /// also formats and localizes their messages. Every member is hidden from editor completion
    /// through EditorBrowsable Never, so callers must know the names. CreateException is meant to
    /// return null when no error was added, even if warnings exist.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrErrorManager
    {
        /// <summary>
        /// Adds a new warning to the manager.
        /// </summary>
        /// <param name="warning">The warning to add.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddWarning(IlrWarning warning);
        /// <summary>
        /// Adds a new error to the manager.
        /// </summary>
        /// <param name="error">The error to add.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddError(IlrError error);
        /// <summary>
        /// Adds a new warning to the manager.
        /// </summary>
        /// <param name="id">The warning id.</param>
        /// <param name="parameters">The warning parameters.</param>
        /// <param name="propertyPrefix">The prefix to use for the message string resource lookup.</param>
        /// <returns>The warning that was added.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrWarning AddWarning(String id, String[] parameters, String propertyPrefix);
        /// <summary>
        /// Adds a new error to the manager.
        /// </summary>
        /// <param name="id">The error id.</param>
        /// <param name="parameters">The error parameters.</param>
        /// <param name="propertyPrefix">The prefix to use for the message string resource lookup.</param>
        /// <returns>The error that was added.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrError AddError(String id, String[] parameters, String propertyPrefix);
        /// <summary>
        /// Adds a new error to the manager.
        /// </summary>
        /// <param name="id">The error id.</param>
        /// <param name="parameters">The error parameters.</param>
        /// <param name="propertyPrefix">The prefix to use for the message string resource lookup.</param>
        /// <param name="exception">The exception that raised this error</param>
        /// <returns>The error that was added.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrError AddError(String id, String[] parameters, String propertyPrefix, Exception exception);
        /// <summary>
        /// Formats an error or warning message.
        /// </summary>
        /// <param name="id">The error or warning id.</param>
        /// <param name="parameters">The list of parameters used on the message.</param>
        /// <returns>A localized formatted message</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        String FormatMessage(String id, String[] parameters);
        /// <summary>
        /// Returns true if errors were added to the manager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool HasErrors();
        /// <summary>
        /// Returns true if warnings were added to the manager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool HasWarnings();
        /// <summary>
        /// Creates an exception containing the list of errors and warnings in the manager.
        /// 
        /// If HasErrors() returns false a null reference is returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrErrorException CreateException();
        /// <summary>
        /// Returns the list of errors that were added to the manager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrError[] GetErrors();
        /// <summary>
        /// Returns the list of warnings that were added to the manager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrWarning[] GetWarnings();
        /// <summary>
        /// Clear all errors and warning from the manager.
        /// 
        /// Both errors and warnings lists will be cleared.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Reset();
        /// <summary>
        /// Returns source localized, if source is of type IlrLocalized.
        /// If source is not IlrLocalized, returns source unmodified.
        /// </summary>
        /// <param name="source">any object.</param>
        /// <returns>source localized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object Localize(Object source);
        /// <summary>
        /// Returns a message localized of an object.
        /// </summary>
        /// <param name="source">any object.</param>
        /// <returns>a message localized or source toString()
        /// in the case where source isn't IlrLocalized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        String LocalizeAsString(Object source);
    }
}
