
/*
 * Turns a class factory into an annotation type. Preparation is the class factory's own, and
 * completion marks the type as an interface and adds the platform's annotation supertype as a
 * super-interface. Both of these happen before the base class finishes the class.
 */
namespace ILOG.CoreRuleEngine.Jit.Vm
{
	internal class SolbevanJITCSharpAnnotationFactoryAdapter: SolbevanJITCSharpClassFactoryAdapter, SolbevanJITAnnotationFactoryAdapter
	{

		internal SolbevanJITCSharpAnnotationFactoryAdapter ()
		{
		}

		public SolbevanJITCSharpAnnotationFactoryAdapter (SolbevanJITClassFactory ilxjitclassfactory):
		  base (ilxjitclassfactory)
		{
		}

		public void PrepareAnnotationFactory ()
		{
			PrepareClassFactory ();
		}

		public void CompleteAnnotationFactory ()
		{
			Complete ();
			CompleteClassFactory ();
		}

		private void Complete ()
		{
			SolbevanJITClassFactory ilxjitclassfactory = GetClassFactory ();
			SolbevanJITReflect ilxjitreflect = ilxjitclassfactory.GetReflect ();
			int i = 0;
			SolbevanJITNativeClass ilxjitnativeclass =
			  ilxjitreflect.GetAnnotationSuperType ();
			// AddInterface returns the modifiers with the interface flag set, and AddModifiers
			// below receives them.
			i = SolbevanJITModifier.AddInterface(i);
			ilxjitclassfactory.AddModifiers (i);
			// The annotation supertype is added only when the built type is not already a static
			// subtype of it, so it is never declared twice.
			if (!ilxjitreflect.IsStaticSubTypeOf (ilxjitclassfactory,
			  ilxjitnativeclass))
				ilxjitclassfactory.AddSuperInterface (
				  ilxjitnativeclass);
		}
	}
}
