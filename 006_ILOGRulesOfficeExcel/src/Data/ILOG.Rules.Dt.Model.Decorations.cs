using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Forms;
using ILOG.Rules.Dtx.Forms.Design;

namespace ILOG.Rules.Office.Excel.Data
{
    /// <summary>
    /// Represents a <see cref="RuleModelDefinition"/> for Excel.
    /// </summary>
    internal class WorkbookModelDefinition : ILOG.Rules.Model.RuleModelDefinition
    {
        /// <summary>
        /// Creates a new instance of <see cref="WorkbookModelDefinition"/>.
        /// </summary>
        public WorkbookModelDefinition()
            : base()
        {
            // Models created in this workbook use the "Business" user profile.
            UserProfile = "Business";
        }

        /// <summary>
        /// Returns the editor name for the specified property and property type.
        /// </summary>
        /// <remarks>
        /// If you override this method, the value returned must be the result 
        /// of a call to GetPropertyEditorName on the base class unless the 
        /// property is of the type RulePackage contained in the Rule Model sample.
        /// </remarks>
        /// <param name="propertyName">
        /// The name of the property to return the editor for.</param>
        /// <param name="propertyType">
        /// The type of the property to return the editor for.</param>
        /// <returns>
        /// An assembly qualified type name of an editor.
        /// </returns>
        protected override string GetPropertyEditorName(System.Xml.XmlQualifiedName propertyName, System.Type propertyType)
        {
            // Only the Package property in this rules properties namespace gets the rule package
            // editor. Every other property uses the editor chosen by the base class.
            if ((propertyName.Namespace == "http://schemas.ilog.com/Rules/1.1/Properties") &&
                (propertyName.Name == "Package"))
                return typeof(ILOG.Rules.Model.Forms.Design.RulePackageEditor).AssemblyQualifiedName;
            return base.GetPropertyEditorName(propertyName, propertyType);
        }
    }

    /// <summary>
    /// Used to manage the specific Excel 2007 cell formats in the table.
    /// </summary>
    internal class ExcelCellDescriptor
    {
        #region Method
        /// <summary>
        /// Reads a cell setting stored as a localized resource on the element under the given key.
        /// Returns null if the element, its document or its resource manager is missing, or if
        /// nothing is stored for the key.
        /// </summary>
        public static string GetValue(DTElement elt, ILOG.Rules.Shared.Model.IlrDecorableElement decorableElt, string key)
        {
            if (elt != null && elt.DTDocument != null && elt.DTDocument.ResourceManager != null)
            {
                object objectValue = elt.DTDocument.ResourceManager.GetLocalizedResource(elt, decorableElt, key, null);
                if (objectValue == null)
                {
                    return null;
                }
                return objectValue.ToString();
            }
            return null;
        }

        /// <summary>
        /// Writes the setting under the same key that GetValue reads. If the element, its document
        /// or its resource manager is missing, nothing is stored and no error is raised.
        /// </summary>
        public static void SetValue(DTElement elt, ILOG.Rules.Shared.Model.IlrDecorableElement decorableElt, string key, string value)
        {
            if (elt != null && elt.DTDocument != null && elt.DTDocument.ResourceManager != null)
            {
                elt.DTDocument.ResourceManager.SetLocalizedResource(elt, decorableElt, key, value);
            }
        }
        #endregion
    }

    /// <summary>
	/// An excel condition accessor indicates the access to excel property of a condition. Holds all the properties that are Excel specific.
	/// <list type="table">
	/// <item>
	/// <term>
	///		<see cref="ExcelConditionCellDescriptor.Format"/>
	/// </term> 
	/// <term>Format of the condition cell</term> 
	/// </item>
	/// </list>
	/// <h5>Condition Cell Editors</h5>
	/// <list type="table">
	/// <item><term>Format</term></item>
	/// <item><term>BackColor</term></item>
	/// <item><term>Font</term></item>
	/// </list>
	/// </summary>
    internal class ExcelConditionCellDescriptor : DTConditionCellDescriptor
    {
        #region Initialization
        /// <summary>
        /// The condition is kept so the Format, BackColor and Font getters and setters can find the
        /// settings stored on it.
        /// </summary>
        internal ExcelConditionCellDescriptor(IDTable table, DTCondition condition)
            : base(table, condition)
        {
            Condition = condition;
        }

        #endregion

