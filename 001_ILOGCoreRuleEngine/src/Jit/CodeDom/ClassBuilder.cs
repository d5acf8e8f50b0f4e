/*
 * Turns rule-engine class factories into a CodeDom compile unit and hands it to TypeBuilder to get
 * a runtime Type. Build gives each factory its own namespace and its own let-function table.
 * Generate then completes the factory, creates a fresh type declaration and lets the factory
 * accept this visitor, whose Visit overloads add constructors, fields, methods and properties to
 * that shared declaration. Validate then appends the collected let functions and the base class.
 * Method, constructor and accessor bodies come from StatBuilder, which receives this builder as
 * its first argument.
 */
using System;
using System.Reflection;
using System.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom {
	// ==========================================================================
	// A ClassBuilder builds a class from a set of factory classes.
	//
	public class ClassBuilder : SolbevanJITFactoryVisitor  {

		// ------------------------------------------------------------------
		// Data.
		//
		protected SolbevanJITClassFactory factory;
		/// <summary>
		/// The declaration that the Visit overloads add members to. Generate replaces it for each
		/// factory, so members from one factory never end up in the next factory's type.
		/// </summary>
		protected CodeTypeDeclaration resultingCodeDomType;
		/// <summary>
		/// Full name of the class being visited. Visit(SolbevanJITClassFactory) sets it at its
		/// start and resets it to null at its end.
		/// </summary>
		public string currentType;
		/// <summary>
		/// Let functions keyed by signature text. Build replaces the table for each factory, and
		/// Validate copies its values into that factory's type.
		/// </summary>
		private Hashtable letFunctions = new Hashtable();

		// ------------------------------------------------------------------
		// Constructors & static methods.
		//
		public ClassBuilder() {
		}


		/// <summary>
		/// Stores a let function under a key built from its name and each parameter's name and base
		/// type, so a later function with the same key replaces the earlier one. Example: f with
		/// parameter x of base type System.Int32 gives the key "f(x System.Int32 )".
		/// </summary>
		public void AddLetFunction(CodeMemberMethod function)
		{
			string name = function.Name;
			string sign = name + "(";
			foreach (CodeParameterDeclarationExpression expr in function.Parameters)
			{
				// Parameter names are part of the key, so f(a System.Int32) and f(b System.Int32)
				// are kept as two separate functions.
				sign = sign + expr.Name + " " + expr.Type.BaseType + " ";
			}
			sign = sign + ")";
			letFunctions[sign] = function;
		}

		// ------------------------------------------------------------------
		// Accessing.
		//

		// Build the specified factories
		public Type Build(SolbevanJITClassFactory[] factories) {
			// All factories share one compile unit, each in a namespace named after its package.
			// The type name passed to TypeBuilder comes from factories[0], so the array must hold
			// at least one element.
			CodeCompileUnit cUnit = new CodeCompileUnit();

			foreach (SolbevanJITClassFactory factory in factories) {
				// A fresh table for each factory means let functions gathered while generating one
				// factory are added only to that factory's type.
				letFunctions = new Hashtable();
				CodeNamespace ns = new CodeNamespace(factory.GetPackageName());
				cUnit.Namespaces.Add(ns);
				ns.Imports.Add(new CodeNamespaceImport("System"));
				ns.Imports.Add(new CodeNamespaceImport("ILOG.Rules"));
				CodeTypeDeclaration codeDomType = Generate(factory);

				ns.Types.Add(codeDomType);
			}
			return (GenerateType(factories[0].GetFullName(), cUnit));
		}

		// Build the generated type
		private Type GenerateType(string typename, CodeCompileUnit cUnit) {
			TypeBuilder typeBuilder = new TypeBuilder(typename, cUnit);

			return (typeBuilder.BuildType());
		}

		// Generate code for the factory
		CodeTypeDeclaration Generate(SolbevanJITClassFactory factory) {
			// Kept in a field because Validate reads the superclass from it after the visit has
			// finished.
			this.factory = factory;
			factory.Complete();

			// Must exist before Accept, since the Visit overloads add members to this declaration
			// and set its attributes.
			resultingCodeDomType = new CodeTypeDeclaration(factory.GetSimpleName());
			factory.Accept(this);
			CodeTypeDeclaration cType = Validate();
			return (cType);
		}

		CodeTypeDeclaration Validate() {
			CodeTypeMemberCollection cCollection = new CodeTypeMemberCollection();
			// Hashtable order is unspecified, so the let functions appear in no fixed order among
			// themselves, after all the visited members.
			foreach (CodeMemberMethod function in letFunctions.Values)
			{
				cCollection.Add(function);
			}
			resultingCodeDomType.Members.AddRange(cCollection);
			// The superclass's full name becomes a base type of the generated class.
			resultingCodeDomType.BaseTypes.Add(factory.GetSuperClass().GetFullName());
			return resultingCodeDomType;
		}

		public void Visit(SolbevanJITClassFactory ilxjitclassfactory) {
			// Members are visited in a fixed order (constructors, fields, methods, then
			// properties), so the declaration lists them in that order.
			currentType = ilxjitclassfactory.GetFullName();

			for (int i = ilxjitclassfactory.GetConstructorCount(), j = 0; j < i; j++) 
				Visit(ilxjitclassfactory.GetConstructorAt(j));

			for (int k = ilxjitclassfactory.GetFieldCount(), l = 0; l < k; l++) 
				Visit(ilxjitclassfactory.GetFieldAt(l));

			for (int i1 = ilxjitclassfactory.GetMethodCount(), j1 = 0; j1 < i1; j1++) 
				Visit(ilxjitclassfactory.GetMethodAt(j1));

			for (int inte1 = ilxjitclassfactory.GetPropertyCount(), j1e1 = 0; j1e1 < inte1; j1e1++) 
				Visit(ilxjitclassfactory.GetPropertyAt(j1e1));


			// Type attributes come from the class modifiers; JitModifier2ReflectionModifiers
			// decides which ones are kept.
			resultingCodeDomType.TypeAttributes = 
				JitModifier2ReflectionModifiers(ilxjitclassfactory.GetModifiers());

			currentType = null;
		}

		public void Visit(SolbevanJITFieldFactory ilxjitfieldfactory) {
			SolbevanJITType ilxjittype = ilxjitfieldfactory.GetType();
			string s = null;

			// An array is named by its component type plus one comma per extra dimension. A
			// two-dimensional array of System.Int32 becomes "System.Int32[,]", and a
			// one-dimensional one becomes "System.Int32[]".
			if (ilxjittype.GetComponentType() != null) {
				int i = ilxjittype.GetDimensionCount();
				s = ilxjittype.GetComponentType().GetFullName() + "[";
				for (int j = 1; j < i; j++) 
					s = s + ",";
				s = s + "]";
			}
			else
				s = ilxjittype.GetFullName();

			CodeMemberField codemembervariable2 = new
			CodeMemberField(s, ilxjitfieldfactory.GetName());

			codemembervariable2.Attributes = 
				JitModifier2CodeDom( ilxjitfieldfactory.GetModifiers());
			resultingCodeDomType.Members.Add(codemembervariable2);
		}
		public void Visit(SolbevanJITConstructorFactory ilxjitconstructorfactory) {
			// A static constructor becomes a CodeTypeConstructor and skips the base/this call
			// extraction that instance constructors get below.
			if (SolbevanJITModifier.IsStatic(ilxjitconstructorfactory.GetModifiers())) {
				CodeTypeConstructor c = new CodeTypeConstructor();
				for (int i = ilxjitconstructorfactory.GetParameterCount(), j = 0; j < i; j++) {
					SolbevanJITLocal local = ilxjitconstructorfactory.GetParameterAt(j);
					string s = null;
					SolbevanJITType ilxjittype = local.GetType();

					if (ilxjittype.GetComponentType() != null) {
						int k = ilxjittype.GetDimensionCount();
						s = ilxjittype.GetComponentType().GetFullName() + "[";
						for (int l = 1; l < k; l++) 
							s = s + ",";

						s = s + "]";
					}
					else
						s = ilxjittype.GetFullName();

					CodeParameterDeclarationExpression c1 = new CodeParameterDeclarationExpression(s, local.GetName());

					c.Parameters.Add(c1);
				}

				c.Attributes = JitModifier2CodeDom(ilxjitconstructorfactory.GetModifiers());

				SolbevanJITStat stat = ilxjitconstructorfactory.GetBody();
				StatBuilder statbuilder = new StatBuilder(this,stat);
				CodeStatementCollection cStat = statbuilder.Generate();

				c.Statements.AddRange(cStat);
				resultingCodeDomType.Members.Add(c);
			} else {
				CodeConstructor c = new CodeConstructor();
				for (int i2 = ilxjitconstructorfactory.GetParameterCount(), j2 = 0; j2 < i2; j2++) {
					SolbevanJITLocal local = ilxjitconstructorfactory.GetParameterAt(j2);
					string s = null;
					SolbevanJITType ilxjittype = local.GetType();

					if (ilxjittype.GetComponentType() != null) {
						int k = ilxjittype.GetDimensionCount();
						s = ilxjittype.GetComponentType().GetFullName() + "[";
						for (int l = 1; l < k; l++) 
							s = s + ",";

						s = s + "]";
					}
					else
						s = ilxjittype.GetFullName();

					CodeParameterDeclarationExpression c1 = new CodeParameterDeclarationExpression(s, local.GetName());

					c.Parameters.Add(c1);

				}
				c.Attributes = JitModifier2CodeDom(ilxjitconstructorfactory.GetModifiers());

				SolbevanJITStat stat = ilxjitconstructorfactory.GetBody();
				StatBuilder statbuilder = new StatBuilder(this,stat);
				CodeStatementCollection cStat = statbuilder.Generate();

				// If the body starts with a call on base, that statement is removed and its
				// arguments become BaseConstructorArgs, so the call is written as a base
				// initializer rather than as a call inside the body. Reading cStat[0] requires the
				// body to produce at least one statement.
				if (cStat[0] is ExpressionStatement) {
					ExpressionStatement expressionstatement = (ExpressionStatement)cStat[0];
					if (expressionstatement.Expression is CodeMethodInvokeExpression) {
						CodeMethodInvokeExpression codemethodinvokeexpression = (CodeMethodInvokeExpression)expressionstatement.Expression;
						CodeExpression expression = codemethodinvokeexpression.Method.TargetObject;
						if (expression is CodeBaseReferenceExpression) {
							cStat.RemoveAt(0);
							c.BaseConstructorArgs.AddRange(codemethodinvokeexpression.Parameters);
						}
					}
				} else if (cStat[0] is CodeBlockStatement) {
					// When the body is wrapped in a block, the same check runs on the block's
					// first statement. A leading call on this is also moved, in that case into
					// ChainedConstructorArgs.
					CodeBlockStatement codestatement = (CodeBlockStatement)cStat[0];
					CodeStatementCollection codeinitpart = codestatement.Body;
					if (codeinitpart[0] is ExpressionStatement) {            
						ExpressionStatement expressionStatement = (ExpressionStatement) codeinitpart[0];
						if (expressionStatement.Expression is CodeMethodInvokeExpression) {
							CodeMethodInvokeExpression methodInvocation = 
								(CodeMethodInvokeExpression) expressionStatement.Expression;
							CodeExpression target = methodInvocation.Method.TargetObject;
							if (target is CodeBaseReferenceExpression) {
								codeinitpart.RemoveAt(0);
								c.BaseConstructorArgs.AddRange(methodInvocation.Parameters);				
								// Validate rebuilds the block's snippet text from the now shorter
								// body; text built before the removal would still contain the
								// moved call.
								codestatement.Validate();
							} else if (target is CodeThisReferenceExpression) {            
								codeinitpart.RemoveAt(0);
								c.ChainedConstructorArgs.AddRange(methodInvocation.Parameters);
								codestatement.Validate();
							}
						}
					}
				}

				c.Statements.AddRange(cStat);
				resultingCodeDomType.Members.Add(c);
			}
		}

		public void Visit(SolbevanJITMethodFactory ilxjitmethodfactory) {
			// Accessor-shaped methods are left to the property visit: get_ with no parameters and
			// set_ with one are always skipped. Indexer shapes (get_ with one parameter, set_ with
			// two) are skipped only for instance methods. This matches
			// Visit(SolbevanJITPropertyFactory), which drops static indexed properties, so their
			// accessors are emitted here as plain methods. Example: an instance get_Item with one
			// parameter is skipped, while a static one is kept.
			if (ilxjitmethodfactory.GetName().StartsWith("get_") && 
				ilxjitmethodfactory.GetParameterCount() == 0 ||
				ilxjitmethodfactory.GetName().StartsWith("set_") && 
				ilxjitmethodfactory.GetParameterCount() == 1) {
				return;
			}
			else if (ilxjitmethodfactory.GetName().StartsWith("get_") && 
				ilxjitmethodfactory.GetParameterCount() == 1 ||
				ilxjitmethodfactory.GetName().StartsWith("set_") && 
				ilxjitmethodfactory.GetParameterCount() == 2) {
				if (! SolbevanJITModifier.IsStatic(ilxjitmethodfactory.GetModifiers())) {
					return;
				}
			}

			CodeMemberMethod cCodeMemberMethod = new CodeMemberMethod();
			cCodeMemberMethod.Name = ilxjitmethodfactory.GetName();


			for (int i = ilxjitmethodfactory.GetParameterCount(), j = 0; j < i; j++) {
				SolbevanJITLocal local = ilxjitmethodfactory.GetParameterAt(j);
				SolbevanJITType ilxjittype = local.GetType();
				string s = null;

				if (ilxjittype.GetComponentType() != null) {
					int k = ilxjittype.GetDimensionCount();
					s = ilxjittype.GetComponentType().GetFullName() + "[";
					for (int l = 1; l < k; l++) 
						s = s + ",";

					s = s + "]";
				}
				else
					s = ilxjittype.GetFullName();

				CodeParameterDeclarationExpression c = new CodeParameterDeclarationExpression(s,local.GetName());
				cCodeMemberMethod.Parameters.Add(c);

			}
			cCodeMemberMethod.Attributes = 
				JitModifier2CodeDom( ilxjitmethodfactory.GetModifiers());

			SolbevanJITStat stat = ilxjitmethodfactory.GetBody();
			StatBuilder statbuilder = new StatBuilder(this,stat);
			CodeStatementCollection cStat = statbuilder.Generate();
			cCodeMemberMethod.Statements.AddRange(cStat);

			// The return type goes through MakeType, which handles nested arrays and generic
			// arguments; the parameters above use the simpler component-plus-commas array naming.
			cCodeMemberMethod.ReturnType = MakeType(ilxjitmethodfactory.GetReturnType());
			resultingCodeDomType.Members.Add(cCodeMemberMethod);

		}

		public void Visit(SolbevanJITPropertyFactory ilxjitpropertyfactory) {        
			int i = ilxjitpropertyfactory.GetIndexParameterCount();
			// Static properties with index parameters are not emitted as properties; their
			// accessor methods are kept by Visit(SolbevanJITMethodFactory) instead.
			if (SolbevanJITModifier.IsStatic(ilxjitpropertyfactory.GetModifiers()) && i > 0) 
				return;

			CodeMemberProperty cprop = new CodeMemberProperty();
			for (int j = 0; j < i; j++) {
				SolbevanJITLocal param = ilxjitpropertyfactory.GetIndexParameterAt(j);
				// Index parameter types use the plain full name, without the array formatting
				// applied to method parameters.
				CodeParameterDeclarationExpression codeParam = new CodeParameterDeclarationExpression(param.GetType().GetFullName(), param.GetName());
				cprop.Parameters.Add(codeParam);
			}

			cprop.Attributes = 
				JitModifier2CodeDom(ilxjitpropertyfactory.GetModifiers());

			// Every indexed property is named Item, whatever name the factory gives it.
			if (i == 0) 
				cprop.Name = ilxjitpropertyfactory.GetName();
			else 
				cprop.Name = "Item";
			
			cprop.Type = new CodeTypeReference(ilxjitpropertyfactory.GetType().GetFullName());

			// HasGet is set whenever a get method exists, but statements are generated only when
			// that method is a SolbevanJITMethodFactory. Otherwise the getter has an empty body.
			if (ilxjitpropertyfactory.GetGetMethod() != null) {
				cprop.HasGet = true;
				SolbevanJITFunction function = ilxjitpropertyfactory.GetGetMethod();
				if (function is SolbevanJITMethodFactory) {
					SolbevanJITMethodFactory mthdFc = (SolbevanJITMethodFactory)function;
					SolbevanJITStat stat = mthdFc.GetBody();
					StatBuilder statbuilder = new StatBuilder(this,stat);
					CodeStatementCollection cStat = statbuilder.Generate();
					cprop.GetStatements.AddRange(cStat);
				}
			}
			// The setter follows the same rule as the getter.
			if (ilxjitpropertyfactory.GetSetMethod() != null) {
				cprop.HasSet = true;
				SolbevanJITFunction function = ilxjitpropertyfactory.GetSetMethod();
				if (function is SolbevanJITMethodFactory) {
					SolbevanJITMethodFactory mthdFc = (SolbevanJITMethodFactory)function;
					SolbevanJITStat stat = mthdFc.GetBody();
					StatBuilder statbuilder = new StatBuilder(this,stat);
					CodeStatementCollection cStat = statbuilder.Generate();
					cprop.SetStatements.AddRange(cStat);
				}
			}
			resultingCodeDomType.Members.Add(cprop);      
		}

		public CodeTypeReference MakeType(SolbevanJITType type) {
			string name = null;
			if (type.IsArray()) {
				SolbevanJITType compType = type.GetComponentType();
				name = compType.GetFullName();
				int dims = type.GetDimensionCount();
				// A one-dimensional array adds one "[]" for each level of component nesting below
				// its outer component. When the component is not itself an array, the result is
				// simply the component name plus "[]".
				if (dims == 1) {
					if (compType.GetComponentType() == null) {
						name = name + "[]";
					}
					else {
						compType = compType.GetComponentType();
						while (compType != null) {
							name = name + "[]";
							compType = compType.GetComponentType();
						}
					}
				}
				else {
					// More dimensions give one bracket pair holding dims - 1 commas; for example,
					// 3 dimensions of System.Double become "System.Double[,,]".
					name = name + "[";
					for (int i = 0; i < dims - 1; i++) {
						name = name + ",";
					}
					name = name + "]";
				}
			}
			else if (type.IsGeneric() && type is SolbevanJITNativeClass) {
				SolbevanJITNativeClass generic = (SolbevanJITNativeClass) type;
				System.Type t = generic.GetNativeClass();
				// The CLR name of a generic definition carries an arity suffix, as in
				// System.Collections.Generic.List`1. It is cut at the backtick and the declared
				// type parameters are appended, giving for example
				// "System.Collections.Generic.List<System.String>".
				string s = t.GetGenericTypeDefinition().FullName;
				int cpos = 0;
				if((cpos = s.IndexOf("`")) > 0 )
					s = s.Substring(0,cpos);
				name = s + "<";
				for(int i = 0;i<generic.GetDeclaredTypeParameterCount();i++) {
					SolbevanJITType typeParam = generic.GetDeclaredTypeParameterAt(i);
					name = name + typeParam.GetFullName();
					if(i < generic.GetDeclaredTypeParameterCount()-1) 
						name = name + ",";                    
				}
				name = name + ">";
			}
			else { 
				name = type.GetFullName();
			}
			return new CodeTypeReference(name);
		}


		public CodeExpression Cast(SolbevanJITExpr expression, CodeExpression ce) {
			SolbevanJITType clazz = expression.GetType();
			return Cast(clazz,ce);
		}

		/// <summary>
		/// Wraps ce in a cast to type unless the cast is redundant. That is the case for a literal
		/// whose runtime type matches the target or is assignable to it, or for an existing cast to
		/// such a type. Names that Type.GetType cannot resolve count as a match only when the
		/// strings are equal.
		/// </summary>
		public CodeExpression Cast(SolbevanJITType type, CodeExpression ce) {
			if (ce is CodePrimitiveExpression) {
				// A target whose full name is exactly T leaves the literal uncast.
				if (type.GetFullName().Equals("T")) 
					return ce;
				CodePrimitiveExpression cpe = (CodePrimitiveExpression)ce;
				string primitiveTypeString = cpe.Value.GetType().FullName;
				string cepTypeString = type.GetFullName();
				if ((primitiveTypeString == cepTypeString) || (System.Type.GetType(cepTypeString) != null &&
					System.Type.GetType(primitiveTypeString) != null &&
					System.Type.GetType(cepTypeString).IsAssignableFrom(System.Type.GetType(primitiveTypeString)) ))
					return ce;
			} else if (ce is CodeCastExpression) {
				CodeCastExpression cce = (CodeCastExpression)ce;
				string cceTypeString = cce.TargetType.BaseType;
				string cepTypeString = type.GetFullName();
				if ((cceTypeString == cepTypeString) || (System.Type.GetType(cceTypeString)!=null &&
					System.Type.GetType(cepTypeString) !=null &&
					System.Type.GetType(cepTypeString).IsAssignableFrom(System.Type.GetType(cceTypeString))))
					return ce;
			}
			else if (ce is CodeNullExpression && (System.Type.GetType(type.GetFullName())!=null &&
					System.Type.GetType(type.GetFullName()).IsValueType)) {
				// A null aimed at a value type is replaced by the literal 0 before casting; null
				// to System.Int32 becomes a cast of 0 to System.Int32.
				ce = new CodePrimitiveExpression(0);
			}
			CodeCastExpression cce2 = new CodeCastExpression();
			cce2.TargetType = MakeType(type);
			cce2.Expression = ce;

			return cce2;
		}

		/// <summary>
		/// Unlike the other overloads, this one always adds the cast, with no redundancy check and
		/// no MakeType formatting.
		/// </summary>
		public CodeExpression Cast(string typename, CodeExpression ce) {
			CodeCastExpression cce = new CodeCastExpression();
			cce.TargetType = new CodeTypeReference(typename);
			cce.Expression =ce;
			return cce;
		}


		/// <summary>
		/// Each modifier flag is mapped on its own and ORed into the result: internal becomes
		/// Assembly, protected becomes Family, and the others become the CodeDom flag of the same
		/// name.
		/// </summary>
		public MemberAttributes JitModifier2CodeDom(int mod) {
			MemberAttributes modifier = 0;
			if (SolbevanJITModifier.IsAbstract(mod)) {
				modifier = modifier | MemberAttributes.Abstract;
			}
			if (SolbevanJITModifier.IsOverride(mod)) {
				modifier = modifier | MemberAttributes.Override;
			}
			if (SolbevanJITModifier.IsPrivate(mod)) {
				modifier = modifier | MemberAttributes.Private;
			}
			if (SolbevanJITModifier.IsPublic(mod)) {
				modifier = modifier | MemberAttributes.Public;
			}
			if (SolbevanJITModifier.IsStatic(mod)) {
				modifier = modifier | MemberAttributes.Static;
			}
			if (SolbevanJITModifier.IsInternal(mod)) {
				modifier = modifier | MemberAttributes.Assembly;
			}
			if (SolbevanJITModifier.IsNew(mod)) {
				modifier = modifier | MemberAttributes.New;
			}
			if (SolbevanJITModifier.IsProtected(mod)) {
				modifier = modifier | MemberAttributes.Family;
			}
			// A member with none of public, protected, private or internal gets FamilyAndAssembly
			// added.
			if (!SolbevanJITModifier.IsPublic(mod) && !SolbevanJITModifier.IsProtected(mod) && !SolbevanJITModifier.IsPrivate(mod) && !SolbevanJITModifier.IsInternal(mod)) {
				modifier = modifier | MemberAttributes.FamilyAndAssembly;
			}
			return modifier;
		}

		public TypeAttributes JitModifier2ReflectionModifiers(int mod) {
			// NotPublic is the zero value, so a class that is not public gets no visibility flag.
			// Only abstract, final (as Sealed) and public are carried over; other modifiers, such
			// as static, are not mapped.
			TypeAttributes modifier = TypeAttributes.NotPublic;

			if (SolbevanJITModifier.IsAbstract(mod)) {
				modifier = modifier | TypeAttributes.Abstract;
			}

			if (SolbevanJITModifier.IsFinal(mod)) {
				modifier = modifier | TypeAttributes.Sealed;
			}
			if (SolbevanJITModifier.IsPublic(mod)) {
				modifier = modifier | TypeAttributes.Public;
			} 
			return modifier;
		}
	}
}
