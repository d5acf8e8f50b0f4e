/*
 * Supplies a language, a conversion rule model, and a rule parser built for a given business
 * object model.
 */
using System.Globalization;
using ILOG.Rules.Model;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Parser;

namespace ILOG.Rules.TeamServer.Synchronization
{
	public interface IVisualStudioRuleArtifactFileManager
	{
		CultureInfo Language { get; }
		RuleModel ConversionRuleModel { get; }
		RuleParser GetParser(BomModel model);
	}
}
