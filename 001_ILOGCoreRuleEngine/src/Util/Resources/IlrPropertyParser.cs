/*
 * Parses property text made of nested "node" blocks, each holding "element name = value;" entries,
 * into a flat hashtable whose keys are dotted paths. Parse resets the state and primes the token
 * manager with the first token. The recursive-descent methods then always inspect the one-token
 * lookahead in current and advance it with NextToken. Enclosing node names are kept on the parents
 * stack, so each element key carries its full path. Values become boxed bool, char, string, int or
 * long, float or double, or object[]. Errors are printed to xout and clear returnStatus, and the
 * parser skips ahead to a "node" or "element" keyword to carry on.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.ComponentModel;



using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections.Generics;
using Token = ILOG.CoreRuleEngine.Parser.Token;

namespace ILOG.CoreRuleEngine.Util.Resources
{
	/// <summary>
	/// Simple recursive descend grammar for parsing property file.
	/// </summary>
	/// <since>Ilog CoreRuleEngine 4.0</since>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrPropertyParser : IlrConstants
	{
		/// <summary>
		/// Error output, set to the console by the constructor.
		/// </summary>
		internal System.IO.TextWriter			xout;
		/// <summary>
		/// The character stream and token manager are created on the first InitSource and
		/// reinitialised on later calls, so one parser instance can parse several readers in turn.
		/// </summary>
		internal IlrCharStream					charStream;
		internal IlrTokenManager				source;
		/// <summary>
		/// The lookahead token; every parse method reads it first and leaves it on the first token
		/// it did not consume.
		/// </summary>
		internal Token							current;
		/// <summary>
		/// Holds full dotted node paths, not bare names, so ExitNode can restore the parent path by
		/// peeking.
		/// </summary>
		internal System.Collections.Stack				parents;
		internal string							currentNode;
		/// <summary>
		/// Destination of parsed properties; Parse sets it through Reset and clears it again at the
		/// end.
		/// </summary>
		internal System.Collections.Hashtable					map;
		internal bool                            returnStatus;
		
		/// <summary>
		/// Creates a parser that reports its errors on the console.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPropertyParser()
		{
			xout = System.Console.Out;
			parents = new System.Collections.Stack();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Reset(System.Collections.Hashtable map_0)
		{
			// Called before each parse and again afterwards with null, so the parser keeps no
			// reference to the caller's map between calls.
			current		= null;
			parents.Clear();
			currentNode		= null;
			map			= map_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void InitSource(System.IO.TextReader reader)
		{
			if (charStream == null)
			{
				charStream = new IlrCharStream(reader);
			}
			else
			{
				charStream.ReInit(reader);
			}
			
			if (source == null)
			{
				source	= new IlrTokenManager(charStream);
            }
			else
			{
				source.ReInit(charStream);
			}
			// Primes current with the first token, because the Parse loop inspects current before
			// advancing.
			NextToken();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Parse(System.IO.TextReader reader, System.Collections.Hashtable map_0)
		{
			returnStatus = true;
			Reset(map_0);
			InitSource(reader);
			// At top level only the identifier "node" is accepted. Any other token is reported,
			// and NextItem(true) skips to the next "node" identifier or to EOF.
			for (Token token = current; token.kind != IlrConstants_Constants.EOF; token = current)
			{
				if (token.kind == IlrConstants_Constants.EOF)
				{
					break;
				}
				else if (token.kind == IlrConstants_Constants.IDENTIFIER && token.image.Equals("node"))
				{
					NextToken();
					ParseNode();
				}
				else
				{
					PrintError("expecting keyword 'node'");
					NextItem(true);
				}
			}    
			Reset(null);
			// True only if no PrintError call happened during this parse.
			return returnStatus;
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void EnterNode(string name)
		{
			if (currentNode != null)
			{
				// Builds the full path, so "node b" inside "node a" yields "a.b".
				name = currentNode + "." + name;
			}

			currentNode = name;

			parents.Push(name);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ExitNode()
		{
			parents.Pop();
			// Restores the enclosing node's full path, or null once the outermost node is left.
			currentNode = parents.Count == 0 ? null : (string) parents.Peek();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddProperty(string name, object value_ren)
		{
			// The key is the innermost node path plus the element name, e.g. "element c = 1;"
			// inside a.b is stored under "a.b.c".
			ILOG.J2CsMapping.Collections.Collections.Put(map, currentNode + "." + name, value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void PrintError(string message)
		{
			returnStatus = false;
			Token token		= current;
			xout.Write("Line ");
			xout.Write(token.beginLine);
			xout.Write(": "); 
			xout.Write(message);
			xout.Write(" instead of ");
			xout.Write('\'');
			xout.Write(token.image);
			xout.Write('\'');
			xout.WriteLine();
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private object ParseIntegerLiteral(Token t)
		{
			string str	= t.image;
			int len		= str.Length;
			char last		= str[len - 1];

			// An l or L suffix selects a long. The suffix is stripped, then "0x" means hex, a
			// leading 0 with more digits means octal, and anything else is decimal. For example
			// "0x1FL" gives 31 and "017L" gives 15.
			if (char.ToLower(last) == ('l'))
			{
				try
				{
				    string image	= str.Substring(0, len - 1);
                    if (image.StartsWith("0x"))
                    {
                        object long_0 = (System.Int64) System.Convert.ToInt64(image.Substring(2), 16);
                        return (System.Int64)long_0;
                    }
                    else if (image.StartsWith("0") && image.Length > 1)
                    {
                        object long_1 = (System.Int64) System.Convert.ToInt64(image.Substring(1), 8);
                        return (System.Int64)long_1;
                    }
                    else
                    {
                        return System.Int64.Parse(image);
                    }
                }
				catch  (System.FormatException)
				{
					PrintError("long number format error on " + str);
					// On a format error the literal still yields a value, 0L here or 0 below, so
					// the property is stored even though the error is reported.
					return (System.Int64)0L;
				}
			}
			else
			{
				try
				{
					return   ILOG.J2CsMapping.Util.Int32Helper.Decode(str);
				}
				catch  (System.FormatException)
				{
					PrintError("int number format error on " + str);
					return 0;
				}
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		private object ParseFloatLiteral(Token t)
		{
			string str			= t.image;
			int len				= str.Length;
			char last				= str[len - 1];
			bool isDouble		= false;
			string image;

			// An f suffix gives a float, while a d suffix or no suffix gives a double. For example
			// "1.5f" is a float and "2.0" is a double.
			if (char.ToLower(last) == 'f')
			{
				isDouble	= false;
				image		= str.Substring(0, len - 1);
			}
			else if (char.ToLower(last) == 'd')
			{
				isDouble	= true;
				image		= str.Substring(0, len - 1);
			}
			else
			{
				isDouble	= true;
				image		= str;
			}
			if (!isDouble)
			{
				try
				{
					 object float_ = float.Parse(image, ILOG.J2CsMapping.Util.NumberFormatProvider.NumberFormat);
					if (float.IsInfinity((System.Single) float_))
					{
						// An infinite result is reported as an error but is still returned and
						// stored.
						PrintError("float number is infinite " + str);
					}
					return float_;
				}
				catch  (System.FormatException)
				{
					PrintError("float number format error on " + str);
					return 0.0f;
				}
			}
			else
			{
				try
				{
					 object double_ = double.Parse(image, ILOG.J2CsMapping.Util.NumberFormatProvider.NumberFormat);
					if (double.IsInfinity((System.Double) double_))
					{
						PrintError("double number is infinite " + str);
					}
					return double_;
				}
				catch  (System.FormatException)
				{
					PrintError("double number format error on " + str);
					return 0.0;
				}
			}
		}
		
		
		/// <summary>
		/// Maps the first character, or a backslash escape (b, f, n, t, r, backslash, single or
		/// double quote), to a char. Any other escape, including s, yields null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        //https://docs.oracle.com/javase/specs/jls/se7/html/jls-3.html#jls-EscapeSequence
		private System.Char? ParseCharacterLiteral(string str)
		{
			int pos = 0;
			char ch = str[pos++];
			if (ch != '\\')
			{
				return ch;
			}
            ch = str[pos++];
            switch (ch)
            {
                case 'b':
                    return '\b';
                case 'f':
                    return '\f';
                case 'n':
                    return '\n';
                case 't':
                    return '\t';
                case 'r':
                    return '\r';
                case '\\':
                    return '\\';
                case '\'':
                    return '\'';
                case '\"':
                    return '\"';
                case 's':
                // fall through
                default:
                    // should not happen
                    return null;
            }
        }


		[EditorBrowsable(EditorBrowsableState.Never)]
		private static string ParseStringLiteral(string str)
		{
			int len					= str.Length;
			StringBuilder buffer		= new StringBuilder(len);
			char ch;
			int pos					= 0;
			while (pos < len)
			{
				ch = str[pos++];
				if (ch != '\\')
				{
					buffer.Append(ch);
				}
				else
				{
					// The character after a backslash picks the escape. Unlisted escape letters
					// append nothing, so both the backslash and the letter are dropped from the
					// result.
					ch = str[pos++];
					switch (ch)
					{
						case 'b':
							buffer.Append('\b');
							break;
						case 'f':
							buffer.Append('\f');
							break;
						case 'n':
							buffer.Append('\n');
							break;
						case 't':
							buffer.Append('\t');
							break;
						case 'r':
							buffer.Append('\r');
							break;
						case '\\':
							buffer.Append('\\');
							break;
						case '\'':
							buffer.Append('\'');
							break;
						case '\"':
							buffer.Append('\"');
							break;
						case 's':
							// fall through
						default:
							// should not happen
							break;
					}
				}
			}

			return buffer.ToString();
		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token NextToken()
		{
			return current = source.GetNextToken();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NextItem(bool nodeOnly)
		{
			// Always consumes at least one token before scanning. It stops on the identifier
			// "node", or also on "element" when nodeOnly is false, or on EOF, and leaves current
			// on that token.
			for (Token t = NextToken(); t.kind != IlrConstants_Constants.EOF; t = NextToken())
			{
				if (t.kind == IlrConstants_Constants.IDENTIFIER)
				{
					bool isNode	= t.image.Equals("node");
					if (nodeOnly)
					{
						if (isNode)
						{
							return;
						}
					} 
					if (!nodeOnly)
					{
						if (isNode || t.image.Equals("element"))
						{
							return;
						}
					}
				}
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ExpectSemiColon()
		{
			// The check must happen before advancing. A value or block ending in '}' may omit the
			// ';', so "node x { ... }" and "{1, 2}" without a semicolon raise no error.
			bool isRBRACE	= current.kind == IlrConstants_Constants.RBRACE;
			Token t		= NextToken();
			if (t.image.Equals(";"))
			{
				NextToken();
				return;
			}

			// When the token is not ';' it is left as current, unconsumed, for the caller to
			// handle.
			if (!isRBRACE)
			{
				PrintError("expecting the terminator ';'");
			}
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object ParseValue()
		{
			// Works on current without advancing, so scalar values leave current on the value
			// token itself and callers must call NextToken.
			Token t		= current;
			switch (t.kind)
			{
				case IlrConstants_Constants.TRUE:
				{
					return true;
				}
				case IlrConstants_Constants.FALSE:
				{
					return false;
				}
				case IlrConstants_Constants.CHARACTER_LITERAL:
				{
					return ParseCharacterLiteral(t.image);
				}
				case IlrConstants_Constants.STRING_LITERAL:
				{
					return ParseStringLiteral(t.image);
				}
				case IlrConstants_Constants.INTEGER_LITERAL:
				{
					return ParseIntegerLiteral(t);
				}
				case IlrConstants_Constants.FLOATING_POINT_LITERAL:
				{
					return ParseFloatLiteral(t);
				}
				case IlrConstants_Constants.LBRACE:
				{
					return ParseArray();
				}
				default:
				{
					PrintError("expecting a valid value");
					return null;
				}
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object[] ParseArray()
		{
			Token t		= current;
			if (t.kind != IlrConstants_Constants.LBRACE)
			{
				PrintError("expecting a starting of block with '{'");
				return null;
			}

			t				= NextToken();
			ArrayList list	= new ArrayList(5);  // no need to default to 10

			// An array always has at least one value; "{}" reaches ParseValue on '}' and reports
			// "expecting a valid value".
			list.Add(ParseValue());

			// Steps past the value just parsed; for a nested array this moves past its closing
			// '}'.
			t				= NextToken();
			for (; t.image.Equals(","); t = NextToken())
			{
				t			= NextToken();
				list.Add(ParseValue());
			}
			
			if (t.kind != IlrConstants_Constants.RBRACE)
			{
				PrintError("expecting an end of block with '}'");
				return null;
			}

			int size	= list.Count;
			object[] v	= new object[size];
			list.CopyTo(v);
			return v;
		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string ParseName()
		{
			Token t		= current;

			// A string literal is taken as the name exactly as its token image, with no escape
			// processing.
			if (t.kind == IlrConstants_Constants.STRING_LITERAL)
			{
				NextToken();
				return t.image;
			}

			if (t.kind != IlrConstants_Constants.IDENTIFIER)
			{
				PrintError("expecting a valid identifier");
				return null;
			}

			StringBuilder buf	= new StringBuilder(t.image);
            t = NextToken();
			// Dotted identifiers are joined, so "a . b . c" becomes "a.b.c". A dot not followed by
			// an identifier fails the whole name.
			for (; t.kind == IlrConstants_Constants.DOT; t = NextToken())
			{
				t	= NextToken();
				if (t.kind == IlrConstants_Constants.IDENTIFIER)
				{
					buf.Append('.');
					buf.Append(t.image);
				}
				else
				{
					PrintError("expecting a valid identifier");
					return null;
				}
			}
			return buf.ToString();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ParseElement()
		{
			string name	= ParseName();
			if (name == null)
			{
				NextItem(false);
				return;
			}

			// If '=' is missing, only the error is printed and current is left in place for
			// ParseNode's loop to examine.
			if (current.kind == IlrConstants_Constants.ASSIGN)
			{
				NextToken();

				AddProperty(name, ParseValue());
				
				ExpectSemiColon();
				return;
			}
			PrintError("expecting an assignment with '='");
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ParseNode()
		{
			string name		= ParseName();
			if (name == null)
			{
				NextItem(true);
				return;
			}

			// Entered before the '{' check, so the node path is pushed as soon as a valid name is
			// read.
			EnterNode(name);

			if (current.kind == IlrConstants_Constants.LBRACE)
			{
				NextToken();
			}
			else
			{
				PrintError("expecting a block starting with '{'");
				NextItem(true);
				return;
			}

			for (; ; )
			{
				Token token	= current;

				if (token.kind == IlrConstants_Constants.EOF)
				{
					PrintError("EOF encountered while parsing a node");
					ExitNode();
					return;
				}
				else if (token.kind == IlrConstants_Constants.RBRACE)
				{
					// A node block may end with an optional ';'; ExpectSemiColon skips it without
					// an error because current is '}'.
					ExpectSemiColon();  // yes allow node { ... } ;
					ExitNode();
					return;
				}
				else if (token.kind != IlrConstants_Constants.IDENTIFIER)
				{
					break;
				}
				else if (token.image.Equals("element"))
				{
					NextToken();
					ParseElement();
				}
				else if (token.image.Equals("node"))
				{
					NextToken();
					ParseNode();
				}
				else
				{
					break;
				}
			}
			// Reached for a non-identifier token or an identifier other than "element" or "node".
			// The parser then resynchronises on the next "node" or "element".
			PrintError("expecting 'element' or 'node'");
			NextItem(false);
		}
	}
}
