/*
 * A Windows Forms control that lists every driver factory in the TeamServerDriverFactoryRegister
 * singleton and exposes the chosen one through Factory. Initialize fills the list in register
 * order, runs a caller-supplied initializer on each factory and preselects the previous choice.
 * The selection handler then maps the selected row back to the factory at the same register index
 * and shows that factory's description.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ILOG.Rules.TeamServer.Synchronization.UI
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TeamServerDriverFactoryControl : UserControl
    {
        #region Constructors

        public TeamServerDriverFactoryControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        private const string _helpKey = "ilog.rules.vs.synchronization.repository";

        /// <summary>
        /// Callback that Initialize invokes once for each registered factory.
        /// </summary>
        public delegate void InitializeFactoryParameters(TeamServerDriverFactory factory);

        public string DescriptionLabel
        {
            get { return TeamServerSynchronizationResources.GetString("TeamServerDriverFactoryControl.Description"); }
        }

        public TeamServerDriverFactory Factory
        {
            get { return _factory; }
        }

        public string HelpKeyword
        {
            get { return _helpKey; }
        }

        public void Initialize(TeamServerDriverFactory previousFactory, InitializeFactoryParameters factoryInitializer)
        {
            TeamServerDriverFactoryRegister register = TeamServerDriverFactoryRegister.Instance;

            // Index defaults to 0, so the first factory is selected when there is no previous
            // factory or none has the same name; if several match, the last one wins.
            int index = 0;
            for (int i = 0; i < register.Count; i++)
            {
                TeamServerDriverFactory factory = register[i];
                _choicesListBox.Items.Add(factory.DisplayName);
                if (previousFactory != null && factory.Name == previousFactory.Name)
                {
                    index = i;
                }
                factoryInitializer(factory);
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which is what assigns _factory.
            _choicesListBox.SelectedIndex = index;
        }

        private void ChoicesListBoxSelectedIndexChanged(Object sender, EventArgs e)
        {
            // Relies on list rows matching register positions, because Initialize adds items in
            // register order.
            _factory = TeamServerDriverFactoryRegister.Instance[_choicesListBox.SelectedIndex];
            _DescriptionText.Text = _factory.Description;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come from the control's resource file through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TeamServerDriverFactoryControl));
            this._DescriptionText = new System.Windows.Forms.Label();
            this._choicesListBox = new System.Windows.Forms.ListBox();
            this._choiceLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // _DescriptionText
            //
            this._DescriptionText.AccessibleDescription = null;
            this._DescriptionText.AccessibleName = null;
            resources.ApplyResources(this._DescriptionText, "_DescriptionText");
            this._DescriptionText.Font = null;
            this._DescriptionText.Name = "_DescriptionText";
            //
            // _choicesListBox
            //
            this._choicesListBox.AccessibleDescription = null;
            this._choicesListBox.AccessibleName = null;
            resources.ApplyResources(this._choicesListBox, "_choicesListBox");
            this._choicesListBox.BackgroundImage = null;
            this._choicesListBox.Font = null;
            this._choicesListBox.Name = "_choicesListBox";
            this._choicesListBox.SelectedIndexChanged += new System.EventHandler(this.ChoicesListBoxSelectedIndexChanged);
            //
            // _choiceLabel
            //
            this._choiceLabel.AccessibleDescription = null;
            this._choiceLabel.AccessibleName = null;
            resources.ApplyResources(this._choiceLabel, "_choiceLabel");
            this._choiceLabel.Font = null;
            this._choiceLabel.Name = "_choiceLabel";
            //
            // TeamServerDriverFactoryControl
            //
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this._DescriptionText);
            this.Controls.Add(this._choicesListBox);
            this.Controls.Add(this._choiceLabel);
            this.Font = null;
            this.Name = "TeamServerDriverFactoryControl";
            this.ResumeLayout(false);
        }

        private Label _DescriptionText;
        private ListBox _choicesListBox;
        private Label _choiceLabel;
        private System.ComponentModel.IContainer components;
        private TeamServerDriverFactory _factory;
    }
}
