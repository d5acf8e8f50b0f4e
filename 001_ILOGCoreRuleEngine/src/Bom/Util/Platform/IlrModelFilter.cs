/*
 * A base filter for what reflection may bring into the model. By default every type passes, and
 * fields, methods and constructors are judged by the types they use. Subclasses change the
 * behavior by overriding Accept(Type).
 */
using System;
using System.Reflection;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform {

	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrModelFilter {

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool Accept(Type clazz) {
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Accept(IlrClass clazz, FieldInfo field) {
			// Fields and methods must be declared by the class's own native type, so inherited
			// members are left out; constructors get no such check.
			return field.DeclaringType == clazz.GetNativeClass() && Accept(field.FieldType);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Accept(IlrClass clazz, MethodInfo method) {
			if (method.DeclaringType != clazz.GetNativeClass()) {
				return false;
			}
			return Accept(new IlrMethodInfoAdapter(method.GetParameters()).GetTypes());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Accept(IlrClass clazz, ConstructorInfo ctor) {
			return Accept(new IlrMethodInfoAdapter(ctor.GetParameters()).GetTypes());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool Accept(Type[] parameterTypes) {
			for (int i = 0; i < parameterTypes.Length; i++) {
				if (!Accept(parameterTypes[i])) {
					return false;
				}
			}
			return true;
		}
	}
}
