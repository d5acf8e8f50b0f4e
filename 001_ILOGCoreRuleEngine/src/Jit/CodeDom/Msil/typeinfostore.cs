/*
 * Tracks types and names while a CodeDOM tree is walked, so that an expression, variable or member
 * can be asked for its type. Declared types from the compile unit and types loaded by reflection
 * from referenced assemblies share one cache keyed by full name, with "+" before nested type names
 * and suffixes such as "[]" or "[,]" for arrays. Callers must keep the Enter and Leave calls
 * balanced: EnterNamespace, EnterType, EnterMember and EnterBlock push onto stacks that
 * CurrentClass, CurrentMember and variable lookup read. Expressions resolve through
 * ResolveTypeFromExpression and ResolveMember, which call each other and walk BaseTypeInfo chains;
 * unresolved names yield null, while CurrentClass and ResolveParameters throw.
 */
using System;
using System.CodeDom;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
	/// <summary>
	/// Holds all state for one tree walk; Clear resets it for the next walk but keeps the search
	/// paths.
	/// </summary>
	public class TypeInfoStore
	{
		/// <summary>
		/// Path from the outermost namespace down to the current member; the top is the innermost
		/// element, and enumeration runs from the top down.
		/// </summary>
		private Stack<CodeObject> currentLocation = new Stack<CodeObject>();
		/// <summary>
		/// One dictionary of local variable types per entered block, pushed and popped in step with
		/// parameterScopeStack.
		/// </summary>
		private Stack<Dictionary<string, TypeInfo>> variableScopeStack = new Stack<Dictionary<string, TypeInfo>>();
		private Stack<Dictionary<string, TypeInfo>> parameterScopeStack = new Stack<Dictionary<string, TypeInfo>>();
		/// <summary>
		/// Keyed by full names such as "NS.Outer+Inner", "System.Int32" or "NS.Foo[][,]"; filled by
		/// GatherTypeInfo, ResolveTypeFromType and the array generation in ResolveType.
		/// </summary>
		private Dictionary<string, TypeInfo> typeCache = new Dictionary<string, TypeInfo>();
		private List<Assembly> referencedAssemblies = new List<Assembly>();
		/// <summary>
		/// Maps each namespace name to the namespaces it imports; only the first CodeNamespace seen
		/// with a given name is recorded.
		/// </summary>
		private Dictionary<string, List<string>> namespaceImports = new Dictionary<string, List<string>>();
		/// <summary>
		/// Filled lazily by the SearchPaths property on first use.
		/// </summary>
		private List<string> searchPaths = new List<string>();

		/// <summary>
		/// One "key=value" line per cache entry, using each value's own ToString.
		/// </summary>
		public override string ToString()
		{
			StringBuilder str = new StringBuilder();
			foreach (KeyValuePair<string, TypeInfo> entry in typeCache)
			{
				str.AppendFormat("{0}={1}\n", entry.Key, entry.Value);
			}
			return str.ToString();
		}

		public string CurrentNamespaceName
		{
			get
			{
				string name = "";

				// Stack enumeration starts at the innermost element, so each outer namespace is
				// prepended: for outer "A" and inner "B" the name grows "B." then "A.B.", and the
				// trailing dot is trimmed to "A.B". Outside any namespace the result is an empty
				// string.
				foreach (CodeObject ro in currentLocation)
				{
					if (ro is CodeNamespace)
					{
						name = ((CodeNamespace) ro).Name + "." + name;
					}
				}

				if (name.EndsWith("."))
				{
					name = name.TrimEnd('.');
				}

				return name;
			}
		}

		public string CurrentClassName
		{
			get
			{
				string name = "";

				// Same walk as CurrentNamespaceName, but type declarations add "+" so the name
				// matches the cache keys for nested types, and members are skipped. With namespace
				// "A", type "B" and nested type "C" entered, the name grows "C+", "B+C+",
				// "A.B+C+", and the trailing "+" is trimmed to "A.B+C".
				foreach (CodeObject ro in currentLocation)
				{
					if (ro is CodeNamespace)
					{
						name = ((CodeNamespace) ro).Name + "." + name;
					}
					else if (ro is CodeTypeDeclaration)
					{
						name = ((CodeTypeDeclaration) ro).Name + "+" + name;
					}
				}

				if (name.EndsWith("."))
				{
					name = name.TrimEnd('.');
				}

				if (name.EndsWith("+"))
				{
					name = name.TrimEnd('+');
				}

				return name;
			}
		}

		/// <summary>
		/// Needs the enclosing namespace to have been gathered, which EnterNamespace does; throws
		/// when the computed name is not a key in the cache.
		/// </summary>
		public TypeInfo CurrentClass
		{
			get
			{
				string name = CurrentClassName;

				if (typeCache.ContainsKey(name))
				{
					return typeCache[name];
				}

				throw new InvalidOperationException(
					"Current class not found in declared types.");
			}
		}

		/// <summary>
		/// Returns null unless the innermost location is a method or property; CodeConstructor
		/// derives from CodeMemberMethod, so constructors are included. The member's name is the
		/// class full name, a dot and the member name.
		/// </summary>
		public TypeMemberInfo CurrentMember
		{
			get
			{
				TypeMemberInfo result = null;

				// Peek throws on an empty location stack, so this must be read inside at least one
				// Enter call.
				CodeObject codeMember = currentLocation.Peek();

				if (codeMember is CodeMemberMethod)
				{
					CodeMemberMethod method = (CodeMemberMethod) codeMember;
					TypeInfo type = CurrentClass;

					result = new DeclaredTypeMemberInfo(CurrentClass, method,
						type.FullName + '.' + method.Name);
				}
				else if (codeMember is CodeMemberProperty)
				{
					CodeMemberProperty prop = (CodeMemberProperty) codeMember;
					TypeInfo type = CurrentClass;

					result = new DeclaredTypeMemberInfo(CurrentClass, prop, type.FullName
						+ '.' + prop.Name);
				}

				return result;
			}
		}

		/// <summary>
		/// Loads the unit's referenced assemblies first, so that base types of declared types can
		/// be found in them when each namespace is gathered.
		/// </summary>
		public void GatherTypeInfo(CodeCompileUnit cu)
		{
			AddAssemblyReferences(cu.ReferencedAssemblies);

			foreach (CodeNamespace cns in cu.Namespaces)
			{
				GatherTypeInfo(cns);
			}
		}

		public void GatherTypeInfo(CodeNamespace ns)
		{
			if (!namespaceImports.ContainsKey(ns.Name))
			{
				List<String> classList = new List<String>();
				foreach (CodeNamespaceImport i in ns.Imports)
				{
					classList.Add(i.Namespace);
				}
				namespaceImports.Add(ns.Name, classList);
			}

			foreach (CodeTypeDeclaration ctd in ns.Types)
			{
				foreach (KeyValuePair<string, TypeInfo> type in GatherTypeInfo(ctd,
					String.IsNullOrEmpty(ns.Name) ? String.Empty : ns.Name + "."))
				{
					// The iterator yields an outer type before its nested types, so gathering a
					// namespace again (as EnterNamespace does after this pass) meets the outer key
					// first and adds nothing more for that declaration; the break also skips the
					// remaining nested types of that one declaration.
					if (typeCache.ContainsKey(type.Key))
					{
						break;
					}
					typeCache.Add(type.Key, type.Value);
				}
			}
			// Declared types are copied to a list first because resolving base types can add
			// entries to typeCache, and a dictionary cannot be changed while it is enumerated.
			// Every declared type in the cache is relinked on each call, not only the types of
			// this namespace.
			List<KeyValuePair<string, TypeInfo>> declaredTypes = new List<KeyValuePair<string, TypeInfo>>();
			foreach (KeyValuePair<string, TypeInfo> pair in typeCache)
			{
				if (pair.Value is DeclaredTypeInfo)
				{
					declaredTypes.Add(pair);
				}
			}
			foreach (KeyValuePair<string, TypeInfo> pair in declaredTypes)
			{
				CodeTypeDeclaration type = ((DeclaredTypeInfo) pair.Value).DeclaredType;
				// Only the first listed base type is used, and only when it resolves to a
				// non-interface type; otherwise BaseTypeInfo is left as it was, so member lookups
				// stop at this type.
				if (type.BaseTypes.Count > 0)
				{
					TypeInfo t = ResolveTypeFromTypeReference(type.BaseTypes[0]);
					if (t != null && !t.IsInterface)
						((DeclaredTypeInfo) pair.Value).BaseTypeInfo = t;
				}
			}
		}

		/// <summary>
		/// Lazily yields the type and then, depth first, each nested declaration; a nested type's
		/// key is its parent's full name, a "+" and its own name, e.g. "NS.Outer+Inner".
		/// </summary>
		private IEnumerable<KeyValuePair<string, TypeInfo>> GatherTypeInfo(
			CodeTypeDeclaration type, string prefix)
		{
			string fullName = prefix + type.Name;

			yield return new KeyValuePair<string, TypeInfo>(
				fullName, new DeclaredTypeInfo(type, fullName));

			foreach (CodeTypeMember member in type.Members)
			{
				if (member is CodeTypeDeclaration)
				{
					foreach (KeyValuePair<string, TypeInfo> memberType in
						GatherTypeInfo((CodeTypeDeclaration) member, fullName + "+"))
					{
						yield return memberType;
					}
				}
			}
		}

		/// <summary>
		/// Empties every stack and cache except searchPaths, which keep their values.
		/// </summary>
		public void Clear()
		{
			currentLocation.Clear();
			variableScopeStack.Clear();
			parameterScopeStack.Clear();
			typeCache.Clear();
			namespaceImports.Clear();
			referencedAssemblies.Clear();
		}

		public void EnterNamespace(CodeNamespace ns)
		{
			currentLocation.Push(ns);
			GatherTypeInfo(ns);
		}

		public void LeaveNamespace()
		{
			currentLocation.Pop();
		}

		public void EnterType(CodeTypeDeclaration ctd)
		{
			currentLocation.Push(ctd);
		}

		public void LeaveType()
		{
			currentLocation.Pop();
		}

		/// <summary>
		/// Registers a local made up by the emitter under a name not yet used in the innermost
		/// block, and returns that name; needs an entered block, since Peek throws otherwise.
		/// </summary>
		public string AddUniqueVariableNameForCurrentBlock(CodeTypeReference type)
		{
			Dictionary<string, TypeInfo> locals = variableScopeStack.Peek();
			string baseVariableName = "CodeDom$Unq$Var$";
			int suffix = 0;

			if (locals.Count > 0)
			{
				// One pass over the locals: the while runs at most once, so it acts as an if, and
				// the candidate suffix goes up by one each time a key equals it. With locals in
				// the order "x", "CodeDom$Unq$Var$0", "CodeDom$Unq$Var$1", the suffix reaches 2.
				// Each key is compared only with the candidate current at that moment.
				foreach (KeyValuePair<string, TypeInfo> local in locals)
				{
					while (string.CompareOrdinal(local.Key, baseVariableName + suffix) == 0)
					{
						suffix++;
						break;
					}
				}
			}

			string name = baseVariableName + suffix;

			TypeInfo ti = ResolveTypeFromTypeReference(type);
			// Dictionary.Add throws if the chosen name is already present; the stored type is null
			// when the reference cannot be resolved.
			locals.Add(name, ti);
			return name;
		}


		/// <summary>
		/// Returns a copy of the innermost block only; outer blocks and parameters are left out,
		/// and changes to the copy do not reach the store.
		/// </summary>
		public Dictionary<string, TypeInfo> GetCurrentLocalVariables()
		{
			Dictionary<string, TypeInfo> localVariables = new Dictionary<string, TypeInfo>();

			Dictionary<string, TypeInfo> local = variableScopeStack.Peek();

			foreach (KeyValuePair<string, TypeInfo> variable in local)
			{
				localVariables.Add(variable.Key, variable.Value);
			}

			return localVariables;
		}

		public void EnterMember(CodeTypeMember e)
		{
			currentLocation.Push(e);
		}

		public void LeaveMember()
		{
			currentLocation.Pop();
		}

		/// <summary>
		/// Must be paired with LeaveBlock, since every call pushes one parameter dictionary and one
		/// locals dictionary. Null collections are treated as empty.
		/// </summary>
		public void EnterBlock(
			CodeParameterDeclarationExpressionCollection parameters,
			CodeStatementCollection statements)
		{
			if (parameters == null)
				parameters = new CodeParameterDeclarationExpressionCollection();
			if (statements == null)
				statements = new CodeStatementCollection();

			Dictionary<string, TypeInfo> param = new Dictionary<string, TypeInfo>();

			foreach (CodeParameterDeclarationExpression o in parameters)
			{
				// The parameter's TypeInfo is taken from the shared cache, so a ref or out
				// parameter gets its own copy before Direction is set; every other use of that
				// type keeps the cached one unchanged.
				TypeInfo info = ResolveTypeFromExpression(o);
				if (o.Direction != FieldDirection.In)
					info = info.Copy();
				info.Direction = o.Direction;
				param.Add(o.Name, info);
			}

			parameterScopeStack.Push(param);

			Dictionary<string, TypeInfo> locals = new Dictionary<string, TypeInfo>();

			// Locals are collected up front from statements directly in the block and from those
			// one level inside a CodeBlockStatement; declarations nested in other statements or in
			// deeper blocks are not registered here. A repeated name throws from Dictionary.Add.
			foreach (CodeStatement o in statements)
			{
				if (o is CodeVariableDeclarationStatement)
				{
					CodeVariableDeclarationStatement vari = (CodeVariableDeclarationStatement) o;
					TypeInfo info = ResolveTypeFromTypeReference(vari.Type);
					locals.Add(vari.Name, info);
				}
				else if (o is CodeBlockStatement)
				{
					CodeBlockStatement cbs = (CodeBlockStatement) o;
					foreach (CodeStatement cs in cbs.Body)
					{
						if (cs is CodeVariableDeclarationStatement)
						{
							CodeVariableDeclarationStatement vari = (CodeVariableDeclarationStatement) cs;
							TypeInfo info = ResolveTypeFromTypeReference(vari.Type);
							locals.Add(vari.Name, info);
						}
					}
				}
			}

			variableScopeStack.Push(locals);
		}

		/// <summary>
		/// Pops both stacks and does nothing for an empty one, so an extra call is not an error.
		/// </summary>
		public void LeaveBlock()
		{
			if (parameterScopeStack.Count > 0)
				parameterScopeStack.Pop();

			if (variableScopeStack.Count > 0)
				variableScopeStack.Pop();
		}

		/// <summary>
		/// Searches the locals of every open block, innermost first, before any parameters, so a
		/// local shadows a parameter of the same name even when the parameter belongs to an inner
		/// block. Returns null when the name is found nowhere.
		/// </summary>
		public TypeInfo GetVariableFromLocalScope(string variable)
		{
			foreach (Dictionary<string, TypeInfo> locals in variableScopeStack)
			{
				if (locals.ContainsKey(variable))
					return locals[variable];
			}

			foreach (Dictionary<string, TypeInfo> pars in parameterScopeStack)
			{
				if (pars.ContainsKey(variable))
					return pars[variable];
			}

			return null;
		}

		/// <summary>
		/// Returns null for a null reference or an empty base type name.
		/// </summary>
		public TypeInfo ResolveTypeFromTypeReference(CodeTypeReference e)
		{
			TypeInfo toReturn = null;

			if (e == null || e.BaseType.Length <= 0)
				return toReturn;

			List<int> s = new List<int>();

			// Unwraps nested array references and records their ranks from the outermost in: for a
			// rank-2 array of "System.Int32", s becomes [2] and the element name "System.Int32" is
			// what gets resolved.
			while (e.ArrayElementType != null && e.ArrayRank > 0)
			{
				s.Add(e.ArrayRank);
				e = e.ArrayElementType;
			}

			return ResolveType(e.BaseType, s, e.TypeArguments);
		}

		/// <summary>
		/// Builds a lookup key and tries, in order, the cache, the cache under the current
		/// namespace, the referenced assemblies, and then declared types reachable through imports
		/// or nesting.
		/// </summary>
		private TypeInfo ResolveType(string typeName, List<int> withDimensions,
			CodeTypeReferenceCollection arguments)
		{
			TypeInfo toReturn = null;

			if (withDimensions == null)
				withDimensions = new List<int>();

			string args = string.Empty;

			// Generic references get the arity suffix and the full names of the resolved
			// arguments, e.g. "List" with one argument resolving to "System.Int32" gives
			// "List`1[System.Int32]"; arguments that do not resolve are dropped from the bracket
			// list.
			if (arguments.Count > 0)
			{
				typeName += "`" + arguments.Count;
				bool first = true;
				args += "[";

				foreach (CodeTypeReference type in arguments)
				{
					TypeInfo ti = ResolveTypeFromTypeReference(type);
					if (ti != null)
					{
						args += (first ? string.Empty : ",") + ti.FullName;
						first = false;
					}
				}
				args += "]";
			}

			string key = typeName + args;

			// Each recorded rank adds brackets holding rank minus one commas: ranks [1, 3] append
			// "[]" and then "[,,]".
			foreach (int dim in withDimensions)
			{
				key += "[";
				if (dim > 1)
				{
					for (int j = 1; j < dim; j++) key += ",";
				}
				key += "]";
			}

			if (typeCache.ContainsKey(key))
			{
				toReturn = typeCache[key];
			}
			else if (typeCache.ContainsKey(CurrentNamespaceName + "." + key))
			{
				toReturn = typeCache[CurrentNamespaceName + "." + key];
			}
			else
			{
				// Reached only when both cache lookups miss; a type found by reflection is also
				// cached by ResolveTypeFromType.
				toReturn = ResolveTypeInAssemblies(key);

				if (toReturn == null)
				{
					DeclaredTypeInfo type = ResolveTypeInCurrentContext(key);
					if (type == null)
					{
						// When the decorated key is unknown, the bare name (with any arity suffix
						// but no arguments or brackets) is tried, and array types over it are
						// built and cached as needed.
						type = ResolveTypeInCurrentContext(typeName);
						if (type != null)
						{
							String baseName = type.FullName;
							baseName += args;
							if (withDimensions.Count > 0)
							{
								DeclaredTypeInfo sourceType = type;
								foreach (int dim in withDimensions)
								{
									baseName += "[";
									if (dim > 1)
									{
										for (int j = 1; j < dim; j++) baseName += ",";
									}
									baseName += "]";
									{
										// Each dimension wraps the previous type and uses
										// System.Array as its base: for declared "NS.Foo" with
										// ranks [1, 2] this caches "NS.Foo[]" and then
										// "NS.Foo[][,]", whose source is the first, and returns
										// the last. Existing cache entries are not replaced, but
										// the new object is still used as the next source.
										DeclaredTypeInfo generatedType = new DeclaredTypeInfo(
												type.DeclaredType, baseName, ResolveTypeFromType(typeof (Array)),
												sourceType, dim);
										if (!typeCache.ContainsKey(generatedType.FullName))
										{
											typeCache.Add(generatedType.FullName, generatedType);
										}
										sourceType = generatedType;
									}
								}

								type = sourceType;
							}
						}
					}

					toReturn = type;
				}
			}

			return toReturn;
		}

		/// <summary>
		/// Matches declared types only, never reflected ones.
		/// </summary>
		private DeclaredTypeInfo ResolveTypeInCurrentContext(
			string typeName)
		{
			List<string> pos_imports = new List<string>();

			// Candidates come from every gathered namespace, not just the current one: each
			// namespace's imports followed by the namespace's own name. The first cache hit for
			// "candidate.typeName" is returned.
			foreach (KeyValuePair<string, List<string>> item in namespaceImports)
			{
				pos_imports.AddRange(item.Value);
				pos_imports.Add(item.Key);
			}

			foreach (String n in pos_imports)
			{
				String s = n + '.' + typeName;
				if (typeCache.ContainsKey(s) && typeCache[s] is DeclaredTypeInfo)
				{
					return (DeclaredTypeInfo) typeCache[s];
				}
			}

			// Falls back to a type nested directly in any declared type, e.g. "NS.Outer+Inner" for
			// "Inner"; the first match in cache order is returned.
			foreach (KeyValuePair<string, TypeInfo> item in typeCache)
			{
				if (item.Value is DeclaredTypeInfo)
				{
					String s = item.Key + '+' + typeName;
					if (typeCache.ContainsKey(s) && typeCache[s] is DeclaredTypeInfo)
					{
						return (DeclaredTypeInfo) typeCache[s];
					}
				}
			}

			return null;
		}

		public Assembly[] GetReferencedAssemblies()
		{
			return referencedAssemblies.ToArray();
		}

		/// <summary>
		/// Tries the name as a full name in each assembly, ignoring case, and then prefixed with
		/// each import, matching case.
		/// </summary>
		private TypeInfo ResolveTypeInAssemblies(string typeName)
		{
			Type type = null;
			TypeInfo typeInfo = null;

			foreach (Assembly assembly in referencedAssemblies)
			{
				if ((type = assembly.GetType(typeName, false, true)) != null)
				{
					typeInfo = ResolveTypeFromType(type);
					break;
				}
			}

			if (typeInfo == null)
			{
				String ns = CurrentNamespaceName;
				List<String> pos_imports = new List<String>();

				// Uses the imports of the current namespace when it has been gathered; otherwise
				// the imports of all namespaces are pooled.
				if (ns.Length > 0 && namespaceImports.ContainsKey(ns))
				{
					pos_imports.AddRange(namespaceImports[ns]);
				}
				else
				{
					foreach (KeyValuePair<string, List<string>> item in
						namespaceImports)
					{
						pos_imports.AddRange(item.Value);
					}
				}

				foreach (string n in pos_imports)
				{
					String s = n + "." + typeName;

					// The break leaves only the assembly loop, so the import loop goes on, and
					// when several imports match, the type from the last one is kept.
					foreach (Assembly assembly in referencedAssemblies)
					{
						if ((type = assembly.GetType(s, false)) != null)
						{
							typeInfo = ResolveTypeFromType(type);
							break;
						}
					}
				}
			}

			return typeInfo;
		}

		/// <summary>
		/// Caches a ReflectedTypeInfo under the type's FullName on first request, so repeated calls
		/// return the same object.
		/// </summary>
		public TypeInfo ResolveTypeFromType(Type type)
		{
			if (!typeCache.ContainsKey(type.FullName))
			{
				typeCache.Add(type.FullName, new ReflectedTypeInfo(type));
			}
			return typeCache[type.FullName];
		}

		/// <summary>
		/// Finds the member an expression refers to, or returns null. For member access the target
		/// expression's type is used, or the current class when there is no target or its type does
		/// not resolve; lookup then walks the BaseTypeInfo chain until a member is found.
		/// </summary>
		public TypeMemberInfo ResolveMember(CodeExpression e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			if (!(e is CodeMethodInvokeExpression) && !(e is CodeFieldReferenceExpression)
				&& !(e is CodePropertyReferenceExpression)
				&& !(e is CodeIndexerExpression)
				&& !(e is CodeEventReferenceExpression)
				&& !(e is CodeObjectCreateExpression))
			{
				throw new ArgumentException(
					"e must be one of CodeMethodInvokeExpression, CodeFieldReferenceExpression, CodeObjectCreateExpression or CodePropertyReferenceExpression.");
			}

			TypeMemberInfo toReturn = null;

			if (e is CodeMethodInvokeExpression)
			{
				CodeMethodInvokeExpression mie = (CodeMethodInvokeExpression) e;
				CodeMethodReferenceExpression mrefe = mie.Method;

				TypeInfo type = null;

				if (mrefe.TargetObject != null)
				{
					type = ResolveTypeFromExpression(mrefe.TargetObject);
				}

				if (type == null)
				{
					type = CurrentClass;
				}
				else if (type.IsArray)
				{
					// Methods called on an array are looked up on System.Object.
					type = ResolveTypeFromType(typeof (object));
				}

				for (TypeInfo info = type; toReturn == null && info != null; info = info.BaseTypeInfo)
				{
					// The resolver delegate lets the TypeInfo turn its own parameter type
					// references into TypeInfo values to match against the argument types;
					// ResolveParameters throws if the type of any argument cannot be resolved.
					toReturn = info.GetMethod(ResolveTypeFromTypeReference, mrefe.MethodName,
						ResolveParameters(mie.Parameters));
				}
			}
			else if (e is CodeFieldReferenceExpression)
			{
				CodeFieldReferenceExpression fre = (CodeFieldReferenceExpression) e;

				TypeInfo type = fre.TargetObject == null ? null : ResolveTypeFromExpression(fre
					.TargetObject);

				if (type == null)
				{
					type = CurrentClass;
				}

				for (TypeInfo info = type; toReturn == null && info != null; info = info.BaseTypeInfo)
				{
					toReturn = info.GetField(fre.FieldName);
				}
			}
			else if (e is CodePropertyReferenceExpression)
			{
				CodePropertyReferenceExpression fre = (CodePropertyReferenceExpression) e;

				TypeInfo type = fre.TargetObject == null ? null : ResolveTypeFromExpression(fre
					.TargetObject);

				if (type == null)
				{
					type = CurrentClass;
				}

				for (TypeInfo info = type; toReturn == null && info != null; info = info.BaseTypeInfo)
				{
					toReturn = info.GetProperty(fre.PropertyName);
				}
			}
			else if (e is CodeIndexerExpression)
			{
				CodeIndexerExpression fre = (CodeIndexerExpression) e;

				TypeInfo type = fre.TargetObject == null ? null : ResolveTypeFromExpression(fre
					.TargetObject);

				if (type == null)
				{
					type = CurrentClass;
				}

				for (TypeInfo info = type; toReturn == null && info != null; info = info.BaseTypeInfo)
				{
					toReturn = info.GetIndexerProperty(
						ResolveTypeFromTypeReference, ResolveParameters(fre
							.Indices));

				}
			}
			else if (e is CodeEventReferenceExpression)
			{
				CodeEventReferenceExpression fre = (CodeEventReferenceExpression) e;

				TypeInfo type = fre.TargetObject == null ? null : ResolveTypeFromExpression(fre
					.TargetObject);

				if (type == null)
				{
					type = CurrentClass;
				}

				for (TypeInfo info = type; toReturn == null && info != null; info = info.BaseTypeInfo)
				{
					toReturn = info.GetEvent(fre.EventName);
				}
			}
			else if (e is CodeObjectCreateExpression)
			{
				CodeObjectCreateExpression oce = (CodeObjectCreateExpression) e;
				// Constructors are looked up on the created type only, without walking base types;
				// an unresolved type gives null.
				TypeInfo type = ResolveTypeFromTypeReference(oce.CreateType);

				if (type != null)
				{
					toReturn = type.GetConstructor(ResolveTypeFromTypeReference, ResolveParameters(oce
						.Parameters));
				}
			}

			return toReturn;
		}

		/// <summary>
		/// Returns null for expression kinds not handled below and for names that are not found.
		/// </summary>
		public TypeInfo ResolveTypeFromExpression(CodeExpression e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			TypeInfo toReturn = null;

			if (e is CodeVariableReferenceExpression)
			{
				toReturn = GetVariableFromLocalScope(((CodeVariableReferenceExpression) e)
					.VariableName);
			}
			else if (e is CodeArgumentReferenceExpression)
			{
				toReturn = GetVariableFromLocalScope(((CodeArgumentReferenceExpression) e)
					.ParameterName);
			}
			else if (e is CodeTypeReferenceExpression)
			{
				toReturn = ResolveTypeFromTypeReference(((CodeTypeReferenceExpression) e).Type);
			}
			else if (e is CodePrimitiveExpression)
			{
				// A null literal gets the shared NullTypeInfo rather than null, so callers can
				// tell it apart from an unresolved type.
				if (((CodePrimitiveExpression) e).Value != null)
				{
					toReturn = ResolveTypeFromType(((CodePrimitiveExpression) e).Value.GetType());
				}
				else
				{
					toReturn = TypeInfo.NullTypeInfo;
				}
			}
			else if (e is CodeThisReferenceExpression)
			{
				toReturn = CurrentClass;
			}
			else if (e is CodeBaseReferenceExpression)
			{
				// Null when GatherTypeInfo set no non-interface base type for the current class.
				toReturn = CurrentClass.BaseTypeInfo;
			}
			else if (e is CodeCastExpression)
			{
				CodeCastExpression cast = (CodeCastExpression) e;
				toReturn = ResolveTypeFromTypeReference(cast.TargetType);
			}
			else if (e is CodeObjectCreateExpression)
			{
				toReturn = ResolveTypeFromTypeReference(((CodeObjectCreateExpression) e)
					.CreateType);
			}
			else if (e is CodeSnippetExpression)
			{
				// Snippet text is not parsed, so its type is taken as System.Object.
				toReturn = ResolveTypeFromType(typeof (object));
			}
			else if (e is CodeArrayIndexerExpression)
			{
				// Gives the element type of the indexed array.
				toReturn = ResolveTypeFromExpression(((CodeArrayIndexerExpression) e).TargetObject);
				if (toReturn != null) toReturn = toReturn.ElementTypeInfo;
			}
			else if (e is CodeMethodInvokeExpression || e is CodeFieldReferenceExpression
				|| e is CodePropertyReferenceExpression || e is CodeEventReferenceExpression
				|| e is CodeIndexerExpression)
			{
				// The type is the ReturnType of the member that ResolveMember finds; null if none
				// is found.
				TypeMemberInfo reference = ResolveMember(e);
				if (reference != null)
				{
					toReturn = ResolveTypeFromTypeReference(reference.ReturnType);
				}
			}
			else if (e is CodePropertySetValueReferenceExpression)
			{
				// The type of a property set value reference is left unresolved.
			}
			else if (e is CodeArrayCreateExpression)
			{
				// The element type is wrapped in a rank-1 array reference, so creating an array of
				// "NS.Foo" resolves to "NS.Foo[]".
				toReturn = ResolveTypeFromTypeReference(new CodeTypeReference(((CodeArrayCreateExpression) e)
					.CreateType, 1));
			}
			else if (e is CodeTypeOfExpression)
			{
				toReturn = ResolveTypeFromType(typeof (Type));
			}
			else if (e is CodeDirectionExpression)
			{
				// ref and out wrappers take the type of the expression they wrap.
				toReturn = ResolveTypeFromExpression(((CodeDirectionExpression) e).Expression);
			}
			else if (e is CodeBinaryOperatorExpression)
			{
				// Comparison and boolean operators give bool; other operators use the left
				// operand's type.
				CodeBinaryOperatorType op = ((CodeBinaryOperatorExpression) e).Operator;
				if (op == CodeBinaryOperatorType.IdentityEquality
					|| op == CodeBinaryOperatorType.IdentityInequality
					|| op == CodeBinaryOperatorType.ValueEquality
					|| op == CodeBinaryOperatorType.LessThan
					|| op == CodeBinaryOperatorType.LessThanOrEqual
					|| op == CodeBinaryOperatorType.GreaterThan
					|| op == CodeBinaryOperatorType.GreaterThanOrEqual
					|| op == CodeBinaryOperatorType.BooleanAnd
					|| op == CodeBinaryOperatorType.BooleanOr)
				{
					toReturn = ResolveTypeFromType(typeof (bool));
				}
				else
				{
					// For "1 + 2.0" the left operand gives System.Int32.
					toReturn = ResolveTypeFromExpression(((CodeBinaryOperatorExpression) e).Left);
				}
			}
			else if (e is CodeParameterDeclarationExpression)
			{
				toReturn = ResolveTypeFromTypeReference(
					((CodeParameterDeclarationExpression) e).Type);
			}
			else if (e is CodeDelegateCreateExpression)
			{
				toReturn = ResolveTypeFromTypeReference(
					((CodeDelegateCreateExpression) e).DelegateType);
			}

			return (toReturn);
		}

		/// <summary>
		/// Maps each argument to its type in order; an empty collection gives an empty array, and
		/// the first argument that cannot be resolved throws with its index.
		/// </summary>
		public TypeInfo[] ResolveParameters(
			CodeExpressionCollection parameters)
		{
			TypeInfo[] result = new TypeInfo[parameters.Count];
			int i = 0;
			foreach (CodeExpression e in parameters)
			{
				result[i] = ResolveTypeFromExpression(e);

				if (result[i] == null)
					throw new InvalidOperationException(string.Format(CultureInfo
						.InvariantCulture, "Parameter {0}'s '{1}' type cannot be resolved.", i, e));

				i++;
			}
			return result;
		}

		public TypeInfo[] ResolveParameters(CodeParameterDeclarationExpressionCollection parameters)
		{
			TypeInfo[] result = new TypeInfo[parameters.Count];
			int i = 0;
			foreach (CodeParameterDeclarationExpression e in parameters)
			{
				result[i] = ResolveTypeFromExpression(e);

				if (result[i] == null)
					throw new InvalidOperationException(string.Format(CultureInfo
						.InvariantCulture, "Parameter {0}'s '{1}' type cannot be resolved.", i, e));

				i++;
			}
			return result;
		}

		/// <summary>
		/// Same as the other overloads but for type references; a null or unresolvable reference
		/// throws.
		/// </summary>
		public TypeInfo[] ResolveParameters(CodeTypeReference[] parameters)
		{
			TypeInfo[] result = new TypeInfo[parameters.Length];
			int i = 0;
			foreach (CodeTypeReference e in parameters)
			{
				result[i] = ResolveTypeFromTypeReference(e);

				if (result[i] == null)
				{
					throw new InvalidOperationException(string.Format(CultureInfo
						.InvariantCulture, "Parameter {0}'s '{1}' type cannot be resolved.", i, e));
				}
				i++;
			}
			return result;
		}

		public void AddAssemblyReferences(
			StringCollection assemblies)
		{
			foreach (string assemblyName in assemblies)
			{
				AddAssemblyReference(assemblyName);
			}
		}

		/// <summary>
		/// Tries each search path in order and stops after the first load that adds a new assembly;
		/// a FileNotFoundException moves on to the next path, while other load errors propagate.
		/// Path.Combine returns a rooted assemblyName unchanged, so a full path is used as given.
		/// </summary>
		public void AddAssemblyReference(string assemblyName)
		{
			Assembly result = null;

			foreach (string directoryName in SearchPaths)
			{
				try
				{
					result = Assembly.LoadFrom(Path.Combine(directoryName, assemblyName));

					if (result != null)
					{
						bool alreadyThere = false;
						foreach (Assembly a in referencedAssemblies)
						{
							// Assemblies are compared by Location; when the loaded file is already
							// referenced, the loop does not stop and the next directory is tried.
							if (string.CompareOrdinal(a.Location, result.Location) == 0)
							{
								alreadyThere = true;
							}
						}

						if (!alreadyThere)
						{
							referencedAssemblies.Add(result);
							break;
						}

					}
				}
				catch (FileNotFoundException)
				{
					//do nothing.
				}
			}
		}

		/// <summary>
		/// Built once, on first use, since it is filled only while empty: the runtime directory,
		/// then the current directory, then each ';'-separated entry of the LIB environment
		/// variable.
		/// </summary>
		private List<string> SearchPaths
		{
			get
			{
				if (searchPaths.Count <= 0)
				{
					searchPaths.Add(RuntimeEnvironment.GetRuntimeDirectory());

					searchPaths.Add(Environment.CurrentDirectory);

					string lib = Environment.GetEnvironmentVariable("LIB");

					if (lib != null)
						searchPaths.AddRange(lib.Split(';'));
				}

				return searchPaths;
			}
		}

	}
}
