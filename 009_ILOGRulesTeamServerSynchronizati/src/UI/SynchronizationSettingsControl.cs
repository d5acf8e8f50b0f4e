using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using ILOG.Rules.Model;
using ILOG.Rules.Query;

namespace ILOG.Rules.TeamServer.Synchronization.UI
{
    /// <summary>
    /// A control used to choose synchronization settings
    /// </summary>
    [ComVisible(false)][EditorBrowsable(EditorBrowsableState.Never)]
    public partial class SynchronizationSettingsControl : UserControl
    {
        /// <summary>
        /// Creates a synchronization settings control
        /// </summary>
        public SynchronizationSettingsControl()
        {
            InitializeComponent();
        }

        #region Public properties

        /// <summary>
        /// Combo box used to choose the publishing culture
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Legacy code.")]
        public System.Windows.Forms.ComboBox CultureChooser
        {
            get
            {
                return _cultureChooser; // Never null.
            }
        }

        /// <summary>
        /// Label containing the description of this page
        /// </summary>
        public virtual String DescriptionLabel
        {
            get
            {
                return TeamServerSynchronizationResources
                    .GetString("SynchronizationSettingsControl.Description");
            }
        }

        private const String _helpKey = "ilog.rules.vs.synchronization.connection";

        /// <summary>
        /// The help keyword for this page 
        /// </summary>
        public virtual String HelpKeyword
        {
            get
            {
                return _helpKey;
            }
        }

        /// <summary>
        /// Filename of the loaded (or to be saved) PSX file
        /// </summary>
        protected String PsxFile { get; set; }

