/*
 * Connects synchronization to the Visual Studio project. It exposes the project folder, rule
 * files, rule model, culture, ruleset parameter and user schema strings, and a localized business
 * object model. It lets callers add new files, clean empty ones and regenerate uids.
 */
using System;
using System.Collections.Generic;
using ILOG.Rules.Model;
using ILOG.Rules.BusinessModel;
using System.Globalization;

namespace ILOG.Rules.TeamServer.Synchronization
{
	/// <summary>
	/// Interface to communicate with the Visual Studio project.
	/// </summary>
	[CLSCompliant(false)]
	public interface IVisualStudioAccessor
	{
		bool AddToRuleModel { get; }
		CultureInfo CurrentCulture { get; }
		string NewRulesFile { get; set; }
		string ProjectFolder { get; }
		string[] RuleFiles { get; }
		RuleModel RuleModel { get; }
		string RulesetParametersString { get; }
		string UserSchemasString { get; }
		BomModel LocalizedBusinessObjectModel { get; }

		/// <summary>
		/// AddNewFiles and CleanEmptyFiles both take lists of container descriptors.
		/// </summary>
		void AddNewFiles(List<RuleArtifactContainerDescriptor> newFiles);
		void CleanEmptyFiles(List<RuleArtifactContainerDescriptor> addedFiles);
		/// <summary>
		/// Unlike the LocalizedBusinessObjectModel property, this method takes an explicit culture.
		/// </summary>
		BomModel GetLocalizedBusinessObjectModel(CultureInfo culture);
		bool RegenerateUids();
	}
}
