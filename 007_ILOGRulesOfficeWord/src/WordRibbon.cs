#pragma warning disable 1591

namespace ILOG.Rules.Office.Word {
	using System.ComponentModel;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Xml.Linq;
	using ILOG.Rules.Blx.Office;
	using ILOG.Rules.Office.Common;
	using ILOG.Rules.Office.Common.Forms;
	using ILOG.Rules.Xml;
	using Microsoft.Office.Core;
	using stdole;
	using Word = Microsoft.Office.Interop.Word;
	using System.Xml;

	/// <summary>
	/// Exposes the methods, properties, and events of the Microsoft Office Fluent UI
	/// 
	/// You can use this interface to make changes to the behavior of the Office Fluent UI.For example, you can hide and 
	/// display Office Fluent UI elements and define handlers for the Office Fluent UI user interface.
	/// 
	/// For more information about modifying the Office Fluent UI, visit the Office Fluent UI Developer Center.
	/// </summary>
	[ComVisible(true)]
	public class WordRibbon : IRibbonExtensibility {
		/// <summary>
		/// The ribbon UI instance
		/// </summary>
		private IRibbonUI _ribbonUI;

		/// <summary>
		/// The host VSTO add-in.
		/// </summary>
		private readonly VstoAddIn _vstoAddIn;

		/// <summary>
		/// Gets the Ribbon UI instance for the ribbon extension.
		/// </summary>
		/// <value>
		/// The Ribbon UI instance for the ribbon extension.
		/// </value>
		internal IRibbonUI RibbonUI {
			get {
				return _ribbonUI;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WordRibbon"/> class.
		/// </summary>
		/// <param name="vstoAddIn">The host VSTO add-in.</param>
		internal WordRibbon(VstoAddIn vstoAddIn) {
			this._vstoAddIn = vstoAddIn;
		}

		/// <summary>
		/// Gets the Word add-in for the ribbon.
		/// </summary>
		/// <value>The Word add-in for the ribbon.</value>
		private WordAddIn WordAddIn {
			get {
				// The add-in is resolved on every access, so handlers that test it for null see
				// its current value.
				return _vstoAddIn.WordAddIn;
			}
		}

		#region Ribbon UI

		/// <summary>
		/// Gets the custom UI string.
		/// </summary>
		/// <param name="ribbonID">The ribbon ID.</param>
		/// <returns>The XML defining the custom UI.</returns>
		public string GetCustomUI(string ribbonID) {
			var currentType = typeof(WordRibbon);
			// The XML must be embedded in the assembly under the namespace of WordRibbon with this
			// exact name.
			var resource = currentType.Assembly.GetManifestResourceStream(currentType, "WordRibbon.xml");
			using (XmlReader xmlReader = XmlReader.Create(resource)) {
				XDocument doc = XDocument.Load(xmlReader);
				ProcessRibbonX(doc);
				// The ribbon receives the XML after the label has been localized.
				return doc.ToString();
			}
		}

		/// <summary>
		/// Called when the ribbon UI is loaded.
		/// </summary>
		/// <param name="ribbonUI">The ribbon UI.</param>
		public void OnLoad(IRibbonUI ribbonUI) {
			// Invalidate and the other refresh methods use this field, so they must only be called
			// after Office has called OnLoad.
			this._ribbonUI = ribbonUI;
		}

		/// <summary>
		/// Processes the ribbon X.
		/// </summary>
		/// <param name="ribbonDoc">The ribbon doc.</param>
		private static void ProcessRibbonX(XDocument ribbonDoc) {
			// Only gallery elements whose idMso is CustomGallery1 get the localized label.
			var galleryNodes = from e in ribbonDoc.Root.Descendants()
							   where (e.Name.LocalName == "gallery" && e.GetAttribute("idMso") == "CustomGallery1")
							   select e;
			var message = WordRibbonMessages.GetResource("CustomGallery1", "Label");
			// When no localized label exists, the label written in the XML is kept.
			if (message != null) {
				foreach (XElement element in galleryNodes) {
					element.SetAttributeValue("label", message);
				}
			}
		}

		#endregion

		#region Commands

		/// <summary>
		/// Called when the Insert Rule button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnInsertDefaultRule(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			// IsValidRuleDoc receives docManager even when the add-in is missing, so a null
			// manager reaches it.
			if (WordAddInCommands.IsValidRuleDoc(docManager)) {
				docManager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
			}
		}

		/// <summary>
		/// Called when the Insert Ruleflow button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnInsertDefaultRuleflow(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			if (WordAddInCommands.IsValidRuleDoc(docManager)) {
				docManager.InsertNewRuleArtifact(RuleCreationInfo.DefaultRuleflow, true);
			}
		}

