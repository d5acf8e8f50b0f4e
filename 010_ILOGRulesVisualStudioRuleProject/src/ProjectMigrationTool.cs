using System;
using System.IO;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;
using skdHierarchy = ILOG.Rules.VisualStudio.Hierarchy;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// Upgrades a rule project written by an older version: its rule files are migrated to the
	/// current rule languages and the project file is rewritten in the current format.
	/// </summary>
	public class ProjectMigrationTool
	{
		private readonly IVsUpgradeLogger _logger;

		public ProjectMigrationTool(IVsUpgradeLogger logger)
		{
			_logger = logger;
		}

		/// <summary>The project to upgrade.</summary>
		public Project Project { get; set; }

		/// <summary>Where the upgrade reports what it did.</summary>
		public IVsUpgradeLogger Logger
		{
			get { return _logger; }
		}

		/// <summary>
		/// Migrates the rule files in place, reports each one, then saves the project file.
		/// </summary>
		public void Migrate()
		{
			DocumentLoader loader = DocumentLoader.CreateDefaultLoader();
			loader.FileMigrated += delegate(object sender, FileMigratedEvent e)
			{
				string file = Path.GetFileName(e.Filename);
				if (e.Result.MigrationPerformed)
				{
					_logger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_INFORMATIONAL, Project.ProjectName, file, RuleProjectResources.GetString("UpgradeProject.FileMigrated"));
				}
				foreach (ErrorMessage error in e.Result.Errors)
				{
					uint level = (uint)(error.Severity == ErrorMessageSeverity.Warning ? __VSUL_ERRORLEVEL.VSUL_WARNING : __VSUL_ERRORLEVEL.VSUL_ERROR);
					_logger.LogMessage(level, Project.ProjectName, file, error.MessageText);
				}
			};
			loader.Migrate(Project.GetSourceFiles(skdHierarchy.BuildActionType.CompileBuildAction));
			Project.Save(null, 1, 0);
		}
	}
}
