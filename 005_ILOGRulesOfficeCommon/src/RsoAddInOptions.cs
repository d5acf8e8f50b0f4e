#region Using directives

using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ILOG.Rules.Windows.Forms;

#endregion

namespace ILOG.Rules.Office.Common
{
    /// <summary>
    /// Represents a collection of options persisted in an XML file.
    /// </summary>
    public class RsoAddInOptions
    {
        private static bool _showMessageDetails;

        /// <summary>
        /// Option name to value; a null value is never stored, because SetOptionCore removes the
        /// key instead.
        /// </summary>
        private Hashtable _options;
        private String _optionsFileName;
        private RsoAddIn _addIn;
        private String _addInName;

        /// <summary>
        /// Raised when any option changes.
        /// </summary>
        public event EventHandler OptionsChanged;

        /// <summary>
        /// Raised when all options are being saved.
        /// </summary>
        public event EventHandler OptionsSaving;

        /// <summary>
        /// Raised when all options are initialized.
        /// </summary>
        public event EventHandler OptionsInitialized;
        
        /// <summary>
        /// Raised when all options are being reset.
        /// </summary>
        public event EventHandler OptionsReset;

        /// <summary>
        /// Creates an <see cref="RsoAddInOptions"/> instance.
        /// </summary>
        /// <param name="addIn">related addin</param>
        /// <param name="addInName">addin name used to construct options file name</param>
        public RsoAddInOptions(RsoAddIn addIn, String addInName)
        {
            _addIn = addIn;
            _addInName = addInName;
            _options = new Hashtable();
            Initialize();
        }