		/// <summary>
		/// Sets the default rule text, when this is supported. Called when
		/// the Edit Text button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnSetDefaultRuleText(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			if (WordAddInCommands.IsValidRuleDoc(docManager)) {
				docManager.SetDefaultRuleText();
			}
		}

		/// <summary>
		/// Called when the Save IxbeLix Gallery button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnSaveIxbeLixGallery(IRibbonControl control) {
			RuleDocumentManager docManager = this.WordAddIn.ActiveDocumentManager;
			// Availability is decided by the command's enabled rule, the same one the ribbon uses,
			// rather than by IsValidRuleDoc.
			if (WordAddInCommands.IsCommandEnabled(docManager, "Rso.Content.SaveIxbeLixGallery")) {
				docManager.SaveIxbeLixGallery(docManager.SelectedRuleArtifact);
			}
		}

		/// <summary>
		/// Called when the Document pane button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="isPressed">The control state.</param>
		public void OnShowRuleDocumentPane(IRibbonControl control, bool isPressed) {
			RuleDocumentManager docManager = this.WordAddIn.ActiveDocumentManager;
			if (WordAddInCommands.IsValidRuleDoc(docManager)) {
				docManager.RuleDocPaneVisible = isPressed;
			}
		}

		/// <summary>
		/// Called when the Vocabulary pane button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="isPressed">The control state.</param>
		public void OnShowVocabularyPane(IRibbonControl control, bool isPressed) {
			RuleDocumentManager docManager = this.WordAddIn.ActiveDocumentManager;
			if (WordAddInCommands.IsValidRuleDoc(docManager)) {
				docManager.VocabularyPaneVisible = isPressed;
			}
		}

		/// <summary>
		/// Called when the Completion templates button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="isPressed">The control state.</param>
		public void OnToggleTemplateCompletion(IRibbonControl control, bool isPressed) {
			// The option is add-in-wide, not per document. InvalidateOptions refreshes the pressed
			// state of both completion toggles.
			this.WordAddIn.WordOptions.TemplateCompletionEnabled = isPressed;
		}

		/// <summary>
		/// Called when the Auto-display completion button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="isPressed">The control state.</param>
		public void OnToggleAutoDisplayCompletion(IRibbonControl control, bool isPressed) {
			this.WordAddIn.WordOptions.AutoDisplayCompletion = isPressed;
		}

		/// <summary>
		/// Called when the check rule syntax button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnCheckRuleSyntax(IRibbonControl control)
		{
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			if (docManager != null && WordAddInCommands.IsValidRuleDoc(docManager))
			{
				docManager.Validator.StartSyntaxChecker();
			}
		}

		/// <summary>
		/// Called when the Highlight rule syntax button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="isPressed">The control state.</param>
		public void OnToggleHighlightRuleSyntax(IRibbonControl control, bool isPressed)
		{
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			if (docManager != null && WordAddInCommands.IsValidRuleDoc(docManager))
			{
				docManager.HighlightSyntax = isPressed;
			}
		}

		/// <summary>
		/// Called when the Rule Gallery Organizer button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnShowRuleGalleryOrganizer(IRibbonControl control) {
			object missing = System.Type.Missing;
			// Type.Missing fills the optional COM argument of Dialog.Show.
			this.WordAddIn.Application.Dialogs[Microsoft.Office.Interop.Word.WdWordDialog.wdDialogBuildingBlockOrganizer].Show(ref missing);
		}

		/// <summary>
		/// Called when the Advanced Options button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnShowAdvancedOptions(IRibbonControl control) {
			this.WordAddIn.ShowAdvancedOptions();
		}

		/// <summary>
		/// Called when the Ruleflow Theme button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnShowRuleflowThemeDialog(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			if (docManager != null && WordAddInCommands.IsValidRuleDoc(docManager)) {
				docManager.RuleflowEditor.ShowRuleflowThemeDialog();
			}
		}

		/// <summary>
		/// Called when the About button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnShowAboutBox(IRibbonControl control) {
			this.WordAddIn.ShowAboutBox();
		}

		/// <summary>
		/// Called when the Apply syntax style button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnApplySyntaxStyle(IRibbonControl control) {
			RuleDocumentManager docManager = this.WordAddIn.ActiveDocumentManager;
			if (WordAddInCommands.IsValidRuleDoc(docManager)) {
				docManager.ApplySyntaxStyle();
			}
		}

		/// <summary>
		/// Called when the Clear syntax style button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnClearSyntaxStyle(IRibbonControl control) {
			RuleDocumentManager docManager = this.WordAddIn.ActiveDocumentManager;
			if (WordAddInCommands.IsValidRuleDoc(docManager)) {
				docManager.ClearSyntaxStyle();
			}
		}

		/// <summary>
		/// Called when the Set as default rule format button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnSetAsDefaultRuleFormat(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			// Setting the default format needs a selected artifact to copy the format from.
			if (WordAddInCommands.IsValidRuleDoc(docManager) && docManager.SelectedRuleArtifact != null) {
				docManager.SetAsDefaultRuleFormat(docManager.SelectedRuleArtifact);
			}
		}

		/// <summary>
		/// Called when the Apply default rule format button is pressed.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnApplyDefaultRuleFormat(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			if (WordAddInCommands.IsValidRuleDoc(docManager)) {
				docManager.ApplyDefaultRuleFormat();
			}
		}

		#endregion

		#region Tools

		#region Controls

		/// <summary>
		/// Gets the label.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The label.</returns>
		public string GetLabelRso(IRibbonControl control) {
			return RsoRibbonMessages.GetResource(control.Id, "Label");
		}

		/// <summary>
		/// Gets the screentip.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The screentip.</returns>
		public string GetScreentipRso(IRibbonControl control) {
			// With no dedicated screentip resource, the label is shown as the screentip.
			return RsoRibbonMessages.GetResource(control.Id, "Screentip") ?? GetLabelRso(control);
		}

		/// <summary>
		/// Gets the supertip.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The supertip.</returns>
		public string GetSupertipRso(IRibbonControl control) {
			return RsoRibbonMessages.GetResource(control.Id, "Supertip");
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The description.</returns>
		public string GetDescriptionRso(IRibbonControl control) {
			return RsoRibbonMessages.GetResource(control.Id, "Description");
		}

		/// <summary>
		/// Gets the visible state of server group controls.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The visible flag.</returns>
		public bool GetVisibleServer(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			// Server controls show only for an enabled server document.
			if (docManager == null || !docManager.Enabled || !docManager.IsServerDoc) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Actions the event handler for server controls.
		/// </summary>
		/// <param name="control">The control.</param>
		public void OnServerAction(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			if (docManager == null || !docManager.IsServerDoc) {
				// Server actions are only meaningful for server documents, and GetVisibleServer
				// hides these controls otherwise. A call that still arrives here throws with the
				// control ID as the message.
				throw new System.NotSupportedException(control.Id);
			}

			// The ribbon button and the Office menu entry share one action. Any other control ID
			// falls through and nothing happens.
			switch (control.Id) {
				case "Rso.Server.CheckIn":
				case "Rso.Server.CheckIn.OfficeMenu":
					docManager.CheckIn();
					break;
				case "Rso.Server.DiscardCheckOut":
				case "Rso.Server.DiscardCheckOut.OfficeMenu":
					docManager.DiscardCheckOut();
					break;
			}
		}

		/// <summary>
		/// Gets the image of a ribbon control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The image.</returns>
		public IPictureDisp GetImage(IRibbonControl control) {
			switch (control.Id) {
				case "Rso.Write.InsertNewRule.Default":
				case "TabInsert.Rso.InsertNewRule.Default":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.InsertNewRuleIcon);
				case "Rso.Write.InsertNewRuleflow.Default":
				case "TabInsert.Rso.InsertNewRuleflow.Default":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.RuleflowIcon32);
				case "Rso.Write.InsertNewRuleflow.Menu.Default":
				case "TabInsert.Rso.InsertNewRuleflow.Menu.Default":
					// ArtifactsImageList uses index 0 for rules, 1 for ruleflows and 2 for
					// templates. GetItemImage relies on the same mapping.
					return RsoUtil.ImageToPictureDisp(RsoIcons.ArtifactsImageList.Images[1]);
				case "Rso.Write.InsertNewRule.Menu.Default":
				case "TabInsert.Rso.InsertNewRule.Menu.Default":
					return RsoUtil.ImageToPictureDisp(RsoIcons.ArtifactsImageList.Images[0]);
				case "Rso.Write.InsertNewRule.Menu.FromTemplate":
				case "TabInsert.Rso.InsertNewRule.Menu.FromTemplate":
					return RsoUtil.ImageToPictureDisp(RsoIcons.ArtifactsImageList.Images[2]);
				case "Rso.Review.CheckRuleSyntax":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.CheckRuleSyntaxIcon);
				case "Rso.Review.HighlightRuleSyntax":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.HighlightSyntaxIcon);
				case "Rso.Format.SetAsDefaultRuleFormat":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.SetAsDefaultRuleFormatIcon);
				case "Rso.Format.ApplyDefaultRuleFormat":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.ApplyDefaultRuleFormatIcon);
				case "Rso.Format.InsertRuleProperty":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.InsertRulePropertyIcon);
				case "Rso.View.ShowDocumentPane":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.RuleDocPaneIcon);
				case "Rso.View.ShowVocabularyPane":
					// This icon is supplied by the add-in rather than by the resource file.
					return RsoUtil.ImageToPictureDisp(this.WordAddIn.VocabularyPaneIcon);
				case "Rso.Content.SaveIxbeLixGallery":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.SaveTextToRuleGalleryIcon);
				case "Rso.Customize.Options":
				case "Rso.Customize.AdvancedOptions":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.OptionsIcon);
				case "Rso.Customize.RuleflowTheme":
					return RsoUtil.ImageToPictureDisp(Properties.Resources.RuleflowThemeIcon);
				case "Rso.Server.Menu":
					return RsoUtil.ImageToPictureDisp(RsoUtil.RTSIcon32);
				default:
					return null;
			}
		}

		/// <summary>
		/// Gets the pressed state of a toggle control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The pressed flag.</returns>
		public bool GetPressed(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			// Every toggle reports unpressed when no valid rule document is active. This includes
			// the completion options, even though those are stored add-in-wide rather than per
			// document.
			if (docManager == null || !WordAddInCommands.IsValidRuleDoc(docManager)) {
				return false;
			}

			switch (control.Id) {
				case "Rso.View.ShowDocumentPane":
					return docManager.RuleDocPaneVisible;
				case "Rso.View.ShowVocabularyPane":
					return docManager.VocabularyPaneVisible;
				case "Rso.Write.TemplateCompletion":
					return this.WordAddIn.WordOptions.TemplateCompletionEnabled;
				case "Rso.Write.AutoDisplayCompletion":
					return this.WordAddIn.WordOptions.AutoDisplayCompletion;
				case "Rso.Review.HighlightRuleSyntax":
					return docManager.HighlightSyntax;
			}
			return false;
		}

		/// <summary>
		/// Gets the visible state of a ribbon control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The visible flag.</returns>
		public bool GetVisible(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			switch (control.Id) {
				case "Rso.Write.InsertNewRule.Menu.FromTemplate":
					// The template menu is hidden while the store has no templates, and also when
					// there is no document manager. Only the Rso.Write ID is checked here; the
					// TabInsert variant falls to the default and stays visible.
					return docManager != null && docManager.DocumentStore.Templates.Count > 0;
				case "Rso.Write.InsertNewRule":
				case "Rso.Write.InsertNewRuleflow":
				case "TabInsert.Rso.Group":
					// Insert controls are hidden for server documents. With no document manager
					// they remain visible.
					return docManager == null || !docManager.IsServerDoc;
				default:
					return true;
			}
		}

		/// <summary>
		/// Gets the enabled state of a ribbon control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The enabled flag.</returns>
		public bool GetEnabled(IRibbonControl control) {
			var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
			// One shared rule decides enabling for every custom control, whether or not a document
			// manager exists.
			return WordAddInCommands.IsCommandEnabled(docManager, control.Id);
		}

		/// <summary>
		/// Gets the enabled state of a built-in Office control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The enabled flag.</returns>
		public bool GetEnabledMso(IRibbonControl control) {
			switch (control.Id) {
				case "ReviewNewComment":
				case "BlankPageInsert":
				case "GroupInsertIllustrations":
				case "ChartInsert":
				case "ClipArtInsert":
				case "ConvertTextToTable":
				case "DrawingCanvasInsert":
				case "DropCapInsertGallery":
				case "EquationInsertNew":
				case "FieldInsert":
				case "GalleryAllShapesAndCanvas":
				case "InsertBuildingBlocksEquationsGallery":
				case "LabelInsert":
				case "NumberInsert":
				case "OleObjectctInsert":
				case "PageBreakInsertWord":
				case "PictureInsertFromFile":
				case "PropertyInsert":
				case "QuickTablesInsertGallery":
				case "SignatureLineInsert":
				case "SignatureLineInsertMenu":
				case "SmartArtInsert":
				case "TableDrawTable":
				case "TableExcelSpreadsheetInsert":
				case "TableInsertDialogWord":
				case "TableInsertGallery":
				case "TextBoxInsert": {
					var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
					if (docManager != null && WordAddInCommands.IsValidRuleDoc(docManager)) {
						// Built-in insert commands are disabled while the selection is inside a
						// rule body. Anywhere else in a rule document, and in any other document,
						// they stay enabled.
						return docManager.SelectionService.SelectedPart != Services.RuleSelectionPart.RuleBody;
					}
					return true;
				}
				case "WindowsArrangeAll":
				case "WindowNew":
				case "WindowSplit": {
					var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
					if (docManager != null) {
						// Window arrange, new and split commands are disabled for valid rule
						// documents. They stay enabled when there is no document manager or the
						// document is not a rule document.
						return !WordAddInCommands.IsValidRuleDoc(docManager);
					}
					return true;
				}
				case "PictureChange": {
					var docManager = this.WordAddIn != null ? this.WordAddIn.ActiveDocumentManager : null;
					// Changing a picture is blocked only when the selection is on a ruleflow
					// diagram. Unlike the insert commands above, this case does not check
					// IsValidRuleDoc first.
					return docManager == null || docManager.SelectionService.SelectedPart != Services.RuleSelectionPart.RuleflowDiagram;
				}
				default:
					return true;
			}
		}
		#endregion

		#region Dynamic menus
		/// <summary>
		/// Inserts a new ruleflow of the type specified by the controls.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="selectedId">The selected id.</param>
		/// <param name="selectedIndex">Index of the selected.</param>
		public void OnInsertNewRuleflowByType(IRibbonControl control, string selectedId, int selectedIndex) {
			RuleDocumentManager docManage = this.WordAddIn.ActiveDocumentManager;
			if (WordAddInCommands.IsValidRuleDoc(docManage)) {
				// selectedIndex indexes RuleflowTypes in the same order that GetItemCount and
				// GetItemLabel used to build the menu.
				ILOG.Rules.Model.RuleArtifactType ruleflowType = docManage.DocumentModel.RuleflowTypes[selectedIndex];
				docManage.InsertNewRuleArtifact(new RuleCreationInfo(ruleflowType), true);
			}
		}

		/// <summary>
		/// Inserts a new rule of the type specified by the controls.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="selectedId">The selected id.</param>
		/// <param name="selectedIndex">Index of the selected.</param>
		public void OnInsertNewRuleByType(IRibbonControl control, string selectedId, int selectedIndex) {
			RuleDocumentManager docManage = this.WordAddIn.ActiveDocumentManager;
			if (WordAddInCommands.IsValidRuleDoc(docManage)) {
				// selectedIndex indexes BrlTypes in the same order used to build the menu items.
				ILOG.Rules.Model.RuleArtifactType ruleType = docManage.DocumentModel.BrlTypes[selectedIndex];
				docManage.InsertNewRuleArtifact(new RuleCreationInfo(ruleType), true);
			}
		}

		/// <summary>
		/// Inserts a new rule of the type specified by the controls.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="selectedId">The selected id.</param>
		/// <param name="selectedIndex">Index of the selected.</param>
		public void OnInsertNewRuleFromTemplate(IRibbonControl control, string selectedId, int selectedIndex) {
			RuleDocumentManager docManage = this.WordAddIn.ActiveDocumentManager;
			if (WordAddInCommands.IsValidRuleDoc(docManage)) {
				// The index comes from the name-sorted list in GetTemplateAt, not from the stored
				// order. The template must be a BrlTemplate for this cast to hold.
				ILOG.Rules.Office.Common.Data.BrlTemplate template = (ILOG.Rules.Office.Common.Data.BrlTemplate)GetTemplateAt(docManage, selectedIndex);
				docManage.InsertNewRuleArtifact(new RuleCreationInfo(template), true);
			}
		}

		/// <summary>
		/// Inserts a rule property.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="selectedId">The selected id.</param>
		/// <param name="selectedIndex">Index of the selected.</param>
		public void OnInsertRuleProperty(IRibbonControl control, string selectedId, int selectedIndex) {
			RuleDocumentManager docManage = this.WordAddIn.ActiveDocumentManager;
			if (WordAddInCommands.IsValidRuleDoc(docManage) &&
				docManage.SelectedRuleArtifact != null) {
					// selectedId is the property name returned by GetItemID. The binding is
					// inserted at the current Word selection range.
					docManage.SelectedRuleArtifact.InsertPropertyBinding(
						docManage.Application.Selection.Range, selectedId, true);
			}
		}

		/// <summary>
		/// Gets the number of menu entries.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The number of entries to display.</returns>
		public int GetItemCount(IRibbonControl control) {
			RuleDocumentManager docManage = this.WordAddIn.ActiveDocumentManager;
			if (!WordAddInCommands.IsValidRuleDoc(docManage)) {
				// With no valid rule document every dynamic menu is empty.
				return 0;
			}
			switch (control.Id) {
				case "Rso.Format.InsertRuleProperty":
					if (docManage.SelectedRuleArtifact != null) {
						// With no selected artifact the property menu stays empty. GetItemLabel
						// and GetItemID are then never asked for an item.
						return docManage.SelectedRuleArtifact.GetBrowsableProperties().Count;
					}
					break;
				case "Rso.Write.InsertNewRule.Menu.Default":
				case "TabInsert.Rso.InsertNewRule.Menu.Default":
					// BrlTypes is counted with LINQ, and the order it is enumerated in must match
					// the indexes used in GetItemLabel and OnInsertNewRuleByType.
					return docManage.DocumentModel.BrlTypes.Count();
				case "Rso.Write.InsertNewRuleflow.Menu.Default":
				case "TabInsert.Rso.InsertNewRuleflow.Menu.Default":
					return docManage.DocumentModel.RuleflowTypes.Count();
				case "Rso.Write.InsertNewRule.Menu.FromTemplate":
				case "TabInsert.Rso.InsertNewRule.Menu.FromTemplate":
					return docManage.DocumentStore.Templates.Count;
			}
			return 0;
		}

		/// <summary>
		/// Gets the item label.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="index">The index.</param>
		/// <returns>The item label.</returns>
		public string GetItemLabel(IRibbonControl control, int index) {
			RuleDocumentManager docManage = this.WordAddIn.ActiveDocumentManager;
			if (!WordAddInCommands.IsValidRuleDoc(docManage)) {
				return string.Empty;
			}

			switch (control.Id) {
				case "Rso.Format.InsertRuleProperty":
					PropertyDescriptor pd = docManage.SelectedRuleArtifact.GetBrowsableProperties()[index];
					return WordDocumentUtilities.GetPropertyControlTitle(pd, docManage.DocumentStore.RuleCulture);
				case "Rso.Write.InsertNewRule.Menu.Default":
				case "TabInsert.Rso.InsertNewRule.Menu.Default":
					return docManage.DocumentModel.BrlTypes[index].DisplayName;
				case "Rso.Write.InsertNewRuleflow.Menu.Default":
				case "TabInsert.Rso.InsertNewRuleflow.Menu.Default":
					return docManage.DocumentModel.RuleflowTypes[index].DisplayName;
				case "Rso.Write.InsertNewRule.Menu.FromTemplate":
				case "TabInsert.Rso.InsertNewRule.Menu.FromTemplate":
					return GetTemplateAt(docManage, index).Name;
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets the item supertip.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="index">The index.</param>
		/// <returns>The item supertip.</returns>
		public string GetItemSupertip(IRibbonControl control, int index) {
			RuleDocumentManager docManage = this.WordAddIn.ActiveDocumentManager;
			if (!WordAddInCommands.IsValidRuleDoc(docManage)) {
				return string.Empty;
			}

			switch (control.Id) {
				case "Rso.Write.InsertNewRule.Menu.Default":
				case "TabInsert.Rso.InsertNewRule.Menu.Default":
					return docManage.DocumentModel.BrlTypes[index].Documentation;
				case "Rso.Write.InsertNewRuleflow.Menu.Default":
				case "TabInsert.Rso.InsertNewRuleflow.Menu.Default":
					return docManage.DocumentModel.RuleflowTypes[index].Documentation;
				case "Rso.Write.InsertNewRule.Menu.FromTemplate":
				case "TabInsert.Rso.InsertNewRule.Menu.FromTemplate":
					return GetTemplateAt(docManage, index).Documentation;
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets the item ID.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="index">The index.</param>
		/// <returns>The item ID.</returns>
		public string GetItemID(IRibbonControl control, int index) {
			RuleDocumentManager docManage = this.WordAddIn.ActiveDocumentManager;
			if (!WordAddInCommands.IsValidRuleDoc(docManage)) {
				return string.Empty;
			}

			switch (control.Id) {
				case "Rso.Format.InsertRuleProperty":
					PropertyDescriptor pd = docManage.SelectedRuleArtifact.GetBrowsableProperties()[index];
					return pd.Name;
				case "Rso.Write.InsertNewRule.Menu.Default":
				case "TabInsert.Rso.InsertNewRule.Menu.Default":
					return docManage.DocumentModel.BrlTypes[index].Namespace;
				case "Rso.Write.InsertNewRuleflow.Menu.Default":
				case "TabInsert.Rso.InsertNewRuleflow.Menu.Default":
					return docManage.DocumentModel.RuleflowTypes[index].Namespace;
				case "Rso.Write.InsertNewRule.Menu.FromTemplate":
				case "TabInsert.Rso.InsertNewRule.Menu.FromTemplate":
					// The item ID is the template's Uuid string. The insert handler still resolves
					// the template by index, not by this ID.
					return GetTemplateAt(docManage, index).Uuid.ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets the item image.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="index">The index.</param>
		/// <returns>The item image.</returns>
		public IPictureDisp GetItemImage(IRibbonControl control, int index) {
			switch (control.Id) {
				case "Rso.Write.InsertNewRule.Menu.Default":
				case "TabInsert.Rso.InsertNewRule.Menu.Default":
					return RsoUtil.ImageToPictureDisp(RsoIcons.ArtifactsImageList.Images[0]);
				case "Rso.Write.InsertNewRuleflow.Menu.Default":
				case "TabInsert.Rso.InsertNewRuleflow.Menu.Default":
					return RsoUtil.ImageToPictureDisp(RsoIcons.ArtifactsImageList.Images[1]);
				case "Rso.Write.InsertNewRule.Menu.FromTemplate":
				case "TabInsert.Rso.InsertNewRule.Menu.FromTemplate":
					return RsoUtil.ImageToPictureDisp(RsoIcons.ArtifactsImageList.Images[2]);
				default:
					return null;
			}
		}

		/// <summary>
		/// Gets the template at the specified index.
		/// </summary>
		/// <param name="docManager">The document manager containing the templates.</param>
		/// <param name="index">The index.</param>
		/// <returns>The RuleArtifactTemplate.</returns>
		private static ILOG.Rules.Office.Common.Data.RuleArtifactTemplate GetTemplateAt(RuleDocumentManager docManager, int index) {
			// Templates are sorted by name so that every dynamic-menu callback maps the same index
			// to the same template. For example, stored templates "b", "a" show as "a" at index 0
			// and "b" at index 1. Item counts, labels, IDs, supertips and the insert handler all
			// resolve indexes through this method.
			return docManager.DocumentStore.Templates.OrderBy(template => template.Name).ElementAt(index);
		}
		#endregion

		#region Pickers
		/// <summary>
		/// Gets the label for a ribbon control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The label.</returns>
		public string GetLabel(IRibbonControl control) {
			return WordRibbonMessages.GetResource(control.Id, "Label");
		}

		/// <summary>
		/// Gets the screentip for a ribbon control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The screentip.</returns>
		public string GetScreentip(IRibbonControl control) {
			// With no dedicated screentip resource, the label is shown as the screentip.
			return WordRibbonMessages.GetResource(control.Id, "Screentip") ?? GetLabel(control);
		}

		/// <summary>
		/// Gets the supertip for a ribbon control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>The supertip.</returns>
		public string GetSupertip(IRibbonControl control) {
			return WordRibbonMessages.GetResource(control.Id, "Supertip");
		}
		#endregion

		#region Dynamic On actions

		/// <summary>
		/// Called when a repurposed built-in Office command is executed.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="cancelDefault">Set to true to cancel the built-in action.</param>
		public void OnActionMso(IRibbonControl control, ref bool cancelDefault) {
			if (this.WordAddIn.OnCommandExecuting(control.Id)) {
				// The repurposed built-in command runs only when both hooks agree. If
				// OnCommandExecuting returns false, the built-in action is cancelled and
				// OnCommandExecuted is never called. Otherwise the built-in action is cancelled
				// unless OnCommandExecuted returns true.
				cancelDefault = !this.WordAddIn.OnCommandExecuted(control.Id);
			} else {
				cancelDefault = true;
			}
		}

		#endregion
		#region Voiding

		/// <summary>
		/// Invalidates the entire ribbon.
		/// </summary>
		public void Invalidate() {
			this._ribbonUI.Invalidate();
		}

		/// <summary>
		/// Invalidates the options controls.
		/// </summary>
		public void InvalidateOptions() {
			// Both completion toggles read add-in options, so both are refreshed together.
			this._ribbonUI.InvalidateControl("Rso.Write.TemplateCompletion");
			this._ribbonUI.InvalidateControl("Rso.Write.AutoDisplayCompletion");
		}

		/// <summary>
		/// Invalidates the check rule syntax control.
		/// </summary>
		public void InvalidateCheckRuleSyntax()
		{
			this._ribbonUI.InvalidateControl("Rso.Review.CheckRuleSyntax");
		}

		/// <summary>
		/// Invalidates the task panes controls.
		/// </summary>
		public void InvalidateTaskPanesVisibility()
		{
			// Pressed state is read from the active document manager, so it must be refreshed when
			// a pane is shown or hidden outside the ribbon.
			this._ribbonUI.InvalidateControl("Rso.View.ShowDocumentPane");
			this._ribbonUI.InvalidateControl("Rso.View.ShowVocabularyPane");
		}

		/// <summary>
		/// Invalidates the enabled state of the rule format controls.
		/// </summary>
		/// <param name="selection">The current selection.</param>
		internal void OnDocumentSelectionChanged(Word.Selection selection) {
			// These controls depend on the selection, so their enabled state is re-queried each
			// time the selection changes.
			this._ribbonUI.InvalidateControl("Rso.Format.ApplyDefaultRuleFormat");
			this._ribbonUI.InvalidateControl("Rso.Format.ApplySyntaxStyle");
			this._ribbonUI.InvalidateControl("Rso.Format.ClearSyntaxStyle");
		}

		#endregion
		#endregion
	}
}
