/*
 * Collects errors and warnings for a run in two lists and hands them out as arrays or wrapped in
 * one IlrErrorException. The overloads that take an id build a message key, format the text
 * through IlrMessages, wrap it in an IlrError or IlrWarning and pass it to the single-argument
 * AddError or AddWarning. A subclass that overrides those two methods therefore sees every entry.
 * Reset empties both lists so the same manager can be reused, and HasErrors or HasWarnings report
 * whether anything was collected since the last reset.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Collections.Generics;

namespace ILOG.CoreRuleEngine.Base
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDefaultErrorManager : IlrErrorManager
    {
        /// <summary>
        /// Errors.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList<IlrError> errors;

        /// <summary>
        /// Warnings.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList<IlrWarning> warnings;

        /// <summary>
        /// Constructs a new instance of IlrDefaultErrorManager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDefaultErrorManager()
        {
            // Both lists are created here and never replaced. The other methods rely on them being
            // non-null.
            warnings = new List<IlrWarning>();
            errors = new List<IlrError>();
        }

        /// <summary>
        /// Adds the error to the error manager.
        /// </summary>
        /// <param name="error">Error to add.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void AddError(IlrError error)
        {
            // All the id-based overloads below route through this virtual method, so this is the
            // single point where errors enter the list.
            Collections.Add(errors, error);
        }

        /// <summary>
        /// Adds the warning to the error manager.
        /// </summary>
        /// <param name="warning">Warning to add.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void AddWarning(IlrWarning warning)
        {
            Collections.Add(warnings, warning);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual object Localize(object source)
        {
            // This class does no localization. Both Localize methods return null whatever the
            // source.
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string LocalizeAsString(object source)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrErrorException CreateException()
        {
            // The exception receives the arrays built by GetErrors and GetWarnings at this moment,
            // in insertion order, with errors before warnings when it is printed.
            return new IlrErrorException(GetErrors(), GetWarnings());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrError[] GetErrors()
        {
            // The array is sized to the current count and then filled from the list, so an empty
            // manager yields a zero-length array rather than null.
            IlrError[] errs = new IlrError[errors.Count];
            return Collections.ToArray(errors, errs);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrWarning[] GetWarnings()
        {
            IlrWarning[] warns = new IlrWarning[warnings.Count];
            return Collections.ToArray(warnings, warns);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Reset()
        {
            // Clears the lists in place. Arrays already returned by GetErrors or GetWarnings are
            // separate objects from these lists.
            Collections.Clear(errors);
            Collections.Clear(warnings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool HasErrors()
        {
            return errors.Count != 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool HasWarnings()
        {
            return warnings.Count != 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string FormatMessage(string id, string[] parameters)
        {
            // The default text embeds the key it was built for. For id "X.Y" it is "X.Y: <Internal
            // error, no message property for this ID>".
            string defaultText = id + ": <Internal error, no message property for this ID>";
            // The id, the fallback text and the parameters are all handed to
            // IlrMessages.GetMessage, which produces the returned string.
            return IlrMessages.GetMessage(null, id, defaultText, parameters);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrError AddError(string id, string[] parameters, string propertyPrefix)
        {
            // A prefix is joined to the id with a dot only for the message lookup. Prefix
            // "xml.data" and id "ERROR_XML_014" give the key "xml.data.ERROR_XML_014", while the
            // stored IlrError keeps the bare "ERROR_XML_014" as its id.
            string propFullId = (propertyPrefix == null) ? id : propertyPrefix + '.' + id;
            string msg = FormatMessage(propFullId, parameters);
            IlrError err = new IlrError(msg, id);
            // Goes through the virtual AddError(IlrError) rather than touching the list, so
            // overrides still apply, and returns the error so the caller can set its location.
            AddError(err);
            return err;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrError AddError(string id, string[] parameters, string propertyPrefix, System.Exception exception)
        {
            string propFullId = (propertyPrefix == null) ? id : propertyPrefix + '.' + id;
            string msg = FormatMessage(propFullId, parameters);
            // Same as the overload above, but the exception is kept on the error and can be read
            // back through GetSourceException.
            IlrError err = new IlrError(msg, id, exception);
            AddError(err);
            return err;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrWarning AddWarning(string id, string[] parameters, string propertyPrefix)
        {
            // Warnings use the same prefix-and-dot key and the same FormatMessage lookup as
            // errors.
            string propFullId = (propertyPrefix == null) ? id : propertyPrefix + '.' + id;
            string msg = FormatMessage(propFullId, parameters);
            IlrWarning warn = new IlrWarning(msg, id);
            AddWarning(warn);
            return warn;
        }
    }
}
