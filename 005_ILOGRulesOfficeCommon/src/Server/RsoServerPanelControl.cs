/*
 * Shows which server and user a connection uses, with a link that opens the server site.
 * Initialize must be called after construction to fill the value labels from an
 * RsoServerController. Until then, or when it is given null, the labels keep whatever the designer
 * resources set and the link does nothing. InitializeComponent lays out a three-column table: the
 * icon spans two rows in column 0, captions sit in column 1, values sit in column 2, and the link
 * spans all three columns on row 2.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Properties;

namespace ILOG.Rules.Office.Common.Server
{
    public class RsoServerPanelControl : UserControl
    {
        #region Fields

        private RsoServerController _serverController;

        private IContainer components;
        private TableLayoutPanel _teamServerTablePanel;
        private LinkLabel _teamServerOpenSite;
        private Label _teamServerServerLabel;
        private Label _teamServerUserLabel;
        private PictureBox _teamServerPictureBox;

        #endregion

        #region Constructor

        public RsoServerPanelControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public methods

        public void Initialize(RsoServerController serverController)
        {
            _serverController = serverController;

            if (_serverController == null)
            {
                return;
            }
            string server = serverController.ServerUrl;
            try
            {
                var uri = new Uri(server);
                server = uri.Host;
            }
            catch {}

            _teamServerServerLabel.Text = server;
            _teamServerUserLabel.Text = serverController.UserName;
        }

        #endregion

        #region Event handlers

        private void OnOpenTeamServerSite(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_serverController != null)
            {
                _serverController.OpenServerSiteInBrowser();
            }            
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component initialization

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(RsoServerPanelControl));
            _teamServerTablePanel = new TableLayoutPanel();
            _teamServerOpenSite = new LinkLabel();
            _teamServerServerLabel = new Label();
            _teamServerUserLabel = new Label();
            _teamServerPictureBox = new PictureBox();
            var serverCaptionLabel = new Label();
            var userCaptionLabel = new Label();
            _teamServerTablePanel.SuspendLayout();
            ((ISupportInitialize)_teamServerPictureBox).BeginInit();
            SuspendLayout();

            // serverCaptionLabel
            resources.ApplyResources(serverCaptionLabel, "label1");
            serverCaptionLabel.Name = "label1";

            // userCaptionLabel
            resources.ApplyResources(userCaptionLabel, "label2");
            userCaptionLabel.Name = "label2";

            // _teamServerTablePanel
            resources.ApplyResources(_teamServerTablePanel, "_teamServerTablePanel");
            _teamServerTablePanel.Controls.Add(_teamServerOpenSite, 0, 2);
            _teamServerTablePanel.Controls.Add(_teamServerServerLabel, 2, 0);
            _teamServerTablePanel.Controls.Add(_teamServerUserLabel, 2, 1);
            _teamServerTablePanel.Controls.Add(serverCaptionLabel, 1, 0);
            _teamServerTablePanel.Controls.Add(userCaptionLabel, 1, 1);
            _teamServerTablePanel.Controls.Add(_teamServerPictureBox, 0, 0);
            _teamServerTablePanel.Name = "_teamServerTablePanel";

            // _teamServerOpenSite
            resources.ApplyResources(_teamServerOpenSite, "_teamServerOpenSite");
            _teamServerTablePanel.SetColumnSpan(_teamServerOpenSite, 3);
            _teamServerOpenSite.Name = "_teamServerOpenSite";
            _teamServerOpenSite.TabStop = true;
            _teamServerOpenSite.LinkClicked += OnOpenTeamServerSite;

            // _teamServerServerLabel
            resources.ApplyResources(_teamServerServerLabel, "_teamServerServerLabel");
            _teamServerServerLabel.ForeColor = Color.Black;
            _teamServerServerLabel.Name = "_teamServerServerLabel";

            // _teamServerUserLabel
            resources.ApplyResources(_teamServerUserLabel, "_teamServerUserLabel");
            _teamServerUserLabel.ForeColor = Color.Black;
            _teamServerUserLabel.Name = "_teamServerUserLabel";

            // _teamServerPictureBox
            _teamServerPictureBox.Image = Resources.RTSIcon32;
            resources.ApplyResources(_teamServerPictureBox, "_teamServerPictureBox");
            _teamServerPictureBox.Name = "_teamServerPictureBox";
            _teamServerTablePanel.SetRowSpan(_teamServerPictureBox, 2);
            _teamServerPictureBox.TabStop = false;

            // RsoServerPanelControl
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_teamServerTablePanel);
            Name = "RsoServerPanelControl";
            _teamServerTablePanel.ResumeLayout(false);
            _teamServerTablePanel.PerformLayout();
            ((ISupportInitialize)_teamServerPictureBox).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
