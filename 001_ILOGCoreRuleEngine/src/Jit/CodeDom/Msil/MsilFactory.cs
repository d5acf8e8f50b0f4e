/*
 * Works out the runtime types of CodeDOM expressions and type references, finds the reflection
 * members they refer to, and emits matching MSIL through a shared ILGenerator. EnterBlock pushes
 * one scope of parameters and one of local variables, and LeaveBlock pops both;
 * ResolveTypeFromExpression looks names up in those scopes and calls ResolveMember for calls,
 * fields, properties, indexers, events and constructors. DefineParameters and OutputLocalsInit
 * record builders by name, so GetArgument and GetLocal can supply indices to the Ldarg and Ldloc
 * emitters. The caller must set il, typeBuilder and either methodBuilder or constructorBuilder
 * before using the members that read them. Separate helpers write types and primitive values as
 * IL-assembler-style text.
 */
namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil {

    using System;
    using System.CodeDom;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Text;
    using System.Globalization;
    using ILOG.J2CsMapping.Reflect;

    public class MsilFactory
    {

        /// <summary>
        /// Each entry maps the local variable names declared in one block to their types.
        /// EnterBlock pushes an entry and LeaveBlock pops it, and GetVariableFromLocalScope
        /// searches from the most recent entry downward.
        /// </summary>
        Stack<Dictionary<string, MsilType>> variableScopeStack =
            new Stack<Dictionary<string, MsilType>>();
        /// <summary>
        /// Stack of parameter scopes, pushed and popped together with variableScopeStack. It is
        /// searched only after every variable scope has missed, so a local anywhere on the stack
        /// hides a parameter of the same name.
        /// </summary>
        Stack<Dictionary<string, MsilType>> parameterScopeStack =
            new Stack<Dictionary<string, MsilType>>();

        /// <summary>
        /// Fields and methods of the type being built, keyed by name alone. ResolveMember checks
        /// them when a reference has no target type. A later registration under the same name
        /// replaces the earlier one, so overloads share one entry.
        /// </summary>
        public Dictionary<string, FieldBuilder>
           fields = new Dictionary<string, FieldBuilder>();
        public Dictionary<string, MsilMethod>
           methods = new Dictionary<string, MsilMethod>();
        /// <summary>
        /// Maps from names to builders that give GetArgument and GetLocal their indices.
        /// DefineParameters fills paramsVar, OutputLocalsInit fills localsvar, and CleanLocals
        /// replaces both.
        /// </summary>
        private Dictionary<string, ParameterBuilder>
           paramsVar = new Dictionary<string, ParameterBuilder>();
        private Dictionary<string, LocalBuilder>
           localsvar = new Dictionary<string, LocalBuilder>();

        /// <summary>
        /// The caller sets these public builders. The Emit methods write through il, ResolveMember
        /// falls back to typeBuilder, and DefineParameters uses methodBuilder when it is non-null
        /// and constructorBuilder otherwise.
        /// </summary>
        public AssemblyBuilder assBuilder;
        public ModuleBuilder moduleBuilder;
        public TypeBuilder typeBuilder;
        public MethodBuilder methodBuilder;
        public FieldBuilder fieldBuilder;
        public PropertyBuilder propertyBuilder;
        public ConstructorBuilder constructorBuilder;
        public ILGenerator il;

        public MsilFactory() { }

        public void 
           EnterBlock(CodeParameterDeclarationExpressionCollection 
                        parameters, CodeStatementCollection statements) {
            // Null collections are replaced with empty ones, so both scopes below are still pushed
            // and a later LeaveBlock stays balanced.
            if (parameters == null) 
                parameters = new CodeParameterDeclarationExpressionCollection();
            if (statements == null) 
                statements = new CodeStatementCollection();

            Dictionary<string, MsilType> parameterScope = 
                new Dictionary<string, MsilType>();
            // Each parameter type goes through ResolveTypeFromExpression, whose
            // CodeParameterDeclarationExpression branch resolves the declared type reference. The
            // direction is stored with the type, and a repeated parameter name makes Add throw
            // ArgumentException.
            foreach(CodeParameterDeclarationExpression parameter in parameters) {
                Type type = ResolveTypeFromExpression(parameter).Type;
                parameterScope.Add(parameter.Name, 
                                   new MsilType(type, parameter.Direction));
            }
            this.parameterScopeStack.Push(parameterScope);

            Dictionary<string, MsilType> scope = 
                new Dictionary<string, MsilType>();
            // Declarations are collected from the statements themselves and from nested
            // CodeBlockStatement bodies down to two levels; other statement kinds are not searched
            // inside. All collected names go into one dictionary, so the same name declared in two
            // of these blocks makes Add throw.
            foreach(CodeStatement stmt in statements) {
                if (stmt is CodeVariableDeclarationStatement) {
                    CodeVariableDeclarationStatement decl = 
                        (CodeVariableDeclarationStatement)stmt;
                    Type type = ResolveTypeFromTypeReference(decl.Type).Type;
                    scope.Add(decl.Name, new MsilType(type));
                } else if (stmt is CodeBlockStatement) {
                    CodeBlockStatement block = (CodeBlockStatement)stmt;
                    foreach(CodeStatement body in block.Body) {
                        if (body is CodeVariableDeclarationStatement) {
                            CodeVariableDeclarationStatement decl = 
                                (CodeVariableDeclarationStatement)body;
                            Type type = 
                                ResolveTypeFromTypeReference(decl.Type).Type;
                            scope.Add(decl.Name, new MsilType(type));
                        } else if (body is CodeBlockStatement) {
                            CodeBlockStatement block2 =
                                (CodeBlockStatement)body;
                            foreach(CodeStatement body2 in block2.Body) {
                                if (body2 is CodeVariableDeclarationStatement) {
                                    CodeVariableDeclarationStatement decl = 
                                    (CodeVariableDeclarationStatement)body2;
                                    Type type = 
                                          ResolveTypeFromTypeReference(decl.
                                                                       Type).
                                                                       Type;
                                    scope.Add(decl.Name, new MsilType(type));
                                }
                            }
                        }
                    }
                }
            }
            // Pushed after the parameter scope, so each EnterBlock call grows both stacks by
            // exactly one.
            this.variableScopeStack.Push(scope);
        }

        /// <summary>
        /// Pops one parameter scope and one variable scope. Because of the Count checks, a call
        /// made when nothing was pushed does nothing instead of throwing.
        /// </summary>
        public void LeaveBlock()
        {
            if (this.parameterScopeStack.Count > 0)
            {
                this.parameterScopeStack.Pop();
            }
            if (this.variableScopeStack.Count > 0)
            {
                this.variableScopeStack.Pop();
            }
        }

        /// <summary>
        /// Strips array layers off the reference, records each rank, and then resolves the
        /// innermost element by name. For example, a rank-2 array of System.Int32 leaves dims as
        /// [2] and asks ResolveType for System.Int32[,]. A null reference or an empty base type
        /// returns null rather than an MsilType.
        /// </summary>
        public MsilType ResolveTypeFromTypeReference(CodeTypeReference e)
        {
            MsilType type = null;
            if ((e == null) || (e.BaseType.Length <= 0)) return type;

            List<int> dims = new List<int>();
            // A reference whose ArrayRank is above zero but which has no ArrayElementType is
            // treated as a plain name with no dimensions.
            while ((e.ArrayElementType != null) && (e.ArrayRank > 0)) {
                dims.Add(e.ArrayRank);
                e = e.ArrayElementType;
            }

            return ResolveType(e.BaseType, dims, e.TypeArguments);
        }

        /// <summary>
        /// Builds a reflection-style type name and looks it up in the loaded assemblies. Type
        /// arguments add a backtick with the argument count and a bracketed list of resolved full
        /// names. For example, a base type Pair whose arguments resolve to System.Int32 and
        /// System.String becomes Pair`2[System.Int32,System.String].
        /// </summary>
        MsilType ResolveType(string typeName,
                             List<int> withDimensions,
                             CodeTypeReferenceCollection arguments)
        {
            MsilType type = null;

            if (withDimensions == null)
            {
                withDimensions = new List<int>();
            }

            string str = string.Empty;
            // The TypeArguments property of a CodeTypeReference returns a collection that is empty
            // when there are no arguments, so non-generic names skip this block.
            if (arguments.Count > 0)
            {
                typeName = typeName + "`" + arguments.Count;
                bool first = true;
                str += "[";
                // Each argument is resolved recursively, so nested generic or array arguments are
                // named the same way. An argument that fails to resolve is left out of the list
                // but still counts toward the backtick number.
                foreach (CodeTypeReference arg in arguments
                        )
                {
                    MsilType argtype = ResolveTypeFromTypeReference(arg);
                    if ((argtype != null) && (argtype.Type != null))
                    {
                        str = str + ((first) ? string.Empty : ",") 
                                       + argtype.Type.FullName;
                        first = false;
                    }
                }
                str += "]";
            }

            typeName = typeName + str;
            // Each recorded rank adds one bracket pair holding rank minus one commas, in the order
            // the ranks were stripped, so dims [1, 2] add [] and then [,].
            foreach (int dim in withDimensions)
            {
                typeName = typeName + "[";
                if (dim > 1)
                {
                    for (int i = 1; i < dim; i++)
                    {
                        typeName = typeName + ',';
                    }
                }
                typeName = typeName + "]";
            }
            // The MsilType wraps whatever the assembly search returns, which is null when no
            // loaded assembly has the name. Callers such as GetTypeFromTypeReference test .Type
            // for that case.
            type = new MsilType(this.ResolveTypeInAssemblies(typeName));
            return type;
        }

        /// <summary>
        /// Tries each assembly loaded in the current AppDomain in enumeration order and returns the
        /// first match. The lookup ignores case and does not throw for a missing name, so null
        /// means not found.
        /// </summary>
        Type ResolveTypeInAssemblies(string typeName)
        {
            Type type = null;
            foreach (Assembly ass in AppDomain.CurrentDomain.GetAssemblies())
            {
                if ((type = ass.GetType(typeName, false, true)) != null) return type;
            }
            return type;
        }

        /// <summary>
        /// Works out the static type of a CodeDOM expression from its node kind, recursing into
        /// operands, casts and targets as needed. Names come from the scope stacks, members from
        /// ResolveMember, and literals from the runtime type of their value. The result is null for
        /// this, base, a null literal, a property set value reference and any kind without a branch
        /// here; ResolveMember relies on that null to fall back to the type being built.
        /// </summary>
        public MsilType ResolveTypeFromExpression(CodeExpression e)
        {
            if (e == null) throw new ArgumentNullException("e");

            MsilType resolvedType = null;
            if (e is CodeVariableReferenceExpression)
            {
                // Variable and argument references share one lookup, so both search local scopes
                // before parameter scopes. A name that is not in any pushed scope gives null.
                resolvedType = this.GetVariableFromLocalScope(((CodeVariableReferenceExpression)e).VariableName);
            }
            else if (e is CodeArgumentReferenceExpression)
            {
                resolvedType = this.GetVariableFromLocalScope(((CodeArgumentReferenceExpression)e).ParameterName);
            }
            else if (e is CodeTypeReferenceExpression)
            {
                resolvedType = this.ResolveTypeFromTypeReference(((CodeTypeReferenceExpression)e).Type);
            }
            else if (e is CodePrimitiveExpression)
            {
                // A null literal has no runtime type, so it yields null rather than Object.
                if (((CodePrimitiveExpression)e).Value != null)
                {
                    resolvedType = new MsilType(((CodePrimitiveExpression)e).Value.GetType());
                }
                else
                {
                    resolvedType = null;
                }
            }
            else if (e is CodeThisReferenceExpression)
            {
                // Because this and base give null, ResolveMember reads calls on them as having no
                // target and answers from the registered members or from typeBuilder.BaseType.
                resolvedType = null;
            }
            else if (e is CodeBaseReferenceExpression)
            {
                resolvedType = null;
            }
            else if (e is CodeCastExpression)
            {
                resolvedType = this.ResolveTypeFromTypeReference(((CodeCastExpression)e).TargetType);
            }
            else if (e is CodeObjectCreateExpression)
            {
                resolvedType = this.ResolveTypeFromTypeReference(((CodeObjectCreateExpression)e).CreateType);
            }
            else if (e is CodeSnippetExpression)
            {
                // The node kinds tested here derive from CodeSnippetExpression, so they must be
                // checked inside this branch. A snippet that matches none of them resolves as
                // Object.
                if (e is CodeBinaryOpExpression)
                {
                    CodeBinaryOpExpression op = (CodeBinaryOpExpression)e;
                    MsilType left = this.ResolveTypeFromExpression(op.Left);
                    MsilType right = this.ResolveTypeFromExpression(op.Right);
                    // If either side is decimal and neither is a string, an operator that is not
                    // a comparison gives decimal; comparisons still resolve as bool.
                    if ((!right.IsString && !left.IsString) && (left.IsDecimal || right.IsDecimal))
                    {
                        resolvedType = MsilType.Decimal;
                    }
                    // Worked case: an int EQ a decimal first sets Decimal above, and this switch
                    // then replaces it with Boolean.
                    switch (op.Operator)
                    {
                        case CodeBinaryOpType.AND:
                        case CodeBinaryOpType.EQ:
                        case CodeBinaryOpType.GE:
                        case CodeBinaryOpType.GT:
                        case CodeBinaryOpType.LE:
                        case CodeBinaryOpType.LT:
                        case CodeBinaryOpType.NE:
                        case CodeBinaryOpType.OR:
                        case CodeBinaryOpType.XOR:
                            resolvedType = MsilType.Boolean;
                            break;
                        default:
                            // Arithmetic and other operators that are not comparisons keep the
                            // decimal set above, or else take the type of the left operand.
                            resolvedType = resolvedType ?? left;
                            break;
                    }
                }
                else if (e is CodeIfExpression)
                {
                    throw new NotImplementedException("CodeIfExpression");
                }
                else if (e is CodeInstanceOfExpression)
                {
                    resolvedType = MsilType.Boolean;
                }
                else if (e is CodeJaggedArrayCreateExpression)
                {
                    throw new NotImplementedException("CodeJaggedArrayCreateExpression");
                }
                else if (e is CodeLetExpression)
                {
                    throw new NotImplementedException("CodeLetExpression");
                }
                else if (e is CodeLetStatementExpression)
                {
                    throw new NotImplementedException("CodeLetStatementExpression");
                }
                else if (e is CodeMultiDimArrayCreateExpression)
                {
                    throw new NotImplementedException("CodeMultiDimArrayCreateExpression");
                }
                else if (e is CodeNaryOperatorExpression)
                {
                    // An n-ary operator takes the type of its first operand only.
                    resolvedType = this.ResolveTypeFromExpression(((CodeNaryOperatorExpression)e).Expressions[0]);
                }
                else if (e is CodeNullExpression)
                {
                    resolvedType = MsilType.Object;
                }
                else if (e is CodeSetValuePropertyExpression)
                {
                    throw new NotImplementedException("CodeSetValuePropertyExpression");
                }
                else if (e is CodeUnaryOperatorExpression)
                {
                    // A unary operator keeps the type of its operand.
                    resolvedType = this.ResolveTypeFromExpression(((CodeUnaryOperatorExpression)e).Expression);
                }
                else
                {
                    resolvedType = MsilType.Object;
                }
            }
            else if (e is CodeArrayIndexerExpression)
            {
                // An element access resolves the array expression first and then takes its element
                // type, so a string[] target yields string. The target must resolve to a non-null
                // type.
                resolvedType = this.ResolveTypeFromExpression(((CodeArrayIndexerExpression)e).TargetObject);
                resolvedType = new MsilType(resolvedType.Type.GetElementType());
            }
            else if (e is CodeMethodInvokeExpression)
            {
                // The member-based kinds read the member found by ResolveMember and use its
                // return, field, property or handler type. A member that is not found leaves the
                // result null.
                MethodInfo mi = (MethodInfo)this.ResolveMember(e).Member;
                if (mi != null)
                {
                    resolvedType = new MsilType(mi.ReturnType);
                }
            }
            else if (e is CodeFieldReferenceExpression)
            {
                FieldInfo fi = (FieldInfo)this.ResolveMember(e).Member;
                if (fi != null)
                {
                    resolvedType = new MsilType(fi.FieldType);
                }
            }
            else if (e is CodePropertyReferenceExpression)
            {
                PropertyInfo pi = (PropertyInfo)this.ResolveMember(e).Member;
                if (pi != null)
                {
                    resolvedType = new MsilType(pi.PropertyType);
                }
            }
            else if (e is CodeEventReferenceExpression)
            {
                EventInfo ei = (EventInfo)this.ResolveMember(e).Member;
                if (ei != null)
                {
                    resolvedType = new MsilType(ei.EventHandlerType);
                }
            }
            else if (e is CodeIndexerExpression)
            {
                PropertyInfo pi = (PropertyInfo)this.ResolveMember(e).Member;
                if (pi != null)
                {
                    resolvedType = new MsilType(pi.PropertyType);
                }
            }
            else if (!(e is CodePropertySetValueReferenceExpression))
            {
                if (e is CodeArrayCreateExpression)
                {
                    // An array creation is typed as a one-dimensional array of CreateType, so a
                    // CreateType of System.Int32 resolves to System.Int32[].
                    resolvedType = this.ResolveTypeFromTypeReference(new CodeTypeReference(((CodeArrayCreateExpression)e).CreateType, 1));
                }
                else if (e is CodeTypeOfExpression)
                {
                    resolvedType = new MsilType(typeof(Type));
                }
                else if (e is CodeDirectionExpression)
                {
                    resolvedType = this.ResolveTypeFromExpression(((CodeDirectionExpression)e).Expression);
                }
                else if (e is CodeBinaryOperatorExpression)
                {
                    // Comparison and Boolean operators give bool. Arithmetic, bitwise and other
                    // operators take the type of the left operand, so int + long resolves to int.
                    switch (((CodeBinaryOperatorExpression)e).Operator)
                    {
                        case CodeBinaryOperatorType.IdentityEquality:
                        case CodeBinaryOperatorType.IdentityInequality:
                        case CodeBinaryOperatorType.ValueEquality:
                        case CodeBinaryOperatorType.BooleanAnd:
                        case CodeBinaryOperatorType.BooleanOr:
                        case CodeBinaryOperatorType.LessThan:
                        case CodeBinaryOperatorType.LessThanOrEqual:
                        case CodeBinaryOperatorType.GreaterThan:
                        case CodeBinaryOperatorType.GreaterThanOrEqual:
                            resolvedType = MsilType.Boolean;
                            break;
                        default:
                            resolvedType = this.ResolveTypeFromExpression(((CodeBinaryOperatorExpression)e).Left);
                            break;
                    }
                }
                else if (e is CodeParameterDeclarationExpression)
                {
                    // Parameter declarations resolve their declared type; EnterBlock uses this
                    // branch.
                    resolvedType = this.ResolveTypeFromTypeReference(((CodeParameterDeclarationExpression)e).Type);
                }
                else if (e is CodeDelegateCreateExpression)
                {
                    resolvedType = this.ResolveTypeFromTypeReference(((CodeDelegateCreateExpression)e).DelegateType);
                }
            }
            return resolvedType;
        }

        /// <summary>
        /// Finds the reflection member that a call, field, property, indexer, event or object
        /// creation refers to. The target object is typed first with ResolveTypeFromExpression.
        /// With no target type, the name is looked up among the members registered on this factory,
        /// or else on typeBuilder or its base type. With a target, the search climbs the target's
        /// base-type chain until something matches. When nothing matches, the result wraps null
        /// instead of throwing.
        /// </summary>
        public MsilMember ResolveMember(CodeExpression e)
        {
            if (e == null) throw new ArgumentNullException("e");
            // Only these six node kinds are accepted; any other kind throws ArgumentException
            // before any lookup.
            if (!(e is CodeMethodInvokeExpression) &&
                !(e is CodeFieldReferenceExpression) &&
                !(e is CodePropertyReferenceExpression) &&
                !(e is CodeIndexerExpression) &&
                !(e is CodeEventReferenceExpression) &&
                !(e is CodeObjectCreateExpression))
            {
                throw new ArgumentException("e must be one of CodeMethodInvokeExpression" +
                                            ", CodeFieldReferenceExpression, CodeObjectCreateExpression" +
                                            " or CodePropertyReferenceExpression.");
            }
            MemberInfo mi = null;
            if (e is CodeMethodInvokeExpression)
            {
                CodeMethodInvokeExpression codeMethodInvokeExpression = (CodeMethodInvokeExpression)e;
                CodeMethodReferenceExpression mref = codeMethodInvokeExpression.Method;
                MsilType t = null;
                if (mref.TargetObject != null)
                {
                    t = this.ResolveTypeFromExpression(mref.TargetObject);
                }
                Type targetType = (t == null) ? null : t.Type;
                // No resolvable target means an unqualified call or a call on this or base. A name
                // registered through AddMethod returns its MsilMethod directly, and an
                // unregistered name is searched on the base type of the type being built.
                if (targetType == null)
                {
                    if (this.methods.ContainsKey(mref.MethodName))
                    {
                        MsilMethod m = this.methods[mref.MethodName];
                        if (m != null)
                        {
                            return m;
                        }
                    }
                    else
                    {
                        targetType = this.typeBuilder.BaseType;
                    }
                }
                else if (targetType.IsArray)
                {
                    // Array targets are searched as object, so calls such as ToString or GetType
                    // on an array find the System.Object method.
                    targetType = typeof(object);
                }
                // GetMethod needs an exact match on the argument types that ResolveParameters
                // infers, and ResolveParameters throws if any argument type is unknown. Each step
                // retries on the base class until a match is found or the top of the hierarchy is
                // passed.
                for (Type ti = targetType; (mi == null) 
                        && (ti != null); ti = ti.BaseType)
                {
                    mi = ti.GetMethod(mref.MethodName, ResolveParameters(codeMethodInvokeExpression.Parameters));
                }
                return new MsilMethod((MethodInfo)mi);
            }
            if (e is CodeFieldReferenceExpression)
            {
                CodeFieldReferenceExpression field = (CodeFieldReferenceExpression)e;
                MsilType t = (field.TargetObject == null) ? null : this.ResolveTypeFromExpression(field.TargetObject);
                Type targetType = (t == null) ? null : t.Type;
                // Fields follow the same pattern as methods: a registered FieldBuilder wins for an
                // untargeted name, and otherwise the base type of the type being built is searched
                // up its chain by name alone.
                if (targetType == null)
                {
                    if (this.fields.ContainsKey(field.FieldName))
                    {
                        FieldBuilder f = this.fields[field.FieldName];
                        if (f != null)
                        {
                            return new MsilMember(f);
                        }
                    }
                    else
                    {
                        targetType = this.typeBuilder.BaseType;
                    }
                }
                for (Type ti = targetType; (mi == null) && (ti != null); ti = ti.BaseType) mi = ti.GetField(field.FieldName);
            }
            else if (e is CodePropertyReferenceExpression)
            {
                CodePropertyReferenceExpression prop = (CodePropertyReferenceExpression)e;
                MsilType t = (prop.TargetObject == null) ? null : this.ResolveTypeFromExpression(prop.TargetObject);
                Type targetType = (t == null) ? null : t.Type;
                // An untargeted property is looked up on typeBuilder itself and returned at once,
                // without climbing base types.
                if (targetType == null)
                {
                    targetType = null;
                    mi = this.typeBuilder.GetProperty(prop.PropertyName);
                    return new MsilMember(mi);
                }
                for (Type ti = targetType; (mi == null) && (ti != null); ti = ti.BaseType) mi = ti.GetProperty(prop.PropertyName);
            }
            else if (e is CodeIndexerExpression)
            {
                CodeIndexerExpression indexer = (CodeIndexerExpression)e;
                MsilType t = (indexer.TargetObject == null) ? null : this.ResolveTypeFromExpression(indexer.TargetObject);
                Type targetType = (t == null) ? null : t.Type;
                if (targetType == null)
                {
                    targetType = null;
                    // Indexers are the property named Item with the index argument types. Without
                    // a target only typeBuilder is asked, because the loop below does not run when
                    // targetType is null.
                    mi = this.typeBuilder.GetProperty("Item", ResolveParameters(indexer.Indices));
                }
                for (Type ti = targetType; (mi == null) && (ti != null); ti = ti.BaseType) mi = ti.GetProperty("Item", ResolveParameters(indexer.Indices));
            }
            else if (e is CodeEventReferenceExpression)
            {
                CodeEventReferenceExpression eventExpr = (CodeEventReferenceExpression)e;
                MsilType t = (eventExpr.TargetObject == null) ? null : this.ResolveTypeFromExpression(eventExpr.TargetObject);
                Type targetType = (t == null) ? null : t.Type;
                // Untargeted events are looked up on typeBuilder and returned directly; targeted
                // events climb the base chain by event name.
                if (targetType == null)
                {
                    targetType = null;
                    mi = this.typeBuilder.GetEvent(eventExpr.EventName);
                    return new MsilMember(mi);
                }
                for (Type ti = targetType; (mi == null) && (ti != null); ti = ti.BaseType) mi = ti.GetEvent(eventExpr.EventName);
            }
            else if (e is CodeObjectCreateExpression)
            {
                CodeObjectCreateExpression newObject = (CodeObjectCreateExpression)e;
                // Creation resolves the created type and picks the constructor whose parameter
                // types exactly match the inferred argument types. An unresolved type or no
                // matching constructor leaves the member null.
                MsilType t = this.ResolveTypeFromTypeReference(newObject.CreateType);
                Type targetType = (t == null) ? null : t.Type;
                if (targetType != null)
                {
                    mi = targetType.GetConstructor(this.ResolveParameters(newObject.Parameters));
                }
            }
            return new MsilMember(mi);
        }

        /// <summary>
        /// Infers each argument type in order for use as a reflection signature, so each array
        /// index matches the argument position. An argument whose type is unknown throws
        /// InvalidOperationException naming its index, so a partial signature never reaches
        /// GetMethod or GetConstructor.
        /// </summary>
        public Type[] ResolveParameters(CodeExpressionCollection parameters)
        {
            Type[] types = new Type[parameters.Count];
            int i = 0;
            foreach (CodeExpression parameter in parameters)
            {
                types[i] = this.ResolveTypeFromExpression(parameter).Type;
                if (types[i] == null)
                {
                    throw new InvalidOperationException(string.Format(
                           CultureInfo.InvariantCulture, "Parameter {0}'s '{1}'" +
                           " type cannot be resolved.", i, parameter));
                }
                i++;
            }
            return types;
        }

        /// <summary>
        /// Same contract for declared parameters, each typed from its declared type reference
        /// through ResolveTypeFromExpression.
        /// </summary>
        public Type[] ResolveParameters(CodeParameterDeclarationExpressionCollection parameters)
        {
            Type[] types = new Type[parameters.Count];
            int i = 0;
            foreach (CodeParameterDeclarationExpression parameter in parameters)
            {
                types[i] = this.ResolveTypeFromExpression(parameter).Type;
                if (types[i] == null)
                {
                    throw new InvalidOperationException(string.Format(
                            CultureInfo.InvariantCulture, "Parameter {0}'s " +
                            "'{1}' type cannot be resolved.", i, parameter));
                }
                i++;
            }
            return types;
        }

        /// <summary>
        /// Same contract for bare type references, resolved through ResolveTypeFromTypeReference.
        /// </summary>
        public Type[] ResolveParameters(CodeTypeReference[] parameters)
        {
            Type[] types = new Type[parameters.Length];
            int i = 0;
            foreach (CodeTypeReference parameter in parameters)
            {
                types[i] = this.ResolveTypeFromTypeReference(parameter).Type;
                if (types[i] == null)
                {
                    throw new InvalidOperationException(string.Format(
                            CultureInfo.InvariantCulture, "Parameter {0}'s " +
                            "'{1}' type cannot be resolved.", i, parameter));
                }
                i++;
            }
            return types;
        }

        /// <summary>
        /// Tries the full-name resolution first and falls back to the C# keyword table in
        /// CheckSimpleTypes, so a reference named int that no assembly knows still gives
        /// System.Int32. Null input, or a name that neither step knows, gives null.
        /// </summary>
        public Type GetTypeFromTypeReference(CodeTypeReference typeRef)
        {
            if (typeRef == null) return null;

            Type typeInfo = this.ResolveTypeFromTypeReference(typeRef).Type;
            if (typeInfo == null) typeInfo = CheckSimpleTypes(typeRef);
            if (typeInfo != null) return typeInfo;

            return null;
        }

        /// <summary>
        /// Maps only the access bits; scope bits such as Static or Const are not carried over. For
        /// example, Public | Static gives FieldAttributes.Public, and Private or no access bits
        /// give Private.
        /// </summary>
        public FieldAttributes GetFieldAttributeFrom(MemberAttributes attributes)
        {
            switch (attributes & MemberAttributes.AccessMask)
            {
                case MemberAttributes.Family:
                    return FieldAttributes.Family;
                case MemberAttributes.Assembly:
                    return FieldAttributes.Assembly;
                case MemberAttributes.FamilyAndAssembly:
                    return FieldAttributes.FamANDAssem;
                case MemberAttributes.FamilyOrAssembly:
                    return FieldAttributes.FamORAssem;
                case MemberAttributes.Public:
                    return FieldAttributes.Public;
            }
            return FieldAttributes.Private;
        }
        /// <summary>
        /// Convert the member attributes used for a type to standard
        /// type attributes that can be used with System.Type.
        /// </summary>
        /// <param name="memberAttributes">Member attributes to map.</param>
        /// <returns>Equivalent type attributes.</returns>
        public TypeAttributes GetTypeAttributesFrom(MemberAttributes memberAttributes)
        {
            // Every result includes Public because it is the starting value; Abstract and Final
            // add Abstract and Sealed on top.
            TypeAttributes methodAttributes = TypeAttributes.Public;
            if ((memberAttributes & MemberAttributes.Abstract) == MemberAttributes.Abstract)
            {
                methodAttributes |= TypeAttributes.Abstract;
            }
            if ((memberAttributes & MemberAttributes.Final) == MemberAttributes.Final)
            {
                methodAttributes |= TypeAttributes.Sealed;
            }
            if ((memberAttributes & MemberAttributes.Public) == MemberAttributes.Public)
            {
                methodAttributes |= TypeAttributes.Public;
            }
            return methodAttributes;
        }

        /// <summary>
        /// Scope bits are compared for equality after masking with ScopeMask, so at most one of
        /// Abstract, Final, Override and Static applies. Access bits likewise select a single
        /// access level. For example, Family | Override gives Family | Virtual, and Public | Static
        /// gives Public | Static.
        /// </summary>
        public MethodAttributes GetMethodAttributesFrom(
                                       MemberAttributes memberAttributes)
        {
            // The result starts as Public; a requested access level replaces the Public bits.
            MethodAttributes methodAttributes = MethodAttributes.Public;
            if ((memberAttributes & MemberAttributes.ScopeMask) == 
                                    MemberAttributes.Abstract)
            {
                methodAttributes |= MethodAttributes.Abstract;
            }
            if ((memberAttributes & MemberAttributes.AccessMask) == 
                                    MemberAttributes.Assembly)
            {
                methodAttributes = (methodAttributes & ~MethodAttributes.MemberAccessMask) | MethodAttributes.Assembly;
            }
            if ((memberAttributes & MemberAttributes.AccessMask) == 
                                    MemberAttributes.Family)
            {
                methodAttributes = (methodAttributes & ~MethodAttributes.MemberAccessMask) | MethodAttributes.Family;
            }
            if ((memberAttributes & MemberAttributes.AccessMask) == 
                                    MemberAttributes.FamilyAndAssembly)
            {
                methodAttributes = (methodAttributes & ~MethodAttributes.MemberAccessMask) | MethodAttributes.FamANDAssem;
            }
            if ((memberAttributes & MemberAttributes.AccessMask) == 
                                    MemberAttributes.FamilyOrAssembly)
            {
                methodAttributes = (methodAttributes & ~MethodAttributes.MemberAccessMask) | MethodAttributes.FamORAssem;
            }
            if ((memberAttributes & MemberAttributes.ScopeMask) == 
                                    MemberAttributes.Final)
            {
                methodAttributes |= MethodAttributes.Final;
            }
            if ((memberAttributes & MemberAttributes.ScopeMask) == 
                                    MemberAttributes.Override)
            {
                methodAttributes |= MethodAttributes.ReuseSlot;
                methodAttributes |= MethodAttributes.Virtual;
            }
            if ((memberAttributes & MemberAttributes.AccessMask) == 
                                    MemberAttributes.Public)
            {
                methodAttributes = (methodAttributes & ~MethodAttributes.MemberAccessMask) | MethodAttributes.Public;
            }
            if ((memberAttributes & MemberAttributes.ScopeMask) == 
                                    MemberAttributes.Static)
            {
                methodAttributes |= MethodAttributes.Static;
            }
            // Every VTableMask bit must be set for this test to pass. VtableLayoutMask has the
            // same value as NewSlot, so a match marks the method as taking a new vtable slot.
            if ((memberAttributes & MemberAttributes.VTableMask) == 
                                    MemberAttributes.VTableMask)
            {
                methodAttributes |= MethodAttributes.VtableLayoutMask;
            }
            return methodAttributes;
        }

        /// <summary>
        /// Resolves each declared parameter by its base type name through Helper.GetNativeType,
        /// adding [] when the declared rank is one or more. Unlike ResolveParameters, it does not
        /// use the scope stacks and does not check for unresolved results. AddMethod pairs these
        /// types with parameter names by position.
        /// </summary>
        public Type[] GetTypesFrom(
                          CodeParameterDeclarationExpressionCollection
                          codeParameterDeclarationExpressionCollection)
        {
            ArrayList types = new ArrayList();
            foreach (CodeParameterDeclarationExpression g in 
                     codeParameterDeclarationExpressionCollection)
            {
                if (g.Type.ArrayRank >= 1)
                {
                    types.Add(this.ResolveType(g.Type.BaseType + "[]"));
                }
                else
                {
                    types.Add(this.ResolveType(g.Type.BaseType));
                }
            }
            return (Type[])types.ToArray(typeof(Type));
        }

        /// <summary>
        /// Single-name lookup used by the GetTypesFrom overloads. It does not go through the
        /// assembly search that the other resolution methods use.
        /// </summary>
        public Type ResolveType(string typeName)
        {
            return Helper.GetNativeType(typeName);
        }

        /// <summary>
        /// Uses only the base name of each reference, so type arguments and array rank do not
        /// affect the lookup.
        /// </summary>
        public Type[] GetTypesFrom(
                          CodeTypeReferenceCollection codeParameterDeclarationExpressionCollection)
        {
            ArrayList types = new ArrayList();
            foreach (CodeTypeReference g in codeParameterDeclarationExpressionCollection)
            {
                types.Add(this.ResolveType(g.BaseType));
            }
            return (Type[])types.ToArray(typeof(Type));
        }

        /// <summary>
        /// Copies ParameterType from each reflected parameter, in declaration order.
        /// </summary>
        public Type[] GetTypesFrom(ParameterInfo[] parameters)
        {
            ArrayList types = new ArrayList();
            foreach (ParameterInfo param in parameters)
            {
                types.Add(param.ParameterType);
            }
            return (Type[])types.ToArray(typeof(Type));
        }

        public PropertyAttributes GetPropertyAttributesFrom(
                                MemberAttributes memberAttributes)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public MethodInfo GetEventFrom(TypeMemberInfo ev)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public MethodInfo GetEventFrom(CodeMemberEvent ev)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The opcode is chosen by the type itself; types not listed fall through to Stind_Ref.
        /// Array types emit nothing.
        /// </summary>
        public void EmitStIndGetTypePostfixNoUnsigned(Type typeInfo)
        {
            if (typeInfo != null)
            {
                if (!typeInfo.IsArray)
                {
                    // Signed and unsigned integers of the same width share an opcode, because an
                    // indirect store writes the same bits either way.
                    if ((typeInfo == typeof(int)) || 
                        (typeInfo == typeof(uint)))
                    {
                        this.il.Emit(OpCodes.Stind_I4);
                    }
                    else if ((typeInfo == typeof(short)) || 
                             (typeInfo == typeof(ushort)))
                    {
                        this.il.Emit(OpCodes.Stind_I2);
                    }
                    else if ((typeInfo == typeof(long)) || 
                             (typeInfo == typeof(ulong)))
                    {
                        this.il.Emit(OpCodes.Stind_I8);
                    }
                    else if (typeInfo == typeof(float))
                    {
                        this.il.Emit(OpCodes.Stind_R4);
                    }
                    else if (typeInfo == typeof(double))
                    {
                        this.il.Emit(OpCodes.Stind_R8);
                    }
                    else
                    {
                        this.il.Emit(OpCodes.Stind_Ref);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one instruction with the method token as its operand through il.
        /// </summary>
        public void EmitMethodCall(OpCode code, MethodInfo method, Type[] parameters)
        {
            this.il.Emit(code, method);
        }
        /// <summary>
        /// Ld/stelem selection defaults to the _Ref form, and all comparisons are made against
        /// the type itself, as in the stind case.
        /// </summary>
        private OpCode EmitLdElemGetTypePostfixNoUnsigned(CodeTypeReference typeRef)
        {
            Type typeInfo = this.ResolveTypeFromTypeReference(typeRef).Type;
            return EmitLdElemGetTypePostfix(typeInfo);
        }

        /// <summary>
        /// Returns the element-load opcode instead of emitting it, defaulting to Ldelem_Ref for
        /// null, array and unlisted types. For example, an int[] element uses Ldelem_I4, while a
        /// string[] element or a nested array element uses Ldelem_Ref.
        /// </summary>
        public OpCode EmitLdElemGetTypePostfix(Type typeInfo)
        {
            OpCode result = OpCodes.Ldelem_Ref;
            if (typeInfo != null)
            {
                if (!typeInfo.IsArray)
                {
                    if ((typeInfo == typeof(int)) || 
                        (typeInfo == typeof(uint)))
                    {
                        result = OpCodes.Ldelem_I4;
                    }
                    else if ((typeInfo == typeof(short)) || 
                             (typeInfo == typeof(ushort)))
                    {
                        result = OpCodes.Ldelem_I2;
                    }
                    else if ((typeInfo == typeof(long)) || 
                             (typeInfo == typeof(ulong)))
                    {
                        result = OpCodes.Ldelem_I8;
                    }
                    else if (typeInfo == typeof(float))
                    {
                        result = OpCodes.Ldelem_R4;
                    }
                    else if (typeInfo == typeof(double))
                    {
                        result = OpCodes.Ldelem_R8;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Resolves the reference and passes the result to the Type overload; the reference must
        /// resolve to a non-null MsilType.
        /// </summary>
        public OpCode EmitStElemGetTypePostfixNoUnsigned(CodeTypeReference typeRef)
        {
            Type typeInfo = this.ResolveTypeFromTypeReference(typeRef).Type;
            return EmitStElemGetTypePostfixNoUnsigned(typeInfo);
        }

        /// <summary>
        /// Store counterpart of the element-load table. As there, int and uint share Stelem_I4
        /// because the store keeps the low 32 bits, and unlisted or null types give Stelem_Ref.
        /// </summary>
        public OpCode EmitStElemGetTypePostfixNoUnsigned(Type typeInfo)
        {
            OpCode result = OpCodes.Stelem_Ref;
            if (typeInfo != null)
            {
                if (!typeInfo.IsArray)
                {
                    if ((typeInfo == typeof(int)) || 
                        (typeInfo == typeof(uint)))
                    {
                        result = OpCodes.Stelem_I4;
                    }
                    else if ((typeInfo == typeof(short)) || 
                             (typeInfo == typeof(ushort)))
                    {
                        result = OpCodes.Stelem_I2;
                    }
                    else if ((typeInfo == typeof(long)) || 
                             (typeInfo == typeof(ulong)))
                    {
                        result = OpCodes.Stelem_I8;
                    }
                    else if (typeInfo == typeof(float))
                    {
                        result = OpCodes.Stelem_R4;
                    }
                    else if (typeInfo == typeof(double))
                    {
                        result = OpCodes.Stelem_R8;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only the constants 0 through 8 have short opcodes, and only those are handled. Any other
        /// value, including -1 or 9, throws NotSupportedException rather than emitting Ldc_I4 with
        /// an operand.
        /// </summary>
        public void EmitGetLdcI4(int value)
        {
            int num = value;
            switch (num)
            {
                case 0:
                    this.il.Emit(OpCodes.Ldc_I4_0);
                    return;
                case 1:
                    this.il.Emit(OpCodes.Ldc_I4_1);
                    return;
                case 2:
                    this.il.Emit(OpCodes.Ldc_I4_2);
                    return;
                case 3:
                    this.il.Emit(OpCodes.Ldc_I4_3);
                    return;
                case 4:
                    this.il.Emit(OpCodes.Ldc_I4_4);
                    return;
                case 5:
                    this.il.Emit(OpCodes.Ldc_I4_5);
                    return;
                case 6:
                    this.il.Emit(OpCodes.Ldc_I4_6);
                    return;
                case 7:
                    this.il.Emit(OpCodes.Ldc_I4_7);
                    return;
                case 8:
                    this.il.Emit(OpCodes.Ldc_I4_8);
                    return;
            }
            throw new NotSupportedException("EmitGetLdcI4 : " + value);
        }

        /// <summary>
        /// Writes one field instruction, such as a load or store chosen by the caller, through il.
        /// </summary>
        public void EmitFieldInfo(OpCode code, FieldInfo fieldInfo)
        {
            this.il.Emit(code, fieldInfo);
        }

        /// <summary>
        /// Indices 0 to 3 use the one-byte short forms, and anything else emits Ldarg with a 16-bit
        /// operand, so 5 becomes Ldarg 5. Indices usually come from GetArgument, which reports the
        /// position DefineParameters assigned starting at 1.
        /// </summary>
        public void EmitLoadArg(short p)
        {
            short num = p;
            switch (num)
            {
                case 0:
                    this.il.Emit(OpCodes.Ldarg_0);
                    return;
                case 1:
                    this.il.Emit(OpCodes.Ldarg_1);
                    return;
                case 2:
                    this.il.Emit(OpCodes.Ldarg_2);
                    return;
                case 3:
                    this.il.Emit(OpCodes.Ldarg_3);
                    return;
            }
            this.il.Emit(OpCodes.Ldarg, p);
        }

        /// <summary>
        /// Same pattern for locals. Indices come from GetLocal, which returns the LocalIndex values
        /// the generator assigned in OutputLocalsInit.
        /// </summary>
        public void EmitLoadLocal(short p)
        {
            short num = p;
            switch (num)
            {
                case 0:
                    this.il.Emit(OpCodes.Ldloc_0);
                    return;
                case 1:
                    this.il.Emit(OpCodes.Ldloc_1);
                    return;
                case 2:
                    this.il.Emit(OpCodes.Ldloc_2);
                    return;
                case 3:
                    this.il.Emit(OpCodes.Ldloc_3);
                    return;
            }
            this.il.Emit(OpCodes.Ldloc, p);
        }

        /// <summary>
        /// Emits the indirect load for a value reached through a reference. Null, array and
        /// unlisted types such as bool or object emit nothing, and ulong throws. Unlike the store
        /// and element tables, short, ushort, int and uint each get their own opcode here, because
        /// a load must choose sign or zero extension.
        /// </summary>
        public void EmitGetTypePostfix(Type typeInfo)
        {
            if (typeInfo != null)
            {
                if (!typeInfo.IsArray)
                {
                    if ((typeInfo == typeof(byte)) || 
                        (typeInfo == typeof(char)))
                    {
                        this.il.Emit(OpCodes.Ldind_I1);
                    }
                    else if (typeInfo == typeof(short))
                    {
                        this.il.Emit(OpCodes.Ldind_I2);
                    }
                    else if (typeInfo == typeof(ushort))
                    {
                        this.il.Emit(OpCodes.Ldind_U2);
                    }
                    else if (typeInfo == typeof(int))
                    {
                        this.il.Emit(OpCodes.Ldind_I4);
                    }
                    else if (typeInfo == typeof(uint))
                    {
                        this.il.Emit(OpCodes.Ldind_U4);
                    }
                    else if (typeInfo == typeof(long))
                    {
                        this.il.Emit(OpCodes.Ldind_I8);
                    }
                    else if (typeInfo == typeof(ulong))
                    {
                        throw new Exception("The method or operation is not implemented : LdInd_U8");
                    }
                    else if (typeInfo == typeof(float))
                    {
                        this.il.Emit(OpCodes.Ldind_R4);
                    }
                    else if (typeInfo == typeof(double))
                    {
                        this.il.Emit(OpCodes.Ldind_R8);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the variable stack from the innermost block outward, then the parameter stack in
        /// the same way. The first hit wins, so an inner declaration hides an outer one of the same
        /// name, and an unknown name gives null.
        /// </summary>
        MsilType GetVariableFromLocalScope(string variable)
        {
            foreach (Dictionary<string, MsilType> scope in this.variableScopeStack)
            {
                if (scope.ContainsKey(variable)) return scope[variable];
            }
            foreach (Dictionary<string, MsilType> scope in this.parameterScopeStack)
            {
                if (scope.ContainsKey(variable)) return scope[variable];
            }
            return null;
        }

        /// <summary>
        /// Copies only the innermost variable scope, so names from enclosing blocks are left out.
        /// Peek throws InvalidOperationException if no block has been entered.
        /// </summary>
        public Dictionary<string, MsilType> GetCurrentLocalVariables()
        {
            Dictionary<string, MsilType> variables = new Dictionary<string, MsilType>();
            foreach (KeyValuePair<string, MsilType> variable in this.variableScopeStack.Peek())
            {
                variables.Add(variable.Key, variable.Value);
            }
            return variables;
        }

        /// <summary>
        /// Registering under the builder's name overwrites any earlier field with that name;
        /// ResolveMember then returns this builder for untargeted references to it.
        /// </summary>
        public void AddField(FieldBuilder fieldBuilder)
        {
            this.fields[fieldBuilder.Name] = fieldBuilder;
        }

        /// <summary>
        /// Registers the method under its name and records each parameter with its name and its
        /// type from GetTypesFrom; i pairs each declaration with the type at the same position.
        /// Adding a name again replaces the whole entry, parameter list included.
        /// </summary>
        public void AddMethod(MethodBuilder methodBuilder, 
                              CodeParameterDeclarationExpressionCollection 
                              codeParameterDeclarationExpressionCollection)
        {
            this.methods[methodBuilder.Name] = new MsilMethod(methodBuilder);
            Type[] types = this.GetTypesFrom(codeParameterDeclarationExpressionCollection);
            int i = 0;
            foreach (CodeParameterDeclarationExpression param in codeParameterDeclarationExpressionCollection)
            {
                if (methodBuilder != null)
                {
                    this.methods[methodBuilder.Name].Parameters.Add(
                                     new MsilParameter(param.Name, 
                                     types[i++]));
                }
                else
                {
                    this.paramsVar[param.Name] = 
                          constructorBuilder.DefineParameter(i++, 
                                ParameterAttributes.None, param.Name);
                }
            }
        }

        /// <summary>
        /// Numbers parameters from 1 because position 0 in DefineParameter refers to the return
        /// value. Each ParameterBuilder is stored by name so that GetArgument can report its
        /// position later.
        /// </summary>
        public void DefineParameters(
                       CodeParameterDeclarationExpressionCollection 
                       codeParameterDeclarationExpressionCollection)
        {
            int i = 1;
            foreach (CodeParameterDeclarationExpression param in 
                     codeParameterDeclarationExpressionCollection)
            {
                if (methodBuilder != null)
                {
                    ParameterBuilder methodParam = methodBuilder.
                                                   DefineParameter(i++, 
                                                   ParameterAttributes.None, 
                                                   param.Name);
                    this.paramsVar[param.Name] = methodParam;
                }
                else
                {
                    this.paramsVar[param.Name] = 
                          constructorBuilder.DefineParameter(i++, 
                                             ParameterAttributes.None, 
                                             param.Name);
                }
            }
        }

        /// <summary>
        /// Returns the recorded position as a short; a name with no entry, or any other failure,
        /// gives 0.
        /// </summary>
        public short GetArgument(string p)
        {
            try
            {
                return (short)this.paramsVar[p].Position;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// New dictionaries drop every name from the method just emitted, so lookups for the next
        /// method start empty. The scope stacks and the registered fields and methods are not
        /// touched.
        /// </summary>
        public void CleanLocals()
        {
            this.localsvar = new Dictionary<string, LocalBuilder>();
            this.paramsVar = new Dictionary<string, ParameterBuilder>();
        }

        /// <summary>
        /// Returns the local index the generator assigned, or 0 when the name is not in localsvar.
        /// </summary>
        public short GetLocal(string p)
        {
            try
            {
                return (short)this.localsvar[p].LocalIndex;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Declares one IL local for each variable in the innermost scope and stores each
        /// LocalBuilder by name. il must be set and a block entered first. Each call declares fresh
        /// locals, and the map then points at the newest ones.
        /// </summary>
        public void OutputLocalsInit()
        {
            Dictionary<string, MsilType> variables = this.GetCurrentLocalVariables();
            if (variables.Count > 0)
            {
                foreach (KeyValuePair<string, MsilType> variable in variables)
                {
                    this.localsvar[variable.Key] = this.il.DeclareLocal(variable.Value.Type);
                }
            }
        }

        /// <summary>
        /// A null or empty name counts as illegal. The first character must be a letter or one of
        /// #, $, @ and _, and each later one a letter, a digit or one of ?, $, @ and _. For
        /// example, _a1 passes while 1a and a-b fail.
        /// </summary>
        bool HasIllegalCharacters(string ident)
        {
            if (!string.IsNullOrEmpty(ident))
            {
                if (!char.IsLetter(ident[0]) && 
                    (ident[0] != '#') && 
                    (ident[0] != '$') && 
                    (ident[0] != '@') && 
                    (ident[0] != '_'))
                {
                    return true;
                }
                for (int i = 1; i < ident.Length; i++)
                {
                    if (!char.IsLetterOrDigit(ident[i]) && 
                        (ident[i] != '?') && 
                        (ident[i] != '$') && 
                        (ident[i] != '@') && 
                        (ident[i] != '_'))
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the eleven C# keywords listed, compared case-insensitively, to runtime types, then
        /// builds a new reference from that type and resolves it by full name, so int gives
        /// System.Int32. Names outside the list, such as bool or decimal, and a null reference give
        /// null.
        /// </summary>
        public Type CheckSimpleTypes(CodeTypeReference typeRef)
        {
            Type typeInfo = null;
            if (typeRef == null) return typeInfo;
            switch (typeRef.BaseType.ToLower(CultureInfo.InvariantCulture))
            {
                case "string":
                    typeInfo = typeof(string);
                    break;
                case "short":
                    typeInfo = typeof(short);
                    break;
                case "ushort":
                    typeInfo = typeof(ushort);
                    break;
                case "int":
                    typeInfo = typeof(int);
                    break;
                case "uint":
                    typeInfo = typeof(uint);
                    break;
                case "long":
                    typeInfo = typeof(long);
                    break;
                case "ulong":
                    typeInfo = typeof(ulong);
                    break;
                case "char":
                    typeInfo = typeof(char);
                    break;
                case "byte":
                    typeInfo = typeof(byte);
                    break;
                case "float":
                    typeInfo = typeof(float);
                    break;
                case "double":
                    typeInfo = typeof(double);
                    break;
            }
            if (typeInfo != null)
            {
                CodeTypeReference newType = new CodeTypeReference(typeInfo);
                newType.ArrayRank = typeRef.ArrayRank;
                newType.ArrayElementType = typeRef.ArrayElementType;
                return this.ResolveTypeFromTypeReference(newType).Type;
            }
            return null;
        }

        public string GetTypeOutputFromTypeInfo(Type typeInfo)
        {
            throw new NotSupportedException("");
        }

        /// <summary>
        /// Writes the IL assembler spelling of a type after unwrapping array layers to the
        /// innermost element, so int[][] yields int32. Types with no keyword get a valuetype or
        /// class prefix before their full name, so System.DateTime becomes valuetype
        /// System.DateTime.
        /// </summary>
        string GetTypeOutputFromType(Type fromType)
        {
            if (fromType == null) throw new ArgumentNullException("fromType");

            string original = string.Empty;
            Type runType = fromType;
            while (runType.IsArray && ( runType.GetElementType() != null))
                runType = runType.GetElementType();

            if (runType == typeof(char))
            {
                original = "char";
            }
            else if (runType == typeof(string))
            {
                original = "string";
            }
            else if (runType == typeof(short))
            {
                original = "int16";
            }
            else if (runType == typeof(ushort))
            {
                original = "unsigned int16";
            }
            else if (runType == typeof(int))
            {
                original = "int32";
            }
            else if (runType == typeof(IntPtr))
            {
                original = "native int";
            }
            else if (runType == typeof(uint))
            {
                original = "unsigned int32";
            }
            else if (runType == typeof(long))
            {
                original = "int64";
            }
            else if (runType == typeof(ulong))
            {
                original = "unsigned int64";
            }
            else if (runType == typeof(float))
            {
                original = "float32";
            }
            else if (runType == typeof(double))
            {
                original = "float64";
            }
            else if (runType == typeof(bool))
            {
                original = "bool";
            }
            else if (runType == typeof(void))
            {
                original = "void";
            }
            else if (runType == typeof(object))
            {
                original = "object";
            }
            else
            {
                original = (((runType.IsValueType) ? "valuetype " : "class ") + runType);
            }
            return original;
        }

        /// <summary>
        /// Wraps the text in quoteChar and escapes control characters, quotes and backslashes with
        /// backslash sequences; the Unicode line and paragraph separators become four-digit hex
        /// escapes.
        /// </summary>
        string QuoteSnippetString(string value, char quoteChar)
        {
            StringBuilder b = new StringBuilder(value.Length + 5);
            b.Append(quoteChar);
            for (int i = 0; i < value.Length; i++)
            {
                switch (value[i])
                {
                    case '\0':
                        b.Append(@"\0");
                        break;

                    case '\t':
                        b.Append(@"\t");
                        break;

                    case '\n':
                        b.Append(@"\n");
                        break;

                    case '\r':
                        b.Append(@"\r");
                        break;

                    case '"':
                        b.Append(@"\""");
                        break;

                    case '\'':
                        b.Append(@"\'");
                        break;

                    case '\\':
                        b.Append(@"\\");
                        break;

                    case '\x2028':
                    case '\x2029':
                        AppendEscapedChar(b, value[i]);
                        break;

                    default:
                        b.Append(value[i]);
                        break;
                }
                // Every 80 input characters the literal is closed and reopened after a plus sign
                // and a line break. A 200-character string therefore splits after indices 80 and
                // 160, into pieces of 81, 80 and 39 input characters. A high surrogate at the
                // break point brings in its low surrogate first, so a pair is never split across
                // pieces.
                if (((i > 0) && ((i % 80) == 0)))
                {
                    if (char.IsHighSurrogate(value[i]) && 
                        (i < (value.Length - 1)) && char.IsLowSurrogate(value[i + 1])) 
                        b.Append(value[++i]);
                    b.Append(quoteChar);
                    b.Append(" +\r\n");
                    b.Append(quoteChar);
                }
            }
            b.Append(quoteChar);
            return b.ToString();
        }

        void AppendEscapedChar(StringBuilder b, char value)
        {
            if (b == null) return;
            b.Append(@"\u");
            b.Append(((int)value).ToString("X4", CultureInfo.InvariantCulture));
        }

        string GetSingleFloatValue(float s)
        {
            // NaN and the two infinities get fixed float32(...) forms, because round-trip
            // formatting would give the symbols NaN and Infinity instead of a numeric form.
            if (float.IsNaN(s))
            {
                return "float32(0xFFC0000)";
            }
            if (float.IsNegativeInfinity(s))
            {
                return "float32(0xFF80000)";
            }
            if (float.IsPositiveInfinity(s))
            {
                return "float32(0x7F80000)";
            }
            // Finite values are written in round-trip form with the invariant culture.
            return s.ToString("R", CultureInfo.InvariantCulture);
        }

        string GetDoubleValue(double d)
        {
            // Double special values are handled the same way, using fixed float64(...) forms.
            if (double.IsNaN(d))
            {
                return "float64(0xFFC000000000000)";
            }
            if (double.IsNegativeInfinity(d))
            {
                return "float64(0xFF8000000000000)";
            }
            if (double.IsPositiveInfinity(d))
            {
                return "float64(0x7F8000000000000)";
            }
            // Finite doubles, like floats, are formatted in round-trip form with the invariant
            // culture.
            return d.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes a boxed primitive as literal text. Integers print in hex with at least as many
        /// digits as the format asks for, so int 255 gives 0x00FF and int 70000 gives 0x11170.
        /// Negative values show their two's-complement bits, so short -1 gives 0xFFFF. Booleans
        /// give 0 or 1, null gives null, and an unlisted type such as DateTime gives an empty
        /// string.
        /// </summary>
        public string GetPrimitiveExpressionOutput(object e)
        {
            if (e == null) return "null";
            if (e is string) return this.QuoteSnippetString((string)e, '"');
            if (e is char) return "0x" + ((byte)(char)e).ToString("X2", CultureInfo.InvariantCulture);
            if (e is byte) return "0x" + ((byte)e).ToString("X2", CultureInfo.InvariantCulture);
            if (e is short) return "0x" + ((short)e).ToString("X4", CultureInfo.InvariantCulture);
            if (e is int) return "0x" + ((int)e).ToString("X4", CultureInfo.InvariantCulture);
            if (e is long) return "0x" + ((long)e).ToString("X4", CultureInfo.InvariantCulture);
            if (e is ushort) return "0x" + ((ushort)e).ToString("X4", CultureInfo.InvariantCulture);
            if (e is uint) return "0x" + ((uint)e).ToString("X4", CultureInfo.InvariantCulture);
            if (e is ulong) return "0x" + ((ulong)e).ToString("X4", CultureInfo.InvariantCulture);
            if (e is float) return GetSingleFloatValue((float)e);
            if (e is double) return GetDoubleValue((double)e);
            if (e is decimal) return ((decimal)e).ToString();
            if (e is bool) return (((bool)e) == false ? "0" : "1");
            return string.Empty;
        }
    }
}
