/*
 * Compiles a CodeDOM graph straight into IL in a dynamic in-memory assembly through
 * Reflection.Emit, instead of writing source text. The CodeGenerator base walks namespaces, types,
 * members, statements and expressions and calls the Generate* overrides here. Each override emits
 * opcodes through the shared MsilFactory in typeStore, whose il, typeBuilder, methodBuilder and
 * constructorBuilder fields name the current emission target. GenerateCompileUnit must run first
 * to create the assembly and module; GenerateTypeStart then defines a TypeBuilder that members
 * emit into, and GenerateType completes it afterwards so GeneratedType can return the runtime
 * Type. Per-type stacks carry field initializers and constructor flags from GenerateTypeStart to
 * GenerateTypeEnd, and another stack selects whether loads push values or addresses.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Text.RegularExpressions;

namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
    internal class MsilCodeGenerator : CodeCompiler
    {
        internal const string MSIL_GENERATION_KEY = "ilog.rules.msilgeneration";
        internal const string MSIL_DEBUG_KEY = "ilog.rules.msilgeneration.debug";
        internal static bool MSIL_GENERATION = false;
        /// <summary>
        /// When set, GenerateCompileUnit builds a saveable assembly marked debuggable with
        /// optimizations disabled and a module with symbol output, and GenerateType writes that
        /// assembly to generated.dll after creating the type.
        /// </summary>
        internal static bool MSIL_DEBUG = false;

        /// <summary>
        /// Capability mask tested by Supports; a request counts as supported only when every one of
        /// its bits appears in this mask.
        /// </summary>
        const GeneratorSupport languageSupport =
                    GeneratorSupport.ArraysOfArrays |
                    GeneratorSupport.EntryPointMethod |
                    GeneratorSupport.GotoStatements |
                    GeneratorSupport.MultidimensionalArrays |
                    GeneratorSupport.StaticConstructors |
                    GeneratorSupport.TryCatchStatements |
                    GeneratorSupport.ReturnTypeAttributes |
                    GeneratorSupport.DeclareValueTypes |
                    GeneratorSupport.DeclareEnums |
                    GeneratorSupport.DeclareDelegates |
                    GeneratorSupport.DeclareInterfaces |
                    GeneratorSupport.DeclareEvents |
                    GeneratorSupport.AssemblyAttributes |
                    GeneratorSupport.ParameterAttributes |
                    GeneratorSupport.ReferenceParameters |
                    GeneratorSupport.ChainedConstructorArguments |
                    GeneratorSupport.NestedTypes |
                    GeneratorSupport.MultipleInterfaceMembers |
                    GeneratorSupport.PublicStaticMembers |
                    GeneratorSupport.ComplexExpressions |
                    GeneratorSupport.Win32Resources |
                    GeneratorSupport.Resources |
                    GeneratorSupport.PartialTypes |
                    GeneratorSupport.GenericTypeReference |
                    GeneratorSupport.GenericTypeDeclaration |
                    GeneratorSupport.DeclareIndexerProperties;

        /// <summary>
        /// Holds the emission state shared by the methods below: the assembly, module and type
        /// builders, the current method or constructor builder, and the ILGenerator that opcodes go
        /// to. Assigning typeStore.il redirects all following emission, which is how constructors,
        /// type initializers and methods each get their own body.
        /// </summary>
        private MsilFactory typeStore = new MsilFactory();
        /// <summary>
        /// Static field initializer assignments of the type being generated; a list is pushed per
        /// type in GenerateTypeStart and popped in GenerateTypeEnd, so a nested type declaration
        /// works on its own list rather than its outer type's.
        /// </summary>
        private Stack<CodeStatementCollection> staticInitializers = new Stack<CodeStatementCollection>();
        /// <summary>
        /// Whether a type initializer has been emitted for the current type; it starts false and
        /// GenerateTypeConstructor replaces it with true, so GenerateTypeEnd synthesizes one only
        /// while it is still false.
        /// </summary>
        private Stack<bool> generatedStaticConstructor = new Stack<bool>();
        /// <summary>
        /// Instance field initializer assignments for the current type; GenerateConstructor emits
        /// them into constructors that take no parameters.
        /// </summary>
        private Stack<CodeStatementCollection> instanceInitializers = new Stack<CodeStatementCollection>();
        /// <summary>
        /// Whether a parameterless constructor has been emitted for the current type;
        /// GenerateTypeEnd adds a default one while this is still false.
        /// </summary>
        private Stack<bool> generatedConstructor = new Stack<bool>();
        /// <summary>
        /// One entry per enclosing try statement being generated. The pushed value is String.Empty
        /// rather than null, so TryCatchFinallyLeaveLabel is non-null exactly while a try body,
        /// catch or finally is being emitted, which makes return statements use Leave instead of
        /// Ret.
        /// </summary>
        private Stack<string> leaveLabels = new Stack<string>();
        /// <summary>
        /// Namespace of the types being generated; set in GenerateNamespaceStart and joined with a
        /// dot to each type name when GenerateTypeStart defines the TypeBuilder.
        /// </summary>
        private string currentNS = "";
        private List<string> customAttributes = new List<string>();


        private static Regex outputReg;
        private static Regex peverifyReg;
        delegate void LineProcessor(CompilerResults results, string line);
        /// <summary>
        /// Reset to zero in GenerateTypeStart whenever an enum declaration starts.
        /// </summary>
        private ulong currentEnumValue;
        private Type generatedType;
        private string returnLabel;
        /// <summary>
        /// When non-null, names a local that return statements store their value into and that the
        /// method epilogue reloads before Ret; GenerateMethodWork clears it at the end of each
        /// method body.
        /// </summary>
        private string returnVar;
        /// <summary>
        /// Single exit label for the current method, defined on demand by the first return that
        /// occurs inside a try statement and marked just before the final Ret in
        /// GenerateMethodWork.
        /// </summary>
        private Label? methodReturnLabel;
        /// <summary>
        /// Temporary that carries the returned value across a Leave, since Leave empties the
        /// evaluation stack; the epilogue reloads it right after marking methodReturnLabel.
        /// </summary>
        private LocalBuilder methodReturnLocal;
        /// <summary>
        /// Labels for goto and labeled statements, keyed by label name, so a goto emitted before
        /// its label and the label itself resolve to the same Label.
        /// </summary>
        private Dictionary<string, Label> gotoLabels = new Dictionary<string, Label>();
        // Constructors defined so far, keyed by type name and parameter types, so a chained
        // constructor call can find the one it names.
        private Dictionary<string, ConstructorBuilder> constructors = new Dictionary<string, ConstructorBuilder>();
        /// <summary>
        /// The ILGenerator that gotoLabels was filled for; a Label is only valid in the generator
        /// that defined it, so a change of generator discards the old entries.
        /// </summary>
        private object gotoLabelsOwner;
        /// <summary>
        /// Chooses whether expression loads push a value or a managed pointer. Under ValueTypes,
        /// struct locals, arguments and fields are loaded by address (Ldloca, Ldarga, Ldflda),
        /// which instance calls and field access on structs need; under Any references are also
        /// loaded by address, as ref and out arguments and by-ref stores need.
        /// </summary>
        private enum ManagedPointerKind
        {
            /// <summary>
            /// Managed pointer to value types
            /// </summary>
            ValueTypes,
            /// <summary>
            /// Like ValueTypes + managed pointer references should be used for object types
            /// </summary>
            Any,
            /// <summary>
            /// No arguments, no local variables
            /// </summary>
            None
        };

        /// <summary>
        /// Stack of ManagedPointerKind modes; callers push a mode around one GenerateExpression
        /// call and pop it afterwards, and an empty stack counts as None, so plain value loads are
        /// the default.
        /// </summary>
        private Stack<ManagedPointerKind> useManagedPointer = new Stack<ManagedPointerKind>();

        protected override string NullToken
        {
            get
            {
                return "null";
            }
        }

        /// <summary>
        /// CreateType completes the TypeBuilder currently held by the factory and returns the
        /// runtime type; no members can be added to it afterwards. Saving works in debug mode
        /// because GenerateCompileUnit then defines the assembly with RunAndSave and the module
        /// under the same file name.
        /// </summary>
        public void GenerateType()
        {
            generatedType = typeStore.typeBuilder.CreateType();

            if(MSIL_DEBUG)
                typeStore.assBuilder.Save("generated.dll");
        }

        public Type GeneratedType
        {
            get
            {
                return generatedType;
            }
        }

        private void StartTryCatchFinally()
        {
            // A marker is pushed rather than a real label; only whether the stack is empty is
            // read, through TryCatchFinallyLeaveLabel.
            leaveLabels.Push(String.Empty);
        }

        /// <summary>
        /// Returns the Label for a goto name, creating it on first use, so whichever of the goto or
        /// the labeled statement is generated first defines it and the other reuses it. The owner
        /// check compares by reference with the current ILGenerator: when method B starts after
        /// method A, the first lookup in B clears A's labels, so a name used in both gets a fresh
        /// Label.
        /// </summary>
        private Label GetGotoLabel(string name)
        {
            if (gotoLabelsOwner != (object)typeStore.il)
            {
                gotoLabels.Clear();
                gotoLabelsOwner = typeStore.il;
            }
            Label lbl;
            if (!gotoLabels.TryGetValue(name, out lbl))
            {
                lbl = typeStore.il.DefineLabel();
                gotoLabels[name] = lbl;
            }
            return lbl;
        }

        private string TryCatchFinallyLeaveLabel
        {
            get
            {
                if (leaveLabels.Count > 0)
                {
                    return leaveLabels.Peek();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The pop is guarded, so an end without a matching start leaves the stack empty instead of
        /// throwing InvalidOperationException.
        /// </summary>
        private void EndTryCatchFinally()
        {
            if (leaveLabels.Count > 0)
            {
                leaveLabels.Pop();
            }
        }

        /// <summary>
        /// Return true if type is a value type and managed pointer stack directs to use Ldloca instead of Ldloc, Ldarga instead of Ldarg
        /// true is returned as well if managed pointer stack says it's necessary to use Ldloca/Ldarga for non-value types as well
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool ReferenceManagedPointer(Type type)
        {
            ManagedPointerKind p = ManagedPointerKind.None;
            if (useManagedPointer.Count > 0)
            {
                p = useManagedPointer.Peek();
            }

            // Example: with ValueTypes on top, an int or struct local yields true and a string
            // local yields false; with Any on top both yield true; with an empty stack both yield
            // false, because p stays None.
            return p == ManagedPointerKind.Any
                || (type != null && type.IsValueType && p == ManagedPointerKind.ValueTypes);
        }

        /// <summary>
        /// Call to configure what kind of arguments / local variables you want to load/save it using Ldloca / Ldarga
        /// There's a stack to support pushing/popping.
        /// </summary>
        /// <param name="kind"></param>
        private void StartManagedPointerExpression(ManagedPointerKind kind)
        {
            useManagedPointer.Push(kind);
        }

        /// <summary>
        /// Restores the mode that was active before the matching StartManagedPointerExpression, so
        /// a nested expression does not carry its mode into the outer one; the guard keeps an
        /// unmatched end from throwing on an empty stack.
        /// </summary>
        private void EndManagedPointerExpression()
        {
            if (useManagedPointer.Count > 0)
            {
                useManagedPointer.Pop();
            }
        }

        protected override void GenerateBinaryOperatorExpression(CodeBinaryOperatorExpression e)
        {
            GenerateExpression(e.Left);
            GenerateExpression(e.Right);

            // Box and convert if necessary
            OutputBoxingAndConversion(e.Right, e.Left);

            switch (e.Operator)
            {
                case CodeBinaryOperatorType.Add:
                    break;
                case CodeBinaryOperatorType.Subtract:
                    break;
                case CodeBinaryOperatorType.Multiply:
                    break;
                case CodeBinaryOperatorType.Divide:
                    break;
                case CodeBinaryOperatorType.Modulus:
                    break;
                case CodeBinaryOperatorType.Assign:
                    break;
                case CodeBinaryOperatorType.IdentityInequality:
                    break;
                case CodeBinaryOperatorType.IdentityEquality:
                    break;
                case CodeBinaryOperatorType.ValueEquality:
                    break;
                case CodeBinaryOperatorType.BitwiseOr:
                    break;
                case CodeBinaryOperatorType.BitwiseAnd:
                    break;
                case CodeBinaryOperatorType.BooleanOr:
                    break;
                case CodeBinaryOperatorType.BooleanAnd:
                    break;
                case CodeBinaryOperatorType.LessThan:
                    break;
                case CodeBinaryOperatorType.LessThanOrEqual:
                    break;
                case CodeBinaryOperatorType.GreaterThan:
                    break;
                case CodeBinaryOperatorType.GreaterThanOrEqual:
                    break;
            }
        }

        /// <summary>
        /// These three overloads resolve the static type of each CodeDOM expression through the
        /// factory and defer to the Type-based overload, so conversions can be requested in terms
        /// of expressions or type reference expressions.
        /// </summary>
        private void OutputBoxingAndConversion(CodeExpression from, CodeExpression to)
        {
            Type toType = typeStore.ResolveTypeFromExpression(to).Type;

            Type fromType = typeStore.ResolveTypeFromExpression(from).Type;

            OutputBoxingAndConversion(fromType, toType);
        }

        private void OutputBoxingAndConversion(CodeExpression from, Type to)
        {
            Type fromType = typeStore.ResolveTypeFromExpression(from).Type;

            OutputBoxingAndConversion(fromType, to);
        }

        private void OutputBoxingAndConversion(Type from, CodeExpression to)
        {
            Type toType = typeStore.ResolveTypeFromExpression(to).Type;

            OutputBoxingAndConversion(from, toType);
        }

        /// <summary>
        /// Scans the public static op_Explicit overloads (or op_Implicit when explicitOK is false)
        /// declared on fromType and returns the first whose return type is exactly desiredType, or
        /// null when none matches. For decimal to int this finds the explicit decimal operator that
        /// returns int.
        /// </summary>
        private MethodInfo GetToXXXXMethod(Type fromType, Type desiredType, bool explicitOK)
        {
            MemberInfo[] mi = fromType.GetMember(explicitOK ? "op_Explicit" : "op_Implicit",
                                                 BindingFlags.Static | BindingFlags.Public);
            if (mi != null)
            {
                foreach (MemberInfo info in mi)
                {
                    if (info is MethodInfo &&
                            ((MethodInfo)info).ReturnType == desiredType)
                    {
                        return (MethodInfo)info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts the value on top of the stack from one type to another by emitting at most one
        /// opcode or call. Nothing is emitted when either type is unknown, when the target is an
        /// array, or when both types are equal. The checks run in order, so the decimal cases come
        /// before the numeric conv cases, and a numeric primitive target gets its conv opcode
        /// before the boxing and unboxing cases are reached. Example: int to double emits Conv_R8;
        /// int to object emits Box int.
        /// </summary>
        private void OutputBoxingAndConversion(Type fromInfo, Type toInfo)
        {
            if (fromInfo == null || toInfo == null)
            {
                return;
            }

            if (toInfo.IsArray)
            {
                return;
            }

            if (fromInfo.Equals(toInfo))
            {
                return;
            }

            // Check for the impliciticit convert operators (in TO or FROM types)
            if (toInfo == typeof(decimal) && fromInfo.IsValueType)
            {
                Type[] types = { fromInfo };
                MethodInfo mi = toInfo.GetMethod("op_Implicit", types);
                if (mi != null)
                {
                    typeStore.il.Emit(OpCodes.Call, mi);
                    return;
                }

                ConstructorInfo ci = toInfo.GetConstructor(types);
                if (ci != null)
                {
                    typeStore.il.Emit(OpCodes.Newobj, ci);
                    return;
                }
            }
            else if (fromInfo == typeof(decimal) && toInfo.IsValueType && toInfo != typeof(bool))
            {
                MethodInfo mi = GetToXXXXMethod(fromInfo, toInfo, true);
                if (mi != null)
                {
                    typeStore.il.Emit(OpCodes.Call, mi);
                    return;
                }
            }
            else if (fromInfo == typeof(uint) && toInfo == typeof(float))
            {
                // Conv_R_Un reads the 32-bit value as unsigned before converting, so 3000000000u
                // becomes 3.0E9 rather than a negative number.
                typeStore.il.Emit(OpCodes.Conv_R_Un);
                return;
            }
            else if (toInfo == typeof(char) || toInfo == typeof(byte))
            {
                // char is converted without sign to 16 bits and byte to 8 bits.
                typeStore.il.Emit(toInfo == typeof(char) ? OpCodes.Conv_U2 : OpCodes.Conv_U1);
                return;
            }
            else if (toInfo == typeof(short))
            {
                typeStore.il.Emit(OpCodes.Conv_I2);
                return;
            }
            else if (toInfo == typeof(ushort))
            {
                typeStore.il.Emit(OpCodes.Conv_U2);
                return;
            }
            else if (toInfo == typeof(int))
            {
                typeStore.il.Emit(OpCodes.Conv_I4);
                return;
            }
            else if (toInfo == typeof(uint))
            {
                typeStore.il.Emit(OpCodes.Conv_U4);
                return;
            }
            else if (toInfo == typeof(long))
            {
                typeStore.il.Emit(OpCodes.Conv_I8);
                return;
            }
            else if (toInfo == typeof(ulong))
            {
                typeStore.il.Emit(OpCodes.Conv_U8);
                return;
            }
            else if (toInfo == typeof(float))
            {
                typeStore.il.Emit(OpCodes.Conv_R4);
                return;
            }
            else if (toInfo == typeof(double))
            {
                typeStore.il.Emit(OpCodes.Conv_R8);
                return;
            }
            else if (fromInfo.IsValueType && !toInfo.IsValueType)
            {
                typeStore.il.Emit(OpCodes.Box, fromInfo);
                return;
            }
            else if (!fromInfo.IsValueType && toInfo.IsValueType)
            {
                typeStore.il.Emit(OpCodes.Unbox_Any, toInfo);
                return;
            }
            else
            {
                // The remaining cases try a user-defined op_Implicit on the target that takes the
                // source type, then a target constructor with that single parameter; when neither
                // exists the value is left as it is, which is what a class reference assigned to
                // its base class needs.
                Type[] types = { fromInfo };
                MethodInfo mi = toInfo.GetMethod("op_Implicit", types);
                if (mi != null)
                {
                    typeStore.il.Emit(OpCodes.Call, mi);
                }
                else
                {
                    ConstructorInfo ci = toInfo.GetConstructor(types);
                    if (ci != null)
                    {
                        typeStore.il.Emit(OpCodes.Newobj, ci);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the dynamic assembly in the current application domain and its single module
        /// before any namespace is visited, since every TypeBuilder is defined on
        /// typeStore.moduleBuilder. In debug mode the assembly is RunAndSave, carries
        /// DebuggableAttribute with optimizations disabled, and the module emits symbol information
        /// under the file name generated.dll; otherwise it is run-only with no symbols.
        /// </summary>
        protected override void GenerateCompileUnit(CodeCompileUnit e)
        {
            AssemblyName aName = new AssemblyName("MyAssembly");
            typeStore.assBuilder = System.Threading.Thread.GetDomain().DefineDynamicAssembly(aName,
                MSIL_DEBUG ? AssemblyBuilderAccess.RunAndSave : AssemblyBuilderAccess.Run);
            if (MSIL_DEBUG)
            {
                Type debuggableAttributeType = typeof(DebuggableAttribute);
                ConstructorInfo attCI = debuggableAttributeType.GetConstructor(
                        new Type[] { typeof(DebuggableAttribute.DebuggingModes) });
                CustomAttributeBuilder attBuilder = new CustomAttributeBuilder(attCI,
                        new object[] { DebuggableAttribute.DebuggingModes.Default | DebuggableAttribute.DebuggingModes.DisableOptimizations});
                typeStore.assBuilder.SetCustomAttribute(attBuilder);
                typeStore.moduleBuilder = typeStore.assBuilder.DefineDynamicModule("Sequential", "generated.dll", true);
            }
            else
            {
                typeStore.moduleBuilder = typeStore.assBuilder.DefineDynamicModule("Sequential", false);
            }
            GenerateNamespaces(e);
        }

        /// <summary>
        /// Pushes the length, then Newarr, then stores each initializer. The length comes from
        /// SizeExpression if present, else from the number of initializers, else from the fixed
        /// Size. Example: new int[] { 4, 5 } pushes 2, Newarr int, then dup, 0, 4, stelem and dup,
        /// 1, 5, stelem, leaving the array on the stack as the result.
        /// </summary>
        protected override void GenerateArrayCreateExpression(CodeArrayCreateExpression e)
        {
            if (e.SizeExpression != null)
            {
                GenerateExpression(e.SizeExpression);
            }
            else if (e.Initializers.Count > 0)
            {
                GenerateExpression(new CodePrimitiveExpression(e.Initializers.Count));
            }
            else
            {
                GenerateExpression(new CodePrimitiveExpression(e.Size));
            }

            // A reference built from a plain type name carries no element information, so it is
            // rewritten in place into a rank-1 array of BaseType; the caller's CodeTypeReference
            // is changed by this.
            if (e.CreateType.ArrayElementType == null || e.CreateType.ArrayRank == 0)
            {
                e.CreateType.ArrayRank = 1;
                e.CreateType.ArrayElementType = new CodeTypeReference(e.CreateType.BaseType);
            }
            typeStore.il.Emit(OpCodes.Newarr, typeStore.GetTypeFromTypeReference(e.CreateType.ArrayElementType));

            int i = 0;
            foreach (CodeExpression exp in e.Initializers)
            {
                // Dup keeps a copy of the array reference, because the element store consumes the
                // array, index and value while the array has to remain on the stack as the
                // expression's result.
                typeStore.il.Emit(OpCodes.Dup);
                GenerateExpression(new CodePrimitiveExpression(i++));
                GenerateExpression(exp);
                // Each element is converted to the element type before the store, so an int
                // initializer in an object array is boxed first.
                OutputBoxingAndConversion(exp, new CodeTypeReferenceExpression(e.CreateType.ArrayElementType));
                typeStore.il.Emit(typeStore.EmitStElemGetTypePostfixNoUnsigned(e.CreateType.ArrayElementType));
            }
        }

        /// <summary>
        /// Statement kinds that are not part of System.CodeDom arrive as CodeSnippetStatement
        /// subclasses and are dispatched here by runtime type; block and expression statements are
        /// emitted and any other kind throws.
        /// </summary>
        protected override void GenerateSnippetStatement(CodeSnippetStatement e)
        {
            if (e is CodeBlockStatement)
            {
                GenerateBlockStatement((CodeBlockStatement)e);
            }

            else if (e is CodeBreakStatement)
            {
                throw new NotImplementedException("CodeBreakStatement");
            }

            else if (e is CodeContinueStatement)
            {
                throw new NotImplementedException("CodeContinueStatement");
            }

            else if (e is CodeForeachStatement)
            {
                throw new NotImplementedException("CodeForeachStatement"); 
            }

            else if (e is CodeForStatement)
            {
                throw new NotImplementedException("CodeForStatement"); 
            }
 
            else if (e is CodeSwitchStatement)
            {
                throw new NotImplementedException("CodeSwitchStatement"); 
            }
           
            else if (e is CodeWhileStatement)
            {
                throw new NotImplementedException("CodeWhileStatement"); 
            }

            else if (e is ExpressionStatement)
	        {
                GenerateExpressionStatement((ExpressionStatement)e);
	        }
                
            else
	        {
                throw new NotImplementedException("GenerateSnippetStatement " + e); 
	        }
        }

        /// <summary>
        /// Same dispatch for expression kinds derived from CodeSnippetExpression: binary,
        /// instance-of, n-ary, null and unary expressions are emitted, and the other kinds throw.
        /// </summary>
        protected override void GenerateSnippetExpression(CodeSnippetExpression e)
        {
            if (e is CodeBinaryOpExpression)
            {
                GenerateBinaryOpExpression((CodeBinaryOpExpression)e);
            }

            else if (e is CodeIfExpression)
            {
                throw new NotImplementedException("CodeIfExpression");
            }

            else if (e is CodeInstanceOfExpression)
            {
                GenerateInstanceOfExpression((CodeInstanceOfExpression)e);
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
                GenerateNaryOperatorExpression((CodeNaryOperatorExpression)e);
            }
            else if (e is CodeNullExpression)
            {
                GenerateNullExpression((CodeNullExpression)e);
            }

            else if (e is CodeSetValuePropertyExpression)
            {
                throw new NotImplementedException("CodeSetValuePropertyExpression");
            }

            else if (e is CodeUnaryOperatorExpression)
            {
                GenerateUnaryOperatorExpression((CodeUnaryOperatorExpression)e);
            }

            else
            {
                throw new NotImplementedException("GenerateSnippetExpression " + e); 
            }
        }

        /// <summary>
        /// Isinst leaves the reference when it is of the type and null otherwise; comparing that
        /// against null with Cgt_Un turns it into 1 or 0, the usual IL form of a non-null test.
        /// Example: a string tested against string leaves the string, which is greater than null
        /// when compared unsigned, so 1 is pushed.
        /// </summary>
        private void GenerateInstanceOfExpression(CodeInstanceOfExpression codeInstanceOfExpression)
        {
            CodeExpression argument = codeInstanceOfExpression.Argument;
            CodeTypeReference typeReference = codeInstanceOfExpression.Type;

            GenerateExpression(argument);
            Type type = typeStore.ResolveTypeFromTypeReference(typeReference).Type;
            typeStore.il.Emit(OpCodes.Isinst, type);
            typeStore.il.Emit(OpCodes.Ldnull);
            typeStore.il.Emit(OpCodes.Cgt_Un);
        }

        protected override void OutputType(CodeTypeReference type)
        {
            // do nothing
        }

        /// <summary>
        /// Resolves the reference through the factory, falls back to CheckSimpleTypes, and formats
        /// the found type with GetTypeOutputFromTypeInfo; if neither finds a type the raw BaseType
        /// text is returned, and a null reference gives an empty string.
        /// </summary>
        protected override string GetTypeOutput(CodeTypeReference typeRef)
        {
            if (typeRef == null) return string.Empty;

            Type baseTypeInfo = typeStore.ResolveTypeFromTypeReference(typeRef).Type;
            if (baseTypeInfo == null)
            {
                baseTypeInfo = typeStore.CheckSimpleTypes(typeRef);
            }

            if (baseTypeInfo != null)
            {
                return typeStore.GetTypeOutputFromTypeInfo(baseTypeInfo);
            }

            return typeRef.BaseType;
        }

        /// <summary>
        /// Subset test: the request is supported only if masking it with languageSupport leaves it
        /// unchanged, so a combined request fails as soon as any one of its flags is missing from
        /// the mask.
        /// </summary>
        protected override bool Supports(GeneratorSupport support)
        {
            return (support & languageSupport) == support;
        }

        protected override bool IsValidIdentifier(string ident)
        {
            return false;
        }

        protected override string CreateEscapedIdentifier(string ident)
        {
            return ident;
        }

        protected override string CreateValidIdentifier(string ident)
        {
            return string.Empty;
        }

        /// <summary>
        /// Completes a type by adding members the declaration did not provide, then pops the
        /// per-type stacks pushed in GenerateTypeStart. A type initializer is added only when
        /// static initializers exist and none was emitted. Both synthesized members must be
        /// generated before the pops, because they read the initializer lists with Peek.
        /// </summary>
        protected override void GenerateTypeEnd(CodeTypeDeclaration e)
        {
            if (generatedStaticConstructor.Count > 0 && !generatedStaticConstructor.Peek() &&
                staticInitializers.Peek().Count > 0)
            {
                GenerateTypeConstructor(new CodeTypeConstructor());
            }

             // A class without a parameterless constructor gets one, and since GenerateConstructor
             // emits instance field initializers into any parameterless constructor, this one runs
             // them too; structs and interfaces are excluded. When the declaration's scope bits
             // say Abstract the constructor is protected (Family), otherwise public.
             if (!IsCurrentStruct && !IsCurrentInterface &&
                generatedConstructor.Count > 0 && !generatedConstructor.Peek())
            {
                CodeConstructor cc = new CodeConstructor();
                if ((e.Attributes & MemberAttributes.ScopeMask) == MemberAttributes.Abstract)
                {
                    cc.Attributes = MemberAttributes.Family;
                }
                else
                {
                    cc.Attributes = MemberAttributes.Public;
                }
                GenerateConstructor(cc, e);
            }

            if (staticInitializers.Count > 0)
            {
                staticInitializers.Pop();
            }

            if (generatedStaticConstructor.Count > 0)
            {
                generatedStaticConstructor.Pop();
            }

            if (instanceInitializers.Count > 0)
            {
                instanceInitializers.Pop();
            }

            if (generatedConstructor.Count > 0)
            {
                generatedConstructor.Pop();
            }
        }

        protected override void GenerateNamespaceStart(CodeNamespace e)
        {
            currentNS = e.Name;
        }

        protected override void GenerateNamespaceEnd(CodeNamespace e)
        {
        }

        /// <summary>
        /// GenerateNamespaceStart sets currentNS before GenerateTypes runs, so each type defined
        /// inside the namespace gets the namespace prefix in its full name.
        /// </summary>
        protected override void GenerateNamespace(CodeNamespace e)
        {
            GenerateCommentStatements(e.Comments);
            GenerateNamespaceStart(e);
            GenerateNamespaceImports(e);
            GenerateTypes(e);
            GenerateNamespaceEnd(e);
        }

        protected override void GenerateNamespaceImport(CodeNamespaceImport e)
        {
        }

        protected override void GenerateAttributeDeclarationsStart(CodeAttributeDeclarationCollection e)
        {
        }

        protected override void GenerateAttributeDeclarationsEnd(CodeAttributeDeclarationCollection e)
        {
        }

        protected override void OutputIdentifier(string ident)
        {
        }

        /// <summary>
        /// Emits the static constructor. Locals of the previous member are cleared first, and
        /// typeStore.il is switched to the initializer's generator so all following opcodes land
        /// there. Static field initializers collected in GenerateTypeStart run before the
        /// declaration's own statements, followed by Ret; the top flag is then replaced with true
        /// so GenerateTypeEnd does not add a second initializer.
        /// </summary>
        protected override void GenerateTypeConstructor(CodeTypeConstructor e)
        {
            typeStore.CleanLocals();

            if (!IsCurrentClass && !IsCurrentStruct)
            {
                return;
            }

            typeStore.constructorBuilder = typeStore.typeBuilder.DefineTypeInitializer();
            typeStore.il = typeStore.constructorBuilder.GetILGenerator();

            if (e.CustomAttributes.Count > 0)
            {
                GenerateAttributes(e.CustomAttributes);
            }

            typeStore.EnterBlock(e.Parameters, e.Statements);
            typeStore.OutputLocalsInit();
                        
            GenerateStatements(staticInitializers.Peek());
            GenerateStatements(e.Statements);

            typeStore.il.Emit(OpCodes.Ret);

            typeStore.LeaveBlock();

            generatedStaticConstructor.Pop();
            generatedStaticConstructor.Push(true);
        }

        protected override void GenerateTypeStart(CodeTypeDeclaration e)
        {
            // intercept here:
            // we need to be able to define a constructor,
            // and a constructor requires the parent
            Type[] parents = typeStore.GetTypesFrom(e.BaseTypes);
            // parents[0] becomes the base class and is read unconditionally, so GetTypesFrom must
            // return at least one type; when there are several, the whole array, parents[0]
            // included, is passed as the implemented interfaces.
            if (parents.Length > 1)
            {
                typeStore.typeBuilder = typeStore.moduleBuilder.DefineType(
                    currentNS + "." + e.Name, typeStore.GetTypeAttributesFrom(e.Attributes), parents[0], parents);
            }
            else
            {
                typeStore.typeBuilder = typeStore.moduleBuilder.DefineType(currentNS + "." + e.Name,
                    typeStore.GetTypeAttributesFrom(e.Attributes), parents[0]);
            }

            // handle delegate
            if (IsCurrentDelegate)
            {
                CodeTypeDelegate ctd = e as CodeTypeDelegate;
                bool baseFinished = false;
                switch (e.TypeAttributes & System.Reflection.TypeAttributes.VisibilityMask)
                {
                    case System.Reflection.TypeAttributes.Public:
                        baseFinished =true;
                        break;
                    case System.Reflection.TypeAttributes.NotPublic:
                        break;
                }
                if (e.CustomAttributes.Count > 0)
                {
                    GenerateAttributes(e.CustomAttributes);
                }

                // EndInvoke
                CodeMemberMethod cmmc = new CodeMemberMethod();
                cmmc.Name = "EndInvoke";
                cmmc.Parameters.Add(
                        new CodeParameterDeclarationExpression(typeof(IAsyncResult), "result"));
                cmmc.Attributes = MemberAttributes.New;
                if (baseFinished)
                {
                    cmmc.Attributes |= MemberAttributes.Public;
                }
                cmmc.ReturnType = ctd.ReturnType;
                GenerateMethodWork(cmmc, false, true);

                // BeginInvoke
                cmmc = new CodeMemberMethod();
                cmmc.Name = "BeginInvoke";
                cmmc.Parameters.AddRange(ctd.Parameters);
                cmmc.Parameters.Add(
                        new CodeParameterDeclarationExpression(typeof(AsyncCallback), "callback"));
                cmmc.Parameters.Add(
                        new CodeParameterDeclarationExpression(typeof(object), "object"));
                cmmc.Attributes = MemberAttributes.New;
                if (baseFinished)
                {
                    cmmc.Attributes |= MemberAttributes.Public;
                }
                cmmc.ReturnType = new CodeTypeReference(typeof(IAsyncResult));
                GenerateMethodWork(cmmc, false, true);

                // Invoke
                cmmc = new CodeMemberMethod();
                cmmc.Name = "Invoke";
                cmmc.Parameters.AddRange(ctd.Parameters);
                cmmc.Attributes = MemberAttributes.New;
                if (baseFinished)
                {
                    cmmc.Attributes |= MemberAttributes.Public;
                }
                cmmc.ReturnType = ctd.ReturnType;
                GenerateMethodWork(cmmc, false, true);

                // constructor
                // overrides the constructor it'll have by other means
                CodeConstructor ccon = new CodeConstructor();
                ccon.Parameters.Add(new CodeParameterDeclarationExpression(typeof(object), "object"));
                ccon.Parameters.Add(new CodeParameterDeclarationExpression(new CodeTypeReference(typeof(IntPtr)), "method"));
                if (baseFinished)
                {
                    ccon.Attributes = MemberAttributes.Public;
                }
                GenerateMethodWork(ccon, true, true);
            }
            else
            {
                // Non-delegate types push fresh false flags and their own initializer lists,
                // matched by the pops in GenerateTypeEnd.
                generatedStaticConstructor.Push(false);
                generatedConstructor.Push(false);

                // build initializers for this class
                CodeStatementCollection sinit = new CodeStatementCollection();
                CodeStatementCollection iinit = new CodeStatementCollection();
                foreach (CodeTypeMember member in e.Members)
                {
                    if (member is CodeMemberField)
                    {
                        CodeMemberField fld = (CodeMemberField)member;
                        if (fld.InitExpression != null)
                        {
                            // Static and const fields with initializers go to the type
                            // initializer, all others to parameterless constructors. Each becomes
                            // an assignment through a this field reference; for static fields the
                            // target is not loaded, since GenerateFieldReferenceExpressionWork
                            // only generates the target object in its instance branch. Example:
                            // static int n = 3 becomes n = 3 inside the type initializer.
                            if ((((fld.Attributes & MemberAttributes.ScopeMask) == MemberAttributes.Static) ||
                                (fld.Attributes & MemberAttributes.ScopeMask) == MemberAttributes.Const))
                            {
                                sinit.Add(new CodeAssignStatement(
                                                new CodeFieldReferenceExpression(
                                                    new CodeThisReferenceExpression(), fld.Name), fld.InitExpression));
                            }
                            else
                            {
                                iinit.Add(new CodeAssignStatement(
                                                new CodeFieldReferenceExpression(
                                                    new CodeThisReferenceExpression(), fld.Name), fld.InitExpression));
                            }
                        }
                    }
                }

                staticInitializers.Push(sinit);
                instanceInitializers.Push(iinit);

                // Now see if this class has a DefaultMember property
                string defaultMember = string.Empty;
                // A property with parameters is an indexer; its name is recorded so the type gets
                // DefaultMemberAttribute naming it. With several indexers the last one found wins.
                foreach (CodeTypeMember member in e.Members)
                {
                    CodeMemberProperty cmpd = member as CodeMemberProperty;
                    if (cmpd != null && cmpd.Parameters.Count > 0)
                    {
                        defaultMember = cmpd.Name;
                    }
                }

                if (e.CustomAttributes.Count > 0)
                {
                    GenerateAttributes(e.CustomAttributes);
                }

                if (!String.IsNullOrEmpty(defaultMember))
                {
                    // add the attribute if needed
                    CodeAttributeDeclarationCollection coll = new CodeAttributeDeclarationCollection();
                    coll.Add(new CodeAttributeDeclaration("System.Reflection.DefaultMember",
                        new CodeAttributeArgument(new CodePrimitiveExpression(defaultMember))));
                    GenerateAttributes(coll);
                }
            }

            if (IsCurrentEnum)
            {
                currentEnumValue = 0;
            }
        }

        /// <summary>
        /// Defines an instance constructor on the current type. FamANDAssem together with Family
        /// equals MethodAttributes.Public. After the builder is registered, Ldarg_0 loads this for
        /// the base or chained constructor call that has to run before the body.
        /// </summary>
        protected override void GenerateConstructor(CodeConstructor e, CodeTypeDeclaration c)
        {
            typeStore.CleanLocals();

            if (!IsCurrentClass && !IsCurrentStruct)
            {
                return;
            }

            CallingConventions cc = CallingConventions.Standard;
            Type[] parameterTypes = typeStore.GetTypesFrom(e.Parameters);
            typeStore.constructorBuilder = typeStore.typeBuilder.DefineConstructor(
                MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig,
                cc, parameterTypes);
            // The key is the type's full name, an opening parenthesis and the comma-joined
            // parameter types, e.g. "Ns.Foo(System.Int32,System.String" for (int, string), the
            // same format the chained-constructor lookup below builds.
            constructors[typeStore.typeBuilder.FullName + "(" + String.Join<Type>(",", parameterTypes)] =
                typeStore.constructorBuilder;
            typeStore.il = typeStore.constructorBuilder.GetILGenerator();

            if (e.CustomAttributes.Count > 0)
            {
                GenerateAttributes(e.CustomAttributes);
            }

            typeStore.EnterBlock(e.Parameters, e.Statements);
            typeStore.OutputLocalsInit();
            typeStore.DefineParameters(e.Parameters);

            typeStore.il.Emit(OpCodes.Ldarg_0);

            Type typeParent = typeStore.typeBuilder;
            Type baseParent = typeParent.BaseType;
            // Explicit base arguments select the base constructor whose parameters match the
            // arguments' resolved types; chained arguments call a constructor of this same type
            // taken from the constructors dictionary; with neither, the base's parameterless
            // constructor is called.
            if (e.BaseConstructorArgs.Count > 0)
            {
                ConstructorInfo ci = baseParent.GetConstructor(
                    typeStore.ResolveParameters(e.BaseConstructorArgs));
                foreach (CodeExpression cde in e.BaseConstructorArgs)
                {
                    GenerateExpression(cde);
                }
                typeStore.il.Emit(OpCodes.Call, ci);

            }
            else if (e.ChainedConstructorArgs.Count > 0)
            {
                // The chained constructor must be declared before this one and take exactly the
                // argument types.
                ConstructorBuilder chained;
                constructors.TryGetValue(typeParent.FullName + "(" + String.Join<Type>(",",
                    typeStore.ResolveParameters(e.ChainedConstructorArgs)), out chained);
                foreach (CodeExpression cde in e.ChainedConstructorArgs)
                {
                    GenerateExpression(cde);
                }
                typeStore.il.Emit(OpCodes.Call, chained);
            }
            else
            {
                ConstructorInfo _ci = baseParent.GetConstructor(new Type[] { });
                typeStore.il.Emit(OpCodes.Call, _ci);
            }
            // Instance field initializers are emitted only into constructors with no parameters,
            // right after the base call and before the body, and such a constructor marks the type
            // as having its default constructor. Example: with int x = 5 and constructors () and
            // (int), only () assigns x.
            if (e.Parameters.Count == 0)
            {
                GenerateStatements(instanceInitializers.Peek());
                generatedConstructor.Pop();
                generatedConstructor.Push(true);
            }
            GenerateStatements(e.Statements);

            typeStore.il.Emit(OpCodes.Ret);
            typeStore.LeaveBlock();
        }

        /// <summary>
        /// Emits a literal with a load that fits its type; null becomes Ldnull and strings Ldstr.
        /// </summary>
        protected override void GeneratePrimitiveExpression(CodePrimitiveExpression e)
        {
            // do all the possible primitive types
            if (e.Value == null)
            {
                typeStore.il.Emit(OpCodes.Ldnull);
            }
            else if (e.Value is string)
            {
                // literal string = ldstr <string>
                typeStore.il.Emit(OpCodes.Ldstr, (string)e.Value);
            }
            else if (e.Value is Char || e.Value is Byte)
            {
                byte c = (e.Value is Char) ? (byte)((char)e.Value) : (byte)e.Value;
                typeStore.il.Emit(OpCodes.Ldc_I4_S, c);
            }
            else if (e.Value is Int16 || e.Value is Int32 || e.Value is UInt16 || e.Value is UInt32)
            {
                // Short, ushort and uint values are all brought to int, since the IL evaluation
                // stack has no smaller integer slots; a uint keeps its bit pattern, so 4294967295u
                // becomes -1 and is emitted as Ldc_I4_M1.
                int i = (e.Value is Int16) ? (short)e.Value : ((e.Value is UInt16) ? (ushort)e.Value :
                    ((e.Value is UInt32) ? (int)((uint)e.Value) : (int)e.Value));
                // covert into smallest representation we can
                if (i >= 0 && i <= 8)
                {
                    typeStore.EmitGetLdcI4(i);
                }
                else if (i == -1)
                {
                    typeStore.il.Emit(OpCodes.Ldc_I4_M1);
                }
                else
                {
                    typeStore.il.Emit(OpCodes.Ldc_I4, i);
                }
            }

            else if (e.Value is Int64)
            {
                typeStore.il.Emit(OpCodes.Ldc_I8, (long)e.Value);
            }

            else if (e.Value is Single)
            {
                typeStore.il.Emit(OpCodes.Ldc_R4, (float)e.Value);
            }
            else if (e.Value is Double)
            {
                typeStore.il.Emit(OpCodes.Ldc_R8, (double)e.Value);
            }
            else if (e.Value is Decimal)
            {
                // Decimal.GetBits returns the low, middle and high 32 bits of the 96-bit integer
                // plus a flags word whose sign is bit 31 and whose scale sits in bits 16 to 23;
                // these feed decimal(int, int, int, bool, byte). Example: 1.5m gives 15, 0, 0 and
                // flags 0x00010000, so the sign pushes 0 and the scale pushes 1.
                int[] bits = Decimal.GetBits((decimal)e.Value);
                typeStore.il.Emit(OpCodes.Ldc_I4, bits[0]);
                typeStore.il.Emit(OpCodes.Ldc_I4, bits[1]);
                typeStore.il.Emit(OpCodes.Ldc_I4, bits[2]);
                typeStore.il.Emit(bits[3] < 0 ? OpCodes.Ldc_I4_1 : OpCodes.Ldc_I4_0);
                typeStore.il.Emit(OpCodes.Ldc_I4, (bits[3] >> 16) & 0xFF);
                typeStore.il.Emit(OpCodes.Newobj, typeof(decimal).GetConstructor(
                    new Type[] { typeof(int), typeof(int), typeof(int), typeof(bool), typeof(byte) }));
            }
            else if (e.Value is Boolean)
            {
                if ((bool)e.Value)
                {
                    typeStore.il.Emit(OpCodes.Ldc_I4_1);
                }
                else
                {
                    typeStore.il.Emit(OpCodes.Ldc_I4_0);
                }
            }
            else
            {
                throw new ArgumentException("Invalid primitive type.");
            }
        }

        protected override void GenerateBaseReferenceExpression(CodeBaseReferenceExpression e)
        {
            // Base is loaded like this, as argument 0; the difference from a virtual call is made
            // at call sites, which emit Call instead of Callvirt for base targets.
            typeStore.il.Emit(OpCodes.Ldarg_0);
        }

        /// <summary>
        /// Loads the operand and converts it: value-type targets go through
        /// OutputBoxingAndConversion, while class targets box a value-type operand first and then
        /// Castclass, which throws InvalidCastException on a mismatch. Example: (double)i emits
        /// Conv_R8; (string)o emits Castclass string.
        /// </summary>
        protected override void GenerateCastExpression(CodeCastExpression e)
        {
            Type fromType = typeStore.ResolveTypeFromExpression(e.Expression).Type;

            Type toType = typeStore.ResolveTypeFromTypeReference(e.TargetType).Type;

            GenerateExpression(e.Expression);
            if (toType.IsValueType)
            {
                // convert this value
                OutputBoxingAndConversion(fromType, toType);
            }
            else
            {
                if (!toType.IsInterface)
                {
                    if (fromType.IsValueType)
                    {
                        OutputBoxingAndConversion(fromType, toType);
                    }
                    typeStore.il.Emit(OpCodes.Castclass, toType);
                }
            }
        }

        protected override void GenerateDelegateCreateExpression(CodeDelegateCreateExpression e)
        {
            TypeInfo toType = null;
            Type fromType = typeStore.ResolveTypeFromExpression(e.TargetObject).Type;

            if (fromType != null && toType != null)
            {
                if (toType.IsDelegate)
                {
                    MethodInfo mi = fromType.GetMethod(e.MethodName,
                                                       typeStore.ResolveParameters(toType.GetDelegateParameters()));
                    if (mi != null)
                    {
                        GenerateExpression(e.TargetObject);
                        if (!mi.IsStatic)
                        {
                            typeStore.il.Emit(OpCodes.Dup);
                        }
                        typeStore.il.Emit(mi.IsStatic ? OpCodes.Ldftn : OpCodes.Ldvirtftn, mi);
                        typeStore.il.Emit(OpCodes.Newobj, mi);
                    }
                }
            }
        }

        protected override void GenerateFieldReferenceExpression(CodeFieldReferenceExpression e)
        {
            // Loads use the same routine as stores, with no value and isLoad true.
            GenerateFieldReferenceExpressionWork(e, null, true);
        }

        /// <summary>
        /// Nothing is pushed: a type reference serves only as type information, and static field
        /// access, static calls and conversions do not generate their target when it is a type.
        /// </summary>
        protected override void GenerateTypeReferenceExpression(CodeTypeReferenceExpression e)
        {
        }

        /// <summary>
        /// For ref and out parameters the argument slot holds an address: it is loaded as is and,
        /// unless the caller asked for an address, EmitGetTypePostfix is emitted for the parameter
        /// type. For by-value parameters a local of the same name in the current scope takes
        /// precedence and is read with Ldloc or Ldloca; otherwise the argument is loaded, with
        /// Ldarga when the managed-pointer mode asks for an address.
        /// </summary>
        protected override void GenerateArgumentReferenceExpression(CodeArgumentReferenceExpression e)
        {
            MsilType toType = typeStore.ResolveTypeFromExpression(e);

            if (toType != null && toType.Direction != FieldDirection.In)
            {
                typeStore.EmitLoadArg(typeStore.GetArgument(e.ParameterName));
                if (!ReferenceManagedPointer(toType.Type))
                    typeStore.EmitGetTypePostfix(toType.Type);
            }
            else
            {
                if (ReferenceManagedPointer(toType.Type))
                {
                    if (typeStore.GetCurrentLocalVariables() != null && typeStore.GetCurrentLocalVariables().ContainsKey(e.ParameterName))
                    {
                        typeStore.il.Emit(OpCodes.Ldloca, typeStore.GetLocal(e.ParameterName));
                    }
                    else
                    {
                        typeStore.il.Emit(OpCodes.Ldarga, typeStore.GetArgument(e.ParameterName));
                    }
                }
                else
                {
                    if (typeStore.GetCurrentLocalVariables() != null && typeStore.GetCurrentLocalVariables().ContainsKey(e.ParameterName))
                    {
                        typeStore.il.Emit(OpCodes.Ldloc, typeStore.GetLocal(e.ParameterName));
                    }
                    else
                    {
                        typeStore.EmitLoadArg(typeStore.GetArgument(e.ParameterName));
                    }
                }
            }
        }

        /// <summary>
        /// Struct locals used as call or field targets are loaded by address under ValueTypes mode,
        /// since instance members of a value type work on a pointer to it; everything else uses
        /// Ldloc.
        /// </summary>
        protected override void GenerateVariableReferenceExpression(CodeVariableReferenceExpression e)
        {
            Type toType = typeStore.ResolveTypeFromExpression(e).Type;

            if (ReferenceManagedPointer(toType))
            {
                typeStore.il.Emit(OpCodes.Ldloca, typeStore.GetLocal(e.VariableName));
            }
            else
            {
                typeStore.il.Emit(OpCodes.Ldloc, typeStore.GetLocal(e.VariableName));
            }
        }

        protected override void GenerateIndexerExpression(CodeIndexerExpression e)
        {
            GenerateIndexerExpressionWork(e, null, true);
        }

        protected override void GenerateArrayIndexerExpression(CodeArrayIndexerExpression e)
        {
            GenerateArrayIndexerExpressionWork(e, null, true);
        }

        /// <summary>
        /// Emits a call to the resolved method; only MsilMethod results produce code. For instance
        /// methods the receiver is generated under ValueTypes mode, so a struct receiver is passed
        /// by address, and a missing target means this.
        /// </summary>
        protected override void GenerateMethodInvokeExpression(CodeMethodInvokeExpression e)
        {
            // look at what kind of method this is
            MsilMember mm = typeStore.ResolveMember(e);
            if (mm != null && mm is MsilMethod)
            {
                MsilMethod method = (MsilMethod)mm;
                if (!method.Method.IsStatic)
                {
                    StartManagedPointerExpression(ManagedPointerKind.ValueTypes);
                    GenerateExpression(e.Method.TargetObject != null ? e.Method.TargetObject : new CodeThisReferenceExpression());
                    EndManagedPointerExpression();
                }
                for (int i = 0; i < e.Parameters.Count; i++)
                {
                    // For loading reference parameters (ref and out), Ldarga or Ldloca will be performed within GenerateExpression

                    // so our type system doesn't have a way to store refs
                    // the ParameterInfo.ParameterType references do, however.
                    Type typeInfo = typeStore.ResolveTypeFromExpression(e.Parameters[i]).Type;

                    bool isSameType = false;
                    Type parameterType = null;
                    // Parameter types of a MethodBuilder come from the factory's MsilParameter
                    // list, because MethodBuilder.GetParameters is not supported before its type
                    // is created; completed methods use the reflected ParameterInfo.
                    if (method.Method is MethodBuilder)
                    {
                        MsilParameter param = method.Parameters[i];
                        parameterType = param.Type;
                    }
                    else
                    {
                        ParameterInfo param = method.Method.GetParameters()[i];
                        parameterType = param.ParameterType;
                    }
                    isSameType = typeInfo.Equals(parameterType);

                    // check to see if we need to demote the type to our type system (i.e. safety valve)
                    if (typeInfo != null && typeInfo.IsValueType && !isSameType)
                    {
                        GenerateBoxedExpression(e.Parameters[i], typeInfo);
                    }
                    else
                    {
                        GenerateExpression(e.Parameters[i]);
                    }
                }
                // Call is used for static methods, methods of value types and base or this
                // targets, Callvirt otherwise; Call on a base target runs the base implementation
                // instead of dispatching to an override, and Callvirt adds a null check on the
                // receiver.
                typeStore.EmitMethodCall((method.Method.IsStatic || method.Method.DeclaringType.IsValueType
                        || e.Method.TargetObject is CodeBaseReferenceExpression || e.Method.TargetObject is CodeThisReferenceExpression)
                    ? OpCodes.Call : OpCodes.Callvirt, method.Method, null);
            }
        }

        /// <summary>
        /// Nothing is pushed: GenerateMethodInvokeExpression resolves the whole invocation and
        /// generates the target object itself.
        /// </summary>
        protected override void GenerateMethodReferenceExpression(CodeMethodReferenceExpression e)
        {
        }

        protected override void GenerateEventReferenceExpression(CodeEventReferenceExpression e)
        {
        }

        protected override void GenerateDelegateInvokeExpression(CodeDelegateInvokeExpression e)
        {
            Type methodType = typeStore.ResolveTypeFromExpression(e.TargetObject).Type;

            throw new NotSupportedException();
        }

        /// <summary>
        /// The IL form of typeof: Ldtoken pushes a RuntimeTypeHandle and Type.GetTypeFromHandle
        /// turns it into a Type object.
        /// </summary>
        protected override void GenerateTypeOfExpression(CodeTypeOfExpression e)
        {
            Type type = typeof (Type);
            MethodInfo m =
                type.GetMethod("GetTypeFromHandle",
                    new Type[] {typeof (RuntimeTypeHandle)});

            if (m != null)
            {
                typeStore.il.Emit(OpCodes.Ldtoken, typeStore.GetTypeFromTypeReference(e.Type));
                typeStore.EmitMethodCall(OpCodes.Call, m, new Type[] {
                    typeof(RuntimeTypeHandle)
                });
            }
        }

        /// <summary>
        /// Pushes the constructor arguments, then Newobj. The constructor emitted is fetched again
        /// from the type that ResolveType returns for the resolved constructor's declaring type
        /// name, matching the resolved parameter types.
        /// </summary>
        protected override void GenerateObjectCreateExpression(CodeObjectCreateExpression e)
        {
            ConstructorInfo ci = (ConstructorInfo)typeStore.ResolveMember(e).Member;
            if (ci != null)
            {
                GenerateExpressions(e.Parameters);
                string name = ci.DeclaringType.FullName;
                Type[] types = typeStore.GetTypesFrom(ci.GetParameters());
                Type client = typeStore.ResolveType(name);
                ConstructorInfo ciSelect = client.GetConstructor(types);
                typeStore.il.Emit(OpCodes.Newobj, ciSelect);
            }
            else
            {
                typeStore.il.Emit(OpCodes.Newobj, e.CreateType.BaseType);
            }
        }

        protected override void GeneratePropertyReferenceExpression(CodePropertyReferenceExpression e)
        {
            PropertyInfo info = (PropertyInfo)typeStore.ResolveMember(e).Member;

            // Array Length becomes Ldlen on the array reference instead of a property call; Ldlen
            // pushes the element count as a native unsigned integer.
            if (info != null && info.DeclaringType.IsArray &&
                string.CompareOrdinal(e.PropertyName, "Length") == 0)
            {
                StartManagedPointerExpression(ManagedPointerKind.ValueTypes);
                GenerateExpression(e.TargetObject);
                EndManagedPointerExpression();
                typeStore.il.Emit(OpCodes.Ldlen);
            }
            else if (info != null)
            {
                // Other properties call their getter with the receiver generated as for method
                // calls, using Call for static, value-type and base targets and Callvirt
                // otherwise.
                MethodInfo mi = info.GetGetMethod();
                if (!mi.IsStatic)
                {
                    StartManagedPointerExpression(ManagedPointerKind.ValueTypes);
                    GenerateExpression(e.TargetObject != null ? e.TargetObject : new CodeThisReferenceExpression());
                    EndManagedPointerExpression();
                }
                typeStore.il.Emit((mi.IsStatic || mi.DeclaringType.IsValueType ||
                    e.TargetObject is CodeBaseReferenceExpression) ? OpCodes.Call : OpCodes.Callvirt, mi);
            }
        }

        protected override void GeneratePropertySetValueReferenceExpression(
            CodePropertySetValueReferenceExpression e)
        {
            typeStore.il.Emit(OpCodes.Ldarg, "'value'");
        }

        protected override void GenerateThisReferenceExpression(CodeThisReferenceExpression e)
        {
            // In instance methods and constructors argument 0 is the object itself.
            typeStore.il.Emit(OpCodes.Ldarg_0);
        }

        /// <summary>
        /// A statement that only evaluates an expression has to leave the stack as it found it, so
        /// a call whose return type is not void is followed by Pop, while a void call pushes
        /// nothing and gets none. Example: a call to a method returning int emits the call and then
        /// Pop.
        /// </summary>
        protected override void GenerateExpressionStatement(CodeExpressionStatement e)
        {
            GenerateExpression(e.Expression);
            if (e.Expression is CodeMethodInvokeExpression)
            {
                MethodInfo methodInfo = (MethodInfo)typeStore.ResolveMember(e.Expression).Member;
                if (methodInfo != null && methodInfo.ReturnType != null &&
                        string.CompareOrdinal(methodInfo.ReturnType.FullName, "System.Void") != 0 &&
                        string.CompareOrdinal(methodInfo.ReturnType.FullName, "void") != 0)
                {
                    typeStore.il.Emit(OpCodes.Pop);
                }
            }
            else if (e.Expression is CodePropertyReferenceExpression)
            {
                PropertyInfo methodInfo = (PropertyInfo)typeStore.ResolveMember(e.Expression).Member;
                if (methodInfo != null && methodInfo.PropertyType != null &&
                        string.CompareOrdinal(methodInfo.PropertyType.BaseType.FullName, "System.Void") != 0 &&
                        string.CompareOrdinal(methodInfo.PropertyType.BaseType.FullName, "void") != 0)
                {
                    typeStore.il.Emit(OpCodes.Pop);
                }
            }
            else if (e.Expression is CodeFieldReferenceExpression)
            {
                FieldInfo methodInfo = (FieldInfo)typeStore.ResolveMember(e.Expression).Member;
                if (methodInfo != null && methodInfo.FieldType != null &&
                        !methodInfo.IsStatic &&
                        string.CompareOrdinal(methodInfo.FieldType.BaseType.FullName, "System.Void") != 0 &&
                        string.CompareOrdinal(methodInfo.FieldType.BaseType.FullName, "void") != 0)
                {
                    typeStore.il.Emit(OpCodes.Pop);
                }
            }
        }

        /// <summary>
        /// Lays the loop out as init; br test; body: statements and increment; test: condition;
        /// brtrue body. The condition is checked before the first pass, so a false initial
        /// condition skips the body entirely, and each later pass costs one conditional branch. The
        /// Indent changes only affect the base generator's text indentation.
        /// </summary>
        protected override void GenerateIterationStatement(CodeIterationStatement e)
        {
            Label looplabel = typeStore.il.DefineLabel();
            Label whilelabel = typeStore.il.DefineLabel();

            GenerateStatement(e.InitStatement);

            typeStore.il.Emit(OpCodes.Br, whilelabel);

            Indent -= 1;
            typeStore.il.MarkLabel(looplabel);
            Indent += 1;
            GenerateStatements(e.Statements);
            GenerateStatement(e.IncrementStatement);
            Indent -= 1;
            typeStore.il.MarkLabel(whilelabel);
            Indent += 1;

            GenerateExpression(e.TestExpression);

            typeStore.il.Emit(OpCodes.Brtrue, looplabel);
        }

        protected override void GenerateThrowExceptionStatement(CodeThrowExceptionStatement e)
        {
        }

        protected override void GenerateComment(CodeComment e)
        {
        }

        /// <summary>
        /// Evaluates the returned value and converts it to the current method builder's return
        /// type. Ret is not allowed inside a protected region, so within a try the return becomes a
        /// Leave to one shared exit label, with the value parked in methodReturnLocal because Leave
        /// empties the stack; GenerateMethodWork marks the label, reloads the value and returns.
        /// Example: return x in a try emits ldloc x, stloc tmp, leave exit, and later exit: ldloc
        /// tmp, ret.
        /// </summary>
        protected override void GenerateMethodReturnStatement(CodeMethodReturnStatement e)
        {
            if (e.Expression != null)
            {
                GenerateExpression(e.Expression);

                Type from = typeStore.ResolveTypeFromExpression(e.Expression).Type;
                Type to = typeStore.methodBuilder.ReturnType;

                OutputBoxingAndConversion(from, to);

                if (returnVar != null)
                {
                    typeStore.il.Emit(OpCodes.Stloc, typeStore.GetLocal(returnVar));
                }
            }

            if (TryCatchFinallyLeaveLabel != null)
            {
                // The label and the temporary are created once per method and reused by every
                // later return inside a try.
                if (methodReturnLabel == null)
                {
                    methodReturnLabel = typeStore.il.DefineLabel();
                }
                if (e.Expression != null && returnVar == null)
                {
                    if (methodReturnLocal == null)
                    {
                        methodReturnLocal = typeStore.il.DeclareLocal(typeStore.methodBuilder.ReturnType);
                    }
                    typeStore.il.Emit(OpCodes.Stloc, methodReturnLocal);
                }
                typeStore.il.Emit(OpCodes.Leave, methodReturnLabel.Value);
            }
            else
            {
                if (returnVar != null)
                {
                    typeStore.EmitLoadLocal(typeStore.GetLocal(returnVar));
                }
                typeStore.il.Emit(OpCodes.Ret);
            }
        }

        protected override void GenerateConditionStatement(CodeConditionStatement e)
        {
            // The true statements run when the condition holds, otherwise the false statements.
            Label falseLbl = typeStore.il.DefineLabel();
            Label endLbl = typeStore.il.DefineLabel();
            GenerateExpression(e.Condition);
            // Brfalse pops the condition and jumps on zero; the Br after the true statements skips
            // the false ones, and with no false statements both labels mark the same spot.
            typeStore.il.Emit(OpCodes.Brfalse, falseLbl);
            GenerateStatements(e.TrueStatements);
            typeStore.il.Emit(OpCodes.Br, endLbl);
            typeStore.il.MarkLabel(falseLbl);
            GenerateStatements(e.FalseStatements);
            typeStore.il.MarkLabel(endLbl);
        }

        /// <summary>
        /// Maps a CodeDOM try onto ILGenerator exception blocks. With catches and a finally it
        /// nests two blocks, try { try {...} catch {...} } finally {...}: the inner one, holding
        /// the catches, is ended before BeginFinallyBlock is applied to the outer one. With only
        /// catches or only a finally a single block is used. The marker pushed first makes returns
        /// inside use Leave, and endOfBlock is marked after the outermost block ends, so each Leave
        /// here exits all regions.
        /// </summary>
        protected override void GenerateTryCatchFinallyStatement(CodeTryCatchFinallyStatement e)
        {
            StartTryCatchFinally();

            Label endOfBlock = typeStore.il.DefineLabel();

            if (e.FinallyStatements.Count > 0)
            {
                typeStore.il.BeginExceptionBlock();
            }
        
            // do catch statements
            if (e.CatchClauses.Count > 0 || e.FinallyStatements.Count <= 0)
            {
                typeStore.il.BeginExceptionBlock();
            }
            GenerateStatements(e.TryStatements);
            typeStore.il.Emit(OpCodes.Leave, endOfBlock);

            foreach (CodeCatchClause cc in e.CatchClauses)
            {
                // On entry to a catch handler the runtime pushes the exception object; it is
                // stored into the clause's local, which is declared in a fresh scope that ends
                // with LeaveBlock after the handler.
                typeStore.il.BeginCatchBlock(typeStore.GetTypeFromTypeReference(cc.CatchExceptionType));
                
                // exceptions always need local variables
                CodeStatementCollection localDeclarations = new CodeStatementCollection();
                if (!String.IsNullOrEmpty(cc.LocalName))
                {
                    localDeclarations.Add(new CodeVariableDeclarationStatement(cc.CatchExceptionType, cc.LocalName));
                }
                
                // start the new scope creator thing
                typeStore.EnterBlock(null, localDeclarations);
                if (!String.IsNullOrEmpty(cc.LocalName))
                {
                    typeStore.OutputLocalsInit();
                    typeStore.il.Emit(OpCodes.Stloc, typeStore.GetLocal(cc.LocalName));
                }

                GenerateStatements(cc.Statements);
                typeStore.il.Emit(OpCodes.Leave, endOfBlock);
                
                typeStore.LeaveBlock();
            }

            if (e.FinallyStatements.Count > 0)
            {
                if (e.CatchClauses.Count > 0)
                {
                    typeStore.il.EndExceptionBlock();
                }
                typeStore.il.BeginFinallyBlock();
                GenerateStatements(e.FinallyStatements);
            }

            Indent -= 1;
            typeStore.il.EndExceptionBlock();
            typeStore.il.MarkLabel(endOfBlock);
            Indent += 1;

            EndTryCatchFinally();
        }

        /// <summary>
        /// Stores a value into whatever the left side names. x = new S() for a struct with no
        /// arguments takes the address of x and uses Initobj, which zeroes the struct without
        /// calling a constructor.
        /// </summary>
        protected override void GenerateAssignStatement(CodeAssignStatement e)
        {
            if (e.Right is CodeObjectCreateExpression)
            {
                CodeObjectCreateExpression coce = e.Right as CodeObjectCreateExpression;
                Type type = typeStore.ResolveTypeFromTypeReference(coce.CreateType).Type;

                if (coce.Parameters.Count == 0 && type.IsValueType)
                {
                    StartManagedPointerExpression(ManagedPointerKind.ValueTypes);
                    this.GenerateExpression(e.Left);
                    EndManagedPointerExpression();
                    typeStore.il.Emit(OpCodes.Initobj, type);
                    return;
                }
            }
            // A local receives the right value converted to the local's type, e.g. an int into a
            // double local emits Conv_R8 before Stloc.
            if (e.Left is CodeVariableReferenceExpression)
            {
                GenerateExpression(e.Right);

                OutputBoxingAndConversion(e.Right, e.Left);

                typeStore.il.Emit(OpCodes.Stloc, typeStore.GetLocal(((CodeVariableReferenceExpression)e.Left).VariableName));
            }
            else if (e.Left is CodeArgumentReferenceExpression)
            {
                // For a ref or out parameter the address must be on the stack before the value,
                // because the indirect store takes address then value; so the argument is loaded
                // in Any mode first and EmitStIndGetTypePostfixNoUnsigned completes the store.
                // By-value parameters prefer a same-named local, then Starg.
                MsilType mt = typeStore.ResolveTypeFromExpression(e.Left);
                if (mt != null && mt.Direction != FieldDirection.In)
                {
                    StartManagedPointerExpression(ManagedPointerKind.Any);
                    GenerateExpression(e.Left);
                    EndManagedPointerExpression();
                }

                GenerateExpression(e.Right);

                OutputBoxingAndConversion(e.Right, e.Left);

                if (mt != null && mt.Direction != FieldDirection.In)
                {
                    typeStore.EmitStIndGetTypePostfixNoUnsigned(mt.Type);
                }
                else if (typeStore.GetCurrentLocalVariables() != null && typeStore.GetCurrentLocalVariables().ContainsKey(((CodeArgumentReferenceExpression)e.Left).ParameterName))
                {
                    typeStore.il.Emit(OpCodes.Stloc, typeStore.GetLocal(((CodeArgumentReferenceExpression)e.Left).ParameterName));
                }
                else
                {
                    typeStore.il.Emit(OpCodes.Starg, typeStore.GetArgument(((CodeArgumentReferenceExpression)e.Left).ParameterName));
                }
            }
            else if (e.Left is CodeFieldReferenceExpression)
            {
                GenerateFieldReferenceExpressionWork((CodeFieldReferenceExpression)e.Left, e.Right, false);
            }
            else if (e.Left is CodeIndexerExpression)
            {
                GenerateIndexerExpressionWork((CodeIndexerExpression)e.Left, e.Right, false);
            }
            else if (e.Left is CodeArrayIndexerExpression)
            {
                GenerateArrayIndexerExpressionWork((CodeArrayIndexerExpression)e.Left, e.Right, false);
            }
            else if (e.Left is CodePropertyReferenceExpression)
            {
                // Properties push the receiver (by address for structs), then the converted value,
                // then call the setter; when the property has no setter nothing is emitted.
                CodePropertyReferenceExpression cpre = (CodePropertyReferenceExpression)e.Left;

                PropertyInfo pi = (PropertyInfo)typeStore.ResolveMember(e.Left).Member;
                MethodInfo mi = pi.GetSetMethod();
                if (mi != null)
                {
                    if (!mi.IsStatic)
                    {
                        StartManagedPointerExpression(ManagedPointerKind.ValueTypes);
                        GenerateExpression(cpre.TargetObject != null ? cpre.TargetObject : new CodeThisReferenceExpression());
                        EndManagedPointerExpression();
                    }
                    GenerateExpression(e.Right);

                    OutputBoxingAndConversion(e.Right, e.Left);

                    typeStore.il.Emit((mi.IsStatic || mi.DeclaringType.IsValueType ||
                        cpre.TargetObject is CodeBaseReferenceExpression) ? OpCodes.Call : OpCodes.Callvirt, mi);
                }
            }
        }

        protected override void GenerateAttachEventStatement(CodeAttachEventStatement e)
        {
            GenerateEventOperation(e.Event, e.Listener, true);
        }

        protected override void GenerateRemoveEventStatement(CodeRemoveEventStatement e)
        {
            GenerateEventOperation(e.Event, e.Listener, false);
        }

        protected override void GenerateGotoStatement(CodeGotoStatement e)
        {
            // Goto and labeled statements share labels through GetGotoLabel, so a forward goto
            // branches to a Label that the labeled statement marks later.
            typeStore.il.Emit(OpCodes.Br, GetGotoLabel(e.Label));
        }

        protected override void GenerateLabeledStatement(CodeLabeledStatement e)
        {
            Indent--;
            typeStore.il.MarkLabel(GetGotoLabel(e.Label));
            Indent++;

            // The labeled statement is optional; a bare label only marks its position.
            if (e.Statement != null)
            {
                GenerateStatement(e.Statement);
            }
        }

        /// <summary>
        /// Only the initializer is emitted, as an assignment to the variable; a declaration with no
        /// initializer emits nothing here.
        /// </summary>
        protected override void GenerateVariableDeclarationStatement(CodeVariableDeclarationStatement e)
        {
            if (e.InitExpression != null)
            {
                GenerateAssignStatement(new CodeAssignStatement(new CodeVariableReferenceExpression(e.Name), e.InitExpression));
            }
        }

        protected override void GenerateLinePragmaStart(CodeLinePragma e)
        {
        }

        protected override void GenerateLinePragmaEnd(CodeLinePragma e)
        {
        }

        /// <summary>
        /// An event is stored in a private field of the event's type under the event's name, static
        /// when the event is static; the add_ and remove_ bodies read that field, pass it and value
        /// to Delegate.Combine or Delegate.Remove, cast the result back to the event type and store
        /// it. Interface events get nothing.
        /// </summary>
        protected override void GenerateEvent(CodeMemberEvent e, CodeTypeDeclaration c)
        {
            typeStore.CleanLocals();

            if (IsCurrentInterface)
            {
                return;
            }

            bool isStatic = (e.Attributes & MemberAttributes.ScopeMask) == MemberAttributes.Static;

            string toType = GetTypeOutput(e.Type);

            // delegate hookups
            //
            // "implementations of add/remove and invoke methods are created at runtime
            // and references assigned to these fields" (MSDN Docs in CLR)
            //
            // Therefore we will only define the fields here, and use the standard add/remove
            // stubs

            Type delegateInfo = typeof(Delegate);
            MethodInfo mi = delegateInfo.GetMethod("Combine", new Type[] { delegateInfo, delegateInfo });
            MethodInfo mr = delegateInfo.GetMethod("Remove", new Type[] { delegateInfo, delegateInfo });

            CodeMemberField cmf = new CodeMemberField(e.Type, e.Name);
            if (isStatic)
            {
                cmf.Attributes = MemberAttributes.Static | MemberAttributes.Private;
            }
            else
            {
                cmf.Attributes = MemberAttributes.Private;
            }
            GenerateField(cmf);

            CodeParameterDeclarationExpressionCollection ser = new CodeParameterDeclarationExpressionCollection();
            ser.Add(new CodeParameterDeclarationExpression(e.Type, "value"));
            OutputMethodSignature(e.Attributes, new CodeTypeReference(typeof(void)), "add_" + e.Name, ser, true);

            typeStore.EnterBlock(ser, null);
            typeStore.OutputLocalsInit();
            
            if (mi != null)
            {
                // The instance case loads this twice: the first copy stays underneath as the
                // target of the final Stfld, and the second is consumed by Ldfld to read the
                // current delegate.
                if (!isStatic)
                {
                    GenerateExpression(new CodeThisReferenceExpression());
                    GenerateExpression(new CodeThisReferenceExpression());
                    typeStore.il.Emit(OpCodes.Ldfld, typeStore.GetEventFrom(e));
                }
                else
                {
                    typeStore.il.Emit(OpCodes.Ldsfld, typeStore.GetEventFrom(e));
                }

                GenerateArgumentReferenceExpression(new CodeArgumentReferenceExpression("value"));
                typeStore.il.Emit(OpCodes.Call, mi);
                typeStore.il.Emit(OpCodes.Castclass, toType);
                if (!isStatic)
                {
                    typeStore.il.Emit(OpCodes.Stfld, typeStore.GetEventFrom(e));
                }
                else
                {
                    typeStore.il.Emit(OpCodes.Stsfld, typeStore.GetEventFrom(e));
                }
            }
            typeStore.il.Emit(OpCodes.Ret);

            typeStore.LeaveBlock();
            
            OutputMethodSignature(e.Attributes, new CodeTypeReference(typeof(void)), "remove_" + e.Name, ser, true);

            typeStore.EnterBlock(ser, null);
            typeStore.OutputLocalsInit();
            
            if (mr != null)
            {
                if (!isStatic)
                {
                    GenerateExpression(new CodeThisReferenceExpression());
                    GenerateExpression(new CodeThisReferenceExpression());
                    typeStore.il.Emit(OpCodes.Ldfld, typeStore.GetEventFrom(e));
                }
                else
                {
                    typeStore.il.Emit(OpCodes.Ldsfld, typeStore.GetEventFrom(e));
                }

                GenerateArgumentReferenceExpression(new CodeArgumentReferenceExpression("value"));
                typeStore.il.Emit(OpCodes.Call, mr);
                typeStore.il.Emit(OpCodes.Castclass, toType);
                if (!isStatic)
                {
                    typeStore.il.Emit(OpCodes.Stfld, typeStore.GetEventFrom(e));
                }
                else
                {
                    typeStore.il.Emit(OpCodes.Stsfld, typeStore.GetEventFrom(e));
                }
                
            }

            typeStore.il.Emit(OpCodes.Ret);
            typeStore.LeaveBlock();

            if (e.CustomAttributes.Count > 0)
            {
                GenerateAttributes(e.CustomAttributes);
            }
        }

        protected override void GenerateField(CodeMemberField e)
        {
            // Delegates and interfaces receive no fields. Enum members become public static
            // literal fields, since FamANDAssem together with Family equals Public; other fields
            // take attributes mapped by the factory. Each field is registered through AddField so
            // later references can resolve it.
            if(IsCurrentDelegate || IsCurrentInterface)
            {
                return;
            }

            if (IsCurrentEnum)
            {
                FieldAttributes attr = FieldAttributes.FamANDAssem | FieldAttributes.Family | FieldAttributes.Static |
                                       FieldAttributes.Literal;
                OutputIdentifier(e.Name);
                typeStore.fieldBuilder = typeStore.typeBuilder.DefineField(e.Name, typeStore.GetTypeFromTypeReference(e.Type), attr);
                typeStore.AddField(typeStore.fieldBuilder);
            }
            else
            {
                FieldAttributes attr = typeStore.GetFieldAttributeFrom(e.Attributes);
                
                OutputTypeNamePair(e.Type, e.Name);
                
                typeStore.fieldBuilder = typeStore.typeBuilder.DefineField(e.Name, typeStore.GetTypeFromTypeReference(e.Type), attr);
                typeStore.AddField(typeStore.fieldBuilder);
            }
            if(e.CustomAttributes.Count > 0)
            {
               GenerateAttributes(e.CustomAttributes);
            }
        }

        protected override void GenerateSnippetMember(CodeSnippetTypeMember e)
        {
        }

        /// <summary>
        /// The entry point is emitted like any method; GenerateMethodWork gives it the name Main.
        /// </summary>
        protected override void GenerateEntryPointMethod(CodeEntryPointMethod e, CodeTypeDeclaration c)
        {
            if (!IsCurrentClass && !IsCurrentStruct && !IsCurrentInterface)
            {
                return;
            }
            GenerateMethodWork(e);
        }

        protected override void GenerateMethod(CodeMemberMethod e, CodeTypeDeclaration c)
        {
            if (!IsCurrentClass && !IsCurrentStruct && !IsCurrentInterface)
            {
                return;
            }
            GenerateMethodWork(e);
        }

        /// <summary>
        /// For ref and out arguments the variable is generated in Any mode, so its address is
        /// pushed whether it holds a value or a reference; e.g. ref n for an int local emits Ldloca
        /// n.
        /// </summary>
        protected override void GenerateDirectionExpression(CodeDirectionExpression e)
        {
            if (e.Direction == FieldDirection.Ref || e.Direction == FieldDirection.Out)
            {
                StartManagedPointerExpression(ManagedPointerKind.Any);
                GenerateExpression(e.Expression);
                EndManagedPointerExpression();
            }
        }

        /// <summary>
        /// Parameters are defined in GenerateMethodWork and GenerateConstructor through
        /// DefineParameters, so a declaration emits nothing by itself.
        /// </summary>
        protected override void GenerateParameterDeclarationExpression(CodeParameterDeclarationExpression e)
        {
        }

        /// <summary>
        /// Accessors become ordinary methods named get_ and set_ plus the property name, with the
        /// property's attributes; the setter takes the index parameters first and value last. The
        /// property itself is then defined with its type and index parameter types, named Item when
        /// it is an unnamed indexer.
        /// </summary>
        protected override void GenerateProperty(CodeMemberProperty e, CodeTypeDeclaration c)
        {
            if (!IsCurrentClass && !IsCurrentStruct && !IsCurrentInterface)
            {
                return;
            }

            string prop = e.Name;
            if (e.Parameters.Count > 0 &&
                string.IsNullOrEmpty(prop))
            {
                prop = "Item";
            }

            // create meth to hold get
            if (e.HasGet)
            {
                CodeMemberMethod cmmget = new CodeMemberMethod();
                cmmget.Name = "get_" + e.Name;
                cmmget.Attributes = e.Attributes;
                cmmget.ReturnType = e.Type;
                cmmget.Parameters.AddRange(e.Parameters);
                cmmget.Statements.AddRange(e.GetStatements);
                GenerateMethodWork(cmmget, true);
            }

            // create method to hold set
            if (e.HasSet)
            {
                CodeMemberMethod cmmset = new CodeMemberMethod();
                cmmset.Name = "set_" + e.Name;
                cmmset.Parameters.AddRange(e.Parameters);
                cmmset.Parameters.Add(new CodeParameterDeclarationExpression(e.Type, "value"));
                cmmset.Attributes = e.Attributes;
                cmmset.ReturnType = new CodeTypeReference(typeof(void));
                cmmset.Statements.AddRange(e.SetStatements);
                GenerateMethodWork(cmmset, true);
            }

            // create method invocs
            List<string> methodnames = new List<string>();
            if (e.ImplementationTypes.Count > 0)
            {
                foreach (CodeTypeReference ctr in e.ImplementationTypes)
                {
                    methodnames.Add(ctr.BaseType + prop);
                }
            }

            // also use simple ref if we're not working an indexer 
            if (e.ImplementationTypes.Count <= 0 || e.Parameters.Count > 0)
            {
                methodnames.Add(prop);
            }

            foreach (string name in methodnames)
            {
                if (e.CustomAttributes.Count > 0)
                {
                    GenerateAttributes(e.CustomAttributes);
                }
            }

            // define the property
            typeStore.typeBuilder.DefineProperty(prop,
                typeStore.GetPropertyAttributesFrom(e.Attributes),
                typeStore.GetTypeFromTypeReference(e.Type),
                typeStore.GetTypesFrom(e.Parameters)); 
        }

        protected override string QuoteSnippetString(string value)
        {
            return "";
        }

        /// <summary>
        /// One routine serves loads and stores so both resolve the field the same way. For instance
        /// fields the target is pushed first (by address for struct targets), then the value for a
        /// store, matching Stfld's stack order; static fields need no target. In address mode loads
        /// use Ldflda or Ldsflda. Enum fields are loaded as their constant, e.g. a member declared
        /// as 2 pushes 2, and stores to them emit nothing.
        /// </summary>
        private void GenerateFieldReferenceExpressionWork(CodeFieldReferenceExpression e,
            CodeExpression initializer, bool isLoad)
        {
            FieldInfo fieldInfo = (FieldInfo)typeStore.ResolveMember(e).Member;

            if (fieldInfo != null)
            {
                Type toType = fieldInfo.FieldType;
                if (fieldInfo.DeclaringType.IsEnum)
                {
                    if (isLoad)
                    {
                        GenerateExpression(new CodePrimitiveExpression(fieldInfo.GetRawConstantValue()));                        
                    }
                }
                else
                {
                    if (fieldInfo.IsStatic)
                    {
                        if (initializer != null)
                        {
                            GenerateExpression(initializer);
                        }
                        if (isLoad)
                        {
                            if (ReferenceManagedPointer(toType) && isLoad)
                            {
                                typeStore.EmitFieldInfo(OpCodes.Ldsflda, fieldInfo);
                            }
                            else
                            {
                                typeStore.EmitFieldInfo(OpCodes.Ldsfld, fieldInfo);
                            }
                        }
                        else
                        {
                            typeStore.EmitFieldInfo(OpCodes.Stsfld, fieldInfo);
                        }
                    }
                    else
                    {
                        CodeExpression targetObject = e.TargetObject == null ? new CodeThisReferenceExpression() : e.TargetObject;
                        StartManagedPointerExpression(ManagedPointerKind.ValueTypes);
                        GenerateExpression(targetObject);
                        EndManagedPointerExpression();
                        if (initializer != null)
                        {
                            GenerateExpression(initializer);
                        }
                        typeStore.EmitFieldInfo((ReferenceManagedPointer(toType) && isLoad) ?
                            (isLoad ? OpCodes.Ldflda : OpCodes.Stfld) : (isLoad ? OpCodes.Ldfld : OpCodes.Stfld),
                            fieldInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the target, then each index converted to the matching index parameter type, then
        /// for stores the value converted to the property type, and finally calls the getter or
        /// setter. Example: storing 5 through a string-indexed indexer of object pushes the target,
        /// the string, 5, Box int, then Callvirt on the setter. Needs a resolved property and at
        /// least one index.
        /// </summary>
        private void GenerateIndexerExpressionWork(CodeIndexerExpression e,
            CodeExpression initializer, bool isLoad)
        {
            PropertyInfo pi = (PropertyInfo)typeStore.ResolveMember(e).Member;
            if (pi != null && e.Indices.Count > 0)
            {
                GenerateExpression(e.TargetObject);

                // get the param info
                int count = 0;
                ParameterInfo[] pai = pi.GetIndexParameters();
                foreach (CodeExpression exp in e.Indices)
                {
                    GenerateExpression(exp);

                    CodeTypeReference toex = new CodeTypeReference(pai[count].ParameterType.FullName);
                    OutputBoxingAndConversion(exp, new CodeTypeReferenceExpression(toex));

                    count++;
                }

                if(!isLoad && initializer != null)
                {
                    GenerateExpression(initializer);

                    // Retrieve the property's exact type from the PropertyInfo
                    CodeTypeReference toex = new CodeTypeReference(pi.PropertyType);
                    OutputBoxingAndConversion(initializer, new CodeTypeReferenceExpression(toex));
                }

                // get the method
                MethodInfo mi = isLoad ? pi.GetGetMethod() : pi.GetSetMethod();

                // and output it
                typeStore.il.Emit((mi.IsStatic || e.TargetObject is CodeBaseReferenceExpression) ? OpCodes.Call : OpCodes.Callvirt, mi);
            }
        }

        /// <summary>
        /// Pushes the array, then the index converted to int32, then for stores the value, and
        /// finishes with the element load or store opcode for the element type. The element type is
        /// found by stepping one element level down from the target's resolved type for each array
        /// indexer in the chain.
        /// </summary>
        private void GenerateArrayIndexerExpressionWork(CodeArrayIndexerExpression e,
            CodeExpression initializer, bool isLoad)
        {
            Type baseType = typeStore.ResolveTypeFromExpression(e.TargetObject).Type;
            if (baseType != null && baseType.IsArray && e.Indices.Count > 0)
            {
                GenerateExpression(e.TargetObject);
                GenerateExpression(e.Indices[0]);

                // Load onto stack (with boxing b/c we don't have a target type)
                OutputBoxingAndConversion(e.Indices[0], new CodeTypeReferenceExpression(typeof(System.Int32)));

                if (!isLoad && initializer != null)
                {
                    GenerateExpression(initializer);

                    // Assigning to this array element, so use the array's type for conversion
                    OutputBoxingAndConversion(initializer, baseType);
                }

                // Load element type
                Type elementType = baseType;
                CodeArrayIndexerExpression arrayExp = e;
                while (arrayExp != null)
                {
                    elementType = elementType.GetElementType();
                    arrayExp = arrayExp.TargetObject as CodeArrayIndexerExpression;
                }

                typeStore.il.Emit(isLoad ? typeStore.EmitLdElemGetTypePostfix(elementType)
                    : typeStore.EmitStElemGetTypePostfixNoUnsigned(elementType));
            }
        }


        private void GenerateExpressions(CodeExpressionCollection e)
        {
            foreach (CodeExpression exp in e)
            {
                GenerateExpression(exp);
            }
        }

        /// <summary>
        /// Generates the value and boxes it with the given type, producing the object reference
        /// that a reference-typed parameter expects; both arguments must be non-null.
        /// </summary>
        private void GenerateBoxedExpression(CodeExpression e, Type typeInfo)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (typeInfo == null)
            {
                throw new ArgumentNullException("typeInfo");
            }

            GenerateExpression(e);
            typeStore.il.Emit(OpCodes.Box, typeInfo);
        }

        private void GenerateEventTarget(CodeEventReferenceExpression e, bool isLoad)
        {
            EventInfo ei = (EventInfo)typeStore.ResolveMember(e).Member;
            throw new NotSupportedException();
        }

        private void GenerateEventOperation(
            CodeEventReferenceExpression eventRef, CodeExpression listener, bool isCombine)
        {
            EventInfo ei = (EventInfo)typeStore.ResolveMember(eventRef).Member;
            throw new NotSupportedException();
        }

        private void OutputMethodSignature(MemberAttributes attributes, CodeTypeReference returnType,
                string name, CodeParameterDeclarationExpressionCollection parameters, bool isSpecialName)
        {
            OutputMethodSignature(attributes, returnType, name, parameters, isSpecialName, false);
        }

        private void OutputMethodSignature(MemberAttributes attributes, CodeTypeReference returnType,
                                           string name, CodeParameterDeclarationExpressionCollection parameters, bool isSpecialName,
                                           bool isDelegateMethod)
        {
            MethodAttributes ma = MethodAttributes.Public;
                    
            if (IsCurrentInterface)
            {
                ma = MethodAttributes.FamANDAssem |MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.Abstract;
            }
            else
            {
                switch (attributes & MemberAttributes.ScopeMask)
                {
                    case MemberAttributes.Final:
                        ma |= MethodAttributes.Final;
                        ma |= MethodAttributes.Virtual;
                        break;
                    case MemberAttributes.Abstract:
                        ma |= MethodAttributes.Abstract;
                        ma |= MethodAttributes.VtableLayoutMask;
                        ma |= MethodAttributes.Virtual;
                        break;
                    case MemberAttributes.Static:
                        ma |= MethodAttributes.Static;
                        break;
                    default:
                        // could also be SpecialName...so don't override, just call
                        if (!isSpecialName)
                            ma |= MethodAttributes.Virtual;
                        break;
                }
            }

            if ((attributes & MemberAttributes.New) != 0)
            {
                ma |= MethodAttributes.VtableLayoutMask;
            }
            if (isSpecialName)
            {
                ma |= MethodAttributes.SpecialName;
                ma |= MethodAttributes.RTSpecialName;
            }

            OutputType(returnType);
            OutputIdentifier(name);

            if (parameters != null)
            {
                OutputParameters(parameters);
            }
        }

        private void OutputAttributeArgument(Type attributeInfo, CodeAttributeArgument arg, StringBuilder sb)
        {
        }

        private void GenerateAttributes(CodeAttributeDeclarationCollection attributes)
        {
            GenerateAttributes(attributes, false);
        }

        /// <summary>
        /// Resolves each attribute type by name, appending Attribute when the name does not already
        /// end with it in any casing, so DefaultMember resolves to DefaultMemberAttribute. The
        /// constructor is chosen from the resolved types of the positional arguments only, since
        /// named arguments set fields or properties. The result is empty unless returnString is
        /// true.
        /// </summary>
        private string GenerateAttributes(
            CodeAttributeDeclarationCollection attributes, bool returnString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (CodeAttributeDeclaration at in attributes)
            {
                Type attributeInfo = null;
                if (at.Name.ToLower(CultureInfo.InvariantCulture).EndsWith("attribute"))
                {
                    attributeInfo = typeStore.ResolveTypeFromTypeReference(new CodeTypeReference(at.Name)).Type;
                }
                else
                {
                    attributeInfo = typeStore.ResolveTypeFromTypeReference(new CodeTypeReference(at.Name + "Attribute")).Type;
                }

                if (attributeInfo != null)
                {
                    // get constructor
                    List<Type> parameterTypes = new List<Type>();
                    foreach (CodeAttributeArgument arg in at.Arguments)
                    {
                        if (String.IsNullOrEmpty(arg.Name))
                        {
                            parameterTypes.Add(typeStore.ResolveTypeFromExpression(arg.Value).Type);
                        }
                    }
                    ConstructorInfo ci = attributeInfo.GetConstructor(parameterTypes.ToArray());
                    if (ci != null)
                    {
                        if (at.Arguments.Count > 0)
                        {
                            foreach (CodeAttributeArgument arg in at.Arguments)
                            {
                                OutputAttributeArgument(attributeInfo, arg, sb);
                            }
                        }
                    }
                }
            }
            if (!returnString)
            {
                return string.Empty;
            }
            return sb.ToString();
        }

        private void GenerateMethodWork(CodeMemberMethod e)
        {
            GenerateMethodWork(e, false, false);
        }

        private void GenerateMethodWork(CodeMemberMethod e, bool isSpecialName)
        {
            GenerateMethodWork(e, isSpecialName, false);
        }

        /// <summary>
        /// Defines a method on the current type from its CodeDOM declaration and emits its body.
        /// The entry point is named Main. The builder is registered with its parameter list through
        /// AddMethod, which later invocations read for MethodBuilder parameter types. An override
        /// is bound with DefineMethodOverride to the member of that name on the base type, and
        /// unless exactly one such member is found it throws.
        /// </summary>
        private void GenerateMethodWork(CodeMemberMethod e, bool isSpecialName, bool isDelegateMethod)
        {
            string name = e.Name;
            if(e is CodeEntryPointMethod)
            {
                name = "Main";
            }

            typeStore.methodBuilder = typeStore.typeBuilder.DefineMethod(name,
                                      typeStore.GetMethodAttributesFrom(e.Attributes),
                                      typeStore.ResolveTypeFromTypeReference(e.ReturnType).Type,
                                      typeStore.GetTypesFrom(e.Parameters));
            typeStore.AddMethod(typeStore.methodBuilder, e.Parameters);
            
            // handle overloads
            if ((e.Attributes & MemberAttributes.Override) == MemberAttributes.Override)
            {
                Type parent = typeStore.typeBuilder.BaseType;
                MemberInfo[] mi = null;
                if (parent == null)
                {
                    // interface
                    mi = typeStore.typeBuilder.GetMember(name);
                }
                else
                {
                    mi = parent.GetMember(name);
                }

                if (mi.Length == 1)
                {
                    typeStore.typeBuilder.DefineMethodOverride((MethodInfo)typeStore.methodBuilder, (MethodInfo)mi[0]);
                }
                else
                {
                    throw new NotImplementedException();
                }

            }


            typeStore.il = typeStore.methodBuilder.GetILGenerator();

            if (e.PrivateImplementationType != null)
            {
                Console.WriteLine();
            }

            if (e.CustomAttributes.Count > 0)
            {
                GenerateAttributes(e.CustomAttributes);
            }
            if (e.ReturnTypeCustomAttributes.Count > 0)
            {
                GenerateAttributes(e.ReturnTypeCustomAttributes);
            }

            foreach (CodeParameterDeclarationExpression exp in e.Parameters)
            {
                if (exp.CustomAttributes.Count > 0)
                {
                    GenerateAttributes(exp.CustomAttributes);
                }
            }

            // Bodies are emitted only for concrete methods: delegate stubs, interface members and
            // abstract methods get none, since the runtime or a derived type supplies their
            // implementation.
            if (!isDelegateMethod && !IsCurrentInterface && ((e.Attributes & MemberAttributes.ScopeMask) != MemberAttributes.Abstract))
            {
                typeStore.EnterBlock(e.Parameters, e.Statements);

                typeStore.OutputLocalsInit();
                typeStore.DefineParameters(e.Parameters);

                GenerateStatements(e.Statements);

                Indent -= 1;
                Indent += 1;

                // Returns inside try statements leave to this label, so it is marked just before
                // the final Ret with the parked value reloaded; the per-method return state is
                // reset after the body so the next method starts without it.
                if (methodReturnLabel != null)
                {
                    typeStore.il.MarkLabel(methodReturnLabel.Value);
                    if (methodReturnLocal != null)
                    {
                        typeStore.il.Emit(OpCodes.Ldloc, methodReturnLocal);
                    }
                }
                if (returnVar != null)
                {
                    typeStore.EmitLoadLocal(typeStore.GetLocal(returnVar));
                }
                typeStore.il.Emit(OpCodes.Ret);

                typeStore.LeaveBlock();
                returnVar = null;
                returnLabel = null;
                methodReturnLabel = null;
                methodReturnLocal = null;
            }
        }

        private void GenerateExpressionStatement(ExpressionStatement e)
        {
            GenerateExpression(e.Expression);
        }

        /// <summary>
        /// Opens a nested scope for the block's locals, emits its statements and closes the scope,
        /// so names declared inside resolve only while the block is being generated.
        /// </summary>
        private void GenerateBlockStatement(CodeBlockStatement codeBlockStatement)
        {
            typeStore.EnterBlock(null, codeBlockStatement.Body);
            typeStore.OutputLocalsInit();
            GenerateStatements(codeBlockStatement.Body);
            typeStore.LeaveBlock();
        }

        private void GenerateNullExpression(CodeNullExpression codeNullExpression)
        {
            typeStore.il.Emit(OpCodes.Ldnull);
        }

        /// <summary>
        /// Compound assignments are rewritten as plain assignments of the matching binary
        /// operation, e.g. x -= 3 becomes x = x - 3; the left side is therefore generated twice,
        /// once as target and once as operand.
        /// </summary>
        protected void GenerateBinaryOpExpression(CodeBinaryOpExpression e)
        {
            if (e.Operator == CodeBinaryOpType.ASSIGN)
            {
                GenerateAssignStatement(new CodeAssignStatement(e.Left, e.Right));
                return;
            }
            if (e.Operator == CodeBinaryOpType.ADD_ASSIGN)
            {
                GenerateAssignStatement(new CodeAssignStatement(e.Left, new CodeBinaryOpExpression(CodeBinaryOpType.ADD, e.Left, e.Right)));
                return;
            }
            if (e.Operator == CodeBinaryOpType.SUB_ASSIGN)
            {
                GenerateAssignStatement(new CodeAssignStatement(e.Left, new CodeBinaryOpExpression(CodeBinaryOpType.SUB, e.Left, e.Right)));
                return;
            }
            if (e.Operator == CodeBinaryOpType.MUL_ASSIGN)
            {
                GenerateAssignStatement(new CodeAssignStatement(e.Left, new CodeBinaryOpExpression(CodeBinaryOpType.MUL, e.Left, e.Right)));
                return;
            }
            if (e.Operator == CodeBinaryOpType.DIV_ASSIGN)
            {
                GenerateAssignStatement(new CodeAssignStatement(e.Left, new CodeBinaryOpExpression(CodeBinaryOpType.DIV, e.Left, e.Right)));
                return;
            }
            if (e.Operator == CodeBinaryOpType.REM_ASSIGN)
            {
                GenerateAssignStatement(new CodeAssignStatement(e.Left, new CodeBinaryOpExpression(CodeBinaryOpType.REM, e.Left, e.Right)));
                return;
            }

            // Operands are aligned before the operator: if the right side is decimal and the left
            // is not a string, the left value is converted to decimal right after it is pushed;
            // otherwise the right value is converted to the left's type. Example: i + 2.5m pushes
            // i, calls decimal's op_Implicit(int), pushes 2.5m and calls op_Addition; a long plus
            // an int emits Conv_I8 before Add.
            GenerateExpression(e.Left);
            if (!typeStore.ResolveTypeFromExpression(e.Left).IsString && typeStore.ResolveTypeFromExpression(e.Right).IsDecimal)
            {
                OutputBoxingAndConversion(e.Left, e.Right);
            }
            GenerateExpression(e.Right);
            if (!typeStore.ResolveTypeFromExpression(e.Right).IsDecimal || typeStore.ResolveTypeFromExpression(e.Left).IsString)
            {
                OutputBoxingAndConversion(e.Right, e.Left);
            }

            // A string left operand supports only addition, which calls String.Concat(object,
            // object); the right value was converted to string above, which boxes a value type, so
            // "n=" + 5 emits ldstr, 5, Box int, Concat.
            if (typeStore.ResolveTypeFromExpression(e.Left).IsString)
            {
                string methodName = null;
                switch (e.Operator)
                {
                    case CodeBinaryOpType.ADD:
                        methodName = "Concat";
                        break;
                    default:
                        throw new NotImplementedException("CodeBinaryOpExpression " + e.Operator);
                }
                MethodInfo mi = typeof(string).GetMethod(methodName,
                    new Type[] { typeof(object), typeof(object) });
                typeStore.il.Emit(OpCodes.Call, mi);
            }
            else if(typeStore.ResolveTypeFromExpression(e.Left).IsDecimal || 
                typeStore.ResolveTypeFromExpression(e.Right).IsDecimal)
            {
                string methodName = null;
                switch (e.Operator)
                {
                    case CodeBinaryOpType.ADD:
                        methodName = "op_Addition";
                        break;
                    case CodeBinaryOpType.SUB:
                        methodName = "op_Subtraction";
                        break;
                    case CodeBinaryOpType.MUL:
                        methodName = "op_Multiply";
                        break;
                    case CodeBinaryOpType.DIV:
                        methodName = "op_Division";
                        break;
                    case CodeBinaryOpType.REM:
                        methodName = "op_Modulus";
                        break;
                    case CodeBinaryOpType.NE:
                        methodName = "op_Inequality";
                        break;
                    case CodeBinaryOpType.EQ:
                        methodName = "op_Equality";
                        break;
                    case CodeBinaryOpType.OR:
                        throw new NotImplementedException("CodeBinaryOpExpression " + e.Operator);
                    case CodeBinaryOpType.AND:
                        throw new NotImplementedException("CodeBinaryOpExpression " + e.Operator);
                    case CodeBinaryOpType.COND_OR:
                        throw new NotImplementedException("CodeBinaryOpExpression " + e.Operator);
                    case CodeBinaryOpType.COND_AND:
                        throw new NotImplementedException("CodeBinaryOpExpression " + e.Operator);
                    case CodeBinaryOpType.LT:
                        methodName = "op_LessThan";
                        break;
                    case CodeBinaryOpType.LE:
                        methodName = "op_LessThanOrEqual";
                        break;
                    case CodeBinaryOpType.GT:
                        methodName = "op_GreaterThan";
                        break;
                    case CodeBinaryOpType.GE:
                        methodName = "op_GreaterThanOrEqual";
                        break;
                    case CodeBinaryOpType.ADD_ASSIGN:
                        methodName = "op_Addition";
                        break;
                    case CodeBinaryOpType.SUB_ASSIGN:
                        methodName = "op_Subtraction";
                        break;
                    case CodeBinaryOpType.MUL_ASSIGN:
                        methodName = "op_Multiply";
                        break;
                    case CodeBinaryOpType.DIV_ASSIGN:
                        methodName = "op_Division";
                        break;
                    case CodeBinaryOpType.REM_ASSIGN:
                        methodName = "op_Modulus";
                        break;
                    default:
                        throw new NotImplementedException("CodeBinaryOpExpression " + e.Operator);
                }
                MethodInfo mi = typeof(decimal).GetMethod(methodName,
                    new Type[] { typeof(decimal), typeof(decimal) });
                typeStore.il.Emit(OpCodes.Call, mi);
            }
            else
            {
                // Primitive operands use IL directly. IL has no not-equal, less-or-equal or
                // greater-or-equal compare, so the opposite comparison is compared with 0: 3 <= 5
                // runs cgt to get 0, then ceq with 0 to get 1. COND_OR and COND_AND apply Or and
                // And to two values already computed, so both sides are evaluated.
                switch (e.Operator)
                {
                    case CodeBinaryOpType.ADD:
                        typeStore.il.Emit(OpCodes.Add);
                        break;
                    case CodeBinaryOpType.SUB:
                        typeStore.il.Emit(OpCodes.Sub);
                        break;
                    case CodeBinaryOpType.MUL:
                        typeStore.il.Emit(OpCodes.Mul);
                        break;
                    case CodeBinaryOpType.DIV:
                        typeStore.il.Emit(OpCodes.Div);
                        break;
                    case CodeBinaryOpType.REM:
                        typeStore.il.Emit(OpCodes.Rem);
                        break;
                    case CodeBinaryOpType.NE:
                        typeStore.il.Emit(OpCodes.Ceq);
                        typeStore.il.Emit(OpCodes.Ldc_I4_0);
                        typeStore.il.Emit(OpCodes.Ceq);
                        break;
                    case CodeBinaryOpType.EQ:
                        typeStore.il.Emit(OpCodes.Ceq);
                        break;
                    case CodeBinaryOpType.OR:
                        typeStore.il.Emit(OpCodes.Or);
                        break;
                    case CodeBinaryOpType.AND:
                        typeStore.il.Emit(OpCodes.And);
                        break;
                    case CodeBinaryOpType.COND_OR:
                        typeStore.il.Emit(OpCodes.Or);
                        break;
                    case CodeBinaryOpType.COND_AND:
                        typeStore.il.Emit(OpCodes.And);
                        break;
                    case CodeBinaryOpType.LT:
                        typeStore.il.Emit(OpCodes.Clt);
                        break;
                    case CodeBinaryOpType.LE:
                        typeStore.il.Emit(OpCodes.Cgt);
                        typeStore.il.Emit(OpCodes.Ldc_I4_0);
                        typeStore.il.Emit(OpCodes.Ceq);
                        break;
                    case CodeBinaryOpType.GT:
                        typeStore.il.Emit(OpCodes.Cgt);
                        break;
                    case CodeBinaryOpType.GE:
                        typeStore.il.Emit(OpCodes.Clt);
                        typeStore.il.Emit(OpCodes.Ldc_I4_0);
                        typeStore.il.Emit(OpCodes.Ceq);
                        break;
                    case CodeBinaryOpType.ADD_ASSIGN:
                        typeStore.il.Emit(OpCodes.Add);
                        break;
                    case CodeBinaryOpType.SUB_ASSIGN:
                        typeStore.il.Emit(OpCodes.Sub);
                        break;
                    case CodeBinaryOpType.MUL_ASSIGN:
                        typeStore.il.Emit(OpCodes.Mul);
                        break;
                    case CodeBinaryOpType.DIV_ASSIGN:
                        typeStore.il.Emit(OpCodes.Div);
                        break;
                    case CodeBinaryOpType.REM_ASSIGN:
                        typeStore.il.Emit(OpCodes.Rem);
                        break;
                    default:
                        throw new NotImplementedException("CodeBinaryOpExpression " + e.Operator);
                }
            }
        }

        /// <summary>
        /// Folds the operands left to right: the first is pushed, and each later one is pushed,
        /// converted to the previous operand's type and combined with And or Or. Example: a
        /// &amp;&amp; b &amp;&amp; c emits a, b, and, c, and, so every operand is evaluated.
        /// </summary>
        protected void GenerateNaryOperatorExpression(CodeNaryOperatorExpression e)
        {
            CodeExpression previousValue = null;
            foreach (CodeExpression exp in e.Expressions)
            {
                GenerateExpression(exp);
                if (previousValue != null)
                {
                    OutputBoxingAndConversion(exp, previousValue);
                    switch (e.Operator)
                    {
                        case CodeNaryOperatorType.COND_AND:
                            typeStore.il.Emit(OpCodes.And);
                            break;
                        case CodeNaryOperatorType.COND_OR:
                            typeStore.il.Emit(OpCodes.Or);
                            break;
                    }
                }
                previousValue = exp;
            }
        }

        /// <summary>
        /// Decimal operands call decimal's operator method named after the operator. Other values
        /// use IL: Neg negates, Not takes the bitwise complement, and increment or decrement pushes
        /// 1, converts it to the operand's type and adds or subtracts, e.g. a double operand gets
        /// Conv_R8 on the 1 before Add. Pre and post forms emit the same sequence.
        /// </summary>
        protected void GenerateUnaryOperatorExpression(CodeUnaryOperatorExpression e)
        {
            if (typeStore.ResolveTypeFromExpression(e.Expression).Type == typeof(decimal))
            {
                GenerateExpression(e.Expression);
                string methodName = null;

                switch (e.Operator)
                {
                    case CodeUnaryOperatorType.NEG:
                        methodName = "op_UnaryNegation";
                        break;
                    case CodeUnaryOperatorType.NOT:
                        methodName = "op_Not";
                        break;
                    case CodeUnaryOperatorType.POS:
                        methodName = "op_UnaryPlus";
                        break;
                    case CodeUnaryOperatorType.POST_DECR:
                        methodName = "op_Decrement";
                        break;
                    case CodeUnaryOperatorType.PRE_DECR:
                        methodName = "op_Decrement";
                        break;
                    case CodeUnaryOperatorType.POST_INCR:
                        methodName = "op_Increment";
                        break;
                    case CodeUnaryOperatorType.PRE_INCR:
                        methodName = "op_Increment";
                        break;
                }

                MethodInfo mi = typeof(decimal).GetMethod(methodName,
                    new Type[] { typeof(decimal) });
                typeStore.il.Emit(OpCodes.Call, mi);
            }
            else
            {
                GenerateExpression(e.Expression);
                switch (e.Operator)
                {
                    case CodeUnaryOperatorType.NEG:
                        typeStore.il.Emit(OpCodes.Neg);
                        break;
                    case CodeUnaryOperatorType.NOT:
                        typeStore.il.Emit(OpCodes.Not);
                        break;
                    case CodeUnaryOperatorType.POST_DECR:
                        typeStore.il.Emit(OpCodes.Ldc_I4_1);
                        OutputBoxingAndConversion(typeof(int), e.Expression);
                        typeStore.il.Emit(OpCodes.Sub);
                        break;
                    case CodeUnaryOperatorType.PRE_DECR:
                        typeStore.il.Emit(OpCodes.Ldc_I4_1);
                        OutputBoxingAndConversion(typeof(int), e.Expression);
                        typeStore.il.Emit(OpCodes.Sub);
                        break;
                    case CodeUnaryOperatorType.POST_INCR:
                        typeStore.il.Emit(OpCodes.Ldc_I4_1);
                        OutputBoxingAndConversion(typeof(int), e.Expression);
                        typeStore.il.Emit(OpCodes.Add);
                        break;
                    case CodeUnaryOperatorType.PRE_INCR:
                        typeStore.il.Emit(OpCodes.Ldc_I4_1);
                        OutputBoxingAndConversion(typeof(int), e.Expression);
                        typeStore.il.Emit(OpCodes.Add);
                        break;
                    case CodeUnaryOperatorType.POS:
                        // unary plus leaves the value unchanged
                        break;
                }
            }
        }

        protected override void ProcessCompilerOutputLine(CompilerResults results, string line)
        {
        }

        private void ProcessPEVerifyOutputLine(CompilerResults results, string line)
        {
        }

        private void ProcessCompilerOutput(CompilerResults results,
            string outputFile, string errorFile, LineProcessor lineProcessor)
        {
        }

        protected override CompilerResults FromFileBatch(CompilerParameters options, string[] fileNames)
        {
            return null;
        }

        private void Compile(CompilerParameters options, TempFileCollection tempFiles,
            string compilerDirectory, string compilerExe, string arguments,
            ref string outputFile, ref string errorFile, ref int nativeReturnValue)
        {
        }

        protected override string FileExtension
        {
            get { return ".il"; }
        }

        protected override string CompilerName
        {
            get { return "ilasm.exe"; }
        }

        private string PEVerifyName
        {
            get { return "peverify.exe"; }
        }


        // Quick support for required impl
        protected override string GetResponseFileCmdArgs(CompilerParameters options, string cmdArgs)
        {
            return string.Empty;
        }

        protected override string CmdArgsFromParameters(CompilerParameters options)
        {
            return "";
        }
    }
}
