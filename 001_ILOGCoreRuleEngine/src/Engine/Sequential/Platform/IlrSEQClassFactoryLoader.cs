/*
 * Turns a class factory into a loaded Type by collecting it and every superclass that is also a
 * class factory, then building them together with one ClassBuilder that the constructor creates
 * and every Compile call reuses.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit.CodeDom;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform {
	public class IlrSEQClassFactoryLoader {
		private IlrReflect reflect;
		private SolbevanJITReflect jitReflect;
		private ClassBuilder jitClassBuilder;
		private IlrSEQClassFactoryLoader() {
			reflect = null;
			jitReflect = null;
			jitClassBuilder = null;
		}
		public IlrSEQClassFactoryLoader(IlrReflect reflect, SolbevanJITReflect jitReflect) {
			this.reflect = reflect;
			this.jitReflect = jitReflect;
			jitClassBuilder = new ClassBuilder();
		}
		public Type Compile(SolbevanJITClassFactory classFactory) {
			SolbevanJITClassFactory[] classes = GetHierarchy(classFactory);
			Type clazz = BuildHierarchy(classes);
			return clazz;
		}
		private Type BuildHierarchy(SolbevanJITClassFactory[] classes) {
			Type clazz = jitClassBuilder.Build(classes);
			return clazz;
		}
		/// <summary>
		/// Lists the given factory first, then its ancestors outward; the walk ends at the first
		/// super type that is not a class factory, or at null.
		/// </summary>
		private SolbevanJITClassFactory[] GetHierarchy(SolbevanJITClassFactory clazz) {
			ArrayList array = new ArrayList();
			SolbevanJITType t = clazz;
			while (t is SolbevanJITClassFactory) {
				SolbevanJITClassFactory current = ((SolbevanJITClassFactory) t);
				array.Add(current);
				t = current.GetSuperClass();
			}
			int count = array.Count;
			SolbevanJITClassFactory[] classes = ((SolbevanJITClassFactory[]) array.ToArray(typeof(SolbevanJITClassFactory)));
			return classes;
		}
	}
}
