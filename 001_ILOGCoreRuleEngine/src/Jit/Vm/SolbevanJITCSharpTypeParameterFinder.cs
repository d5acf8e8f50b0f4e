/*
 * Turns the generic arguments of a CLR type or method into SolbevanJITTypeParameterFactory objects
 * bound to the reflect given at construction. The constructor takes the generic-capable reflect
 * from that reflect once and keeps it, so both lookups share it. Each argument becomes one factory
 * named after it, in the order the arguments are returned.
 */
using ILOG.J2CsMapping.Reflect;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit.Vm {
using IFramework20Reflect = ILOG.J2CsMapping.Reflect.IFramework20Reflect;
	internal class SolbevanJITCSharpTypeParameterFinder : SolbevanJITNativeTypeParameterFinder
	{
		private IFramework20Reflect genericsReflect;
		
		/// <summary>
		/// Inner Fields.
		/// </summary>
		private SolbevanJITReflect reflect;
		
		
		/// <summary>
		/// Constructors.
		/// </summary>
		private SolbevanJITCSharpTypeParameterFinder()
		{
			this.reflect = null;
		}
		
		public SolbevanJITCSharpTypeParameterFinder(SolbevanJITReflect ilxjitreflect)
		{
			this.reflect = ilxjitreflect;
			// The reflect must be an SolbevanJITCSharpReflect; the cast throws otherwise, so the
			// constructor fails early.
			genericsReflect = ((SolbevanJITCSharpReflect) (System.Object) this.reflect).GetGenericReflect();
		}
		
		public SolbevanJITType[] GetDeclaredTypeParameters(System.Type clazz)
		{
            System.Type[] types = genericsReflect.GetGenericArguments(clazz);
			SolbevanJITTypeParameterFactory[] params_Renamed_Field = new SolbevanJITTypeParameterFactory[types.Length];
			
			for (int i = 0; i < types.Length; i++)
			{
				// Generic parameters have a null FullName, so they fall back to their simple name,
				// such as T, while a concrete argument such as System.String keeps its full name.
				params_Renamed_Field[i] = new SolbevanJITTypeParameterFactory(reflect, types[i].FullName == null ? types[i].Name : types[i].FullName);
			}
			
			return params_Renamed_Field;
		}
		
		public SolbevanJITType[] GetDeclaredTypeParameters(MethodInfo method)
		{
			System.Type[] types = genericsReflect.GetGenericArguments(method);
			SolbevanJITTypeParameterFactory[] params_Renamed_Field = new SolbevanJITTypeParameterFactory[types.Length];

			for (int i = 0; i < types.Length; i++) {
				// Method arguments are named by Name alone, unlike the type overload.
				params_Renamed_Field[i] = new SolbevanJITTypeParameterFactory(reflect, types[i].Name);
			}
			
			return params_Renamed_Field;
		}
		
		private SolbevanJITType[] CreateJITTypes(System.Type[] types)
		{
			// A null or empty array yields the shared NO_TYPES constant rather than a new empty
			// array; otherwise each type is resolved through reflect.GetType, keeping its
			// position.
			if ((types != null) && types.Length > 0)
			{
				int count = types.Length;
				SolbevanJITType[] jitTypes = new SolbevanJITType[count];
				
				for (int i = 0; i < count; i++)
				{
					jitTypes[i] = reflect.GetType(types[i]);
				}
				
				return jitTypes;
			}
			
			return SolbevanJITReflect.NO_TYPES;
		}
	}
}