        /// <summary>
        /// A file that is missing or cannot be read leaves the options empty; a read error is
        /// reported and does not stop construction.
        /// </summary>
        private void Initialize()
        {
            string fileName = OptionsFileName;
            if (File.Exists(fileName))
            {
                try
                {
                    using (ResXResourceReader reader = new ResXResourceReader(fileName))
                    {
                        IDictionaryEnumerator i = reader.GetEnumerator();
                        while (i.MoveNext())
                        {
                            _options[i.Key] = i.Value;
                        }
                        reader.Close();
                    }
                }
                catch (Exception x)
                {
                    string message = RsoAddInMessages.GetString("RsoAddInOptions.ReadError.Message");
                    _addIn.ReportError(null, message, x.Message);
                }
            }
            // Raised from the constructor, before any caller could have subscribed, so as shown it
            // never has handlers.
            if (OptionsInitialized != null)
            {
                OptionsInitialized(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Saves all options.
        /// </summary>
        public void Save()
        {
            // Raised before writing so that listeners can put their current values in first.
            if (OptionsSaving != null)
            {
                OptionsSaving(this, EventArgs.Empty);
            }

            try
            {
                // No option leaves no file (Mono's writer throws when no resource was added).
                if (_options.Count == 0)
                {
                    File.Delete(OptionsFileName);
                    return;
                }
                using (ResXResourceWriter writer = new ResXResourceWriter(OptionsFileName))
                {
                    // Entries are written sorted by key, so the file stays in a stable order;
                    // SortedList throws on keys that cannot be compared.
                    IDictionaryEnumerator i = new SortedList(_options).GetEnumerator();
                    while (i.MoveNext())
                    {
                        DictionaryEntry e = (DictionaryEntry)i.Current;
                        if (e.Value != null)
                        {
                            // i.Value is the same value as e.Value; entries with a null value are
                            // skipped.
                            writer.AddResource(e.Key.ToString(), i.Value);
                        }
                    }
                    writer.Generate();
                    writer.Close();
                }
            }
            catch (Exception x)
            {
                string text = RsoAddInMessages.GetString("RsoAddInOptions.WriteError.Message");
                _addIn.ReportError(null, text, x.Message);
            }
        }

        /// <summary>
        /// Gets the options file name.
        /// </summary>
        /// <remarks>default name is under Windows Roaming folder, which is user and version dependent.</remarks>
        internal String OptionsFileName
        {
            get
            {
                if (_optionsFileName == null)
                {
                    var version = GetType().Assembly.GetName().Version;
                    // The folder depends on the user and on the major.minor version, so for
                    // example 7.1 and 7.2 keep separate settings; 7.1.3 and 7.1.4 share one.
                    var sb = new System.Text.StringBuilder(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ILOG\\Rule Solutions For Office"));
                    sb.Append("\\").Append(version.Major).Append(".").Append(version.Minor);
                    string dir = sb.ToString();
                    if (!System.IO.Directory.Exists(dir))
                    {
                        // Created on first access so that both reading and saving can count on the
                        // folder being there.
                        System.IO.Directory.CreateDirectory(dir);
                    }
                    _optionsFileName = Path.Combine(dir, _addInName + ".settings");
                }
                return _optionsFileName;
            }
        }

        /// <summary>
        /// Indicates if message details should be expanded by default when a rich message box is displayed.
        /// </summary>
        /// <remarks>This options is not persisted. It is initialized as unexpanded for each session.</remarks>
        public static bool ShowMessageDetails
        {
            get { return _showMessageDetails; }
            set { _showMessageDetails = value; }
        }

        /// <summary>
        /// Resets all options.
        /// </summary>
        public void ResetAll()
        {
            // Clears only the copy in memory; the file changes only on the next Save.
            _options.Clear();
            if (OptionsReset != null)
            {
                OptionsReset(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Retrieves the option value named by the optionName parameter.
        /// </summary>
        /// <param name="optionName">the option name</param>
        /// <param name="optionType">the option type</param>
        /// <param name="defaultValue">the default value</param>
        /// <returns>the option value, or the default value</returns>
        public Object GetOption(string optionName, Type optionType, Object defaultValue)
        {
            // A stored value of the wrong type is converted with its TypeConverter; a value that
            // cannot be converted falls back to the default.
            if (_options.Contains(optionName))
            {
                Object result = _options[optionName];
                if (result != null)
                {
                    if (!optionType.IsAssignableFrom(result.GetType()))
                    {
                        TypeConverter converter = TypeDescriptor.GetConverter(optionType);
                        if (converter.CanConvertFrom(result.GetType()))
                        {
                            try
                            {
                                result = converter.ConvertFrom(result);
                            }
                            catch
                            {
                                return defaultValue;
                            }
                        }
                    }
                }
                // Returned without conversion when no converter can handle its type, so the
                // caller's cast can still fail.
                return result;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Indexer on option name.
        /// </summary>
        public Object this[String optionName]
        {
            get { return _options[optionName]; }
            set { SetOptionCore(optionName, value, true); }
        }

        /// <summary>
        /// Sets option quietly.
        /// </summary>
        /// <param name="optionName">the option name</param>
        /// <param name="value">the option value</param>
        public void SetOptionQuietly(string optionName, object value)
        {
            SetOptionCore(optionName, value, false);
        }

        private void SetOptionCore(string optionName, Object value, bool raiseEvent)
        {
            bool changed = false;
            // A null value removes the option, so ContainsOption reports false afterwards.
            if (value == null)
            {
                if (_options.Contains(optionName))
                {
                    _options.Remove(optionName);
                    changed = true;
                }
            }
            else if (!value.Equals(_options[optionName]))
            {
                _options[optionName] = value;
                changed = true;
            }

            if (raiseEvent)
            {
                if (changed && OptionsChanged != null)
                {
                    OptionsChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates if a given option name is known.
        /// </summary>
        /// <param name="optionName">the option name</param>
        /// <returns>true if the option is known</returns>
        public bool ContainsOption(Object optionName)
        {
            return _options.Contains(optionName);
        }

        /// <summary>
        /// Removes a given option.
        /// </summary>
        /// <param name="optionName">the option name</param>
        public void RemoveOption(Object optionName)
        {
            // Unlike the indexer, this raises no OptionsChanged.
            _options.Remove(optionName);
        }

        /// <summary>
        /// Creates a <see cref="TraceSwitch"/> instance suitable for logging in a class.
        /// </summary>
        /// <param name="className">the class name</param>
        /// <param name="defaultTraceLevel">the trace level used when no option is set</param>
        /// <returns>the trace switch</returns>
        public TraceSwitch CreateTraceSwitch(String className, TraceLevel defaultTraceLevel)
        {
            // Reads the level from the option "<className>.TraceLevel"; a string such as "Verbose"
            // is converted to the enum.
            TraceSwitch result = new TraceSwitch(className + " - Trace", null);
            result.Level = (TraceLevel) GetOption(className + ".TraceLevel", typeof (TraceLevel), defaultTraceLevel);
            return result;
        }
    }
}
