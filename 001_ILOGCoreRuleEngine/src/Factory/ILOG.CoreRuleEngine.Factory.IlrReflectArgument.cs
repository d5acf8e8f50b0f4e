/*
 * Describes a parameter list as an array of reflect classes plus a printed signature, and decides
 * whether given argument types fit it. Match compares argument types position by position under
 * one of three modes. REGULAR requires plain applicability, and AUTOBOXING also accepts boxing or
 * unboxing. VARARGS checks the trailing arguments against the element class of the last parameter.
 * An instance built from parameters with a wildcard type is marked invalid, and every Match call
 * on it fails.
 */
namespace ILOG.CoreRuleEngine.Factory
{
	using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Text;
    using ILOG.CoreRuleEngine.Bom;

	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrReflectArgument
	{
		/// <summary>
		/// Set when a wildcard parameter type was found; both Match entry points then return false
		/// before reading types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool invalidArgument;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflectClass[] types;
		/// <summary>
		/// Holds the parameters' fully qualified names, comma-separated in parentheses, built once
		/// at construction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.String signature;
		/// <summary>
		/// Whether the last parameter can take several arguments; only VARARGS matching reads it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Boolean varargs;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectArgument(System.Collections.IList parameters):this(parameters, false)
		{
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectArgument(System.Collections.IList parameters, System.Boolean varargs_0)
		{
			varargs = varargs_0;
			// A null parameter list counts as no parameters, giving the signature "()".
			if (parameters == null)
			{
				types = new IlrReflectClass[]{};
			}
			else
			{
				System.Int32 len = parameters.Count;
				types = new IlrReflectClass[len];
				for (System.Int32 i = 0; i < len; i++)
				{
					IlrType type = ((IlrParameter) parameters[i]).GetParameterType();
					// Construction stops here, leaving the later types and the signature unset,
					// and invalidArgument keeps Match away from them.
					if (type.IsWildcardType())
					{
						invalidArgument = true;
						return;
					}
					// Non-wildcard parameter types are cast directly, so each one must already be
					// an IlrReflectClass.
					types[i] = (IlrReflectClass) type;
				}
			}
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			PrintToBuffer(buffer);
			signature = buffer.ToString();
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectArgument(IlrReflectClass[] types_0):this(types_0, false)
		{
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectArgument(IlrReflectClass[] types_0, System.Boolean isVarargs)
		{
			// The array is stored as passed, not copied.
			types = types_0;
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			PrintToBuffer(buffer);
			signature = buffer.ToString();
			varargs = isVarargs;
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetSignature()
		{
			return signature;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass[] GetTypes()
		{
			return types;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Boolean Match(IlrReflectArgument argument)
		{
			return Match(argument.types);
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public System.Boolean Match(IlrReflectArgument argument, IlrReflectArgument.MatchKind matchKind)
		{
			return Match(argument.types, matchKind);
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Boolean Match(IlrType[] argumentTypes, IlrReflectArgument.MatchKind matchKind)
		{
			if (invalidArgument)
			{
				return false;
			}
			
			System.Int32 p = types.Length;
			
			// In VARARGS mode the last parameter can take zero or more arguments, so at least p-1
			// arguments are needed; with two parameters, one argument is the minimum. The other
			// modes need exactly p.
			if (matchKind == IlrReflectArgument.MatchKind.VARARGS && (!varargs || argumentTypes.Length < p - 1))
				return false;
			if (matchKind != IlrReflectArgument.MatchKind.VARARGS && p != argumentTypes.Length)
				return false;
			
			IlrReflectClass parameterType = null;

			for (System.Int32 j = 0; j < argumentTypes.Length; j++)
			{
				// In VARARGS mode, arguments before the last parameter are checked against their
				// own parameter types. The argument at the last position is checked against that
				// parameter's component class. Later arguments reuse the same component class
				// because parameterType is not reassigned. For parameters (A, B[]) and three
				// arguments, the checks run against A, then B's component class twice.
				if (!matchKind.IsVarargs()) {
					parameterType = types[j];
				} else if (j < p - 1) {
					parameterType = types[j];
				} else if (j == p - 1) {
					parameterType = types[j].GetComponentClass();
				}
				
				// A null component class means the last parameter is not an array, so the varargs
				// match fails.
				if (parameterType == null) {
					return false;
				}
				
				// Only AUTOBOXING uses the extended check, which rejects only NOT_APPLICABLE, so
				// BOXING and UNBOXING results count as matches.
				if (matchKind.IsAutoboxing())
				{
					if (parameterType.IsApplicableExtended(argumentTypes[j]) == 
							IlrReflectClass_Constants.Applicable.NOT_APPLICABLE)
					{
						return false;
					}
				}
				else
				{
					if (!((IlrType)parameterType).IsApplicable(argumentTypes[j]))
					{
						return false;
					}
				}
			}
			return true;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Boolean Match(IlrType[] argumentTypes)
		{
			return Match(argumentTypes, IlrReflectArgument.MatchKind.REGULAR);
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Boolean MatchVarargs(IlrReflectClass[] argumentTypes)
		{
			return Match(argumentTypes, IlrReflectArgument.MatchKind.VARARGS);
		}
        
        /// <summary>
        /// Matches against runtime types, requiring exactly one argument per parameter, with no
        /// boxing or varargs handling.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Boolean Match(Type[] argumentTypes)
		{
			if (invalidArgument)
			{
				return false;
			}
			System.Int32 length = types.Length;
			if (length != argumentTypes.Length)
				return false;
			for (System.Int32 i = 0; i < length; i++)
			{
				if (!types[i].IsApplicable(argumentTypes[i]))
					return false;
			}
			return true;
		}
        
        /// <summary>
        /// For two types with fully qualified names A and B this appends "(A,B)"; with no types it
        /// appends "()".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void  PrintToBuffer(System.Text.StringBuilder buffer)
		{
			IlrReflectClass[] param = types;
			System.Int32 length = param.Length;
			buffer.Append('(');
			for (System.Int32 i = 0; i < length; i++)
			{
				buffer.Append(param[i].GetFullyQualifiedName());
				if (i < length - 1)
					buffer.Append(',');
			}
			buffer.Append(')');
		}
		[Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class MatchKind
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private const int COUNT = 3;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private static MatchKind[] VALUES = new MatchKind[COUNT];
            [EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly MatchKind REGULAR = VALUES[0] = new MatchKind("regular");
            [EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly MatchKind AUTOBOXING = VALUES[1] = new MatchKind("autoboxing");
            [EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly MatchKind VARARGS = VALUES[2] = new MatchKind("varargs");
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly System.String name;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public MatchKind(System.String name_0)
			{
				name = name_0;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public override System.String ToString()
			{
				return name;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public System.Boolean IsVarargs()
			{
				// Compares by reference, so a separately constructed MatchKind named "varargs"
				// counts as VARARGS only after ReadResolve maps it to the shared instance.
				return this == VARARGS;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public System.Boolean IsAutoboxing()
			{
				return this == AUTOBOXING;
			}
			
            [EditorBrowsable(EditorBrowsableState.Never)]
            public System.Object ReadResolve()
			{
				for (System.Int32 i = 0; i < COUNT; i++)
				{
					if (name.Equals(VALUES[i].name))
					{
						return VALUES[i];
					}
				}
				throw new System.IO.IOException("Cannot canonicalize IlrReflectArgument.MatchKind " + this);
			}
		}
	}
}
