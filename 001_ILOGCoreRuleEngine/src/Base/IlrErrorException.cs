using System;
using System.ComponentModel;
using System.Text;

namespace ILOG.CoreRuleEngine.Base {

  /// <summary>
  /// This class is an exception based on error and warning instances.
  /// </summary>
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrErrorException : Exception {

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrError[] errors;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrWarning[] warnings;

    /// <summary>
    /// Constructs the exception with empty roots.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrErrorException() {
      // Empty arrays rather than null let ToString and ToStringArray loop without null checks.
      this.errors = new IlrError[0];
      this.warnings = new IlrWarning[0];
    }

    /// <summary>
    /// Constructs the exception with the roots.
    /// </summary>
    /// <param name="errors">Array of roots.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrErrorException(params IlrError[] errors) {
      // The array is stored as given, so changes the caller makes to it later are visible here.
      this.errors = errors;
      this.warnings = new IlrWarning[0];
    }

    /// <summary>
    /// Constructs the exception with the array of roots.
    /// </summary>
    /// <param name="errors">Roots.</param>
    /// <param name="warnings">Warnings.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrErrorException(IlrError[] errors, IlrWarning[] warnings) {
      this.errors = errors;
      this.warnings = warnings;
    }

    /// <summary>
    /// Message.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string Message {
      // The message is rebuilt from the errors and warnings on each read.
      get { return this.ToString(); }
    }

    /// <summary>
    /// Accessor. Gets <code>roots</code>.
    /// </summary>
    /// <returns>List of roots.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrError[] GetErrors() {
      return errors;
    }

    /// <summary>
    /// Gets <code>warnings</code>.
    /// </summary>
    /// <returns>List of warnings.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrWarning[] GetWarnings() {
      return warnings;
    }

    /// <summary>
    /// Errors come first, then warnings, e.g. two errors and one warning give three entries with
    /// the warning last.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] ToStringArray() {
      String[] result = new String[errors.Length + warnings.Length];
      int j = 0;
      for (int i = 0; i < errors.Length; i++) {
        result[j++] = errors[i].ToString();
      }
      for (int i = 0; i < warnings.Length; i++) {
        result[j++] = warnings[i].ToString();
      }
      return result;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string ToString() {
      // Each entry ends with a newline, so with no errors or warnings the result is an empty
      // string.
      StringBuilder buffer = new StringBuilder();
      for (int i = 0; i < errors.Length; i++) {
        buffer.Append(errors[i].ToString());
        buffer.Append('\n');
      }
      for (int i = 0; i < warnings.Length; i++) {
        buffer.Append(warnings[i].ToString());
        buffer.Append('\n');
      }
      return buffer.ToString();
    }
  }
}