        #region Property
        /// <summary>
        /// All three settings of a condition cell are stored on this condition, under the keys
        /// "Format", "BackColor" and "Font".
        /// </summary>
        DTCondition Condition
        {
            get;
            set;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the format of the cell
        /// </summary>
        /// <value>Format of the condition cell</value>
		[ILOG.Rules.ComponentModel.LocalizedDescription("Format")]
        [ILOG.Rules.ComponentModel.LocalizedDisplayName("Format")]
        [Browsable(false)]
        [Localizable(true)]
        [DefaultValue(null)]
        public String Format
        {
            // Browsable(false) hides this from property grids. The action and expression instance
            // descriptors leave their Format visible.
            get
            {
                return ExcelCellDescriptor.GetValue(Condition, null, "Format");

            }
            set
            {
                ExcelCellDescriptor.SetValue(Condition, null, "Format", value);
            }
        }

        /// <summary>
        /// Gets or sets the Color of the cell
        /// </summary>
        /// <value>Back color of the condition cell</value>
		[ILOG.Rules.ComponentModel.LocalizedDescription("BackColor")]
        [ILOG.Rules.ComponentModel.LocalizedDisplayName("BackColor")]
        [Browsable(false)]
        [Localizable(true)]
        [DefaultValue(null)]
        public String BackColor
        {
            get
            {
                return ExcelCellDescriptor.GetValue(Condition, null, "BackColor");
            }
            set
            {
                ExcelCellDescriptor.SetValue(Condition, null, "BackColor", value);
            }
        }

        /// <summary>
        /// Gets or sets the font of the cell
        /// </summary>
        /// <value>Font of the condition cell</value>	
		[ILOG.Rules.ComponentModel.LocalizedDescription("Font")]
        [ILOG.Rules.ComponentModel.LocalizedDisplayName("Font")]
        [Browsable(false)]
        [Localizable(true)]
        [DefaultValue(null)]
        public String Font
        {
            get
            {
                return ExcelCellDescriptor.GetValue(Condition, null, "Font");
            }
            set
            {
                ExcelCellDescriptor.SetValue(Condition, null, "Font", value);
            }
        }
       #endregion
    }

    /// <summary>
	/// An excel action accessor indicates the access to excel property of a action. Holds all the properties that are Excel specific.
	/// <list type="table">
	/// <item>
	/// <term>
	///		<see cref="ExcelActionCellDescriptor.Format"/>
	/// </term> 
	/// <term>Format of the action cell</term> 
	/// </item>
	/// </list>
	/// <h5>Action Cell Editors</h5>
	/// <list type="table">
	/// <item><term>Format</term></item>
	/// <item><term>BackColor</term></item>
	/// <item><term>Font</term></item>
	/// </list>
	/// </summary>
    internal class ExcelActionCellDescriptor : DTActionCellDescriptor
    {
        #region Initialization
        /// <summary>
        /// The action is kept because the Format, BackColor and Font properties all look up their
        /// values through it.
        /// </summary>
        internal ExcelActionCellDescriptor(IDTable table, DTAction action)
            : base(table, action)
        {
            Action = action;
        }

        #endregion

        #region Property

        private DTAction Action
        {
            get;
            set;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the format of the cell
        /// </summary>
        /// <value>Format of the action cell</value>
		[ILOG.Rules.ComponentModel.LocalizedDescription("Format")]
        [ILOG.Rules.ComponentModel.LocalizedDisplayName("Format")]
        [Localizable(true)]
        [DefaultValue(null)]
        public String Format
        {
            // Format is stored on the action's expression, not on the action itself. A format set
            // here cannot be read back through the action, and the reverse is also true.
            get
            {
                string Check = ExcelCellDescriptor.GetValue(this.Action.Expression, null, "Format");
                return Check;
            }
            set
            {
                ExcelCellDescriptor.SetValue(this.Action.Expression, null, "Format", value);
            }
        }

        /// <summary>
        /// Gets or sets the Color of the cell
        /// </summary>
        /// <value>Back color of the action cell</value>
		[ILOG.Rules.ComponentModel.LocalizedDescription("BackColor")]
        [ILOG.Rules.ComponentModel.LocalizedDisplayName("BackColor")]
        [Localizable(true)]
        [DefaultValue(null)]
        public String BackColor
        {
            get
            {
                // Back color is stored on the action itself, unlike Format, which is stored on the
                // action's expression.
                string Check = ExcelCellDescriptor.GetValue(this.Action, null, "BackColor");
                return Check;
            }
            set
            {
                ExcelCellDescriptor.SetValue(this.Action, null, "BackColor", value);
            }
        }

        /// <summary>
        /// Gets or sets the font of the cell
        /// </summary>
        /// <value>Font of the Action cell</value>
		[ILOG.Rules.ComponentModel.LocalizedDescription("Font")]
        [ILOG.Rules.ComponentModel.LocalizedDisplayName("Font")]
        [Localizable(true)]
        [DefaultValue(null)]
        public String Font
        {
            get
            {
                // Font is stored on the action itself, under the same element as BackColor.
                return ExcelCellDescriptor.GetValue(this.Action, null, "Font");
            }
            set
            {
                ExcelCellDescriptor.SetValue(this.Action, null, "Font", value);
            }
        }
        #endregion
    }

