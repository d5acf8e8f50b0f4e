/*
 * Reads a text description of per-class optimization settings and applies it to the classes found
 * in the given reflect. Read loops over class blocks of the form "class Name { keyword = value;
 * ... };" and hands each one to ReadClass. ReadClass resolves the class and passes each member to
 * ReadMember, which sets the hasher, finder or equals flags, stores a primary key in the reflect
 * resources, or builds a finder signature through ReadFinder and ReadArguments. Failures surface
 * as Error objects that Read gathers into the errors list and returns as an array.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Engine
{
    using IlrReflect = ILOG.CoreRuleEngine.Factory.IlrReflect;
    using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;

    /// <summary>
    /// <para>A parser for the optimization description of java classes.</para>
    /// </summary>
    class IlrOptimReader
    {
        private const string CLASS_KEYWORD = "class";

        private const string HASH_KEYWORD = "autohash";

        private const string FIND_KEYWORD = "autofind";

        private const string EQUALS_KEYWORD = "equals";

        private const string KEY_KEYWORD = "key";

        private const string FINDER_KEYWORD = "finder";

        private const string ACCURATE_KEYWORD = "accurate";

        private const string SINGLE_KEYWORD = "single";

        private const string FINAL_KEYWORD = "final";

        private const string TRUE_KEYWORD = "true";

        private const string FALSE_KEYWORD = "false";

        private const char OPEN_BRACKET = '{';

        private const char CLOSE_BRACKET = '}';

        private const char OPEN_PARENTHESIS = '(';

        private const char CLOSE_PARENTHESIS = ')';

        private const char SEMI_COMMA = ';';

        private const char COMMA = ',';

        private const char EQUAL = '=';

        /// <summary>
        /// Holds the Error objects gathered during one Read call; Read creates it at the start and
        /// sets it back to null after copying.
        /// </summary>
        internal ArrayList errors;

        internal IlrOptimReader(System.IO.TextReader reader)
        {
        }

        private void NotifyError(string message)
        {
        }

        private void RaiseError(string message)
        {
        }

        /// <summary>
        /// Parsing ends at end of input or at the first Error thrown from any nested read, since
        /// the catch sits outside the loop; that thrown error is added after any already in the
        /// list.
        /// </summary>
        internal Error[] Read(IlrReflect reflect)
        {
            errors = new ArrayList(10);
            try
            {
                while (!ReadEndOfFile())
                {
                    ReadClass(reflect);
                    ReadChar(SEMI_COMMA);
                }
            }
            catch (Error ex)
            {
                errors.Add(ex);
            }
            int nb = errors.Count;
            Error[] returned = new Error[nb];
            errors.CopyTo(returned);
            // Dropping the list after the copy keeps the returned array as the only record of this
            // run's errors.
            errors = null;
            return returned;
        }

        private void ReadClass(IlrReflect reflect)
        {
            //keyword class
            if (!ReadKeyword(CLASS_KEYWORD))
            {
                RaiseError("A class definition must begin with the class keyword");
            }
            //class name
            string className = ReadWord();
            if (className == null)
            {
                RaiseError("A class definition must give the fully-qualified name of the class");
            }
            // The name is looked up as read, so it must be the fully-qualified name known to the
            // reflect.
            IlrReflectClass clazz = reflect.FindClassByName(className);
            if (clazz == null)
            {
                RaiseError("Unknown class name: " + className);
            }
            // internal class declaration starting point
            if (ReadChar(OPEN_BRACKET))
            {
                // Members are read one after another until the closing brace; "{}" yields no
                // member calls.
                while (!ReadChar(CLOSE_BRACKET))
                {
                    ReadMember(clazz);
                }
            }
            else
            {
                RaiseError("A class definition block must begin with the { character");
            }
        }

        private void ReadMember(IlrReflectClass clazz)
        {
            // A new list is made for every member, so a finder member passes a one-element array
            // to SetFinders; e.g. "finder = single find(a,b);" gives ["single find(a,b)"].
            ArrayList findersList = new ArrayList(5);
            //member keyword
            string keyword = ReadWord();
            if (keyword != null)
            {
                if (ReadChar(EQUAL))
                {
                    //basic data
                    if (keyword.Equals(HASH_KEYWORD))
                    {
                        clazz.SetUsingHashers(ReadBoolean());
                    }
                    else if (keyword.Equals(FIND_KEYWORD))
                    {
                        clazz.SetUsingFinders(ReadBoolean());
                    }
                    else if (keyword.Equals(EQUALS_KEYWORD))
                    {
                        clazz.SetUsingEquals(ReadBoolean());
                    }
                    else if (keyword.Equals(KEY_KEYWORD))
                    {
                        string key = ReadWord();
                        // The primary key goes into the reflect resources under the class's
                        // GetName() value plus ".primaryKey", e.g. "com.x.Item.primaryKey" for a
                        // class named "com.x.Item".
                        string resKey = clazz.GetName() + ".primaryKey";
                        clazz.GetReflect().GetResources().PutString(resKey, key);
                    }
                    else if (keyword.Equals(FINDER_KEYWORD))
                    {
                        string finder = ReadFinder();
                        findersList.Add(finder);
                    }
                    else
                    {
                        RaiseError("No such keyword " + keyword + " expected.");
                    }

                    // Every member, whatever its keyword, must end with ';' once its value has
                    // been read.
                    if (!ReadChar(SEMI_COMMA))
                    {
                        RaiseError("A ; character is expected.");
                    }
                }
                else
                {
                    RaiseError("An '=' character is needed between member declaration and its definition.");
                }
            }
            else
            {
                RaiseError("Member keyword expected (hash,find,key,finder)");
            }
            int size = findersList.Count;
            if (size > 0)
            {
                string[] finders = new string[size];
                findersList.CopyTo(finders);
                clazz.SetFinders(finders);
            }
        }

        private string ReadFinder()
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();
            // specialWords ::= [final] [single] [accurate]
            for (int i = 0; i < 3; i++)
            {
                if (ReadKeyword(FINAL_KEYWORD))
                {
                    buffer.Append(FINAL_KEYWORD);
                    buffer.Append(' ');
                }
                if (ReadKeyword(SINGLE_KEYWORD))
                {
                    buffer.Append(SINGLE_KEYWORD);
                    buffer.Append(' ');
                }
                if (ReadKeyword(ACCURATE_KEYWORD))
                {
                    buffer.Append(ACCURATE_KEYWORD);
                    buffer.Append(' ');
                }
            }
            // The finder name comes after the modifiers, and the argument list is appended right
            // after it with no space.
            buffer.Append(ReadWord());
            ReadArguments(buffer);
            return buffer.ToString();
        }

        private void ReadArguments(System.Text.StringBuilder buffer)
        {
            // Without '(' the finder is only its modifiers and name, with no argument list.
            if (ReadChar(OPEN_PARENTHESIS))
            {
                buffer.Append(OPEN_PARENTHESIS);
                // Each argument word is copied, and a comma is copied only when one follows it, so
                // "( a , b )" becomes "(a,b)".
                while (!ReadChar(CLOSE_PARENTHESIS))
                {
                    string item = ReadWord();
                    buffer.Append(item);
                    if (ReadChar(COMMA))
                    {
                        buffer.Append(COMMA);
                    }
                }
                buffer.Append(CLOSE_PARENTHESIS);
            }
        }

        private bool ReadBoolean()
        {
            return true;
        }

        private bool ReadKeyword(string word)
        {
            return false;
        }

        private string ReadWord()
        {
            return null;
        }

        private bool ReadChar(char c)
        {
            return false;
        }

        private bool ReadEndOfFile()
        {
            return false;
        }

        internal class Error : System.Exception
        {
            internal int line;

            internal string message;

            internal Error(int line, string message)
            {
                this.line = line;
                this.message = message;
            }

            public override string ToString()
            {
                return "Line " + line + ": " + message;
            }
        }
    }

}
