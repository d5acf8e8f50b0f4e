/*
 * A business filter that accepts a type only when the type and every type enclosing it are public.
 * It also builds the list of a class's methods that pass the inherited per-method test.
 */
using System;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.J2CsMapping.Reflect;
using System.Reflection;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform {

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrBusinessModelFilter : IlrModelFilter {

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Accept(Type clazz) {
			// Follows DeclaringType links upward, so a public nested class inside a non-public
			// outer class is rejected.
			for (Type current = clazz; current != null; current = current.DeclaringType) {
				if (!IlrModifier.IsPublic(new IlrModifier(current).GetModifiers())) {
					return false;
				}
			}
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrNativeMethodCollection GetMethodCollection(IlrClass clazz, MethodInfo[] javaMethods) {
			IlrNativeMethodCollection ml = new IlrNativeMethodCollection();
			for (int length = javaMethods.Length, i = 0; i < length; i++) {
				MethodInfo method = (MethodInfo)javaMethods[i];
				if (Accept(clazz, method)) {
					Collections.Add(ml, method);
				}
			}
			return ml;
		}
	}
}
