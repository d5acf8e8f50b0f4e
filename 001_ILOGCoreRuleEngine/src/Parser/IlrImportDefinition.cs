/*
 * Handles an import declaration inside a package definition by registering the imported package or
 * class with that package's class finder. All the work happens in the first exploration pass. That
 * pass installs the import's source support, looks up the package factory by the owning package's
 * name and then branches on importAll. When the package is the default package, the same import is
 * also registered with the parser's import manager.
 */
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Util.Logging;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Parser
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrImportDefinition : IlrPackageImportDefinition
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrImportDefinition(Token keyword, IlrSimpleTypeExpression type, IlrPackageDefinition pkgDef):base(keyword, type, pkgDef)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrPackageImportDefinition Copy(IlrPackageDefinition newPkg)
		{
			return new IlrImportDefinition(this.keyword, this.type, newPkg);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExploreSecondPass(IlrRulesetParser parser)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExploreFirstPass(IlrRulesetParser parser)
		{
			parser.support = MakeSupport(parser);
			// packageFactory has to be set here, before either import method below runs, because
			// both of them read it.
			this.packageFactory = parser.ruleset.GetPackage(this.packageDefinition.name);
			if (this.importAll)
			{
				ExploreImportAll(parser);
			}
			else
			{
				ExploreImportSingle(parser);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExploreImportAll(IlrRulesetParser parser)
		{
			packageFactory.GetClassFinder().AddImportedPackage(type.GetName());
			if (packageFactory.IsDefaultPackage())
			{
				parser.imanager.AddImportedPackage(type.GetName());
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExploreImportSingle(IlrRulesetParser parser)
		{
			IlrReflectClass c = type.GetClass(parser);
			if (c != null)
			{
				packageFactory.GetClassFinder().AddImportedClass(c);
				if (packageFactory.IsDefaultPackage())
				{
					parser.imanager.AddImportedClass(c);
				}
			}
			else
			{
				// An unresolved class is not registered anywhere, and the error stored on the type
				// expression is reported instead.
				parser.reporter.InsertError(type.error);
			}
		}
	}
}
