/*
 * A WinForms control on a property page where the user chooses either all types or specific
 * business-model members from a check-box tree. SetPropertyPage must run before the BindableTypes
 * property is used. It stores the page, loads the project's business object model into the tree
 * and expands the root node, which both getter and setter read as Nodes[0]. The setter restores
 * the selection from a list of unique names, where null means all types, and then hooks the check
 * and radio events that mark the page dirty. The getter walks the tree and collects the unique
 * names of checked class, interface, property and method nodes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.BusinessModel.Forms;
using System.Collections.Generic;

namespace ILOG.Rules.VisualStudio.RuleProject
{
    /// <summary>
    /// Summary description for BindableTypesControl.
    /// </summary>
    public class BindableTypesControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ILOG.Rules.BusinessModel.Forms.BomTreeView _bomTreeView;
        private System.Windows.Forms.RadioButton _allTypesRadioButton;
        private System.Windows.Forms.RadioButton _specificTypesRadioButton;
        private BindableTypesPropertyPage _propertyPage;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BindableTypesControl));
            this._bomTreeView = new ILOG.Rules.BusinessModel.Forms.BomTreeView();
            this._allTypesRadioButton = new System.Windows.Forms.RadioButton();
            this._specificTypesRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // _bomTreeView
            // 
            this._bomTreeView.AutoRefresh = true;
            this._bomTreeView.CheckBoxes = true;
            this._bomTreeView.ExpandOnDoubleClick = false;
            this._bomTreeView.FlatNamespaceHierarchy = true;
            resources.ApplyResources(this._bomTreeView, "_bomTreeView");
            this._bomTreeView.IsReadOnly = false;
            this._bomTreeView.Name = "_bomTreeView";
            this._bomTreeView.SingleRoot = null;
            // 
            // _allTypesRadioButton
            // 
            resources.ApplyResources(this._allTypesRadioButton, "_allTypesRadioButton");
            this._allTypesRadioButton.Name = "_allTypesRadioButton";
            this._allTypesRadioButton.UseVisualStyleBackColor = true;
            // 
            // _specificTypesRadioButton
            // 
            resources.ApplyResources(this._specificTypesRadioButton, "_specificTypesRadioButton");
            this._specificTypesRadioButton.Checked = true;
            this._specificTypesRadioButton.Name = "_specificTypesRadioButton";
            this._specificTypesRadioButton.TabStop = true;
            this._specificTypesRadioButton.UseVisualStyleBackColor = true;
            // 
            // BindableTypesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._specificTypesRadioButton);
            this.Controls.Add(this._allTypesRadioButton);
            this.Controls.Add(this._bomTreeView);
            this.Name = "BindableTypesControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public BindableTypesControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

        }

        /// <summary>
        /// Returns the list of checked types in the tree view.
        /// </summary>
        [System.ComponentModel.Browsable( false ), System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]

        public IEnumerable<string> BindableTypes
        {
            get
            {
                // Null stands for "all types", mirroring the setter, which treats null the same
                // way.
                if ( _allTypesRadioButton.Checked )
                    return null;
                List<string> list = new List<string>();
                // The walk starts at the root, so names come out in depth-first,
                // parent-before-child order.
                BuildAutomaticVariableList( _bomTreeView.Nodes[0], list );
                return list;
            }
            set
            {
                if ( null == value )
                {
                    _allTypesRadioButton.Checked = true;
                    _bomTreeView.Enabled = false;
                }
                else
                {
                    _specificTypesRadioButton.Checked = true;
                    _bomTreeView.Enabled = true;

                    // An empty sequence still selects specific-types mode and enables the tree,
                    // but checks no nodes.
                    if ( value.Count() > 0 )
                        InitializeTreeView( _bomTreeView.Nodes[0], value );
                }
                // The handlers are attached only after the checks above are restored, so restoring
                // the selection does not mark the page dirty.
                this._bomTreeView.AfterCheck += new TreeViewEventHandler( this._bomTreeView_AfterCheck );
                this._allTypesRadioButton.CheckedChanged += new EventHandler( this._allTypesCheckBox_CheckedChanged );
            }
        }

        /* Recursively builds the list of all the checked nodes.
         * This method is called when the page is committing as a
         * structure of automatic variables that will then be transformed into
         * an array of selected items and finally into a BOM property value (in a dedicated
         * format).
         */
        private void BuildAutomaticVariableList( TreeNode node, List<string> list )
        {
            // A checked node of another kind is skipped, but its children are still visited.
            if ( node.Checked && AcceptNode( node ) )
            {
                BomMember member = ( (BomTreeNode)node ).Object as BomMember;
                list.Add( member.UniqueName );
            }
            foreach ( TreeNode child in node.Nodes )
                BuildAutomaticVariableList( child, list );
        }

        /* Recursively initializes the tree view from a set of selected
         * bom members.
         * This method is called when the page is refreshing.
         */
        private void InitializeTreeView( TreeNode node, IEnumerable<string> list )
        {
            if ( AcceptNode( node ) )
            {
                BomMember member = ( (BomTreeNode)node ).Object as BomMember;
                // Membership is tested by the member's UniqueName, the same value the getter
                // collects.
                if ( list.Contains( member.UniqueName ) )
                {
                    // The ancestor walk below stops at the first ancestor that is already checked.
                    node.Checked = true;
                    // Recursively checks the parent nodes.
                    for ( TreeNode parent = node.Parent; parent != null && !parent.Checked; parent = parent.Parent )
                        parent.Checked = true;
                }
            }
            foreach ( TreeNode child in node.Nodes )
                InitializeTreeView( child, list );
        }

        private static bool AcceptNode( TreeNode node )
        {
            BomTreeNode bomNode = node as BomTreeNode;
            // Only class, interface, property and method nodes count; namespace and other nodes
            // are never collected or checked from the list.
            return    
                 bomNode != null &&
                 ( bomNode.Kind == BomTreeNode.Type.Class
                   || bomNode.Kind == BomTreeNode.Type.InterfaceClass
                   || bomNode.Kind == BomTreeNode.Type.Property
                   || bomNode.Kind == BomTreeNode.Type.Method
                 ); 
        }

        public void SetPropertyPage( BindableTypesPropertyPage propertyPage )
        {
            _propertyPage = propertyPage;
            // Both settings are applied before AddModel, so they take effect when the model's
            // nodes are built.
            _bomTreeView.TreeBuilder.LoadOnDemand = false;
            _bomTreeView.TreeBuilder.ShowMembers = false;
            _bomTreeView.AddModel( _propertyPage.Project.BusinessObjectModel, false );
            _bomTreeView.Nodes[0].Expand();
        }

        private void _allTypesCheckBox_CheckedChanged( object sender, EventArgs e )
        {
            // The tree is usable only while specific-types mode is selected.
            _bomTreeView.Enabled = _specificTypesRadioButton.Checked;
            _propertyPage.IsDirty = true;
        }

        private void _bomTreeView_AfterCheck( object sender, TreeViewEventArgs e )
        {
            _propertyPage.IsDirty = true;
        }
    }
}
