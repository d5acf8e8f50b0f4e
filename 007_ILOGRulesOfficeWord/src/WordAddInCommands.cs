/*
 * Decides by command ID whether a ribbon or menu command is available, after first requiring an
 * enabled document manager.
 */
using System;
using System.Linq;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Word.Services;

namespace ILOG.Rules.Office.Word
{
	internal static class WordAddInCommands
	{
		/// <summary>
		/// Every command is disabled for a missing or disabled manager; IDs not listed below are
		/// enabled.
		/// </summary>
		public static bool IsCommandEnabled(RuleDocumentManager documentManager, string commandID)
		{
			if (!IsValidRuleDoc(documentManager))
			{
				return false;
			}
			switch (commandID)
			{
				case "Rso.Write.InsertNewRule.Menu.FromTemplate":
				case "TabInsert.Rso.InsertNewRule.Menu.FromTemplate":
					{
						return documentManager.DocumentStore.Templates.Count > 0;
					}
				case "Rso.Write.InsertNewRule":
				case "TabInsert.Rso.InsertNewRule":
				case "Rso.Write.InsertNewRuleflow":
				case "TabInsert.Rso.InsertNewRuleflow":
					{
						// Inserting a new rule or ruleflow needs no selected artifact and a
						// document that is not server-backed.
						if (documentManager.SelectedRuleArtifact == null)
						{
							return !documentManager.IsServerDoc;
						}
						return false;
					}
				case "Rso.View.ShowDocumentPane":
				case "Rso.View.ShowVocabularyPane":
					{
						return true;
					}
				case "Rso.Customize.SetDefaultRuleText":
					{
						return true;
					}
				case "Rso.Format.SetAsDefaultRuleFormat":
				case "Rso.Content.SaveIxbeLixGallery":
					{
						// Only a BRL rule with a body control can supply a default format or a
						// gallery entry.
						RuleDocumentArtifact artifact = documentManager.SelectedRuleArtifact;
						if (artifact == null || !artifact.IsA(RuleArtifactType.BrlRule))
						{
							return false;
						}
						return (artifact.BodyControl != null);
					}
				case "Rso.Write.TemplateCompletion":
				case "Rso.Write.AutoDisplayCompletion":
					{
						return true;
					}
				case "Rso.Format.ApplyDefaultRuleFormat":
					{
						Microsoft.Office.Interop.Word.Range sel = documentManager.Application.Selection.Range;
						return (documentManager.GetRuleArtifactsInRange(sel).Length > 0);
					}
				case "Rso.Format.ApplySyntaxStyle":
				case "Rso.Format.ClearSyntaxStyle":
					{
						Microsoft.Office.Interop.Word.Range sel = documentManager.Application.Selection.Range;
						RuleDocumentArtifact[] artifacts = documentManager.GetRuleArtifactsInRange(sel);
						// All returns true for an empty array, so these commands stay enabled when
						// the selection contains no artifacts.
						return artifacts.All(delegate(RuleDocumentArtifact artifact) { return artifact.IsA(RuleArtifactType.BrlRule); });
					}
				case "Rso.Format.InsertRuleProperty":
					{
						return (documentManager.SelectionService.SelectedPart == RuleSelectionPart.RuleArtifact);

					}
				case "Rso.Review.CheckRuleSyntax":
					{
						// Disabled while a syntax check is already active.
						return documentManager.Validator.SyntaxCheckerState != RuleSyntaxCheckerState.Active;
					}
				case "Rso.Review.HighlightRuleSyntax":
					{
						return true;
					}
				case "Rso.Customize.RuleGalleryOrganizer":
					{
						return true;
					}
				case "Rso.Customize.RuleflowTheme":
					{
						return true;
					}
			}
			return true;
		}

		public static bool IsValidRuleDoc(RuleDocumentManager documentManager)
		{
			return ((documentManager != null) && documentManager.Enabled);
		}
	}
}
