/*
 * Dialog for picking one rule file from a list. Initialize must run before the form loads: it
 * stores the choices and a preselection, which Load then binds and selects. NewRuleFile reports
 * whatever the list box last selected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace ILOG.Rules.TeamServer.Synchronization.UI
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class NewRulesFileChooser : Form
    {
        string _newRuleFile;
        string[] _blxFiles;
        string _initialValue;

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public NewRulesFileChooser()
        {
            InitializeComponent();
        }

        private void RuleFilesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The as cast yields null when nothing is selected.
            _newRuleFile = _ruleFileListBox.SelectedItem as string;
        }

        private void NewRulesFileChooser_Load(object sender, EventArgs e)
        {
            _ruleFileListBox.DataSource = _blxFiles;

            // Set only when Initialize found the requested file in the list, so the preselection
            // always names a listed file.
            if (_initialValue != null)
                _ruleFileListBox.SelectedItem = _initialValue;
        }

        /// <summary>
        /// Gets the NewRuleFile property.
        /// </summary>
        public string NewRuleFile
        {
            get{return _newRuleFile;}
        }

        /// <summary>
        /// Sets the rule files to choose from and the initially selected one.
        /// </summary>
        public void Initialize(string[] blxFiles, string newRulesFile)
        {
            _blxFiles = blxFiles;
            // A null array throws here; a name listed twice only sets the same value again.
            for (int i = 0; i < _blxFiles.Length; i++)
            {
                if (_blxFiles[i] == newRulesFile)
                {
                    _initialValue = newRulesFile;
                }
            }
        }


    }
}
