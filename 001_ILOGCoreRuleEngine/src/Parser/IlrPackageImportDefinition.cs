/*
 * Abstract base for import declarations attached to a package definition. It holds the imported
 * type expression, the importAll switch and the package factory that is resolved during
 * exploration. Subclasses supply Copy and the two methods that import either a whole package or a
 * single class. CopyInto duplicates an import for another package definition, and MakeSupport
 * gives the declaration a source support built only from its keyword.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace ILOG.CoreRuleEngine.Parser
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrPackageImportDefinition : IlrDefinition
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSimpleTypeExpression type;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool importAll;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackageDefinition packageDefinition;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackageFactory packageFactory;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract IlrPackageImportDefinition Copy(IlrPackageDefinition newPkg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void  ExploreImportAll(IlrRulesetParser parser);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void  ExploreImportSingle(IlrRulesetParser parser);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackageImportDefinition(Token keyword, IlrSimpleTypeExpression type, IlrPackageDefinition pkgDef):base(keyword)
		{
			this.packageDefinition = null;
			this.importAll = false;
			this.type = type;
			this.packageDefinition = pkgDef;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetImportName()
		{
			return type.GetName();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
		{
			// No block support is produced for an import declaration.
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
		{
			IlrSourceZone keyZone = parser.MakeSourceZone(this.keyword);
			return new IlrSourceSupport(this.keyword.image, keyZone);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackageImportDefinition CopyInto(IlrPackageDefinition newPkg)
		{
			IlrPackageImportDefinition copy = Copy(newPkg);
			// Copy only passes the keyword, the type and the package, so importAll has to be
			// carried over here. packageFactory is not copied; IlrImportDefinition sets it again
			// in ExploreFirstPass.
			copy.importAll = this.importAll;
			return copy;
		}
	}
}
