using System;
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
    /// <summary>
    /// TypeMemberInfo specialization used to reflect members declared in source code,
    /// that is, members represented by an instance of <see cref="System.CodeDom.CodeTypeMember"/>.
    /// </summary>
    /// <remarks>
    /// This TypeMemberInfo implementation is used by <see cref="DeclaredTypeInfo"/> for compile-time
    /// resolution of TypeMemberExpression instances, which minimizes execution time by eliminating the
    /// use of reflection at runtime.
    /// </remarks>
    public class DeclaredTypeMemberInfo : TypeMemberInfo
    {
        private CodeTypeMember typeMember;
        private TypeInfo declaringTypeInfo;
        private string typeMemberFullName = string.Empty;

        /// <summary>
        /// Initializes a new instance of <see cref="DeclaredTypeMemberInfo"/>.
        /// </summary>
        private DeclaredTypeMemberInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DeclaredTypeMemberInfo"/>.
        /// </summary>
        /// <param name="declaring">The <see cref="TypeInfo"/> declaring the member.</param>
        /// <param name="member">The <see cref="CodeTypeMember"/> representing the member in <paramref name="declaring"/>.</param>
        /// <param name="fullName">The full qualified name of the member</param>
        public DeclaredTypeMemberInfo(TypeInfo declaring, CodeTypeMember member, string fullName)
        {
            // The member and its declaring type are mandatory, because every property below
            // dereferences the member. No check is made on the full name.
            if (member == null)
            {
                throw new ArgumentNullException("member");
            }
            if (declaring == null)
            {
                throw new ArgumentNullException("declaring");
            }
            this.typeMember = member;
            this.typeMemberFullName = fullName;
            this.declaringTypeInfo = declaring;
        }

        /// <summary>
        /// Gets the <see cref="TypeInfo"/> declaring the member.
        /// </summary>
        public override TypeInfo DeclaringTypeInfo
        {
            get
            {
                return declaringTypeInfo;
            }
        }

        /// <summary>
        /// Gets the full qualified name of the member.
        /// </summary>
        public override string FullName
        {
            get
            {
                // An empty full name falls back to the simple name. The field is initialized to an
                // empty string so that this check has a value even before the constructor assigns
                // it.
                if (typeMemberFullName.Length > 0)
                {
                    return typeMemberFullName;
                }

                // this code will work for methods and constructors as well
                return typeMember.Name;
            }
        }
        
        /// <summary>
        /// Gets the simple unqualified name of this member.
        /// </summary>
        public override string Name
        {
            get 
            { 
                return this.typeMember.Name; 
            }
        }

        /// <summary>
        /// Determines if this is a readonly field (opCode: ldfld).
        /// </summary>
        public override bool IsInitOnly
        {
            get
            {
                // True only when the scope bits, taken as a whole, equal Const. A member marked
                // Static has a different scope value and reports false here.
                return (this.typeMember.Attributes & MemberAttributes.ScopeMask) == MemberAttributes.Const;
            }
        }

        /// <summary>
        /// Determines if this is a static member (the opCode is not used per se but this is important
        /// for managing "this" argument).
        /// </summary>
        public override bool IsStatic
        {
            get
            {
                // Scope bits are compared as a single value, not tested as flags, so only a scope
                // of exactly Static reports true. Abstract, Final and Override members report
                // false.
                return (this.typeMember.Attributes & MemberAttributes.ScopeMask) == MemberAttributes.Static;
            }
        }

        /// <summary>
        /// Determines if this is a special name.  Always false.
        /// </summary>
        public override bool IsSpecialName
        {
            // Declared members never report the special-name flag, whatever their kind.
            get { return false; }
        }

        /// <summary>
        /// Gets the CodeTypeReference describing the return type of a method, field, or property.
        /// </summary>
        public override CodeTypeReference ReturnType
        {
            get
            {
                CodeTypeReference retType = null;

                if (this.typeMember as CodeMemberField != null)
                {
                    retType = ((CodeMemberField)this.typeMember).Type;
                }
                else if (this.typeMember as CodeMemberMethod != null)
                {
                    retType = ((CodeMemberMethod)this.typeMember).ReturnType;
                }
                else if (this.typeMember as CodeMemberProperty != null)
                {
                    retType = ((CodeMemberProperty)this.typeMember).Type;
                }
                else if (this.typeMember as CodeMemberEvent != null)
                {
                    retType = ((CodeMemberEvent)this.typeMember).Type;
                }
                else if ((this.typeMember as CodeConstructor != null) ||
                    (this.typeMember as CodeTypeConstructor != null))
                {
                    // A constructor is given a void return type, so callers always receive a type
                    // reference for it and never null.
                    retType = new CodeTypeReference(typeof(void));
                }

                // Null is returned for any CodeTypeMember kind not listed above, for example a
                // nested type declaration.
                return retType;
            }
        }

        /// <summary>
        /// Determines if this is a method.
        /// </summary>
        public override bool IsMethod
        {
            get
            {
                return this.typeMember as CodeMemberMethod != null;
            }
        }

        /// <summary>
        /// Determines if this is a constructor.
        /// </summary>
        public override bool IsConstructor
        {
            get
            {
                return ((this.typeMember as CodeConstructor != null) ||
                    (this.typeMember as CodeTypeConstructor != null));
            }
        }

        /// <summary>
        /// Determines if this is a field.
        /// </summary>
        public override bool IsField
        {
            get
            {
                return this.typeMember as CodeMemberField != null;
            }
        }

        /// <summary>
        /// Determines if this is a property.
        /// </summary>
        public override bool IsProperty
        {
            get
            {
                return (this.typeMember as CodeMemberProperty != null);
            }
        }

        /// <summary>
        /// Determines if this is an event.
        /// </summary>
        public override bool IsEvent
        {
            get
            {
                return (this.typeMember as CodeMemberEvent != null);
            }
        }

        private CodeTypeReference CopyCodeTypeReference(CodeTypeReference type)
        {
            // Creates a copy of the type, it's not a shallow copy
            CodeTypeReference result;
            result = new CodeTypeReference();
            result.ArrayRank = type.ArrayRank;
            result.ArrayElementType = type.ArrayElementType;
            result.BaseType = type.BaseType;
            result.Options = type.Options;
            result.TypeArguments.AddRange(type.TypeArguments);
            return result;
        }

        /// <summary>
        /// Returns all parameter types.
        /// </summary>
        /// <returns>all parameter types.</returns>
        public override CodeTypeReference[] GetParameterTypes()
        {
            // Fields and events have no parameter list, so asking for their parameter types fails
            // here instead of failing later in a cast.
            if (!this.IsMethod && !this.IsConstructor && !this.IsProperty)
            {
                throw new InvalidOperationException("Cannot call GetParameterTypes() on a non-method/constructor/property TypeMemberInfo.");
            }

            // CodeConstructor and CodeTypeConstructor both derive from CodeMemberMethod, so the
            // cast to CodeMemberMethod covers constructors as well. Any member reaching the
            // property branch has already passed the kind check above.
            CodeParameterDeclarationExpressionCollection parameters = this.IsMethod || this.IsConstructor ?
                ((CodeMemberMethod)this.typeMember).Parameters : ((CodeMemberProperty)this.typeMember).Parameters;

            CodeTypeReference[] parameterTypes = new CodeTypeReference[parameters.Count];
            for (int index = 0; index < parameters.Count; ++index)
            {
                // A fresh reference object is built for each parameter so that the Direction entry
                // written into UserData below lands on the copy rather than on the type reference
                // in the member's own declaration. The element type and the type arguments are the
                // same instances as in the source, so changes made through them still reach the
                // declaration.
                parameterTypes[index] = CopyCodeTypeReference(parameters[index].Type);
                // The parameter's direction (for example In, Out or Ref) travels with its type
                // under the "Direction" key in UserData, so callers reading only the returned type
                // references can still tell by-ref and out parameters apart.
                parameterTypes[index].UserData["Direction"] = parameters[index].Direction;
            }
            return parameterTypes;
        }

        /// <summary>
        /// If this TypeMemberInfo represents a static field, gets the value for that field.
        /// </summary>
        /// <returns>the static value.</returns>
        public override object GetStaticFieldValue()
        {
            if (this.IsField)
            {
                CodeMemberField field = this.typeMember as CodeMemberField;
                // Only a CodePrimitiveExpression yields a value that is known at compile time. A
                // field with no initializer, or with any other expression, falls through to the
                // exception, as does any member that is not a field.
                if (field.InitExpression is CodePrimitiveExpression)
                {
                    return ((CodePrimitiveExpression)field.InitExpression).Value;
                }
            }

            throw new InvalidOperationException("Must call GetStaticFieldValue() on a field with a primitive init-expression.");
        }
    }
}
