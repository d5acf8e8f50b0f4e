/*
 * An exception that gathers collections of errors and warnings. Message, ToString and
 * ToStringArray all build their text from each issue's GetMessageWithLocation, errors first and
 * then warnings. They use the invariant culture unless the caller passes one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ILOG.J2CsMapping;
using System.Text;
namespace ILOG.CoreRuleEngine.Util.Issue
{
[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrErrorException : Exception {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ICollection<IlrError> errors;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ICollection<IlrWarning> warnings;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrErrorException() {
        // The no-argument constructor starts with empty lists, so the message methods produce ""
        // or an empty array.
        this.errors = ILOG.J2CsMapping.Collections.Generics.Collections.EmptyList<IlrError>();
        this.warnings = ILOG.J2CsMapping.Collections.Generics.Collections.EmptyList<IlrWarning>();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrErrorException(ICollection<IlrError> errors, ICollection<IlrWarning> warnings) {
        // The collections are kept by reference. Both must be non-null, because every message
        // method counts or enumerates them.
        this.errors = errors;
        this.warnings = warnings;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrErrorException(IlrError[] errors, IlrWarning[] warnings) {
        this.errors = ILOG.J2CsMapping.Collections.Generics.Arrays.AsList<IlrError>(errors);
        this.warnings = ILOG.J2CsMapping.Collections.Generics.Arrays.AsList<IlrWarning>(warnings);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string Message {
        get {
            // Message is rebuilt from the issues on every read, not taken from the base exception.
            return ToString();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetMessage(CultureInfo locale) {
        return ToString(locale);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ICollection<IlrError> GetErrors() {
        return errors;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ICollection<IlrWarning> GetWarnings() {
        return warnings;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public String[] ToStringArray() {
        return ToStringArray(CultureInfo.InvariantCulture);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public String[] ToStringArray(CultureInfo locale) {
        // The array is sized to hold every issue. With 2 errors and 1 warning it has 3 entries,
        // and the warning lands at index 2.
        String[] messages = new String[errors.Count + warnings.Count];
        int index = 0;
        foreach (IlrError error in errors) {
            messages[index++] = error.GetMessageWithLocation(locale);
        }
        foreach (IlrWarning warning in warnings) {
            messages[index++] = warning.GetMessageWithLocation(locale);
        }
        return messages;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string ToString() {
        return ToString(CultureInfo.InvariantCulture);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string ToString(CultureInfo locale) {
        StringBuilder buffer = new StringBuilder();
        foreach (IlrError error in errors) {
            buffer.Append(error.GetMessageWithLocation(locale));
            // Every line gets a '\n', including the last one, so non-empty text always ends with a
            // newline.
            buffer.Append('\n');
        }
        foreach (IlrWarning warning in warnings) {
            buffer.Append(warning.GetMessageWithLocation(locale));
            buffer.Append('\n');
        }
        return buffer.ToString();
    }
}
}
