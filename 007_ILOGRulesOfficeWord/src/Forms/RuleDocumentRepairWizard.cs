/*
 * Runs a two-page repair wizard, a welcome page and then an action page. Its pages read a shared
 * context, an object array holding the document manager and the orphaned content controls and
 * orphaned artifacts, each keyed by Guid. Help is shown through the manager's add-in.
 */
using ILOG.Rules.Windows.Forms.Wizards;

using System;
using System.Collections.Generic;
using ILOG.Rules.Office.Common.Forms;

namespace ILOG.Rules.Office.Word.Forms
{
	using Word = Microsoft.Office.Interop.Word;

	internal class RuleDocumentRepairWizard : WizardBase
	{
		protected override void Initialize()
		{
			this.Title = WordAddInMessages.GetString("RuleDocRepairWizard.Title");
			this.BackColor = RsoUITheme.DialogBackground;
			this.Font = RsoUITheme.DialogFont;

			this.CanBackOut = false;

			this.AddPage(new RuleDocumentRepairWelcomePage());
			this.AddPage(new RuleDocumentRepairActionPage());
		}

		public RuleDocumentManager DocumentManager
		{
			// ContextParams must be an object array with the manager at index 0 and the two
			// dictionaries at 1 and 2. A wrong element type yields null through as, while a
			// context that is not an array throws on the cast.
			get { return ((object[])this.ContextParams)[0] as RuleDocumentManager; }
		}

		public Dictionary<Guid, Word.ContentControl> OrphanControls
		{
			get { return ((object[])this.ContextParams)[1] as Dictionary<Guid, Word.ContentControl>; }
		}

		public Dictionary<Guid, RuleDocumentArtifact> OrphanArtifacts
		{
			get { return ((object[])this.ContextParams)[2] as Dictionary<Guid, RuleDocumentArtifact>; }
		}

		protected override bool ShowHelp()
		{
			string helpTopic = "ilog.rules.office.word.repairwizard";
			this.DocumentManager.AddIn.Help.ShowHelp(helpTopic);
			return true;
		}
	}
}
