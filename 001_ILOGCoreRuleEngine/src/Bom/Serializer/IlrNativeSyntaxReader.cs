/*
 * Reads a Java-like text description of an object model and emits it as SAX events, so that a
 * content handler receives an XML-shaped document rooted at an objectModel element.
 * InitializeTokenizer configures a StreamTokenizer; Next reads each token and stores in lastToken
 * the keyword found for it, and the Is, Get and Eat helpers test, read or consume the current
 * token. The Read methods descend the grammar: Parse handles the header's properties, imports and
 * includes, then packages, whose classes and enums become class, attribute, method, constructor,
 * componentProperty and domain elements. Where the output order differs from the source order,
 * events are routed into a SAXRecorder and played back later. Errors go through ExpectError and
 * SyntaxError to the error handler, or are thrown when no handler is set.
 */
namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	using ILOG.CoreRuleEngine.Util.Prefs;
	using ILOG.CoreRuleEngine.XML;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Util;
	using ILOG.J2CsMapping.XML.Sax;
	using System;
	using System.Collections;
	using System.Text;

	/// <summary>
	/// Acts as a parser that drives the inherited Handler directly; no XML input is read, and
	/// features and properties are not supported.
	/// </summary>
	class IlrNativeSyntaxReader : SaxParser, Tokens
	{
		/// <summary>
		/// Built anew by InitializeTokenizer for each Parse or ParseDomain call, and read by every
		/// token helper and by the locator.
		/// </summary>
		internal StreamTokenizer tokenizer;
		/// <summary>
		/// Lets handlers and SAXParseException report where parsing stands: the line comes from the
		/// live tokenizer, and the column is always -1 because it is not tracked.
		/// </summary>
		internal class TokenizerLocator : Locator
		{
			override public int LineNumber
			{
				get
				{
					return outerThis.tokenizer.Lineno();
				}

			}
			public int GetColumnNumber()
			{
				return -1;
			}
			protected IlrNativeSyntaxReader outerThis;
			internal TokenizerLocator(IlrNativeSyntaxReader outerThis)
			{
				this.outerThis = outerThis;
			}
		}
		/// <summary>
		/// An attribute list with zero entries: index lookups give -1 and every value, name or type
		/// lookup gives null. The EMPTY_ATTS instance is shared by all elements that carry no
		/// attributes.
		/// </summary>
		internal class Attributes_Empty : Attributes
		{
			public int GetIndex(System.String qName)
			{
				return - 1;
			}
			public int GetIndex(System.String uri, System.String localName)
			{
				return - 1;
			}
			public int GetLength()
			{
				return 0;
			}
			public System.String GetLocalName(int index)
			{
				return null;
			}
			public System.String GetQName(int index)
			{
				return null;
			}
			public System.String GetType(int index)
			{
				return null;
			}
			public System.String GetType(System.String qName)
			{
				return null;
			}
			public System.String GetType(System.String uri, System.String localName)
			{
				return null;
			}
			public System.String GetURI(int index)
			{
				return null;
			}
			public System.String GetValue(int index)
			{
				return null;
			}
			public System.String GetValue(System.String qName)
			{
				return null;
			}
			public System.String GetValue(System.String uri, System.String localName)
			{
				return null;
			}
		}
		protected internal readonly Attributes EMPTY_ATTS = new Attributes_Empty();
		protected internal System.IO.TextReader reader;
		/// <summary>
		/// The keyword string found for the current word token, or null when the token is not a
		/// word or the word is no keyword. IsToken compares against it, and IsWord treats a word as
		/// plain only while it is null.
		/// </summary>
		internal System.String lastToken;
		/// <summary>
		/// Set while a package element is open, so that Parse knows it must emit the matching end
		/// element. ReadPackageName sets it and Parse clears it.
		/// </summary>
		internal bool inPackage;
		/// <summary>
		/// Maps a short class name to the full path given in an import clause. It is filled for the
		/// reader's whole life and is never cleared, so imports stay in force across package
		/// boundaries and across later parses.
		/// </summary>
		internal System.Collections.IDictionary importedSymbols;
		internal TokenizerLocator locator;
		public IlrNativeSyntaxReader()
		{
			lastToken = null;
			inPackage = false;
			importedSymbols = new System.Collections.Hashtable();
			locator = new TokenizerLocator(this);
		}
		public bool GetFeature(System.String name)
		{
			return false;
		}
		public System.Object GetProperty(System.String name)
		{
			return null;
		}
		/// <summary>
		/// Treats s as a file path and reads a single domain from it. No StartDocument or
		/// EndDocument is sent, so the events form a fragment rather than a complete document.
		/// </summary>
		public void  ParseDomain(System.String s)
		{
			InitializeTokenizer(new System.IO.StreamReader(s));
			Handler.SetDocumentLocator(locator);
			Next();
			ReadDomain();
		}
		/// <summary>
		/// Emits the whole document: the header, then declarations that appear before any package
		/// keyword, then explicit packages. The objectModel element wraps everything between
		/// StartDocument and EndDocument.
		/// </summary>
		public override void  Parse(System.IO.TextReader s)
		{
			InitializeTokenizer(s);
			Handler.SetDocumentLocator(locator);
			Handler.StartDocument();
			StartElement("objectModel");
			// Reads the first token, because every Is test looks at the current token and there is
			// none before this call.
			Next();
			// The header allows property, import and include clauses in any order; the first token
			// of any other kind ends it.
			while (true)
			{
				if (IsWord("property"))
				{
					ReadProperty();
				}
				else if (IsToken(Tokens_Constants.IMPORT))
				{
					ReadImportClause();
				}
				else
				{
					if (!IsToken(Tokens_Constants.INCLUDE))
					{
						break;
					}
					ReadInclude();
				}
			}
			// ReadPackageContent consumes everything up to the next package keyword or the end of
			// input, so this body runs at most once. It wraps the leading declarations in a
			// package element that has no name.
			while (!IsToken(Tokens_Constants.PACKAGE) && !IsEOF())
			{
				if (!inPackage)
				{
					StartElement("package");
					inPackage = true;
				}
				ReadPackageContent();
			}
			// Closes the unnamed package before explicit packages begin, so package elements never
			// nest.
			if (inPackage)
			{
				inPackage = false;
				EndElement("package");
			}
			// Each package keyword starts a new package, which ReadPackageName opens; it is closed
			// here as soon as its content is read, and imports may sit between packages.
			while (true)
			{
				if (IsToken(Tokens_Constants.IMPORT))
				{
					ReadImportClause();
				}
				else
				{
					if (!IsToken(Tokens_Constants.PACKAGE))
					{
						break;
					}
					ReadPackageDef();
					if (inPackage)
					{
						inPackage = false;
						EndElement("package");
					}
				}
			}
			// Anything left over after the last package is reported as an error instead of being
			// ignored.
			EatEOF();
			EndElement("objectModel");
			Handler.EndDocument();
		}
		public void  SetProperty(System.String name, System.Object value)
		{
		}
		private void  StartElement(System.String tagName)
		{
			StartElement(tagName, EMPTY_ATTS);
		}
		private void  StartElement(System.String tagName, Attributes attributes)
		{
			Handler.StartElement(null, tagName, tagName, attributes);
		}
		/// <summary>
		/// Builds a fresh list holding one CDATA attribute, as used for class names and for the
		/// varargs flag.
		/// </summary>
		private void  StartElement(System.String tagName, System.String attributeName, System.String value_Renamed)
		{
			Attributes attributes = new Attributes();
			attributes.AddAttribute(null, attributeName, attributeName, "CDATA", value_Renamed);
			StartElement(tagName, attributes);
		}
		private void  EndElement(System.String tagName)
		{
			Handler.EndElement(null, tagName, tagName);
		}
		/// <summary>
		/// Emits an element whose only content is the given text; value_Renamed must not be null,
		/// since it is split into characters.
		/// </summary>
		private void  SimpleElement(System.String tagName, System.String value_Renamed)
		{
			StartElement(tagName);
			Handler.Characters(value_Renamed.ToCharArray(), 0, value_Renamed.Length);
			EndElement(tagName);
		}
		/// <summary>
		/// ResetSyntax makes every character ordinary, so only the characters named below join into
		/// words; all others, such as brackets, braces, parentheses, commas, semicolons, '&lt;',
		/// '&gt;', '?' and '/', arrive one at a time as their own token type.
		/// </summary>
		private void  InitializeTokenizer(System.IO.TextReader reader)
		{
			this.reader = reader;
			tokenizer = new StreamTokenizer(reader);
			tokenizer.ResetSyntax();
			tokenizer.WordChars('a', 'z');
			tokenizer.WordChars('A', 'Z');
			// Characters 160 to 255 also count as letters, so accented Latin-1 letters can form
			// words.
			tokenizer.WordChars((char)(160), (char)(255));
			// Every control character up to and including space is skipped as whitespace.
			tokenizer.WhitespaceChars(0, ' ');
			tokenizer.QuoteChar('"');
			tokenizer.QuoteChar('\'');
			// Digits are word characters and numbers are not parsed separately, so a numeric
			// literal such as 12 or 3.5 arrives as a word and is checked by IsInteger or IsDouble.
			tokenizer.WordChars('0', '9');
			// These symbols join words, so runs such as '==' or '~Foo' form one token. IsSepr and
			// NextAfterSepr therefore also accept a separator that begins a word.
			WordChar('-');
			WordChar('.');
			WordChar('=');
			WordChar('!');
			WordChar('+');
			WordChar('*');
			WordChar('%');
			WordChar('&');
			WordChar('|');
			WordChar('^');
			WordChar('~');
			WordChar('@');
			WordChar('_');
			// Both comment styles are dropped before tokens are returned, so comments may appear
			// anywhere between tokens.
			tokenizer.SlashStarComments(true);
			tokenizer.SlashSlashComments(true);
			tokenizer.LowerCaseMode(false);
		}
		internal virtual void  WordChar(char c)
		{
			tokenizer.WordChars(c, c);
		}
		/// <summary>
		/// Advances one token and refreshes lastToken; only a word is looked up in the keyword
		/// dictionary.
		/// </summary>
		internal virtual void  Next()
		{
			tokenizer.NextToken();
			lastToken = tokenizer.ttype == StreamTokenizer_Fields.TT_WORD ? Tokens_Constants.Dictionary.Get(tokenizer.sval) : null;
		}
		/// <summary>
		/// Consumes a separator, whether it came as its own token or as the first character of a
		/// word. For example, with '=' as a word character, 'x =5' gives the word '=5': IsSepr('=')
		/// is true, and this method shortens the word to '5' and looks it up again. A word equal to
		/// '=' alone is skipped whole.
		/// </summary>
		internal virtual void  NextAfterSepr(char seprChar)
		{
			if (tokenizer.ttype == seprChar)
			{
				Next();
			}
			if (IsWord() && tokenizer.sval.ToCharArray()[0] == seprChar)
			{
				if (tokenizer.sval.Length == 1)
				{
					Next();
				}
				else
				{
					tokenizer.sval = tokenizer.sval.Substring(1);
					lastToken = Tokens_Constants.Dictionary.Get(tokenizer.sval);
				}
			}
		}
		internal virtual void  PushBack()
		{
			tokenizer.PushBack();
		}
		/// <summary>
		/// Applies the same tests that ReadDomain uses to pick a domain form.
		/// </summary>
		internal virtual bool IsDomainDefinition()
		{
			return IsSepr('{') || IsSepr('[') || IsSepr(']') || IsSepr('\"') || IsSepr('(') || IsInteger();
		}
		internal virtual bool IsEOF()
		{
			return tokenizer.ttype == StreamTokenizer_Fields.TT_EOF;
		}
		internal virtual bool IsIdentifier()
		{
			return IsWord() || IsStringLiteral();
		}
		/// <summary>
		/// A word or quoted string counts as a double when Double.Parse accepts it under the
		/// NumberFormatProvider format, which is why non-numeric names such as RED fall through to
		/// static references.
		/// </summary>
		internal virtual bool IsDouble()
		{
			if (IsIdentifier())
			{
				try
				{
					System.Double.Parse(GetIdentifier(), NumberFormatProvider.NumberFormat);
					return true;
				}
				catch (System.FormatException)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Accepts an optional leading '-' and an optional trailing 'l' or 'L' around digits only.
		/// For example, '-42L' checks the characters 4 and 2 and returns true, while '4.0' fails on
		/// the '.'.
		/// </summary>
		internal virtual bool IsInteger()
		{
			if (IsIdentifier())
			{
				char[] idAsCharArray = GetIdentifier().ToCharArray();
				if (idAsCharArray.Length == 0)
					return false;
				int leftIndex = 0;
				int rightIndex = idAsCharArray.Length - 1;
				if (idAsCharArray[0] == '-')
					leftIndex = 1;
				if (idAsCharArray[rightIndex] == 'l' || idAsCharArray[rightIndex] == 'L')
					rightIndex--;
				for (int i = leftIndex; i <= rightIndex; i++)
				{
					if (!System.Char.IsDigit(idAsCharArray[i]))
						return false;
				}
				return true;
			}
			return false;
		}
		internal virtual bool IsPrimitiveTypeName()
		{
			return lastToken != null && Tokens_Constants.Dictionary.IsType(lastToken);
		}
		/// <summary>
		/// True either for an ordinary-character token equal to seprChar or for a word that starts
		/// with it, because some separators are word characters.
		/// </summary>
		internal virtual bool IsSepr(char seprChar)
		{
			if (tokenizer.ttype == seprChar)
			{
				return true;
			}
			if (IsWord() && tokenizer.sval.ToCharArray()[0] == seprChar)
			{
				return true;
			}
			return false;
		}
		internal virtual bool IsStringLiteral()
		{
			return tokenizer.ttype == '\"';
		}
		internal virtual bool IsToken()
		{
			return !(lastToken == null);
		}
		internal virtual bool IsToken(System.String token)
		{
			return lastToken == token;
		}
		internal virtual bool IsWord()
		{
			// A keyword is a word token too, but it is excluded here so that keywords cannot be
			// taken for names.
			return tokenizer.ttype == StreamTokenizer_Fields.TT_WORD && lastToken == null;
		}
		internal virtual bool IsWord(System.String word)
		{
			return IsWord() && tokenizer.sval.Equals(word);
		}
		/// <summary>
		/// Counts the '[]' pairs that follow and adds them to the count passed in, so that brackets
		/// before and after a parameter name add up.
		/// </summary>
		internal virtual int GetArrayDepth(int arrayDepth)
		{
			while (IsSepr('['))
			{
				NextAfterSepr('[');
				arrayDepth++;
				EatSepr(']');
			}
			return arrayDepth;
		}
		internal virtual System.String GetIdentifier()
		{
			if (IsStringLiteral())
			{
				return GetStringLiteral();
			}
			else if (IsWord())
			{
				System.String ident = GetWord();
				if (ident[0] == '@')
					return ident.Substring(1);
				return ident;
			}
			// This is reached only after an error; when the error handler returns instead of
			// throwing, the caller gets null.
			ExpectError("bom.Parsing.IdentifierExpected", null);
			return null;
		}
		internal virtual System.String GetPrimitiveTypeName()
		{
			return lastToken;
		}
		internal virtual System.String GetStringLiteral()
		{
			if (tokenizer.ttype == '\"' || tokenizer.ttype == '\'')
			{
				return tokenizer.sval;
			}
			ExpectError("bom.Parsing.StringLiteralExpected", null);
			return null;
		}
		internal virtual System.String GetWord()
		{
			if (IsWord())
			{
				return tokenizer.sval;
			}
			ExpectError("bom.Parsing.WordExpected", null);
			return null;
		}
		internal virtual void  EatEOF()
		{
			if (!IsEOF())
				ExpectError("bom.Parsing.EOFExpected", null);
		}
		internal virtual System.String EatIdentifier()
		{
			System.String ident = GetIdentifier();
			Next();
			return ident;
		}
		internal virtual double EatNumber()
		{
			double d = tokenizer.nval;
			Next();
			return d;
		}
		/// <summary>
		/// Parses with Int32.Parse. When that fails, an error is reported, the token is not
		/// consumed, and Int32.MaxValue comes back if the handler does not throw.
		/// </summary>
		internal virtual int EatInteger()
		{
			System.String ident = GetIdentifier();
			try
			{
				int intres = System.Int32.Parse(ident);
				Next();
				return intres;
			}
			catch (System.FormatException)
			{
				ExpectError("bom.Parsing.IntegerExpected", null);
				return System.Int32.MaxValue;
			}
		}
		/// <summary>
		/// Pushes the token back before reporting, then consumes the separator through
		/// NextAfterSepr, which also copes with separators that begin a word.
		/// </summary>
		internal virtual void  EatSepr(char seprChar)
		{
			if (!IsSepr(seprChar))
			{
				PushBack();
				ExpectError("bom.Parsing.SymbolExpected", seprChar);
			}
			NextAfterSepr(seprChar);
		}
		internal virtual bool EatIfSepr(char seprChar)
		{
			if (IsSepr(seprChar))
			{
				NextAfterSepr(seprChar);
				return true;
			}
			return false;
		}
		internal virtual System.String EatStringLiteral()
		{
			System.String ident = GetStringLiteral();
			Next();
			return ident;
		}
		internal virtual void  EatToken(System.String token)
		{
			if (!IsToken(token))
			{
				PushBack();
				ExpectError("bom.Parsing.KeyWordExpected", token);
			}
			Next();
		}
		internal virtual System.String EatToken()
		{
			System.String token = lastToken;
			Next();
			return token;
		}

		internal virtual System.String EatWord()
		{
            if (IsWord())
            {
                System.String sval = tokenizer.sval;
                Next();
                return sval;
            }
            else
            {
                PushBack();
                ExpectError("bom.Parsing.WordExpected", null);
                return null;
            }
        }
		internal virtual void  EatWord(System.String word)
		{
			if (!IsWord(word))
				ExpectError("bom.Parsing.Expected", word);
			else
				Next();
		}
		/// <summary>
		/// Records the simple name of an imported class so that later type names resolve to the
		/// full path. For example, 'import a.b.Foo;' maps 'Foo' to 'a.b.Foo'; without a dot, the
		/// whole path is its own key. No element is emitted.
		/// </summary>
		internal virtual void  ReadImportClause()
		{
			EatToken(Tokens_Constants.IMPORT);
			System.String importedClassPath = EatIdentifier();
			System.String importedClassName = importedClassPath;
			int lastDot = importedClassPath.LastIndexOf('.');
			if (lastDot != - 1)
			{
				importedClassName = importedClassPath.Substring(lastDot + 1, (importedClassPath.Length) - (lastDot + 1));
			}
			EatSepr(';');
			if (importedClassName != null)
			{
				importedSymbols[importedClassName] = importedClassPath.ToString();
			}
		}
		/// <summary>
		/// Turns 'include "lib";' into an include element that holds the quoted name.
		/// </summary>
		internal virtual void  ReadInclude()
		{
			EatToken(Tokens_Constants.INCLUDE);
			System.String libraryName = EatStringLiteral();
			SimpleElement("include", libraryName);
			EatSepr(';');
		}
		/// <summary>
		/// Reads a braced list such as '{ a "x", b { c "y" } }' into nested property elements; each
		/// value is either a quoted string or another braced list, and the commas between entries
		/// are optional.
		/// </summary>
		internal virtual void  ReadSubProperties()
		{
			EatSepr('{');
			StartElement("properties");
			while (!IsSepr('}'))
			{
				StartElement("property");
				System.String name = EatIdentifier();
				SimpleElement("name", name);
				if (IsSepr('{'))
				{
					ReadSubProperties();
				}
				else
				{
                    System.String value_Renamed = EatStringLiteral();
                    SimpleElement("value", value_Renamed);
                }
                EndElement("property");
				EatIfSepr(',');
			}
			EatSepr('}');
			EndElement("properties");
		}
		/// <summary>
		/// A property name may be a keyword, which EatToken consumes as its keyword string, or an
		/// identifier. The value is either a quoted string or a braced list of sub-properties
		/// inside a value element.
		/// </summary>
		internal virtual void  ReadProperty()
		{
			EatWord("property");
			StartElement("property");
			System.String name;
			if (IsToken())
			{
				name = EatToken();
			}
			else
			{
				name = EatIdentifier();
			}
			SimpleElement("name", name);
			if (IsSepr('{'))
			{
				StartElement("value");
				ReadSubProperties();
				EndElement("value");
			}
			else
			{
				System.String value_Renamed = EatStringLiteral();
				SimpleElement("value", value_Renamed);
			}
			EndElement("property");
		}
		/// <summary>
		/// Wraps a run of consecutive property clauses in one properties element; with no such
		/// clause nothing is emitted.
		/// </summary>
		internal virtual void  ReadProperties()
		{
			bool hasProperties = false;
			while (IsWord("property"))
			{
				if (!hasProperties)
				{
					hasProperties = true;
					StartElement("properties");
				}
				ReadProperty();
			}
			if (hasProperties)
			{
				EndElement("properties");
			}
		}
		internal virtual System.String ReadName()
		{
			return EatIdentifier();
		}
		/// <summary>
		/// Opens the package element and leaves it open for Parse to close. 'package
		/// &lt;default&gt;' emits no name element.
		/// </summary>
		internal virtual void  ReadPackageName()
		{
			EatToken(Tokens_Constants.PACKAGE);
			StartElement("package");
			inPackage = true;
			if (EatIfSepr('<'))
			{
				EatWord("default");
				EatSepr('>');
			}
			else
			{
				SimpleElement("name", ReadName());
			}
		}
		/// <summary>
		/// An import may precede each declaration. Anything else that is not an enum is read as a
		/// class.
		/// </summary>
		internal virtual void  ReadPackageContent()
		{
			// Stops at the next package keyword or at the end of input, leaving the package
			// element for the caller to close.
			while (!IsToken(Tokens_Constants.PACKAGE) && !IsEOF())
			{
				if (IsToken(Tokens_Constants.IMPORT))
				{
					ReadImportClause();
				}
				else if (IsToken(Tokens_Constants.ENUM))
				{
					ReadEnum();
				}
				else
				{
					ReadClass();
				}
			}
		}
		/// <summary>
		/// An enum has a name, optional properties and a domain that lists its values; no ';' is
		/// read after it.
		/// </summary>
		internal virtual void  ReadEnum()
		{
			EatToken(Tokens_Constants.ENUM);
			StartElement("enum");
			System.String name = EatIdentifier();
			SimpleElement("name", name);
			ReadProperties();
			ReadDomain();
			EndElement("enum");
		}
		/// <summary>
		/// The leading modifiers are read first, then 'native' and the word 'instance', and then
		/// the class or interface keyword. 'instance' marks a generic instance, whose '&lt;...&gt;'
		/// holds actual type arguments, not type variable declarations.
		/// </summary>
		internal virtual void  ReadClass()
		{
			bool genericInstance = false;
			System.Collections.IList modifiers = ReadClassModifiers();
			if (IsToken(Tokens_Constants.NATIVE))
			{
				modifiers.Add(Tokens_Constants.NATIVE);
				Next();
			}
			if (IsWord("instance"))
			{
				genericInstance = true;
				Next();
			}
			if (IsToken(Tokens_Constants.INTERFACE))
			{
				modifiers.Add(Tokens_Constants.INTERFACE);
			}
			else if (!IsToken(Tokens_Constants.CLASS))
			{
				ExpectError("bom.Parsing.ClassOrInterface", null);
			}
			// The class or interface keyword is consumed even after an error has been reported for
			// a different token.
			Next();
			System.String className = ReadType().ToString();
			ReadClassEnd(className, modifiers, genericInstance);
		}
		/// <summary>
		/// The child elements come out in a fixed order: name, type parameters, modifiers, extends
		/// and implements lists, properties, then members. Members are read until the closing
		/// brace.
		/// </summary>
		private void  ReadClassEnd(System.String className, System.Collections.ICollection modifiers, bool genericInstance)
		{
			StartElement("class");
			SimpleElement("name", className);
			if (genericInstance)
			{
				ReadTypeParameters();
			}
			else
			{
				ReadTypeVariables();
			}
			PlayModifiers(modifiers);
			// Both clauses emit className elements with no enclosing element of their own.
			ReadExtendsClause();
			ReadImplementsClause();
			ReadProperties();
			EatSepr('{');
			while (!IsSepr('}'))
			{
				ReadClassMember(className);
			}
			EatSepr('}');
			EndElement("class");
		}
		/// <summary>
		/// Collects the class-level modifiers in source order, in any combination; the first token
		/// that is not one of them ends the loop without being consumed.
		/// </summary>
		internal virtual System.Collections.IList ReadClassModifiers()
		{
			System.Collections.IList modifiers = new System.Collections.ArrayList();
			while (true)
			{
				if (IsToken(Tokens_Constants.STATIC))
				{
					modifiers.Add(Tokens_Constants.STATIC);
				}
				else if (IsToken(Tokens_Constants.PUBLIC))
				{
					modifiers.Add(Tokens_Constants.PUBLIC);
				}
				else if (IsToken(Tokens_Constants.PRIVATE))
				{
					modifiers.Add(Tokens_Constants.PRIVATE);
				}
				else if (IsToken(Tokens_Constants.PROTECTED))
				{
					modifiers.Add(Tokens_Constants.PROTECTED);
				}
				else if (IsToken(Tokens_Constants.FINAL))
				{
					modifiers.Add(Tokens_Constants.FINAL);
				}
				else if (IsToken(Tokens_Constants.ABSTRACT))
				{
					modifiers.Add(Tokens_Constants.ABSTRACT);
				}
				else
				{
					break;
				}
				Next();
			}
			return modifiers;
		}
		/// <summary>
		/// Emits one modifier element per entry, in collection order; a null collection emits
		/// nothing.
		/// </summary>
		internal virtual void  PlayModifiers(System.Collections.ICollection modifiers)
		{
			if (modifiers != null)
			{
				IIterator it = new IteratorAdapter(modifiers.GetEnumerator());
				while (it.HasNext())
				{
					SimpleElement("modifier", it.Next().ToString());
				}
			}
		}
		/// <summary>
		/// Reads one member declaration and decides its kind from the tokens seen: nested class,
		/// destructor, domain, constructor, method, operator, component property, indexed component
		/// property or plain attribute. Each branch emits its own element and returns.
		/// </summary>
		internal virtual void  ReadClassMember(System.String className)
		{
			bool isOperator = false;
			bool indexedComponentProperty = false;
			System.Collections.IList modifiers = null;
			bool isTypeOrClass = false;
			StringBuilder sbType = null;
			System.String constructorClassName = null;
			System.Collections.IList localList = new System.Collections.ArrayList();
			// Member modifiers add volatile, synchronized, transient and the restriction keyword
			// to the class set, plus the plain words readonly and writeonly.
			while (true)
			{
				if (IsToken(Tokens_Constants.STATIC))
				{
					localList.Add(Tokens_Constants.STATIC);
				}
				else if (IsToken(Tokens_Constants.PUBLIC))
				{
					localList.Add(Tokens_Constants.PUBLIC);
				}
				else if (IsToken(Tokens_Constants.PRIVATE))
				{
					localList.Add(Tokens_Constants.PRIVATE);
				}
				else if (IsToken(Tokens_Constants.PROTECTED))
				{
					localList.Add(Tokens_Constants.PROTECTED);
				}
				else if (IsToken(Tokens_Constants.FINAL))
				{
					localList.Add(Tokens_Constants.FINAL);
				}
				else if (IsToken(Tokens_Constants.ABSTRACT))
				{
					localList.Add(Tokens_Constants.ABSTRACT);
				}
				else if (IsToken(Tokens_Constants.VOLATILE))
				{
					localList.Add(Tokens_Constants.VOLATILE);
				}
				else if (IsToken(Tokens_Constants.SYNCHRONIZED))
				{
					localList.Add(Tokens_Constants.SYNCHRONIZED);
				}
				else if (IsToken(Tokens_Constants.TRANSIENT))
				{
					localList.Add(Tokens_Constants.TRANSIENT);
				}
				else if (IsToken(Tokens_Constants.RESTRICTION))
				{
					localList.Add(Tokens_Constants.RESTRICTION);
				}
				else if (IsWord("readonly"))
				{
					localList.Add("readonly");
				}
				else if (IsWord("writeonly"))
				{
					localList.Add("writeonly");
				}
				else
				{
					break;
				}
				Next();
			}
			modifiers = localList;
			bool genericInstanceOrTypeVariables = false;
			// As for classes, 'instance' makes a following '<...>' read as type arguments rather
			// than as type variable declarations.
			if (IsWord("instance"))
			{
				genericInstanceOrTypeVariables = true;
				Next();
			}
			// 'native' is accepted here only before a nested class or interface, and the keyword
			// itself is not recorded as a modifier.
			if (IsToken(Tokens_Constants.NATIVE))
			{
				Next();
				if (!IsToken(Tokens_Constants.CLASS) && !IsToken(Tokens_Constants.INTERFACE))
				{
					ExpectError("bom.Parsing.ClassOrInterface", null);
				}
			}
			if (IsToken(Tokens_Constants.CLASS))
			{
				isTypeOrClass = true;
				Next();
			}
			else if (IsToken(Tokens_Constants.INTERFACE))
			{
				isTypeOrClass = true;
				modifiers.Add(Tokens_Constants.INTERFACE);
				Next();
			}
			else if (IsSepr('~'))
			{
				// Since '~' is a word character, '~Foo' arrives as one word; NextAfterSepr strips
				// the '~' and ReadName returns 'Foo', which must match the enclosing class and be
				// followed by '('.
				NextAfterSepr('~');
				constructorClassName = ReadName();
				if (!IsSepr('(') || !constructorClassName.Equals(className))
				{
					SyntaxError("bom.Parsing.InvalidConstructor");
				}
				// The destructor is read as a constructor element named "~" and the class name.
				ReadMethod("~" + constructorClassName, null, modifiers, true, null, null);
				return ;
			}
			// A domain clause inside a class body emits its domain element directly and ends the
			// member.
			if (IsToken(Tokens_Constants.DOMAIN))
			{
				Next();
				ReadDomain();
				return ;
			}
			// Type variables come before the return type in the source, but the method element
			// needs them after its name and modifiers, so their events are recorded here and
			// played back by ReadMethod.
			SAXRecorder typeVarRecorder = null;
			if (IsSepr('<'))
			{
				typeVarRecorder = new SAXRecorder();
				IContentHandler savedContentHandler = Handler;
				Handler = typeVarRecorder;
				if (genericInstanceOrTypeVariables)
				{
					ReadTypeParameters();
				}
				else
				{
					ReadTypeVariables();
				}
				Handler = savedContentHandler;
			}
			// Generic arguments of the return type are recorded for the same reason and replayed
			// inside the returnType element.
			SAXRecorder typingGenericsRecorder = null;
			if (sbType == null)
				if (IsIdentifier() || IsPrimitiveTypeName())
				{
					sbType = ReadType();
					if (IsSepr('<'))
					{
						typingGenericsRecorder = new SAXRecorder();
						IContentHandler savedContentHandler = Handler;
						Handler = typingGenericsRecorder;
						ReadGenericSignature();
						Handler = savedContentHandler;
					}
				}
			System.String type;
			// A type equal to the enclosing class name followed by '(' is a constructor. For
			// example, in class Foo, 'Foo(int x);' gives sbType 'Foo' and then '(', so a
			// constructor named by the resolved class name is read.
			if (sbType != null && IsSepr('(') && sbType.ToString().Equals(className))
			{
				type = SolveTypeName(sbType.ToString());
				ReadMethod(type, typeVarRecorder, modifiers, true, type, typingGenericsRecorder);
				return ;
			}
			// For a nested class the token read as the type is the class name.
			if (isTypeOrClass)
			{
				ReadNestedClassDef(sbType.ToString(), modifiers, genericInstanceOrTypeVariables);
				return ;
			}
			System.String identifier;
			// After 'operator' the symbol is read case by case. '<' and '>' are ordinary
			// characters while '=' is a word character, so '>=' arrives as '>' followed by the
			// word '=' and is put back together here.
			if (IsToken(Tokens_Constants.OPERATOR))
			{
				Next();
				isOperator = true;
				modifiers.Add(Tokens_Constants.OPERATOR);
				// With no type before the operator keyword, the type read after it serves as both
				// name and type, as in a conversion operator.
				if (sbType == null)
				{
					sbType = ReadType();
					identifier = sbType.ToString();
				}
				else if (IsSepr((char)('>')))
				{
					NextAfterSepr('>');
					if (IsWord("="))
					{
						Next();
						identifier = ">=";
					}
					else
					{
						identifier = ">";
					}
				}
				else if (IsSepr((char)('<')))
				{
					NextAfterSepr('<');
					if (IsWord("="))
					{
						Next();
						identifier = "<=";
					}
					else
					{
						identifier = "<";
					}
				}
				else if (IsSepr('/'))
				{
					NextAfterSepr('/');
					identifier = "/";
				}
				else if (IsToken(Tokens_Constants.TRUE))
				{
					Next();
					identifier = Tokens_Constants.TRUE;
				}
				else if (IsToken(Tokens_Constants.FALSE))
				{
					Next();
					identifier = Tokens_Constants.FALSE;
				}
				else
				{
					identifier = EatIdentifier();
				}
			}
			else
			{
				identifier = EatIdentifier();
				// Brackets after a member name add to the type, so 'int a[]' gives type 'int[]'. A
				// '[' not followed by ']' marks an indexed component property and leaves its
				// parameters to be read up to ']'.
				while (EatIfSepr('['))
				{
					if (EatIfSepr(']'))
					{
						sbType.Append("[]");
					}
					else
					{
						indexedComponentProperty = true;
						break;
					}
				}
			}
			// The type is resolved through imports only after any brackets that follow the name
			// have been appended.
			type = SolveTypeName(sbType.ToString());
			if (IsSepr('('))
			{
				ReadMethod(identifier, typeVarRecorder, modifiers, false, type, typingGenericsRecorder);
				return ;
			}
			if (isOperator)
			{
				SyntaxError("bom.Parsing.InvalidOperator");
			}
			// Without '(', the next token picks the form: '{' opens read and write method names,
			// an indexed name has its bracketed parameters, and anything else is a plain
			// attribute.
			if (IsSepr('{'))
			{
				ReadComponentProperty(identifier, type, modifiers);
			}
			else if (indexedComponentProperty)
			{
				ReadIndexedComponentProperty(identifier, type, modifiers);
			}
			else
			{
				ReadAttribute(identifier, type, modifiers);
			}
		}
		/// <summary>
		/// Reads a primitive type keyword or an identifier, then appends '[]' for each bracket
		/// pair; for example 'int[][]' builds 'int[][]'. Import names are not resolved here.
		/// </summary>
		internal virtual StringBuilder ReadType()
		{
			StringBuilder sbType = new StringBuilder();
			if (IsPrimitiveTypeName())
			{
				System.String t = GetPrimitiveTypeName();
				sbType.Append(t);
				Next();
			}
			else
			{
				sbType.Append(EatIdentifier());
			}
			while (IsSepr('['))
			{
				NextAfterSepr('[');
				EatSepr(']');
				sbType.Append("[]");
			}
			return sbType;
		}
		/// <summary>
		/// Returns the full path stored by an import for this exact name, or the name unchanged
		/// when no import matches.
		/// </summary>
		private System.String SolveTypeName(System.String typeName)
		{
			System.String solvedName = (System.String) importedSymbols[typeName];
			if (solvedName != null)
				return solvedName;
			return typeName;
		}
		/// <summary>
		/// Reads a '&lt;...&gt;' argument list recursively. For example, '&lt;? extends Number,
		/// Map&lt;K,V&gt;&gt;' emits a wildCard with an upperBound, then a type named Map that
		/// holds its own typeParameters.
		/// </summary>
		private void  ReadGenericSignature()
		{
			EatSepr('<');
			StartElement("typeParameters");
			while (true)
			{
				System.String balise;
				if (IsSepr('?'))
				{
					Next();
					balise = "wildCard";
					StartElement(balise);
				}
				else
				{
					balise = "type";
					System.String t = EatIdentifier();
					Attributes attr = new Attributes();
					attr.AddAttribute(null, "name", "name", "CDATA", t);
					StartElement(balise, attr);
				}
				if (IsSepr('<'))
				{
					ReadGenericSignature();
				}
				ReadTypeBounds();
				EndElement(balise);
				if (IsSepr(','))
				{
					Next();
				}
				else
				{
					break;
				}
			}
			// '>' is an ordinary character, so '>>' arrives as two tokens and each nesting level
			// can consume its own closing bracket.
			EatSepr('>');
			EndElement("typeParameters");
		}
		/// <summary>
		/// 'extends' may list several upper bounds joined by '&amp;', each emitted as its own
		/// upperBound element; 'super' allows a single lowerBound.
		/// </summary>
		private void  ReadTypeBounds()
		{
			if (IsToken(Tokens_Constants.EXTENDS))
			{
				Next();
				while (true)
				{
					StartElement("upperBound");
					System.String typeName = ReadType().ToString();
					StartElement("type", "name", typeName);
					if (IsSepr('<'))
					{
						ReadGenericSignature();
					}
					EndElement("type");
					EndElement("upperBound");
					if (IsSepr('&'))
					{
						Next();
					}
					else
					{
						break;
					}
				}
			}
			else if (IsToken(Tokens_Constants.SUPER))
			{
				Next();
				StartElement("lowerBound");
				System.String typeName = ReadType().ToString();
				StartElement("type", "name", typeName);
				if (IsSepr('<'))
				{
					ReadGenericSignature();
				}
				EndElement("type");
				EndElement("lowerBound");
			}
		}
		/// <summary>
		/// Emits the nested class in the same form as a top-level one, inside a nestedClasses
		/// element.
		/// </summary>
		internal virtual void  ReadNestedClassDef(System.String name, System.Collections.ICollection modifiers, bool genericInstance)
		{
			StartElement("nestedClasses");
			ReadClassEnd(name, modifiers, genericInstance);
			EndElement("nestedClasses");
		}
		/// <summary>
		/// Emits a method or constructor element in this order: name, modifiers, recorded type
		/// variables, return type (methods only), parameters, exceptions, then domain and
		/// properties from ReadMemberEnd. The opening '(' is consumed before the element starts.
		/// </summary>
		internal virtual void  ReadMethod(System.String name, SAXRecorder recorderForGenericMember, System.Collections.ICollection modifiers, bool constructorFlag, System.String returnType, SAXRecorder recorderForGenericReturnType)
		{
			System.String element;
			if (constructorFlag)
			{
				element = "constructor";
			}
			else
			{
				element = "method";
			}
			EatSepr('(');
			StartElement(element);
			SimpleElement("name", name);
			PlayModifiers(modifiers);
			// Playing back into this reader sends the recorded events through its own StartElement
			// and EndElement paths into the current Handler.
			if (recorderForGenericMember != null)
			{
				recorderForGenericMember.PlayBack(this);
			}
			if (!constructorFlag)
			{
				if (recorderForGenericReturnType == null)
				{
					SimpleElement("returnType", returnType);
				}
				else
				{
					Attributes attr = new Attributes();
					attr.AddAttribute(null, "name", "name", "CDATA", returnType);
					StartElement("returnType", attr);
					recorderForGenericReturnType.PlayBack(this);
					EndElement("returnType");
				}
			}
			ReadParameters(')');
			if (IsToken(Tokens_Constants.THROWS))
			{
				Next();
				StartElement("exceptions");
				ReadClassNameList();
				EndElement("exceptions");
			}
			ReadMemberEnd();
			EndElement(element);
		}
		/// <summary>
		/// Shared by methods, where finalSepr is ')', and by indexed component properties, where it
		/// is ']'. An empty list reads nothing before the closing separator. Parameter names go
		/// through EatWord, so they cannot be quoted.
		/// </summary>
		private void  ReadParameters(char finalSepr)
		{
			while (!IsSepr(finalSepr))
			{
				System.String paramClassName = ReadClassName(true);
				SAXRecorder recorderForParameterizedType = null;
				if (IsSepr('<'))
				{
					recorderForParameterizedType = new SAXRecorder();
					IContentHandler savedContentHandler = Handler;
					Handler = recorderForParameterizedType;
					ReadGenericSignature();
					Handler = savedContentHandler;
				}
				int arrayDepth = 0;
				bool isVarags = false;
				System.Text.StringBuilder sbType;
				// Because '.' is a word character, 'String...' arrives as one word; the three dots
				// are removed and '[]' appended, and the varargs flag ends the list even if a
				// comma follows.
				if (paramClassName.EndsWith("..."))
				{
					sbType = new System.Text.StringBuilder(paramClassName.Substring(0, (paramClassName.Length - 3)));
					sbType.Append("[]");
					isVarags = true;
					StartElement("parameter", "varargs", "true");
				}
				else
				{
					sbType = new System.Text.StringBuilder(paramClassName);
					// Brackets on both sides of the name add up: 'int[] a[]' counts one pair
					// before and one after, giving type 'int[][]'.
					arrayDepth = GetArrayDepth(0);
					StartElement("parameter");
				}
				System.String identifier = EatWord();
				SimpleElement("name", identifier);
				arrayDepth = GetArrayDepth(arrayDepth);
				for (int i = 0; i < arrayDepth; i++)
				{
					sbType.Append("[]");
				}
				if (recorderForParameterizedType == null)
				{
					SimpleElement("type", sbType.ToString());
				}
				else
				{
					Attributes attr = new Attributes();
					attr.AddAttribute(null, "name", "name", "CDATA", sbType.ToString());
					StartElement("type", attr);
					recorderForParameterizedType.PlayBack(this);
					EndElement("type");
				}
				if (IsToken(Tokens_Constants.DOMAIN))
				{
					Next();
					ReadDomain();
				}
				EndElement("parameter");
				if (isVarags || !IsSepr(','))
				{
					break;
				}
				Next();
			}
			EatSepr(finalSepr);
		}
		/// <summary>
		/// Emits name, modifiers and type, then an optional initial value after '='; the value
		/// accepts no properties of its own.
		/// </summary>
		private void  ReadAttribute(System.String name, System.String type, System.Collections.ICollection modifiers)
		{
			StartElement("attribute");
			SimpleElement("name", name);
			PlayModifiers(modifiers);
			SimpleElement("type", type);
			// NextAfterSepr handles both '= 5', where '=' is a word alone, and '=5', where it
			// begins the word.
			if (IsSepr('='))
			{
				NextAfterSepr('=');
				ReadValue(false);
			}
			ReadMemberEnd();
			EndElement("attribute");
		}
		private void  ReadComponentProperty(System.String identifier, System.String type, System.Collections.ICollection modifiers)
		{
			StartElement("componentProperty");
			SimpleElement("name", identifier);
			PlayModifiers(modifiers);
			SimpleElement("type", type);
			ReadComponentPropertyReadWriteMethods();
			ReadMemberEnd();
			EndElement("componentProperty");
		}
		/// <summary>
		/// Reads '{ read; write; }', where either slot may be empty: '{ ; setX; }' emits only a
		/// writeMethod. Both semicolons and the closing brace are required.
		/// </summary>
		private void  ReadComponentPropertyReadWriteMethods()
		{
			EatSepr('{');
			if (!IsSepr(';'))
			{
				System.String identifier = EatIdentifier();
				SimpleElement("readMethod", identifier);
			}
			EatSepr(';');
			if (!IsSepr(';'))
			{
				System.String identifier = EatIdentifier();
				SimpleElement("writeMethod", identifier);
			}
			EatSepr(';');
			EatSepr('}');
		}
		private void  ReadIndexedComponentProperty(System.String ident, System.String type, System.Collections.ICollection modifiers)
		{
			StartElement("indexedComponentProperty");
			SimpleElement("name", ident);
			PlayModifiers(modifiers);
			SimpleElement("type", type);
			ReadParameters(']');
			ReadComponentPropertyReadWriteMethods();
			ReadMemberEnd();
			EndElement("indexedComponentProperty");
		}
		/// <summary>
		/// Every non-class member ends with an optional domain, optional properties and a required
		/// ';'.
		/// </summary>
		private void  ReadMemberEnd()
		{
			if (IsToken(Tokens_Constants.DOMAIN))
			{
				Next();
				ReadDomain();
			}
			ReadProperties();
			EatSepr(';');
		}
		/// <summary>
		/// Chooses the domain form from the current token: '{' enumerated, '[' or ']' bounded, a
		/// quoted string a pattern, '(' an intersection, and an integer a collection. When none
		/// matches, nothing is read or emitted.
		/// </summary>
		internal virtual void  ReadDomain()
		{
			if (IsSepr('{'))
			{
				ReadEnumeratedDomain();
			}
			else if (IsSepr('[') || IsSepr(']'))
			{
				ReadBoundedDomain();
			}
			else if (IsSepr('\"'))
			{
				ReadPatternDomain();
			}
			else if (IsSepr('('))
			{
				ReadDomainIntersection();
			}
			else if (IsInteger())
			{
				ReadCollectionDomain();
			}
		}
		/// <summary>
		/// Reads '(d1, d2, ...)': every listed domain is nested in one domain element.
		/// </summary>
		private void  ReadDomainIntersection()
		{
			EatSepr('(');
			StartElement(Tokens_Constants.DOMAIN);
			do
			{
				ReadDomain();
			}
			while (EatIfSepr(','));
			EatSepr(')');
			EndElement(Tokens_Constants.DOMAIN);
		}
		/// <summary>
		/// Reads '{A, B, C}' as values inside one domain element; an empty list and a trailing
		/// comma are both accepted.
		/// </summary>
		private void  ReadEnumeratedDomain()
		{
			EatSepr('{');
			StartElement(Tokens_Constants.DOMAIN);
			while (!IsSepr('}'))
			{
				ReadValue(true);
				if (!EatIfSepr(','))
					break;
			}
			EatSepr('}');
			EndElement(Tokens_Constants.DOMAIN);
		}
		/// <summary>
		/// A value that is no literal is a named reference, with an optional static keyword in
		/// front. When properties are allowed, '= "x"' is shorthand for a property named peer with
		/// value x.
		/// </summary>
		private void  ReadStaticRef(bool mayHaveProperties)
		{
			StartElement("staticReference");
			if (IsToken(Tokens_Constants.STATIC))
			{
				Next();
			}
			System.String name = EatIdentifier();
			SimpleElement("name", name);
			if (mayHaveProperties)
			{
				while (true)
				{
					if (EatIfSepr('='))
					{
						StartElement("property");
						SimpleElement("name", "peer");
						SimpleElement("value", EatStringLiteral());
						EndElement("property");
					}
					else if (IsWord("property"))
					{
						ReadProperty();
					}
					else
					{
						break;
					}
				}
			}
			EndElement("staticReference");
		}
		/// <summary>
		/// Reads interval notation: '[' marks an inclusive bound and ']' an exclusive one on the
		/// left, while ']' is inclusive and '[' exclusive on the right; '*' leaves a side open. For
		/// example, ']0,10[' gives minExclusive 0 and maxExclusive 10, and '[*,5]' only
		/// maxInclusive 5.
		/// </summary>
		private void  ReadBoundedDomain()
		{
			StartElement(Tokens_Constants.DOMAIN);
			System.String min = "minInclusive";
			System.String max = "maxInclusive";
			if (!EatIfSepr('['))
			{
				EatSepr(']');
				min = "minExclusive";
			}
			if (!EatIfSepr('*'))
			{
				StartElement(min);
				ReadValue(true);
				EndElement(min);
			}
			EatSepr(',');
			if (EatIfSepr('*'))
			{
				if (!EatIfSepr(']'))
				{
					EatSepr('[');
				}
			}
			else
			{
				// Whether the upper bound is exclusive is known only from the bracket after it,
				// yet the element name comes first, so the value is recorded and replayed under
				// the chosen name.
				SAXRecorder recorder = new SAXRecorder();
				IContentHandler savedContentHandler = Handler;
				Handler = recorder;
				ReadValue(true);
				Handler = savedContentHandler;
				if (!EatIfSepr(']'))
				{
					EatSepr('[');
					max = "maxExclusive";
				}
				StartElement(max);
				recorder.PlayBack(this);
				EndElement(max);
			}
			EndElement(Tokens_Constants.DOMAIN);
		}
		/// <summary>
		/// Literals become a value element: a cast, an integer, a double, a quoted string, true,
		/// false or null. For example, '(short) 3' gives a value of type short with text 3. Any
		/// other token is read as a static reference.
		/// </summary>
		private void  ReadValue(bool mayHaveProperties)
		{
			if (IsSepr('(') || IsInteger() || IsDouble() || IsSepr('\"') || IsSepr('\'') || IsToken(Tokens_Constants.TRUE) || IsToken(Tokens_Constants.FALSE) || IsToken(Tokens_Constants.NULL))
			{
				System.String type = ReadClassCast();
				if (type != null)
				{
					Attributes attributes = new Attributes();
					attributes.AddAttribute(null, "type", "type", "CDATA", type);
					StartElement("value", attributes);
				}
				else
				{
					StartElement("value");
				}
				ReadJavaValue();
				if (mayHaveProperties)
				{
					ReadProperties();
				}
				EndElement("value");
			}
			else
			{
				ReadStaticRef(mayHaveProperties);
			}
		}
		/// <summary>
		/// A parenthesized class name before a literal becomes its type attribute; primitive names
		/// are allowed here.
		/// </summary>
		internal virtual System.String ReadClassCast()
		{
			if (IsSepr('('))
			{
				Next();
				System.String type = ReadClassName(true);
				EatSepr(')');
				return type;
			}
			return null;
		}
		/// <summary>
		/// Writes the literal's text as character data; a token matching no branch produces empty
		/// text and is not consumed.
		/// </summary>
		internal virtual void  ReadJavaValue()
		{
			System.String value_Renamed = "";
			if (IsSepr('\"'))
			{
				value_Renamed = EatStringLiteral();
			}
			else if (IsSepr('\''))
			{
				value_Renamed = EatStringLiteral();
			}
			else if (IsIdentifier())
			{
				value_Renamed = EatIdentifier();
			}
			else if (IsToken())
			{
				value_Renamed = EatToken();
			}
			Handler.Characters(value_Renamed.ToCharArray(), 0, value_Renamed.Length);
		}
		/// <summary>
		/// Reads 'min, max' cardinality with an optional 'class Name' element type and an optional
		/// domain keyword, then a nested domain. For example, '0,* class Foo' gives min 0 and max
		/// '*'; a negative min is reported as an error.
		/// </summary>
		internal virtual void  ReadCollectionDomain()
		{
			Attributes attributes = new Attributes();
			int min = EatInteger();
			if (min < 0)
				SyntaxError("bom.Parsing.CardinalityMin", min);
			attributes.AddAttribute(null, "min", "min", "CDATA", min.ToString());
			EatSepr(',');
			int max = 0;

			if (EatIfSepr('*'))
			{
				attributes.AddAttribute(null, "max", "max", "CDATA", "*");
			}
			else
			{
				max = EatInteger();
				attributes.AddAttribute(null, "max", "max", "CDATA", max.ToString());
			}
			if (IsToken(Tokens_Constants.CLASS))
			{
				Next();
				System.String classname = EatIdentifier();
				attributes.AddAttribute(null, "type", "type", "CDATA", classname);
			}

			if (IsToken(Tokens_Constants.DOMAIN))
			{
				Next();
			}

			StartElement(Tokens_Constants.DOMAIN, attributes);
			ReadDomain();
			EndElement(Tokens_Constants.DOMAIN);
		}
		/// <summary>
		/// A quoted string becomes the pattern attribute of an otherwise empty domain element.
		/// </summary>
		private void  ReadPatternDomain()
		{
			System.String pattern = EatStringLiteral();
			Attributes attributes = new Attributes();
			attributes.AddAttribute(null, "pattern", "pattern", "CDATA", pattern);
			StartElement(Tokens_Constants.DOMAIN, attributes);
			EndElement(Tokens_Constants.DOMAIN);
		}
		/// <summary>
		/// Declares type variables such as '&lt;T extends Number, U&gt;': each becomes a
		/// typeVariable element with a name attribute and its bounds.
		/// </summary>
		internal virtual void  ReadTypeVariables()
		{
			if (IsSepr('<'))
			{
				Next();
				System.String balise = "typeParameters";
				StartElement(balise);
				ReadTypeVariable();
				while (IsSepr(','))
				{
					Next();
					ReadTypeVariable();
				}
				EatSepr('>');
				EndElement(balise);
			}
		}
		/// <summary>
		/// Used for generic instances, where the angle brackets hold actual type arguments read as
		/// a generic signature.
		/// </summary>
		internal virtual void  ReadTypeParameters()
		{
			if (IsSepr('<'))
			{
				ReadGenericSignature();
			}
		}
		private void  ReadTypeVariable()
		{
			System.String balise = "typeVariable";
			System.String identifier = EatIdentifier();
			Attributes attributes = new Attributes();
			attributes.AddAttribute(null, "name", "name", "CDATA", identifier);
			StartElement(balise, attributes);
			ReadTypeBounds();
			EndElement(balise);
		}
		internal virtual void  ReadExtendsClause()
		{
			if (IsToken(Tokens_Constants.EXTENDS))
			{
				Next();
				ReadClassNameList();
			}
		}
		internal virtual void  ReadImplementsClause()
		{
			if (IsToken(Tokens_Constants.IMPLEMENTS))
			{
				Next();
				ReadClassNameList();
			}
		}
		/// <summary>
		/// Reads a comma-separated list of class names, each with optional generic arguments, for
		/// extends, implements and throws clauses.
		/// </summary>
		internal virtual void  ReadClassNameList()
		{
			while (true)
			{
				System.String name = ReadClassName(false);
				StartElement("className", "name", name);
				if (IsSepr('<'))
				{
					ReadGenericSignature();
				}
				EndElement("className");
				if (IsSepr(','))
				{
					Next();
				}
				else
				{
					break;
				}
			}
		}
		/// <summary>
		/// Primitive names are rejected when allowPrimitiveType is false; the result is resolved
		/// through imports.
		/// </summary>
		internal virtual System.String ReadClassName(bool allowPrimitiveType)
		{
			if (IsPrimitiveTypeName() && !allowPrimitiveType)
			{
				ExpectError("bom.Parsing.ClassNameExpected", null);
			}
			System.String balise;
			if (IsPrimitiveTypeName())
			{
				if (!allowPrimitiveType)
				{
					ExpectError("bom.Parsing.ClassNameExpected", null);
				}
				balise = GetPrimitiveTypeName();
				Next();
			}
			else
			{
				balise = EatIdentifier();
			}
			return SolveTypeName(balise);
		}
		/// <summary>
		/// The package name is followed by ';', then the package content up to the next package
		/// keyword.
		/// </summary>
		internal virtual void  ReadPackageDef()
		{
			ReadPackageName();
			EatSepr(';');
			ReadPackageContent();
		}
		/// <summary>
		/// Builds the message arguments so that the last one always describes the current token.
		/// With messageArgs there are two: the expected item and what was found; without it there
		/// is one. For example, EatSepr(';') at word foo passes ';' and foo, each in quotes.
		/// </summary>
		internal virtual void  ExpectError(System.String expectedMessage, System.Object messageArgs)
		{
			System.Object[] msgArgs;
            if (messageArgs != null)
            {
                msgArgs = new System.Object[] { "'" + messageArgs.ToString() + "'", null };
            }
            else
            {
                msgArgs = new System.Object[1];
            }

            int last_index = msgArgs.Length - 1;
			switch (tokenizer.ttype)
			{
				case ILOG.CoreRuleEngine.XML.StreamTokenizer_Fields.TT_WORD:
					
					msgArgs[last_index] = "'" + tokenizer.sval + '\'';
					break;
				
				case ILOG.CoreRuleEngine.XML.StreamTokenizer_Fields.TT_NUMBER:
					
					msgArgs[last_index] = "'" + tokenizer.nval + '\'';
					break;
				
				case ILOG.CoreRuleEngine.XML.StreamTokenizer_Fields.TT_EOF:
					
					msgArgs[last_index] = "end of file";
					break;

				case '"':
					
					msgArgs[last_index] = "\"" + tokenizer.sval + '"';
					break;
				
				case '\'':
					
					msgArgs[last_index] = "'" + tokenizer.sval + '\'';
					break;
				
				// Any other token type is a single ordinary character; it is quoted when printable
				// and reported as unknown when it is space or below.
				default: 
					if (tokenizer.ttype > ' ')
						msgArgs[last_index] = "'" + ((char) tokenizer.ttype) + '\'';
					else
						msgArgs[last_index] = "unknown character";
					break;
				
			}
			
			System.String message = IlrMessages.GetMessage(expectedMessage, msgArgs);
			
			SyntaxError(message);
		}
		
		internal virtual void  SyntaxError(System.String format, System.Object arg)
		{
			System.String message = IlrMessages.GetMessage(format, new System.Object[] { arg });
			SyntaxError(message);
		}
		
		/// <summary>
		/// The exception carries the locator, so it reports the tokenizer's current line. With an
		/// error handler set, FatalError is called and parsing goes on if it returns; otherwise the
		/// exception is thrown.
		/// </summary>
		internal virtual void  SyntaxError(System.String msg)
		{
			SAXParseException e = new SAXParseException(msg, locator);
			if (ErrorHandler != null)
			{
				ErrorHandler.FatalError(e);
			}
			else
			{
				throw e;
			}
		}
	}
}
