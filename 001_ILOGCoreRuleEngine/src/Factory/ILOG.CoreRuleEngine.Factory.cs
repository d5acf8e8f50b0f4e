/*
 * Builds and describes rule-language functions. IlrFunctionFactory holds a function's short and
 * qualified name, its reflect return type, an ordered list of argument variables, and a body that
 * is either a statement list or a lookup-table body. Constructors derive the qualified name from
 * the short name and the optional package, and the statement mutators work only while the body is
 * a StatementBody. Argument types are used to match call values or types, and static formatters
 * turn a name plus type names into identifier and signature strings. IlrFunctionElementFactory
 * wraps another function element and copies its signature, and IlrFunctionInvocation is a value
 * and statement that calls a function factory with argument values.
 */
using System;
using System.Collections;
using System.Text;
using ILOG.CoreRuleEngine.Util;
namespace ILOG.CoreRuleEngine.Factory
{

	/// <summary>
	/// Mutable description of one function. SetName keeps name and shortName aligned by deriving
	/// the short name from the qualified one. Direct writes to the name field, as the subclass
	/// makes, leave shortName untouched.
	/// </summary>
	[System.Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrFunctionFactory : ILOG.CoreRuleEngine.Factory.IlrFunctionElement, ILOG.CoreRuleEngine.Factory.IlrRulesetElement
	{
		/// <summary>
		/// Object model used to map types to reflect classes and to supply the void type that
		/// IsVoidFunction compares against by reference.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal ILOG.CoreRuleEngine.Factory.IlrReflect reflect;
		/// <summary>
		/// Qualified name built by IlrPackageUtilities.ComputeFQName from shortName and the package
		/// name. It is visible to subclasses and the assembly so they can set and read it directly.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal string name;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private string shortName;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private string formalComment;
		/// <summary>
		/// Set to the reflect void type by the first constructor. IsVoidFunction depends on that
		/// being the very same instance the model returns.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Factory.IlrReflectClass returnType;
		/// <summary>
		/// Ordered argument list. Order matters because Match, GetArgumentTypes and the identifier
		/// strings compare or print arguments by position. Members cast entries to IlrValue,
		/// IlrVariable or both, so every element must satisfy those casts.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal ArrayList arguments = new ArrayList(5);
		/// <summary>
		/// Set by every constructor. Statement-only operations test its runtime type before acting.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory body;
		/// <summary>
		/// Flag that this class only stores and returns. Nothing here reads it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool externDefinition = false;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hidden = false;
		/// <summary>
		/// May be null for a function outside any package. Its name is read only at construction
		/// and in SetElement, so replacing it later through SetPackage does not recompute name.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Factory.IlrPackageFactory packageFactory;
		/// <summary>
		/// Default shape of a function: void return type and a new statement body. With a null
		/// package, ComputeFQName receives a null package name.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionFactory(ILOG.CoreRuleEngine.Factory.IlrReflect reflect, ILOG.CoreRuleEngine.Factory.IlrPackageFactory pkg, string definitionName)
		{
			this.reflect = reflect;
			this.shortName = definitionName;
			string pkgName = pkg == null ? null : pkg.name;
			name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
			returnType = reflect.VoidType();
			packageFactory = pkg;
			body = new ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody();
		}

		/// <summary>
		/// Builds a function whose body is a lookup table. The body decides the return type and
		/// declares the arguments, rather than the caller.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionFactory(ILOG.CoreRuleEngine.Factory.IlrReflect reflect, ILOG.CoreRuleEngine.Factory.IlrPackageFactory pkg, string definitionName, ILOG.CoreRuleEngine.Lut.Model.IlrLutModel lutModel)
		{
			this.reflect = reflect;
			this.shortName = definitionName;
			string pkgName = pkg == null ? null : pkg.name;
			name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
			packageFactory = pkg;
			// The lookup-table body is assigned to body before it is queried. It then receives
			// this factory in both GetReturnType and DeclareArguments, so the return type is only
			// set once that body exists.
			ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.LookupTableBody lutBody = new ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.LookupTableBody(lutModel);
			body = lutBody;
			returnType = lutBody.GetReturnType(this);
			lutBody.DeclareArguments(this);
		}
		/// <summary>
		/// Maps a runtime System.Type to its reflect class through the given reflect before storing
		/// it as the return type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionFactory(ILOG.CoreRuleEngine.Factory.IlrReflect reflect, ILOG.CoreRuleEngine.Factory.IlrPackageFactory pkg, string definitionName, System.Type returnType)
		{
			this.reflect = reflect;
			this.shortName = definitionName;
			string pkgName = pkg == null ? null : pkg.name;
			name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
			this.returnType = reflect.MapClass(returnType);
			packageFactory = pkg;
			body = new ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody();
		}
		/// <summary>
		/// Takes the reflect from the return type's object model. That model must be an IlrReflect,
		/// or the explicit cast throws InvalidCastException.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionFactory(string definitionName, ILOG.CoreRuleEngine.Factory.IlrPackageFactory pkg, ILOG.CoreRuleEngine.Bom.IlrType returnType)
		{
			this.reflect = (ILOG.CoreRuleEngine.Factory.IlrReflect)returnType.GetObjectModel();
			this.shortName = definitionName;
			string pkgName = pkg == null ? null : pkg.name;
			name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
			this.returnType = reflect.MapClass(returnType);
			packageFactory = pkg;
			body = new ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody();
		}
		/// <summary>
		/// Takes the reflect from the given reflect class, so a null return type fails here with a
		/// NullReferenceException. The class is stored as is, without mapping.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionFactory(string definitionName, ILOG.CoreRuleEngine.Factory.IlrPackageFactory pkg, ILOG.CoreRuleEngine.Factory.IlrReflectClass returnType)
		{
			this.reflect = returnType.GetReflect();
			this.shortName = definitionName;
			string pkgName = pkg == null ? null : pkg.name;
			name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
			this.returnType = returnType;
			packageFactory = pkg;
			body = new ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody();
		}
		/// <summary>
		/// Replaces the body with no checks. Statement operations then act or throw according to
		/// the new body's runtime type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetBody(ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory body)
		{
			this.body = body;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory GetBody()
		{
			return body;
		}

		/// <summary>
		/// SetStatements throws for a non-statement body. This method instead swaps such a body,
		/// for example a lookup table, for a fresh StatementBody and then sets the statements on
		/// it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetStatementBody(ILOG.CoreRuleEngine.Factory.IlrStatement[] statements)
		{
			if (!HasStatementBody())
			{
				body = new ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody();
			}
			((ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)body).SetStatements(statements);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool HasStatementBody()
		{
			return body.HasStatementBody();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual string GetName()
		{
			return name;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual string GetShortName()
		{
			return shortName;
		}

		/// <summary>
		/// Expects a qualified name and re-derives shortName from it, so identifiers and signatures
		/// follow the new name. The package reference is not changed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetName(string name)
		{
			this.name = name;
			shortName = IlrPackageUtilities.FindShortName(name);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string GetFormalComment()
		{
			return formalComment;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetFormalComment(string formalComment)
		{
			this.formalComment = formalComment;
		}

		/// <summary>
		/// Returns the XOM class behind the stored reflect return type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Bom.IlrType GetXOMReturnType()
		{
			return returnType.GetXOMClass();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Factory.IlrReflectClass GetReflectReturnType()
		{
			return returnType;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetReflectReturnType(ILOG.CoreRuleEngine.Factory.IlrReflectClass returnType)
		{
			this.returnType = returnType;
		}

		/// <summary>
		/// Builds a return statement for this function, or returns null when the value does not
		/// fit. A null value gives a bare return only for a void function. A non-null value is
		/// adapted to the return type with AdaptTo and false, and a failed adaptation yields null,
		/// so callers must check the result.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Factory.IlrStatement CreateReturnStatement(ILOG.CoreRuleEngine.Factory.IlrValue returnValue)
		{
			if (returnValue == null)
			{
				if (IsVoidFunction())
				{
					return new ILOG.CoreRuleEngine.Factory.IlrReturnStatement();
				}
				return null;
			}
			ILOG.CoreRuleEngine.Factory.IlrValue adapted = returnValue.AdaptTo(returnType, false);
			if (adapted != null)
			{
				return new ILOG.CoreRuleEngine.Factory.IlrReturnStatement(adapted);
			}
			return null;
		}

		/// <summary>
		/// The identifier is the short name plus the qualified argument type names, without the
		/// return type. For example, a function foo taking p.A and p.B gives foo(p.A,p.B), so
		/// overloads differ only by argument types.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual string GetIdentifier()
		{
			ILOG.CoreRuleEngine.Factory.IlrReflectClass[] argTypes = GetArgumentTypes();
			return FormatIdentifier(shortName, (ILOG.CoreRuleEngine.Bom.IlrType[])argTypes);
		}

		/// <summary>
		/// Like the identifier, but with the return type name and a space in front, for example p.R
		/// foo(p.A). It uses the short name, so no package prefix appears.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual string GetSignature()
		{
			ILOG.CoreRuleEngine.Factory.IlrReflectClass[] argTypes = GetArgumentTypes();
			return FormatSignature(shortName, (ILOG.CoreRuleEngine.Bom.IlrType[])argTypes, (ILOG.CoreRuleEngine.Bom.IlrType)returnType);
		}
		/// <summary>
		/// Reference comparison with the model's void type instance. Another object standing for
		/// void would not count.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsVoidFunction()
		{
			return (object)returnType == (object)reflect.VoidType();
		}
		/// <summary>
		/// Asks the stored return type, through IlrType.IsApplicable, whether the given type is
		/// applicable to it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool MatchReturnType(ILOG.CoreRuleEngine.Factory.IlrReflectClass returnType)
		{
			return ((ILOG.CoreRuleEngine.Bom.IlrType)this.returnType).IsApplicable(returnType);
		}

		/// <summary>
		/// Positional check of call values against the declared arguments. The counts must be
		/// equal, then each declared type must not report NOT_APPLICABLE for the matching value's
		/// type. With two declared arguments and three values it returns false at once, and any
		/// applicability result other than NOT_APPLICABLE is accepted.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Match(ILOG.CoreRuleEngine.Factory.IlrValue[] arguments)
		{
			int nbArgs = arguments.Length;
			if (nbArgs != this.arguments.Count)
			{
				return false;
			}
			for (int i = 0; i < nbArgs; i++)
			{
				ILOG.CoreRuleEngine.Factory.IlrReflectClass type = ((ILOG.CoreRuleEngine.Factory.IlrValue)this.arguments[i]).GetReflectType();
				if (type.IsApplicableExtended(arguments[i].GetReflectType()) == ILOG.CoreRuleEngine.Factory.IlrReflectClass_Constants.Applicable.NOT_APPLICABLE)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Hands type matching to an IlrReflectArgument built from the current argument types. A
		/// new one is built on each call, so later argument changes are taken into account.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool Match(ILOG.CoreRuleEngine.Bom.IlrType[] callTypes)
		{
			ILOG.CoreRuleEngine.Factory.IlrReflectArgument funArg = new ILOG.CoreRuleEngine.Factory.IlrReflectArgument(GetArgumentTypes());
			return funArg.Match(callTypes);
		}

		/// <summary>
		/// Built fresh from the argument types on each call, so it is not tied to later changes of
		/// the argument list.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Factory.IlrReflectArgument GetArgument()
		{
			return new ILOG.CoreRuleEngine.Factory.IlrReflectArgument(GetArgumentTypes());
		}
		/// <summary>
		/// Same as the IlrType overload, but for runtime System.Type arrays.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Match(System.Type[] callTypes)
		{
			ILOG.CoreRuleEngine.Factory.IlrReflectArgument funArg = new ILOG.CoreRuleEngine.Factory.IlrReflectArgument(GetArgumentTypes());
			return funArg.Match(callTypes);
		}

		/// <summary>
		/// Linear, case-sensitive search by name with string.Equals. Each entry must be an
		/// IlrVariable, and a variable whose GetName returns null makes this throw.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool HasArgument(string name)
		{
			int nbArgs = arguments.Count;
			for (int i = 0; i < nbArgs; i++)
			{
				ILOG.CoreRuleEngine.Factory.IlrVariable v = (ILOG.CoreRuleEngine.Factory.IlrVariable)arguments[i];
				if (v.GetName().Equals(name))
				{
					return true;
				}
			}
			return false;
		}

		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void AddArgument(ILOG.CoreRuleEngine.Factory.IlrVariable argument)
		{
			// Appends at the end, with no check for duplicate names or types.
			arguments.Add(argument);
		}
		/// <since>4.3</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void RemoveArgument(ILOG.CoreRuleEngine.Factory.IlrVariable argument)
		{
			ILOG.J2CsMapping.Collections.Collections.Remove(arguments, argument);
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetArgumentCount()
		{
			return arguments.Count;
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Factory.IlrVariable[] GetArguments()
		{
			int nbArgs = arguments.Count;
			// The target array is sized from the current count and filled by the collection
			// helper, so every element must be an IlrVariable.
			return (ILOG.CoreRuleEngine.Factory.IlrVariable[])ILOG.J2CsMapping.Collections.Collections.ToArray(arguments, new ILOG.CoreRuleEngine.Factory.IlrVariable[nbArgs]);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Factory.IlrVariableElement[] GetFunctionArguments()
		{
			// Returns the IlrVariable array typed as IlrVariableElement[] through array
			// covariance.
			return GetArguments();
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetArguments(ILOG.CoreRuleEngine.Factory.IlrVariable[] arguments)
		{
			// Clears the list before adding, so afterwards it holds exactly the given arguments in
			// their order. A null array throws only after the old arguments are already cleared.
			ILOG.J2CsMapping.Collections.Collections.Clear(this.arguments);
			for (int i = 0; i < arguments.Length; i++)
			{
				AddArgument(arguments[i]);
			}
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.J2CsMapping.Collections.IIterator EnumerateArguments()
		{
			// Wraps the live list's enumerator. The list must not change while the iterator is in
			// use, or ArrayList's enumerator throws.
			return new ILOG.J2CsMapping.Collections.IteratorAdapter(arguments.GetEnumerator());
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Factory.IlrReflectClass[] GetArgumentTypes()
		{
			int nbArgs = arguments.Count;
			ILOG.CoreRuleEngine.Factory.IlrReflectClass[] types = new ILOG.CoreRuleEngine.Factory.IlrReflectClass[nbArgs];
			for (int i = 0; i < nbArgs; i++)
			{
				types[i] = ((ILOG.CoreRuleEngine.Factory.IlrValue)arguments[i]).GetReflectType();
			}
			return types;
		}

		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void AddStatement(ILOG.CoreRuleEngine.Factory.IlrStatement statement)
		{
			// Statement edits apply only to a statement body. A lookup-table or other body makes
			// this throw NotSupportedException.
			if (body is ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)
			{
				((ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)body).AddStatement(statement);
			}
			else
			{
				throw new System.NotSupportedException();
			}
		}
		/// <since>4.3</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void RemoveStatement(ILOG.CoreRuleEngine.Factory.IlrStatement statement)
		{
			// Removal follows the same rule as AddStatement and throws for a body that is not a
			// StatementBody.
			if (body is ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)
			{
				((ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)body).RemoveStatement(statement);
			}
			else
			{
				throw new System.NotSupportedException();
			}
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetStatementCount()
		{
			// The read-only statement queries return zero or empty results for other bodies
			// instead of throwing, unlike the mutators.
			if (body is ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)
			{
				return ((ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)body).GetStatementCount();
			}
			return 0;
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Factory.IlrStatement[] GetStatements()
		{
			if (body is ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)
			{
				return ((ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)body).GetStatements();
			}
			return new ILOG.CoreRuleEngine.Factory.IlrStatement[ 0 ];
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetStatements(ILOG.CoreRuleEngine.Factory.IlrStatement[] statements)
		{
			// Throws for a non-statement body. Use SetStatementBody to replace such a body
			// instead.
			if (body is ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)
			{
				((ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)body).SetStatements(statements);
			}
			else
			{
				throw new System.NotSupportedException();
			}
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.J2CsMapping.Collections.IIterator EnumerateStatements()
		{
			if (body is ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)
			{
				return ((ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)body).EnumerateStatements();
			}
			// An empty list's enumerator gives an iterator with no elements, so walkers such as
			// GetClasses need no special case.
			ArrayList it = new ArrayList();
			return new ILOG.J2CsMapping.Collections.IteratorAdapter(it.GetEnumerator());
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IList GetStatementsAsList()
		{
			if (body is ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)
			{
				return ((ILOG.CoreRuleEngine.Factory.IlrFunctionBodyFactory.StatementBody)body).GetStatementsAsList();
			}
			return ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST;
		}

		/// <summary>
		/// Converts each type to its qualified name, then passes the fqn flag to the string
		/// overload to decide whether to shorten them.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static string FormatIdentifier(string name, ILOG.CoreRuleEngine.Bom.IlrType[] argtypes, bool fqn)
		{
			int nbArgs = argtypes.Length;
			string[] argTypesText = new string[nbArgs];
			for (int i = 0; i < nbArgs; i++)
			{
				argTypesText[i] = argtypes[i].GetFullyQualifiedName();
			}
			return FormatIdentifier(name, argTypesText, fqn);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string FormatIdentifier(string name, ILOG.CoreRuleEngine.Bom.IlrType[] argtypes)
		{
			return FormatIdentifier(name, argtypes, true);
		}

		/// <summary>
		/// Uses Type.FullName for each argument and always keeps the full names.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string FormatIdentifier(string name, System.Type[] argtypes)
		{
			int nbArgs = argtypes.Length;
			string[] argTypesText = new string[nbArgs];
			for (int i = 0; i < nbArgs; i++)
			{
				argTypesText[i] = argtypes[i].FullName;
			}
			return FormatIdentifier(name, argTypesText, true);
		}

		/// <summary>
		/// Without the flag, the names are shortened to the text after their last dot.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string FormatIdentifier(string name, string[] argtypes)
		{
			return FormatIdentifier(name, argtypes, false);
		}

		/// <summary>
		/// When fqn is false, each name is cut after the index of its last dot. With name f and
		/// types a.b.C and int, fqn false gives f(C,int) and fqn true gives f(a.b.C,int). A name
		/// with no dot is kept as is, and an empty array gives f().
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string FormatIdentifier(string name, string[] argtypes, bool fqn)
		{
			StringBuilder sb = new StringBuilder(name);
			sb.Append('(');
			for (int i = 0, count = argtypes.Length; i < count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				int colon = argtypes[i].LastIndexOf('.');
				string argtype = (fqn || colon < 0) ? argtypes[i] : argtypes[i].Substring(colon + 1);
				sb.Append(argtype);
			}
			sb.Append(')');
			return sb.ToString();
		}

		/// <summary>
		/// Layout is the return type, a space, the name, then comma-separated arguments in
		/// parentheses. Return r.T, name f and arguments a and null give r.T f(a,unknown type). A
		/// null return type still leaves the leading space, giving " f()" with no arguments.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string FormatSignature(string name, string[] argtypes, string returnType)
		{
			StringBuilder result = new StringBuilder();
			if (returnType != null)
			{
				result.Append(returnType);
			}
			result.Append(' ');
			result.Append(name);
			result.Append('(');
			for (int j = 0; j < argtypes.Length; j++)
			{
				if (j > 0)
				{
					result.Append(',');
				}
				if (argtypes[j] == null)
				{
					result.Append("unknown type");
				}
				else
				{
					result.Append(argtypes[j]);
				}
			}
			result.Append(')');
			return result.ToString();
		}

		/// <summary>
		/// Resolves qualified names and passes null through for missing types, so the string
		/// overload prints unknown type or omits the return type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string FormatSignature(string name, ILOG.CoreRuleEngine.Bom.IlrType[] argtypes, ILOG.CoreRuleEngine.Bom.IlrType returnType)
		{
			int n = argtypes.Length;
			System.String[] typeNamesArray = new System.String[n];
			for (int i = 0; i < n; i++)
			{
				ILOG.CoreRuleEngine.Bom.IlrType t = argtypes[i];
				typeNamesArray[i] = t == null ? null : t.GetFullyQualifiedName();
			}
			string returnTypeName = returnType == null ? null : returnType.GetFullyQualifiedName();
			return FormatSignature(name, typeNamesArray, returnTypeName);
		}

		/// <summary>
		/// Same as the IlrType overload, using Type.FullName and keeping nulls for missing types.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string FormatSignature(string name, System.Type[] argtypes, System.Type returnType)
		{
			int n = argtypes.Length;
			System.String[] typeNamesArray = new System.String[n];
			for (int i = 0; i < n; i++)
			{
				System.Type t = argtypes[i];
				typeNamesArray[i] = t == null ? null : t.FullName;
			}
			string returnTypeName = returnType == null ? null : returnType.FullName;
			return FormatSignature(name, typeNamesArray, returnTypeName);
		}

		/// <summary>
		/// Gathers the reflect classes through GetReflectClasses, keeps only the non-dynamic ones
		/// and adds their native classes. The initial capacity is the collected count, which is an
		/// upper bound on the result.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ArrayList GetClasses()
		{
			System.Collections.ICollection classColl = GetReflectClasses();
			int nbClasses = classColl.Count;
			ArrayList result = new ArrayList(nbClasses);
			ILOG.J2CsMapping.Collections.IIterator iter = new ILOG.J2CsMapping.Collections.IteratorAdapter(classColl.GetEnumerator());
			while (iter.HasNext())
			{
				ILOG.CoreRuleEngine.Factory.IlrReflectClass clazz = (ILOG.CoreRuleEngine.Factory.IlrReflectClass)iter.Next();
				if (!clazz.IsDynamic())
				{
					result.Add(((ILOG.CoreRuleEngine.Bom.IlrType)clazz).GetNativeClass());
				}
			}
			return result;
		}

		/// <summary>
		/// Runs a fresh collector over this function and returns the class list it gathered.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Collections.IList GetReflectClasses()
		{
			ILOG.CoreRuleEngine.Factory.IlrClassCollector collect = new ILOG.CoreRuleEngine.Factory.IlrClassCollector();
			GetClasses(collect);
			return collect.classes;
		}
		/// <summary>
		/// Visits the return type first, then the argument values, then the statements. A
		/// non-statement body adds no statements here, because EnumerateStatements is empty for it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void GetClasses(ILOG.CoreRuleEngine.Factory.IlrClassCollector collect)
		{
			collect.DoClass(returnType);
			ILOG.J2CsMapping.Collections.IIterator args = EnumerateArguments();
			while (args.HasNext())
			{
				((ILOG.CoreRuleEngine.Factory.IlrVariable)args.Next()).ExploreValue(collect);
			}
			ILOG.J2CsMapping.Collections.IIterator stmts = EnumerateStatements();
			while (stmts.HasNext())
			{
				((ILOG.CoreRuleEngine.Factory.IlrStatement)stmts.Next()).ExploreStatement(collect);
			}
		}
		/// <summary>
		/// Visits only the argument values. Unlike GetClasses, the return type and the statements
		/// are left out.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void GetClassesFromSignature(ILOG.CoreRuleEngine.Factory.IlrClassCollector collect)
		{
			ILOG.J2CsMapping.Collections.IIterator args = EnumerateArguments();
			while (args.HasNext())
			{
				((ILOG.CoreRuleEngine.Factory.IlrVariable)args.Next()).ExploreValue(collect);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetExternDefinition(bool ext0)
		{
			externDefinition = ext0;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetExternDefinition()
		{
			return externDefinition;
		}
		/// <summary>
		/// Sets the hidden flag for this <code>IlrFunctionFactory</code>. Do not call this method unless you know what you are doing.
		/// </summary>
		/// <param name="hidden_0">
		/// to hide the Brl function to the end-user.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetHidden(bool hidden_0)
		{
			hidden = hidden_0;
		}
		/// <summary>
		/// Gets the hidden flag for this <code>IlrFunctionFactory</code>. Do not call this method unless you know what you are doing.
		/// </summary>
		/// <returns>
		/// The hidden flag
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetHidden()
		{
			return hidden;
		}
		/// <summary>
		/// Replaces only the package reference. The name keeps the old package's prefix unless the
		/// caller recomputes it, as SetElement does in the subclass.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void SetPackage(ILOG.CoreRuleEngine.Factory.IlrPackageFactory pck)
		{
			packageFactory = pck;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Factory.IlrPackageFactory GetPackage()
		{
			return packageFactory;
		}
		/// <summary>
		/// Virtual, so the wrapping subclass can answer with the wrapped element's package element
		/// instead of its own field.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Factory.IlrPackageElement GetPackageElement()
		{
			return packageFactory;
		}
		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void GetUsedObjects(ILOG.CoreRuleEngine.Factory.IlrPackageObjectCollector collect)
		{
			ILOG.J2CsMapping.Collections.IIterator stmts = EnumerateStatements();
			while (stmts.HasNext())
			{
				((ILOG.CoreRuleEngine.Factory.IlrStatement)stmts.Next()).ExploreStatement(collect);
			}
		}
	}
}
namespace ILOG.CoreRuleEngine.Factory
{

	/// <summary>
	/// Function factory that stands for another function element. It starts with no package, takes
	/// the wrapped element's return type and, through MakeFactory, its arguments as
	/// IlrVariableElementValue entries.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrFunctionElementFactory : ILOG.CoreRuleEngine.Factory.IlrFunctionFactory
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Factory.IlrFunctionElement element;
		/// <summary>
		/// The base constructor runs with a null package. SetElement may then replace the package
		/// and the qualified name.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionElementFactory(string name, ILOG.CoreRuleEngine.Factory.IlrReflectClass clazz, ILOG.CoreRuleEngine.Factory.IlrFunctionElement elt) : base(name, null, clazz)
		{
			SetElement(elt);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Factory.IlrFunctionElement GetElement()
		{
			return element;
		}
		/// <summary>
		/// When the wrapped element is itself an IlrFunctionFactory, copies its package and
		/// rebuilds the qualified name from this object's short name and that package. For other
		/// element kinds the package and name stay as the constructor set them.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetElement(ILOG.CoreRuleEngine.Factory.IlrFunctionElement elt)
		{
			this.element = elt;
			if (element is ILOG.CoreRuleEngine.Factory.IlrFunctionFactory)
			{
				ILOG.CoreRuleEngine.Factory.IlrFunctionFactory fa = (ILOG.CoreRuleEngine.Factory.IlrFunctionFactory)element;
				ILOG.CoreRuleEngine.Factory.IlrPackageFactory pkg = fa.GetPackage();
				SetPackage(pkg);
				string pkgName = pkg == null ? null : pkg.name;
				// Writes the field directly instead of calling SetName, so shortName stays as
				// given to the constructor.
				name = IlrPackageUtilities.ComputeFQName(GetShortName(), pkgName);
			}
		}
		/// <summary>
		/// Builds a wrapper with the given name, the function's reflect return type and one
		/// IlrVariableElementValue per declared argument, in the same order. The wrapper's Match
		/// and identifiers therefore mirror the wrapped function. No statements are added to the
		/// wrapper.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static ILOG.CoreRuleEngine.Factory.IlrFunctionElementFactory MakeFactory(string fctName, ILOG.CoreRuleEngine.Factory.IlrFunctionElement function)
		{
			ILOG.CoreRuleEngine.Factory.IlrReflectClass voidType = function.GetReflectReturnType();
			ILOG.CoreRuleEngine.Factory.IlrFunctionElementFactory fct = new ILOG.CoreRuleEngine.Factory.IlrFunctionElementFactory(fctName, voidType, function);
			ILOG.CoreRuleEngine.Factory.IlrVariableElement[] variables = function.GetFunctionArguments();
			for (int i = 0, count = variables.Length; i < count; i++)
			{
				ILOG.CoreRuleEngine.Factory.IlrVariableElement v = variables[i];
				ILOG.CoreRuleEngine.Factory.IlrVariableElementValue vv = new ILOG.CoreRuleEngine.Factory.IlrVariableElementValue(v);
				fct.AddArgument(vv);
			}
			return fct;
		}
		/// <summary>
		/// Reports the wrapped element's package element rather than this object's own package
		/// field.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override ILOG.CoreRuleEngine.Factory.IlrPackageElement GetPackageElement()
		{
			return element.GetPackageElement();
		}
	}
	/// <summary>
	/// Call of a function factory that can act both as a value and as a statement. Its argument
	/// values are held by the IlrNaryValue base.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrFunctionInvocation : ILOG.CoreRuleEngine.Factory.IlrNaryValue, ILOG.CoreRuleEngine.Factory.IlrStatement, ILOG.CoreRuleEngine.Factory.IlrSourceElement
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Factory.IlrFunctionFactory function;
		/// <summary>
		/// Creates a call with no function and null arguments. SetFunction must run before GetName
		/// or GetReflectType, since both dereference the function.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionInvocation(ILOG.CoreRuleEngine.Factory.IlrReflect reflect) : base(reflect, null)
		{
		}
		/// <summary>
		/// Takes the reflect from the function, so the function must not be null. Argument values
		/// are stored as given, with no adaptation.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionInvocation(ILOG.CoreRuleEngine.Factory.IlrFunctionFactory function, ILOG.CoreRuleEngine.Factory.IlrValue[] arguments) : base(function.reflect, arguments)
		{
			this.function = function;
		}

		/// <since>4.2</since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionInvocation(ILOG.CoreRuleEngine.Factory.IlrFunctionFactory function, ILOG.CoreRuleEngine.Factory.IlrValue[] arguments, bool autoboxing) : base(function.reflect, arguments)
		{
			this.function = function;
			if (autoboxing)
			{
				// Passes the function's argument types as they are at construction. Later changes
				// to the function's arguments do not re-adapt the stored values.
				AdaptArguments(function.GetArgumentTypes());
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetFunction(ILOG.CoreRuleEngine.Factory.IlrFunctionFactory function)
		{
			this.function = function;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Factory.IlrFunctionFactory GetFunction()
		{
			return function;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string GetName()
		{
			return function.GetShortName();
		}
		/// <summary>
		/// Read from the callee on each call, so changing its return type or calling SetFunction
		/// changes this value's type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override ILOG.CoreRuleEngine.Factory.IlrReflectClass GetReflectType()
		{
			return function.GetReflectReturnType();
		}
		/// <summary>
		/// Double dispatch: the explorer's value overload receives this invocation.
		/// ExploreStatement does the same for statement visits, so the explorer sees this object
		/// through whichever path reaches it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override object ExploreValue(ILOG.CoreRuleEngine.Factory.IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual object ExploreStatement(ILOG.CoreRuleEngine.Factory.IlrFactoryExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
		/// <summary>
		/// Gives the function's qualified name followed by " call", and falls back to the base text
		/// when no function is set.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string ToString()
		{
			if (function != null)
			{
				return function.GetName() + " call";
			}
			else
			{
				return base.ToString();
			}
		}
	}
}
