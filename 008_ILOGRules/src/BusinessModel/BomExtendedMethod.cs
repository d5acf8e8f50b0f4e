using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// A method added to a type by a static method of an extender class. The extender method
	/// takes the extended object as its first parameter, after the rule engine and the rule
	/// instance when it uses the rule context; the extended method has the remaining parameters.
	/// </summary>
	public class BomExtendedMethod : BomMethod
	{
		private readonly BomMethod _extenderMethod;
		private readonly bool _useRuleContext;

		public BomExtendedMethod(BomType extendedType, BomMethod extenderMethod, bool useRuleContext)
			: base(extendedType, extenderMethod.Name, extenderMethod.DeclaredType)
		{
			_extenderMethod = extenderMethod;
			_useRuleContext = useRuleContext;
			int skipped = useRuleContext ? 3 : 1;
			BomParameterCollection all = extenderMethod.Parameters;
			if (all.Count > skipped)
			{
				BomParameterCollection parameters = new BomParameterCollection();
				parameters.AddRange(all, skipped, all.Count - skipped);
				SetParameters(parameters);
			}
		}

		public override BomMemberTypes MemberType
		{
			get { return BomMemberTypes.ExtendedMethod; }
		}

		/// <summary>
		/// The static method of the extender class that implements this method.
		/// </summary>
		public BomMethod ExtenderMethod
		{
			get { return _extenderMethod; }
		}

		/// <summary>
		/// True if the extender method takes the rule engine and the rule instance first.
		/// </summary>
		public bool UseRuleContext
		{
			get { return _useRuleContext; }
		}

		internal override BomRuntimeMember Copy(BomType declaringType, BomTypeImporter typeImporter)
		{
			BomType extender = typeImporter.TargetModel.FindType(_extenderMethod.DeclaringType.FullName);
			BomMethod extenderMethod = extender == null ? null : extender.GetMember(_extenderMethod.UniqueName) as BomMethod;
			BomExtendedMethod copy = new BomExtendedMethod(declaringType, extenderMethod ?? _extenderMethod, _useRuleContext);
			copy.Name = Name;
			CopyCommon(copy);
			return copy;
		}
	}
}
