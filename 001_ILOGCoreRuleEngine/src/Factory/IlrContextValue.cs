/*
 * Stands for the ruleset context object as a factory value whose reflected type is the context
 * class. That class comes from a ruleset factory, a System.Type or a BOM class. The class name
 * accessors and GetReflectType all read that one type, and ExploreValue hands the value to the
 * explorer's IlrContextValue overload.
 */
using System;


using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrContextValue : IlrValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass type;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrContextValue():base(null)
		{
		}
		/// <summary>
		/// Completes the parameterless constructor, which passes a null reflect; the reflect is
		/// taken from the class so that both belong to the same model.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Init(IlrReflectClass clazz)
		{
			this.reflect = clazz.GetReflect();
			type = clazz;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrContextValue(IlrRulesetFactory ruleset):base(ruleset.GetReflect())
		{
			type = ruleset.contextClass;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrContextValue(IlrReflect reflect, System.Type clazz):base(reflect)
		{
			type = reflect.MapClass(clazz);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrContextValue(ILOG.CoreRuleEngine.Bom.IlrClass clazz):base((IlrReflect) clazz.GetObjectModel())
		{
			type = reflect.MapClass((ILOG.CoreRuleEngine.Bom.IlrType) clazz);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrReflectClass GetReflectType()
		{
			return type;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String GetClassName()
		{
			return type.GetClassName();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String GetShortClassName()
		{
			return type.GetShortClassName();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreValue(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
