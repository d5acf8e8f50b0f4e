/*
 * ReflectedTypeMemberInfo adapts one reflected method, constructor, property, field or event to
 * the TypeMemberInfo model, paired with the TypeInfo it was looked up on. Kind tests and
 * attributes are answered by checking the MemberInfo subclass in turn, and types are reported as
 * CodeTypeReference values. ReflectedTypeInfo creates these objects from its lookups. Other kinds
 * of MemberInfo answer false or null to most queries.
 */
namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
    using System;
    using System.CodeDom;
    using System.Reflection;

    public class ReflectedTypeMemberInfo : TypeMemberInfo
	{
		private MemberInfo memberInfo;
		private TypeInfo declaringTypeInfo;
        private ReflectedTypeMemberInfo() { }
        /// <summary>
        /// Both arguments are required. The declaring TypeInfo is the type the lookup ran on. For
        /// an inherited indexer found by GetIndexerProperty, it differs from the member's own
        /// DeclaringType.
        /// </summary>
        public ReflectedTypeMemberInfo(TypeInfo declaring, MemberInfo member) {
            if (member == null) {
                throw new ArgumentNullException("member");
            }
            if (declaring == null) {
                throw new ArgumentNullException("declaring");
            }
            this.memberInfo = member;
            this.declaringTypeInfo = declaring;
        }
  public override TypeInfo DeclaringTypeInfo {
            get {
                return this.declaringTypeInfo;
            }
        }
        public override string FullName {
            get {
                // MemberInfo.ToString gives signature-style text such as Int32
                // Parse(System.String).
                return this.memberInfo.ToString();
            }
        }
        public override string Name {
            get {
                return this.memberInfo.Name;
            }
        }
        public override bool IsInitOnly {
            get {
                return (this.memberInfo is FieldInfo) && ((FieldInfo)this.memberInfo).IsInitOnly;
            } 
        }
  public override bool IsStatic {
            get {
                // A property counts as static if any of its accessors is static. GetAccessors
                // without arguments returns only public accessors, so a property whose accessors
                // are all non-public reports false. Events fall through to false.
                if (this.memberInfo is MethodBase)
                    return ((MethodBase)this.memberInfo).IsStatic;
                else if (this.memberInfo is PropertyInfo) {
                    foreach (MethodInfo accessor
                             in ((PropertyInfo)this.memberInfo).GetAccessors()) {
                        if (accessor.IsStatic) {
                            return true;
                        }
                    }
                    return false;
                }
                else if (this.memberInfo is FieldInfo)
                    return ((FieldInfo)this.memberInfo).IsStatic;
                return false;
            }
        }
  public override bool IsSpecialName {
            get {
                // Special names mark compiler-generated members such as get_Count accessors,
                // op_Addition operators and constructors.
                if (this.memberInfo is MethodBase)
                    return ((MethodBase)this.memberInfo).IsSpecialName;
                else if (this.memberInfo is PropertyInfo)
                    return ((PropertyInfo)this.memberInfo).IsSpecialName;
                else if (this.memberInfo is FieldInfo)
                    return ((FieldInfo)this.memberInfo).IsSpecialName;
                else if (this.memberInfo is EventInfo)
                    return ((EventInfo)this.memberInfo).IsSpecialName;
                return false;
            }
        }
  public override CodeTypeReference ReturnType {
            get {
                Type t = null;
                // Constructors report void, and events report their handler delegate type, such as
                // EventHandler. Any other member kind yields null.
                if (this.memberInfo is FieldInfo)
                    t = ((FieldInfo)this.memberInfo).FieldType;
                else if (this.memberInfo is MethodInfo)
                    t = ((MethodInfo)this.memberInfo).ReturnType;
                else if (this.memberInfo is PropertyInfo)
                    t = ((PropertyInfo)this.memberInfo).PropertyType;
                else if (this.memberInfo is ConstructorInfo)
                    t = typeof(void);
                else if (this.memberInfo is EventInfo)
                    t = ((EventInfo)this.memberInfo).EventHandlerType;

                if (t != null)
                    return new CodeTypeReference(t);
                return null;
            }
        }
  public override bool IsMethod {
            get {
                // Constructors are MethodBase but not MethodInfo, so IsMethod is false for them
                // and IsConstructor covers them.
                return (this.memberInfo is MethodInfo);
            }
        }
  public override bool IsConstructor {
            get {
                return (this.memberInfo is ConstructorInfo);
            } 
        }
  public override bool IsField {
            get {
                return (this.memberInfo is FieldInfo);
            }
        }
  public override bool IsProperty {
            get {
                return (this.memberInfo is PropertyInfo);
            } 
        }
  public override bool IsEvent {
            get {
                return (this.memberInfo is EventInfo);
            } 
        }
        public override CodeTypeReference[] GetParameterTypes() {
            // For a property these are its index parameters, so an ordinary property gives an
            // empty array; fields and events throw.
            if (!IsMethod && !IsConstructor && !IsProperty)
                throw new InvalidOperationException("Cannot call GetParameterTypes() on a non-method/constructor/property TypeMemberInfo.");
            ParameterInfo[] pi = null;
            if (this.memberInfo is PropertyInfo)
                pi = ((PropertyInfo)this.memberInfo).GetIndexParameters();
            else if (this.memberInfo is MethodBase)
                pi = ((MethodBase)this.memberInfo).GetParameters();

            CodeTypeReference[] rv = new CodeTypeReference[pi.Length];
            for (int i = 0; i < pi.Length; i++) {
                rv[i] = new CodeTypeReference(pi[i].ParameterType);
            }
            return rv;
        }
        public override System.Object GetStaticFieldValue() {
            // GetValue with a null target reads the static value; for a const field it returns the
            // compile-time constant.
            if (IsField && IsStatic)
                return ((FieldInfo)this.memberInfo).GetValue(null);
            else
                throw new InvalidOperationException("Must call GetStaticFieldValue() on a static field.");
        }
    }
}