        /// <summary>
        /// Checks if a file exists
        /// </summary>
        /// <param name="owner">Dialog box that owns it all</param>
        /// <param name="queryFile">Query file to check.</param>
        /// <param name="fromPsxFile">True if the specified query file is a value contained inside a PSX file</param>
        /// <returns>True if the file exists</returns>
        public static Boolean CheckQueryFile(IWin32Window owner, string queryFile, Boolean fromPsxFile)
        {
            // A null or empty path counts as valid, because an empty query file means no filter.
            // Only a non-empty path that does not exist fails.
            if (!String.IsNullOrEmpty(queryFile) && !File.Exists(queryFile))
            {
                // A path read back from a PSX file gets its own message and a warning icon. A path
                // the user typed gets an error icon.
                String format = fromPsxFile
                                    ? TeamServerSynchronizationResources.GetString("ConnectionControl.SavedQueryFileNotFound")
                                    : TeamServerSynchronizationResources.GetString("ConnectionControl.QueryFileNotFound");
                MessageBox.Show(owner,
                    String.Format(format, queryFile, CultureInfo.CurrentUICulture),
                    TeamServerSynchronizationResources.GetString("ConnectionControl.QueryFileErrorCaption"),
                    MessageBoxButtons.OK,
                    fromPsxFile ? MessageBoxIcon.Warning : MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Path of the query file (possibly null or empty) or to saved
        /// </summary>
        protected String QueryFile { get; private set; }

        /// <summary>
        /// RuleQuery used to filter rule,
        /// may be null is there is no query 
        /// </summary>
        protected RuleQuery RuleQuery { get; private set; }

        #endregion

        /// <summary>
        /// <see cref="Control.Dispose(Boolean)"/>
        /// </summary>
        /// <param name="disposing">Whether the method is called from the finalize or the interface</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (null != components))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Load rule query from its file
        /// </summary>
        /// <param name="ruleModel">Rule model</param>
        /// <returns>True if loading was successful</returns>
        private Boolean LoadRuleQuery(RuleModel ruleModel)
        {
            String queryFile = _queryFileTextBox.Text;
            // An empty text box means no filter. Both properties are cleared and the page is still
            // valid.
            if (String.IsNullOrEmpty(queryFile))
            {
                RuleQuery = null;
                QueryFile = null;
                return true;
            }
            // CheckQueryFile has already shown the error dialog when it returns false, so this
            // only records the failure.
            if (!CheckQueryFile(this, queryFile, false))
            {
                QueryFile = null;
                return false;
            }
            // QueryFile must be set before parsing because the document is loaded from QueryFile,
            // not from the text box.
            QueryFile = queryFile;
            // The query criteria need a context built from the rule model's properties, so a rule
            // model must be supplied even though the file path alone was already checked.
            RuleProperties properties = ruleModel.PropertiesBuilder.CreateProperties("http://schemas.ilog.com/Rules/7.0/RuleLanguage");
            var ruleEngineQuery = new RuleQuery(new RuleQueryCriteriaCollection(new RuleQueryContext(properties.GetProperties())));
            try
            {
                var document = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the query file are
                // not fetched while loading it.
                document.XmlResolver = null;
                document.Load(QueryFile);
                ruleEngineQuery.FromXml(document.DocumentElement);
            }
            catch (Exception ex)
            {
                // Any failure while reading or parsing is caught here, such as an unreadable file,
                // malformed XML or content FromXml rejects. It is reported to the user and the
                // page does not validate.
                String toDisplay =
                    "Unable to read the specified query file: " + ex.Message;
                MessageBox.Show(this, toDisplay, TeamServerSynchronizationResources.GetString("ConnectionControl.QueryFileErrorCaption"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                QueryFile = null;
                return false;
            }
            // RuleQuery is assigned only after the file has been loaded and FromXml has returned
            // without throwing.
            RuleQuery = ruleEngineQuery;
            return true;
        }

        /// <summary>
        /// Choose QueryFile button click
        /// </summary>
        /// <param name="sender">Control button</param>
        /// <param name="e">Not used</param>
        private void QueryFileButton_Click(Object sender, System.EventArgs e)
        {
            // The dialog opens on the current path, and the text box changes only on OK, so
            // cancelling keeps whatever was typed.
            _openFileDialog.FileName = _queryFileTextBox.Text;
            if (_openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                _queryFileTextBox.Text = _openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Operation to perform
        /// </summary>
        /// <param name="operation">Operation to perform</param>
        /// <param name="projectFolder">Current project Directory</param>
        public void Initialize(SynchronizeOperation operation, String projectFolder)
        {
            _openFileDialog.InitialDirectory = projectFolder;
            // Only *.rqx files are offered in the browse dialog.
            _openFileDialog.Filter = "Query file (*.rqx)|*.rqx";
        }

        /// <summary>
        /// Called when entering the page
        /// </summary>
        /// <param name="queryFile">Query file from which to fill control</param>
        protected void OnEnterPage(String queryFile)
        {
            // This only fills the text box. The query is not read until ValidatePage is called.
            _queryFileTextBox.Text = queryFile;
        }

        /// <summary>
        /// Reset page
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Check page content
        /// </summary>
        /// <param name="caption"> Feedback caption for errors</param>
        /// <param name="ruleModel">Rule model from which choosers are built</param>
        /// <returns>True if OK</returns>
        public Boolean ValidatePage(String caption, RuleModel ruleModel)
        {
            // Validation is just loading the query. When it returns true, QueryFile and RuleQuery
            // match the text box, and both are null when it is empty.
            return LoadRuleQuery(ruleModel);
        }
    }

    /// <summary>
    /// A control used to choose the document policy for new rules
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class DocumentNewRulePolicyControl : UserControl
    {
        /// <summary>
        /// List of the different ways to split dirty rules
        /// </summary>
        public enum Policies
        {
            /// <summary>
            /// Put all rules in one document
            /// </summary>
            OneDocument = 0,
            /// <summary>
            /// Put one level of rules in each document
            /// </summary>
            RootPackage = 1,
            /// <summary>
            /// Put one rules package in each document
            /// </summary>
            Package = 2
        }

        #region properties

        /// <summary>
        /// The help keyword for this page 
        /// </summary>
        public virtual String HelpKeyword
        {
            get { return _helpKey; }
        }

        /// <summary>
        /// Label containing the description of this page
        /// </summary>
        public String DescriptionLabel
        {
            get
            {
                return TeamServerSynchronizationResources
                    .GetString("DocumentNewRulePolicyControl.Description");
            }
        }

        /// <summary>
        /// Dirty rules display and storing policy
        /// </summary>
        public Policies Policy
        {
            get
            {
                // When neither of the first two buttons is checked the policy reads as Package,
                // which matches the designer default.
                if (_allInOneRadioButton.Checked)
                {
                    return Policies.OneDocument;
                }
                if (_byRootPackageRadioButton.Checked)
                {
                    return Policies.RootPackage;
                }
                return Policies.Package;
            }
            protected set
            {
                // Each case sets all three buttons so that exactly one is checked. A value outside
                // the enum matches no case and leaves the buttons unchanged.
                switch (value)
                {
                    case Policies.OneDocument:
                        _allInOneRadioButton.Checked = true;
                        _byRootPackageRadioButton.Checked = false;
                        _byPackageRadioButton.Checked = false;
                        return;
                    case Policies.Package:
                        _allInOneRadioButton.Checked = false;
                        _byRootPackageRadioButton.Checked = false;
                        _byPackageRadioButton.Checked = true;
                        return;
                    case Policies.RootPackage:
                        _allInOneRadioButton.Checked = false;
                        _byRootPackageRadioButton.Checked = true;
                        _byPackageRadioButton.Checked = false;
                        return;
                }
            }
        }

        /// <summary>
        /// Threshold of the number of rules of documents versus
        /// managing their representation in Excel
        /// </summary>
        public int ExcelThreshold
        {
            get
            {
                return Convert.ToInt32(_maxRulesInExcelNumericUpDown.Value);
            }
            protected set
            {
                // NumericUpDown throws ArgumentOutOfRangeException outside its range. Here that is
                // at least 2, and at most the designer's default maximum of 100 since none is set,
                // so a stored Excel value of 150 would throw.
                _maxRulesInExcelNumericUpDown.Value = value;
            }
        }

        /// <summary> Driver factory </summary>
        public TeamServerDriverFactory Factory { get; set; }
        
        /// <summary>
        /// Threshold of the number of rules of documents
        /// </summary>
        public int WordThreshold
        {
            get
            {
                return Convert.ToInt32(_maxRulesInWordNumericUpDown.Value);
            }
            protected set
            {
                // The Word range set in the designer is 2 to 10000. A value outside it throws
                // ArgumentOutOfRangeException.
                _maxRulesInWordNumericUpDown.Value = value;
            }
        }

        /// <summary>
        /// Filename of the loaded (or to be saved) PSX file
        /// </summary>
        public String PsxFile { get; set; }

        /// <summary> Team server name </summary>
        public string TeamServerName { get; set; }

        #endregion

        /// <summary>
        /// <see cref="Control.Dispose(Boolean)"/>
        /// </summary>
        /// <param name="disposing">Whether the method is called from the finalize or the interface</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (null != components))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Methods

        /// <summary>
        /// Creates a policy setting control
        /// </summary>
        public DocumentNewRulePolicyControl()
        {
            InitializeComponent();
        }

        private void DocumentNewRulePolicyControl_Load(object sender, EventArgs e)
        {
            InitializeValues();
        }

        /// <summary>
        /// Values are read again every time the page becomes visible, so changes to PsxFile,
        /// TeamServerName or Factory made elsewhere are picked up. Edits on this page that were not
        /// stored are replaced by the stored values.
        /// </summary>
        private void DocumentNewRulePolicyControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                InitializeValues();
            }
        }

        /// <summary>
        /// Reads and assign PSX property values to the dialog box elements
        /// </summary>
        void InitializeValues()
        {
            // A missing or empty stored policy falls back to Package, which is also the button
            // checked in the designer. An unrecognized string matches no case and leaves the
            // current selection as it is.
            var val = SynchronizationStatusManager.GetProperty(PsxFile, TeamServerName, Factory, "Policy");
            switch (val)
            {
                case null:
                case "":
                    Policy = Policies.Package;
                    break;

                case "AllInOne":
                    Policy = Policies.OneDocument;
                    break;

                case "RootPackages":
                    Policy = Policies.RootPackage;
                    break;

                case "Packages":
                    Policy = Policies.Package;
                    break;
            }

            var val2 = SynchronizationStatusManager.GetProperty(PsxFile, TeamServerName, Factory, "ExcelMaximum");
            // A missing or empty value falls back to 10, which is the designer value. A
            // non-numeric value makes Convert.ToInt32 throw FormatException.
            ExcelThreshold = !String.IsNullOrEmpty(val2) ? Convert.ToInt32(val2) : 10;
            // The policy variable is reused here for the Word maximum. A missing or empty value
            // falls back to 500, which is also the designer value.
            val = SynchronizationStatusManager.GetProperty(PsxFile, TeamServerName, Factory, "WordMaximum");
            WordThreshold = !String.IsNullOrEmpty(val) ? Convert.ToInt32(val) : 500;
        }

        #endregion

        #region Variables and constants

        /// <summary>
        /// Help key for this page
        /// </summary>
        private const String _helpKey = "ilog.rules.vs.synchronization.policy";
        #endregion

    }
}

namespace ILOG.Rules.TeamServer.Synchronization
{
    #region Helper class

    /// <summary>
    /// Descriptor of a synchronize operation argument
    /// </summary>
    public class ArgumentDescriptor
    {
        #region Private fields

        /// <summary>
        /// All descriptor data except Optional is fixed at construction. Optional alone can be
        /// changed afterwards through its setter.
        /// </summary>
        private readonly String _parameterText;
        private readonly String _helpText;
        private readonly Boolean _inHelp;
        private readonly String _name;
        private readonly String _shortName;
        private readonly Boolean _useProtectedRead;

        #endregion
        #region Public properties

        /// <summary>
        /// Build a descriptor for a synchronize operation argument
        /// </summary>
        /// <param name="name">Argument name</param>
        /// <param name="shortName">Short name of the argument</param>
        /// <param name="optional">Whether the argument is optional</param>
        /// <param name="inHelp">Whether the argument should be mentioned in in help page</param>
        /// <param name="helpText">Text of help page</param>
        /// <param name="parameterText">Parameter count in help page</param>
        /// <param name="useProtectedRead">Whether ProtectedRead is on or not</param>
        public ArgumentDescriptor(String name, String shortName, Boolean optional, Boolean inHelp, String helpText, String parameterText, Boolean useProtectedRead)
        {
            _parameterText = parameterText;
            _helpText = helpText;
            _inHelp = inHelp;
            _name = name;
            Optional = optional;
            _shortName = shortName;
            _useProtectedRead = useProtectedRead;
        }

        /// <summary>
        /// Parameter count to be displayed in help page
        /// </summary>
        public String ParameterText
        {
            get
            {
                return _parameterText;
            }
        }

        /// <summary>
        /// Argument description to be displayed in help page
        /// </summary>
        public String HelpText
        {
            get
            {
                return _helpText;
            }
        }

        /// <summary>
        /// True if the argument must be mentioned in the help page
        /// </summary>
        public Boolean InHelp
        {
            get
            {
                return _inHelp;
            }
        }

        /// <summary>
        /// Name of the argument
        /// </summary>
        public String Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// True if the argument is optional
        /// </summary>
        public Boolean Optional { get; set; }

        /// <summary>
        /// Short name of the argument
        /// </summary>
        public String ShortName
        {
            get
            {
                return _shortName;
            }
        }

        /// <summary>
        /// True if the argument uses protected read
        /// </summary>
        public Boolean UseProtectedRead
        {
            get
            {
                return _useProtectedRead;
            }
        }

        #endregion
    }

    /// <summary>
    /// Table of connection parameters
    /// </summary>
    public class ConnectionParameters : System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.Dictionary<String, ParameterInfo>
            _parameters;

        /// <summary>
        /// Build empty parameters
        /// </summary>
        public ConnectionParameters()
        {
            _parameters
                = new System.Collections.Generic.Dictionary<String, ParameterInfo>();
        }

        /// <summary>
        /// Build a clone of the specified instance
        /// </summary>
        /// <remarks>The clone is deep</remarks>
        /// <param name="other">Other instance</param>
        public ConnectionParameters(ConnectionParameters other)
        {
            // Each entry gets its own ParameterInfo, so changing a value in the copy does not
            // change the original. Event subscribers are not copied.
            _parameters = new System.Collections.Generic.Dictionary<String, ParameterInfo>(other.Count);
            ParameterInfo info;
            foreach (String name in other._parameters.Keys)
            {
                info = other._parameters[name];
                _parameters.Add(name, new ParameterInfo(info));
            }
        }

        /// <summary>
        /// TeamServer factory name
        /// </summary>
        public String TeamServerFactoryName { get; set; }

        #region Event

        /// <summary>
        /// A value has changed
        /// </summary>
        public event ValueChangeEventHandler ValueChangedEvent;

        /// <summary>
        /// A value is changing
        /// </summary>
        public event ValueChangeEventHandler ValueChangingEvent;

        /// <summary>
        /// Broadcasts a value change event args
        /// </summary>
        /// <param name="args">Event args</param>
        protected void OnValueChanged(ValueChangeEventArgs args)
        {
            if (null != ValueChangedEvent)
            {
                ValueChangedEvent(this, args);
            }
        }

        /// <summary>
        /// Entering a new value
        /// </summary>
        /// <param name="args">Event args</param>
        protected void OnValueChanging(ValueChangeEventArgs args)
        {
            if (null != ValueChangingEvent)
            {
                ValueChangingEvent(this, args);
            }
        }

        /// <summary>
        /// Value change event args class
        /// </summary>
        #endregion
        public sealed class ValueChangeEventArgs : EventArgs
        {
            /// <summary>
            /// Value that changed
            /// </summary>
            /// <remarks>
            /// May be set when changing client adjust the new value
            /// </remarks>
            public String Value;
            /// <summary>
            /// Name of the changed parameter
            /// </summary>
            public String ParameterName;

            /// <summary>
            /// Build an event arg for a value change
            /// </summary>
            /// <param name="parameterName">Name of parameter that changed</param>
            /// <param name="value">New value</param>
            public ValueChangeEventArgs(String parameterName, String value)
            {
                // Value is a writable field so that ValueChanging handlers can adjust the value
                // before it is stored.
                Value = value;
                ParameterName = parameterName;
            }
        }

        /// <summary>
        /// Parameter change event okay
        /// </summary>
        /// <param name="sender">Modified parameter</param>
        /// <param name="args">Event args</param>
        public delegate void ValueChangeEventHandler(Object sender, ValueChangeEventArgs args);

        #region Methods

        /// <summary>
        /// Add a table entry
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">New value</param>
        /// <param name="displayName">Display name</param>
        /// <param name="descriptionText">Description text</param>
        /// <param name="isSerializable">True if parameter is serializable</param>
        public void Add(String name, String value, String displayName, String descriptionText, Boolean isSerializable)
        {
            // ValueChanging is raised before storing so handlers can replace args.Value. The
            // adjusted value is the one stored and the one passed to ValueChanged. An existing
            // name is overwritten along with its metadata, and no exception is thrown for a
            // duplicate.
            var args = new ValueChangeEventArgs(name, value);
            OnValueChanging(args);
            _parameters[name] = new ParameterInfo(args.Value, displayName, descriptionText, null, null, isSerializable);
            OnValueChanged(args);
        }

        /// <summary>
        /// Add a table entry including a type converter and a type editor
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">New value</param>
        /// <param name="displayName">Display name</param>
        /// <param name="descriptionText">Description text</param>
        /// <param name="converterType">Converter type</param>
        /// <param name="editorType">Editor type</param>
        /// <param name="isSerializable">True if parameter is serializable</param>
        public void Add(String name, String value, String displayName, String descriptionText, Type converterType, Type editorType, Boolean isSerializable)
        {
            // The same rules apply as in the overload without converter and editor. Handlers may
            // adjust the value before it is stored, and a duplicate name replaces the earlier
            // entry.
            var args = new ValueChangeEventArgs(name, value);
            OnValueChanging(args);
            _parameters[name]
                = new ParameterInfo(args.Value, displayName, descriptionText, converterType, editorType, isSerializable);
            OnValueChanged(args);
        }

        /// <summary>
        /// Copy one parameter from another table
        /// </summary>
        /// <param name="other">Reference table</param>
        /// <param name="name">Parameter name</param>
        public void Add(ConnectionParameters other, String name)
        {
            // The copy raises no change events. The name must exist in the other table or
            // KeyNotFoundException is thrown. An existing entry here is replaced.
            ParameterInfo info = other._parameters[name];
            _parameters[name] = new ParameterInfo(info);
        }

        /// <summary>
        /// Tells whether a parameter exists
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <returns></returns>
        public Boolean Contains(String name)
        {
            return _parameters.ContainsKey(name);
        }

        #endregion
        #region Properties

        /// <summary>
        /// Number of parameter in the table
        /// </summary>
        public int Count
        {
            get { return _parameters.Count; }
        }

        /// <summary>
        /// Number of serializable parameters in the table
        /// </summary>
        public int SerializableCount
        {
            get
            {
                int n = 0;
                // The count is recomputed on every read by walking all entries.
                foreach (var val in _parameters.Values)
                {
                    if (val.IsSerializable)
                    {
                        n = n + 1;
                    }
                }
                return n;
            }
        }

        /// <summary>
        /// Get a parameter description
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <returns>Found value</returns>
        public String GetDescription(String name)
        {
            // This lookup, and the other getters keyed by name, throw KeyNotFoundException for an
            // unknown name.
            return _parameters[name].Description;
        }

        /// <summary>
        /// Get a display name for a parameter
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <returns>Custom display name</returns>
        public String GetDisplayName(String name)
        {
            return _parameters[name].DisplayName;
        }

        /// <summary>
        /// Get a type converter for a parameter
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <returns>Type converter if any</returns>
        public Type GetConverterType(String name)
        {
            return _parameters[name].ConverterType;
        }

        /// <summary>
        /// Get a parameter editor type
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <returns>Editor type if any</returns>
        public Type GetEditorType(String name)
        {
            return _parameters[name].EditorType;
        }

        /// <summary>
        /// Access a parameter value
        /// </summary>
        /// <param name="name">Name of the parameter value</param>
        /// <returns>Found value</returns>
        public String this[String name]
        {
            get
            {
                return _parameters[name].Value;
            }
            set
            {
                // The name must already exist. An unknown name throws KeyNotFoundException, but
                // only after ValueChangingEvent has already been raised.
                var args = new ValueChangeEventArgs(name, value);
                OnValueChanging(args);
                // Only the value is replaced in the existing entry. Display name, description,
                // converter, editor and serializable flag are kept.
                _parameters[name].Value = args.Value;
                OnValueChanged(args);
            }
        }

        /// <summary>
        /// Tells whether a parameter must be saved in files
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <returns>True if the parameter must be saved</returns>
        public Boolean IsSerializable(String name)
        {
            return _parameters[name].IsSerializable;
        }

        /// <summary>
        /// Get the names of all parameters
        /// </summary>
        public System.Collections.ICollection Names
        {
            // This is the dictionary's live key collection. Adding an entry while enumerating it
            // makes the enumeration throw InvalidOperationException.
            get { return _parameters.Keys; }
        }

        /// <summary>
        /// Update a set of parameters with another
        /// </summary>
        /// <param name="other">Reference set of parameters</param>
        public void Update(ConnectionParameters other)
        {
            ParameterInfo info;
            foreach (String name in other._parameters.Keys)
            {
                info = other._parameters[name];
                // Only values are copied, through the indexer, so change events fire once per
                // name. Every name in the other table must already exist here. Otherwise the loop
                // throws partway and the names handled before it stay updated.
                this[name] = info.Value;
            }
        }

        /// <summary>
        /// Get list of parameters
        /// </summary>
        /// <returns>Enumerator of parameter info</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // The items are KeyValuePair<String, ParameterInfo> entries boxed as Object, not names
            // or values alone.
            return _parameters.GetEnumerator();
        }

        /// <summary>
        /// Parameter meta information
        /// </summary>
        #endregion
        sealed class ParameterInfo
        {
            /// <summary>
            /// Description of the parameter as exposed in UI
            /// </summary>
            public readonly String Description;
            /// <summary>
            /// Name of the parameter as exposed in UI
            /// </summary>
            public readonly String DisplayName;
            /// <summary>
            /// True if the parameter should be saved in files
            /// </summary>
            public readonly Boolean IsSerializable;
            /// <summary>
            /// Converter suitable for UI display
            /// </summary>
            public readonly Type ConverterType;
            /// <summary>
            /// Editor suitable for UI editing
            /// </summary>
            public readonly Type EditorType;
            /// <summary>
            /// Value of the parameter
            /// </summary>
            public String Value;

            /// <summary>
            /// Build a new set of properties
            /// </summary>
            /// <param name="value">Value of the data</param>
            /// <param name="displayName">Name of the parameter as exposed in UI</param>
            /// <param name="descriptionText">Description of the parameter as exposed in UI</param>
            /// <param name="converterType">Converter suitable for UI display</param>
            /// <param name="editorType">Editor suitable for UI editing</param>
            /// <param name="isSerializable">True if the parameter should be saved in files</param>
            public ParameterInfo(String value, String displayName, String descriptionText, Type converterType, Type editorType, Boolean isSerializable)
            {
                ConverterType = converterType;
                Description = descriptionText;
                DisplayName = displayName;
                EditorType = editorType;
                IsSerializable = isSerializable;
                Value = value;
            }

            /// <summary>
            /// Build a new set of properties as a copy of an existing set
            /// </summary>
            /// <param name="other">Existing properties to copy</param>
            public ParameterInfo(ParameterInfo other)
            {
                // The fields are strings and Type references, which are immutable or shared, and
                // Value is the only mutable field. So setting Value on the copy leaves the
                // original entry untouched.
                ConverterType = other.ConverterType;
                Description = other.Description;
                DisplayName = other.DisplayName;
                EditorType = other.EditorType;
                IsSerializable = other.IsSerializable;
                Value = other.Value;
            }
        }
    }
    #endregion
}
