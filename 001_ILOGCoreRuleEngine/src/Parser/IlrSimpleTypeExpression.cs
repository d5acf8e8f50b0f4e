/*
 * Resolves a written type name to a reflect class. The plain form holds dotted identifier tokens
 * plus optional generic argument expressions. The verbatim form keeps a character token and a name
 * token whose text may contain angle-bracket generics, which are split at top-level commas and
 * resolved recursively. Every failure is reported to the parser as an error and yields null, so
 * callers need only a null check.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Parser
{
    using System;
    using System.Collections;
    using System.Text;
    using ILOG.J2CsMapping.Collections;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.CoreRuleEngine.Util.Prefs;
    using ILOG.CoreRuleEngine.Bom;

    /// <summary>
    ///	Type expression.
    ///	<BNF>
    ///	TypeExpression ::=
    ///		"&lt;:" { { Identifier } "." } Identifier ":&gt;" |
    ///		{ Identifier } { "." Identifier } TypeArguments { ( "." Identifier ) | ( "[" "]" ) }.
    ///	</BNF>
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrSimpleTypeExpression : IlrTypeExpression
    {
        /// <summary>
        /// True for the two-token form; GetName then returns only the second token's text.
        /// </summary>
        public bool isVerbatim;
        public Token[] tokens;
        /// <summary>
        /// Argument expressions set by SetGenerics and resolved one by one in GetClass.
        /// </summary>
        public ArrayList generics;

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrSimpleTypeExpression(Token[] tokens)
        {
            this.isVerbatim = false;
            this.tokens = tokens;
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrSimpleTypeExpression (Token character, Token name)
        {
            this.isVerbatim = false;
            this.isVerbatim = true;
            this.tokens = new Token [] { character, name };
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Token GetBeginToken()
        {
            // Requires at least one token; an empty array would make this and GetEndToken throw.
            return tokens[0];
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Token GetEndToken()
        {
            int l = tokens.Length;
            return tokens[l - 1];
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override String GetName()
        {
            if (isVerbatim) 
            {
                return GetEndToken().image;
            }

            // Joins the tokens with dots, so tokens a, b and C give "a.b.C".
            StringBuilder s = new StringBuilder(100);
            int l = tokens.Length;
            s.Append(tokens[0].image);
            for (int i = 1; i < l; i++)
            {
                s.Append('.');
                s.Append(tokens[i].image);
            }
            return s.ToString();
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		public void SetGenerics (ArrayList generics)
        {
            this.generics = generics;
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrReflectClass GetClass (IlrRulesetParser parser)
        {

            // Verbatim names go straight to the bracket parser; an ambiguous match becomes an
            // error message and a null result.
            if (this.isVerbatim)
            {
                try
                {
                    IlrReflectClass cl = GetParameterizedType (parser, GetName ());
                    if (cl == null)
                    {
                        String usermsg2 = "could not find generic type: " + GetName ();
                        MakeError(parser, usermsg2);
                    }
                    return cl;
                }
                catch (IlrMultipleMatchException e)
                {
                    String usermsg = e.ToErrorMessage();

                    MakeError(parser, usermsg);
                    return null;
                }
            }
            else
            {
                
                IlrReflectClass cls = null;


                // check for builtin types
                string typeName = null;
                // A single token starting with a lowercase letter, such as "int", is tried first
                // as a builtin name. "void" is rejected as a type, and a miss falls through to the
                // ordinary lookup under the same name.
                if (tokens.Length == 1 && char.IsLower (tokens[0].image [0]))
                {
                    typeName = tokens [0].image;

                    if (typeName.Equals ("void"))
                    {
                        String message = IlrMessages.GetMessage ("messages.Typing.9");
                        MakeError (parser, message);
                        return null;
                    }

                    cls = parser.reflect.GetClassByName (typeName);
                    if (cls != null)
                    {
                        return cls;
                    }
                }

                typeName = GetName ();
                try
                {
                    if ((this.generics != null) && (this.generics.Count != 0))
                    {
                        IlrType[] types = new IlrType [this.generics.Count];

                        // Each generic argument must resolve; one unresolved argument makes the
                        // whole type null, and the type takes that argument's error (a wildcard's
                        // from its bound).
                        for (int i = 0; i < (types.Length); i++)
                        {
                            Object obj = this.generics [i];

                            if (obj is IlrSimpleTypeExpression)
                            {
                                types [i] = ((IlrSimpleTypeExpression)obj).GetClass (parser);
                            }
                            else if (obj is IlrWildcardExpression)
                            {
                                types [i] = ((IlrWildcardExpression)obj).GetType (parser);
                            }
                            if (types [i] == null)
                            {
                                error = (obj is IlrWildcardExpression ? ((IlrWildcardExpression)obj).bound : (IlrTypeExpression)obj).error;
                                return null;
                            }
                        }

                        // The second argument is true for a dotted name of more than one token;
                        // the resolved arguments are passed along with the name.
                        IlrReflectClass atype = parser.FindClassByName (typeName, this.tokens.Length > 1, types);
                        cls = atype;
                    }
                    else
                    {
                        cls = parser.FindClassByName (typeName, this.tokens.Length > 1);
                    }
                    // A found class is passed to CheckClass before it is returned; a miss falls
                    // through to the "not found" error below.
                    if (cls != null)
                    {
                        CheckClass (cls, parser);
                        return cls;
                    }
                }
                catch (IlrMultipleMatchException e)
                {
                    String usermsg = e.ToErrorMessage ();
                    MakeError (parser, usermsg);
                    return null;
                }

                String msg = IlrMessages.Format ("messages.Names.51", new Object [] { typeName });
				MakeError (parser, msg);
                return null;
            }
        }
        
		/// <summary>
		/// Splits at the first '&lt;' and the last '&gt;'. For "M&lt;K,L&lt;V&gt;&gt;", the base is
		/// "M" and the inside is "K,L&lt;V&gt;", which is broken into "K" and "L&lt;V&gt;", each
		/// resolved recursively. A name without such a pair, or with '&gt;' before '&lt;', is
		/// looked up as it stands.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrReflectClass GetParameterizedType (IlrRulesetParser parser, String str)
        {
            int i1 = str.IndexOf ('<');
            int i2 = str.LastIndexOf ('>');
            
            if (i1 != -1 && i2 != -1 && i2 > i1)
            {
                String presolve = str.Substring (0, i1);
                String matches = str.Substring (i1 + 1, (i2) - (i1 + 1));

                IlrReflectClass[] inner = GetTypeElements (parser, matches);
                return GetParameterizedType (parser, presolve, inner);
            }
            
            return parser.FindClassByName (str, false);
        }
        
		/// <summary>
		/// Builds a closed generic name from the base name, the arity and each argument's class
		/// name in its own brackets: base "P" with arguments named "X" and "Y" gives
		/// "P`2[[X],[Y]]". With no arguments the base name is used unchanged.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrReflectClass GetParameterizedType (
            IlrRulesetParser parser, 
            String basename, 
            IlrReflectClass [] paras)
        {
            StringBuilder paraClass = new StringBuilder (basename);
            
            int n = paras.Length;
            
            if (n > 0)
            {
                paraClass.Append ('`');
                paraClass.Append (n);
                paraClass.Append ('[');
                for (int i = 0; i < n; i++)
                {
                    // An argument that could not be resolved makes the whole type unresolved.
                    if (paras [i] == null) return null;
                    String basesig = paras [i].GetClassName ();

                    paraClass.Append ('[');
                    paraClass.Append (basesig);
                    paraClass.Append (']');

                    if (i != n - 1) paraClass.Append (',');
                }
                paraClass.Append (']');
            }
            
            String sig = paraClass.ToString ();
            return parser.FindClassByName (sig, false);
        }

        
		/// <summary>
		/// Resolves each top-level argument separately; unresolved arguments stay null in the
		/// array, and the caller then returns null for the whole type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrReflectClass [] GetTypeElements (IlrRulesetParser parser, String str)
        {
			string[] strs = BreakTypeElements (str);
            IlrReflectClass [] arrayType = new IlrReflectClass [strs.Length];
            
            for (int i = 0; i < strs.Length; i++)
            {
                arrayType [i] = GetParameterizedType (parser, strs [i]);
            }
            
            return arrayType;
        }
        
		/// <summary>
		/// Splits at commas outside angle brackets, so "A, B&lt;C,D&gt;" gives "A" and
		/// "B&lt;C,D&gt;". Spaces are dropped at top level but copied inside brackets. The last
		/// piece is always added, so an empty string yields one empty element and a trailing comma
		/// yields an empty last element; an unclosed '&lt;' takes in the rest of the string.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal static String [] BreakTypeElements (String str)
        {
            ArrayList answer = new ArrayList ();
            
            char [] tab = str.ToCharArray ();
            int l = tab.Length;
            String matche = "";

            for (int i = 0; i < l; i++)
            {
                char current = tab [i];
                if (current != ' ')
                {
                    if (current == '<')
                    {
                        matche += current;
                        int depth = 1;
                        // Depth counts open brackets, so a nested argument such as "B<C<D>>" stays
                        // in one piece until its outermost '>' closes.
                        while (++i < l)
                        {
                            matche += tab [i];
                            if (tab [i] == '<') depth++;
                            else if (tab [i] == '>' && --depth == 0) break;
                        }
                    }
                    else if (current == ',')
                    {
                        answer.Add (matche);
                        matche = "";
                    }
                    else
                    {
                        matche += current;
                    }
                }
            }
			answer.Add (matche);

			return (String[])answer.ToArray (typeof (String));
        }
    }
}

#pragma warning restore 1591
