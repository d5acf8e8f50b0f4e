namespace ILOG.CoreRuleEngine.Jit
{
	
	/// <summary> Gives an implicit mapping from names to descriptors.
	/// 
	/// <p>The descriptor of a class name is derived by replacing the 'dot' characters
	/// by 'slash' characters and prepending and appending the instances of the class
	/// with respectively the letter 'L' and the character ';'.
	/// 
	/// <p>For example, the descriptor for the class name 'java.lang.String' is
	/// 'Ljava/lang/String;'. 
	/// 
	/// </summary>
	public abstract class SolbevanJITClassName
	{
		
		/// <summary> Protects the default constructor.</summary>
		
		protected internal SolbevanJITClassName()
		{
		}
		
		/// <summary> Returns the full name of (name) instances of the class occurring within (package).
		/// 
		/// </summary>
		public static System.String GetFullName(System.String packageName, System.String simpleName)
		{
			// A null or empty package yields the simple name alone, so classes in the default
			// package get no leading dot.
			if (packageName != null && packageName.Length > 0)
			{
				// For example, "java.lang" and "String" give "java.lang.String".
				return packageName + '.' + simpleName;
			}
			return simpleName;
		}
		
		/// <summary> Returns the full name of (name).</summary>
		public  static System.String GetFullName(SolbevanJITParsedClassName name)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			int tokenCount = name.GetTokenCount();
			int parameterCount = name.GetParameterCount();
			
			for (int i = 0; i < tokenCount; i++)
			{
				System.String token = name.GetToken(i);
				b.Append(token);
				if (i != tokenCount - 1)
				{
					b.Append('.');
				}
			}
			// The angle brackets are written only when there is at least one parameter, so a
			// non-generic name round-trips without them.
			if (parameterCount != 0)
			{
				b.Append('<');
				for (int i = 0; i < parameterCount; i++)
				{
					SolbevanJITParsedClassName p = name.GetParameter(i);
					System.String fullName = GetFullName(p);
					b.Append(fullName);
					if (i != parameterCount - 1)
					{
						b.Append(',');
					}
				}
				b.Append('>');
			}
			return b.ToString();
		}
		
		/// <summary> Returns the name without genericity information of (name).</summary>
		
		public static System.String GetRawFullName(SolbevanJITParsedClassName name)
		{
			
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			
			int tokenCount = name.GetTokenCount();
			for (int i = 0; i < tokenCount; i++)
			{
				System.String token = name.GetToken(i);
				builder.Append(token);
				if (i != tokenCount - 1)
				{
					builder.Append('.');
				}
			}
			return builder.ToString();
		}
		
		/// <summary> Returns the package name of (name).</summary>
		
		public static System.String GetPackageName(SolbevanJITParsedClassName name)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			
			int tokenCount = name.GetTokenCount();
			// With zero tokens, stop is -1, the loop does not run, and the result is empty.
			int stop = tokenCount - 1;
			for (int i = 0; i < stop; i++)
			{
				System.String token = name.GetToken(i);
				builder.Append(token);
				// The separator is skipped after the last package token, so the result has no
				// trailing dot.
				if (i != stop - 1)
				{
					builder.Append('.');
				}
			}
			return builder.ToString();
		}
		
		/// <summary> Returns the simple name of (name).</summary>
		
		public static System.String GetSimpleName(SolbevanJITParsedClassName name)
		{
			SolbevanJITParsedClassName simpleName = name.GetSimpleName();
			return GetFullName(simpleName);
		}
		/// <summary> Returns the name with erasure of (name).</summary>
		
		public static System.String GetRawName(SolbevanJITParsedClassName name)
		{
			SolbevanJITParsedClassName simpleName = name.GetRawName();
			return GetFullName(simpleName);
		}
		
		/// <summary> Returns the descriptor of (name).</summary>
		
		public static System.String GetDescriptor(SolbevanJITParsedClassName name)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			
			int c = name.GetTokenCount();
			int d = c - 1;
			
			System.String ti = null;
			b.Append('L');
			for (int i = 0; i < d; i++)
			{
				ti = name.GetToken(i);
				b.Append(ti);
				b.Append('/');
			}
			// The last token is read outside the loop, so the name must hold at least one token.
			ti = name.GetToken(d);
			b.Append(ti);
			b.Append(';');
			return b.ToString();
		}
		
		/// <summary> Returns the boolean descriptor.
		/// 
		/// </summary>
		public static System.String GetBooleanDescriptor()
		{
			return "Z";
		}
		
		/// <summary> Returns the byte descriptor.
		/// 
		/// </summary>
		public static System.String GetByteDescriptor()
		{
			return "B";
		}
		
		/// <summary> Returns the short descriptor.
		/// 
		/// </summary>
		public static System.String GetShortDescriptor()
		{
			return "S";
		}
		
		/// <summary> Returns the int descriptor.
		/// 
		/// </summary>
		public static System.String GetIntDescriptor()
		{
			return "I";
		}
		
		/// <summary> Returns the long descriptor.
		/// 
		/// </summary>
		public static System.String GetLongDescriptor()
		{
			return "J";
		}
		
		/// <summary> Returns the float descriptor.
		/// 
		/// </summary>
		public static System.String GetFloatDescriptor()
		{
			return "F";
		}
		
		/// <summary> Returns the double descriptor.
		/// 
		/// </summary>
		public static System.String GetDoubleDescriptor()
		{
			return "D";
		}
		
		/// <summary> Returns the char descriptor.
		/// 
		/// </summary>
		public static System.String GetCharDescriptor()
		{
			return "C";
		}
		
		/// <summary> Returns the void descriptor.
		/// 
		/// </summary>
		public static System.String GetVoidDescriptor()
		{
			return "V";
		}
		
		/// <summary> Returns the array descriptor given a component descriptor
		/// (<code>componentDescriptor</code>) and given a dimension 
		/// (<code>dimensionCount</code>).
		/// 
		/// </summary>
		public static System.String GetArrayDescriptor(System.String componentDescriptor, int dimensionCount)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < dimensionCount; i++)
			{
				b.Append('[');
			}
			b.Append(componentDescriptor);
			return b.ToString();
		}
		
		/// <summary> Parses a full name and returns the corresponding parsed name
		/// instance, or null if the name is malformed.
		/// 
		/// </summary>
		public static SolbevanJITParsedClassName ParseFullName(System.String fullName)
		{
			int geno = fullName.Length;
			return ParseFullName(fullName, 0, geno);
		}
		
		/// <summary>
		/// Parses the range [begin, end) of fullName. It is also called for each type parameter, so
		/// the same rules apply recursively.
		/// </summary>
		private static SolbevanJITParsedClassName ParseFullName(System.String fullName, int begin, int end)
		{
			if (begin >= end)
			{
				return null;
			}
			// A '<' found at or beyond end belongs to an enclosing range, so the current slice is
			// treated as non-generic.
			int genbeg = fullName.IndexOf('<', begin);
			if (genbeg == - 1 || genbeg >= end)
			{
				return ParseNonGenericFullName(fullName, begin, end);
			}
			// The last '>' must be the last character of the range, otherwise the name
			// is rejected with null. For example, "a.B<c.D>" parses into tokens [a, B] with
			// parameter [c, D].
			int genend = fullName.LastIndexOf('>', end - 1);
			if (genend == end - 1)
			{
				SolbevanJITParsedClassName name = ParseNonGenericFullName(fullName, begin, genbeg);
				ParseGenericFullName(name, fullName, genbeg, genend);
				return name;
			}
			return null;
		}
		
		/// <summary>
		/// Splits the range on '.' into tokens. Empty segments, as in "a..b", become empty tokens
		/// rather than errors.
		/// </summary>
		private static SolbevanJITParsedClassName ParseNonGenericFullName(System.String fullName, int begin, int end)
		{
			SolbevanJITParsedClassName name = new SolbevanJITParsedClassName();
			
			int from = begin;
			int comma;
			while (true)
			{
				comma = fullName.IndexOf('.', from);
				// A '.' at or beyond end lies outside this range and is ignored, so the rest of
				// the range becomes the final token.
				if (comma != - 1 && comma < end)
				{
					System.String token = fullName.Substring(from, (comma) - (from));
					name.AddToken(token);
					from = comma + 1;
					continue;
				}
				System.String lastToken = fullName.Substring(from, (end) - (from));
                name.AddToken(lastToken);
				break;
			}
			return name;
		}
		
		/// <summary>
		/// Splits the text between '&lt;' and '&gt;' on the ',' outside nested brackets and parses
		/// each piece as a parameter. A piece that fails to parse, such as an empty one, is added
		/// as a null parameter.
		/// </summary>
		private static void ParseGenericFullName(SolbevanJITParsedClassName name, System.String fullName, int genbeg, int genend)
		{
			int suiv = genbeg + 1;
			while (true)
			{
				int comma = suiv;
				for (int depth = 0; comma < genend && (fullName[comma] != ',' || depth != 0); comma++)
				{
					depth += (fullName[comma] == '<') ? 1 : (fullName[comma] == '>') ? - 1 : 0;
				}
				if (comma < genend)
				{
					SolbevanJITParsedClassName parameter = ParseFullName(fullName, suiv, comma);
					name.AddParameter(parameter);
					suiv = comma + 1;
					continue;
				}
				SolbevanJITParsedClassName lastParameter = ParseFullName(fullName, suiv, genend);
				name.AddParameter(lastParameter);
				break;
			}
		}
		
		/// <summary> Returns the sbyte descriptor.</summary>
		
		public static System.String GetSByteDescriptor()
		{
			return "SB";
		}
		
		/// <summary> Returns the ushort descriptor.</summary>
		
		public static System.String GetUShortDescriptor()
		{
			return "US";
		}
		
		/// <summary> Returns the uint descriptor.</summary>
		
		public static System.String GetUIntDescriptor()
		{
			return "UI";
		}
		
		/// <summary> Returns the ulong descriptor.</summary>
		
		public static System.String GetULongDescriptor()
		{
			return "UJ";
		}
		
		/// <summary> Returns the decimal descriptor.</summary>
		
		public static System.String GetDecimalDescriptor()
		{
			return "DE";
		}
		
		/// <summary> Returns the date descriptor.</summary>
		
		public static System.String GetDateDescriptor()
		{
			return "DATE";
		}
	}
}
