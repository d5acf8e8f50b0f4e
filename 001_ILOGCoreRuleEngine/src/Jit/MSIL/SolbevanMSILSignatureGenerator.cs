/*
 * Walks the types that a class factory's signature refers to: first the constraint bounds of each
 * type parameter, then the superclass, then each super-interface. Each visited type whose kind
 * equals EXTENDS or SUPER is passed to the inherited TranslateType. For a generic type, its
 * declared type parameters are then enumerated. ExploreClassSignature returns null rather than a
 * signature string. The EditorBrowsable(Never) attributes only hide these members from editor
 * completion lists.
 */
namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class SolbevanMSILSignatureGenerator : SolbevanMSILTypeTranslator
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanMSILSignatureGenerator()
		{
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal string ExploreClassSignature(SolbevanJITClassFactory classFactory)
		{
			for (int i = 0; i < classFactory.GetTypeParameterCount(); i++)
			{
				SolbevanJITType variableType = classFactory.GetTypeParameterAt(i);
				VisitJITVariableType(variableType);
			}
			
			// The superclass is visited after all type-parameter bounds, so those bounds reach
			// TranslateType first.
			VisitJITType(classFactory.GetSuperClass());
			
			for (int i = 0; i < classFactory.GetSuperInterfaceCount(); i++)
			{
				VisitJITType(classFactory.GetSuperInterfaceAt(i));
			}
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void VisitGenericType(SolbevanJITType jitType)
		{
			for (int i = 0; i < jitType.GetDeclaredTypeParameterCount(); i++)
			{
				SolbevanJITType actualType = jitType.GetDeclaredTypeParameterAt(i);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void VisitJITVariableType(SolbevanJITType variableType)
		{
			for (int i = 0; i < variableType.GetDeclaredConstraintCount(); i++)
			{
				SolbevanJITTypeConstraint jitConstraint = variableType.GetDeclaredConstraintAt(i);
				VisitJITTypeConstraint(jitConstraint);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void VisitJITTypeConstraint(SolbevanJITTypeConstraint jitConstraint)
		{
            // Only the constraint's bound is visited. The kind check applies to that bound inside
            // VisitJITType.
            SolbevanJITType jitType = jitConstraint.GetBound();
			VisitJITType(jitType);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void VisitJITType(SolbevanJITType jitType)
        {
            // A type of any other kind is skipped and never reaches TranslateType.
            switch (jitType.GetKind())
            {
                case SolbevanJITTypeConstraint.EXTENDS:
                case SolbevanJITTypeConstraint.SUPER:
                    {
                        TranslateType(jitType);
                        if (jitType.IsGeneric())
                        {
                            VisitGenericType(jitType);
                        }
                        break;
                    }
                default:
                    break;
            }			
		}
		
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void Reset()
		{
		}
	}
}