    /// <summary>
	/// An excel expression instance accessor indicates the access to excel property of a expresssion instance. Holds all the properties that are excel specific.
	/// <list type="table">
	/// <item>
	/// <term>
	///		<see cref="ExcelExpressionInstanceDescriptor.Format"/>
	/// </term> 
	/// <term>Format of the expression instance cell</term> 
	/// </item>
	/// </list>
    /// <h5>Expression Instance Editors</h5>
	/// <list type="table">
	/// <item><term>Format</term></item>
	/// <item><term>BackColor</term></item>
	/// <item><term>Font</term></item>
	/// </list>
	/// </summary>
    internal class ExcelExpressionInstanceDescriptor : DTableComponent
    {
        #region Initialization

        /// <summary>
        /// The holder is the element that stores this cell's Format, Font and BackColor. It is also
        /// used to build the component name.
        /// </summary>
        public ExcelExpressionInstanceDescriptor(DTExpressionInstanceHolder expressionInstanceHolder)
        {
            ExpressionInstanceHolder = expressionInstanceHolder;
        }

        #endregion

        #region Property
        DTExpressionInstanceHolder ExpressionInstanceHolder
        {
            get;
            set;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the format of the expression instance cell
        /// </summary>
        /// <value>Format of the expression instance cell</value>
		[ILOG.Rules.ComponentModel.LocalizedDescription("Format")]
        [ILOG.Rules.ComponentModel.LocalizedDisplayName("Format")]
        [Localizable(true)]
        [DefaultValue(null)]
        public String Format
        {
            get
            {
             // Returns null if no format has been stored for this expression instance.
             return ExcelCellDescriptor.GetValue(ExpressionInstanceHolder, null, "Format");
            }
            set
            {
                ExcelCellDescriptor.SetValue(ExpressionInstanceHolder, null, "Format", value);
            }
        }

        /// <summary>
        /// Gets or sets the font of the cell
        /// </summary>
        /// <value>Name of the applied font</value>
		[ILOG.Rules.ComponentModel.LocalizedDescription("Font")]

        [ILOG.Rules.ComponentModel.LocalizedDisplayName("Font")]
        [Localizable(true)]
        [DefaultValue(null)]
        public String Font
        {
            get
            {
                string Check = ExcelCellDescriptor.GetValue(this.ExpressionInstanceHolder, null, "Font");
                return Check;
            }
            set
            {
                ExcelCellDescriptor.SetValue(ExpressionInstanceHolder, null, "Font", value);
            }
        }

        /// <summary>
        /// Gets or sets the Color of the cell
        /// </summary>
        /// <value>Back color of the expression instance cell</value>
		[ILOG.Rules.ComponentModel.LocalizedDescription("BackColor")]

        [ILOG.Rules.ComponentModel.LocalizedDisplayName("BackColor")]
        [Localizable(true)]
        [DefaultValue(null)]
        public String BackColor
        {
            get
            {
                return ExcelCellDescriptor.GetValue(ExpressionInstanceHolder, null, "BackColor");
            }
            set
            {
                ExcelCellDescriptor.SetValue(ExpressionInstanceHolder, null, "BackColor", value);
            }
        }
        #endregion

        /// <summary>
        /// The component is named by the element path of its expression instance holder.
        /// </summary>
        public override string GetComponentName()
        {
            return DTUtilities.GetElementPath(ExpressionInstanceHolder);
        }
    }
}
