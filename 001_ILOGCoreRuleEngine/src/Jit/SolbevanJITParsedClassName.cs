/*
 * Holds a parsed class name as an ordered list of name tokens plus an optional list of generic
 * parameters, each itself a parsed name, so nested generics form a tree. Both lists are created on
 * first add, so an untouched instance reports zero counts. Equality compares tokens by string
 * value and parameters recursively, in order, and the hash follows the same contents.
 * GetSimpleName and GetRawName build new instances: the first keeps the last token with the
 * parameters, the second keeps all tokens without them.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    using System;
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections.Generics;
    using ILOG.J2CsMapping.Util;

    public sealed class SolbevanJITParsedClassName
    {
        public SolbevanJITParsedClassName()
        {
            tokens = null;
            parameterNames = null;
        }

        /// <summary>
        /// Throws if no token was ever added. The hash uses the contents of the lists.
        /// </summary>
        public sealed override int GetHashCode()
        {
            // Tokens are folded in first, then parameters recursively. For tokens [a, b] the hash
            // is 31 * hash(a) + hash(b). The unchecked block lets the multiplication wrap instead
            // of throwing.
            int h = 0;
            unchecked
            {
                foreach (string t in tokens)
                {
                    h = 31 * h + ((t == null) ? 0 : t.GetHashCode());
                }
                if (parameterNames != null)
                {
                    foreach (SolbevanJITParsedClassName p in parameterNames)
                    {
                        h = 31 * h + ((p == null) ? 0 : p.GetHashCode());
                    }
                }
            }
            return h;
        }

        public sealed override bool Equals(object obj0)
        {
            if ((object)obj0 == (object)this)
            {
                return true;
            }
            if (obj0 is SolbevanJITParsedClassName)
            {
                SolbevanJITParsedClassName other = (SolbevanJITParsedClassName)obj0;
                // Tokens and parameters are compared element by element.
                return EqualTokens(other) && EqualParameterNames(other);
            }
            return false;
        }

        private bool EqualTokens(SolbevanJITParsedClassName other)
        {
            int n = this.GetTokenCount();
            // Counts are compared first so the loop below indexes both lists within range.
            if (n != other.GetTokenCount())
            {
                return false;
            }
            for (int i = 0; i < n; i++)
            {
                // The static String.Equals accepts null tokens on either side.
                if (!String.Equals(GetToken(i), other.GetToken(i)))
                {
                    return false;
                }
            }
            return true;
        }

        private bool EqualParameterNames(SolbevanJITParsedClassName other)
        {
            // A name whose parameters were cleared and one that never had any both report zero
            // here, so they compare equal.
            int p = this.GetParameterCount();
            if (p != other.GetParameterCount())
            {
                return false;
            }
            for (int i = 0; i < p; i++)
            {
                SolbevanJITParsedClassName c1 = GetParameter(i);
                SolbevanJITParsedClassName c2 = other.GetParameter(i);
                if (!c1.Equals(c2))
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsGeneric()
        {
            return (GetParameterCount() != 0);
        }

        public bool IsQualified()
        {
            // True only with two or more tokens. For example, [System, String] is qualified and
            // [String] is not.
            return (GetTokenCount() > 1);
        }

        public int GetTokenCount()
        {
            return (tokens != null) ? tokens.Count : 0;
        }

        public String GetToken(int index)
        {
            // Throws when no token has been added or the index is out of range, since
            // GetTokenCount is not consulted.
            return tokens[index];
        }

        public void AddToken(String token)
        {
            if (tokens == null)
            {
                tokens = new List<string>();
            }
            tokens.Add(token);
        }

        public int GetParameterCount()
        {
            return (parameterNames != null) ? parameterNames.Count : 0;
        }

        public SolbevanJITParsedClassName GetParameter(int index)
        {
            return parameterNames[index];
        }

        public void AddParameter(SolbevanJITParsedClassName parameterName)
        {
            if (parameterNames == null)
            {
                parameterNames = new List<SolbevanJITParsedClassName>();
            }
            parameterNames.Add(parameterName);
        }

        public void RemoveParameter(int index)
        {
            // Throws if no parameter was ever added, because the list is still null.
            parameterNames.RemoveAt(index);
        }

        public void ClearParameters()
        {
            // Drops the list itself, so IsGeneric returns false afterwards.
            parameterNames = null;
        }

        /// <summary>
        /// Returns null when there are no tokens. Tokens [System, Collections, List] with one
        /// parameter give [List] with that same parameter.
        /// </summary>
        public SolbevanJITParsedClassName GetSimpleName()
        {
            int n = GetTokenCount();
            if (n == 0)
            {
                return null;
            }
            SolbevanJITParsedClassName cparsedname = new SolbevanJITParsedClassName();
            String tk = GetToken(n - 1);
            int c = GetParameterCount();
            cparsedname.AddToken(tk);
            for (int i = 0; i < c; i++)
            {
                SolbevanJITParsedClassName p = GetParameter(i);
                // The parameter objects are shared with this instance, not copied.
                cparsedname.AddParameter(p);
            }
            return cparsedname;
        }

        /// <summary>
        /// Unlike GetSimpleName, an empty name yields an empty instance rather than null.
        /// </summary>
        public SolbevanJITParsedClassName GetRawName()
        {
            SolbevanJITParsedClassName cparsedname = new SolbevanJITParsedClassName();
            int c = GetTokenCount();
            for (int i = 0; i < c; i++)
            {
                String tk = GetToken(i);
                cparsedname.AddToken(tk);
            }
            return cparsedname;
        }
        private IList<string> tokens;
        private IList<SolbevanJITParsedClassName> parameterNames;
    }

}
