/*
 * Converts between business identifiers and engine identifiers that are valid C# identifier
 * tokens, using a '$'-based escape scheme, and splits rule-flow task names on "#".
 * GetEngineIdentifier cuts a dotted name into segments, encodes each one through
 * GetEngineTokenIdentifier and joins them back with dots. GetBusinessIdentifier hands its input to
 * GetBusinessTokenIdentifier, which undoes the '$' escapes. For example, "my var$" encodes to
 * "my_var$$", and "my_var$$" decodes back to "my var$".
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Util;
using System.Text;
namespace ILOG.CoreRuleEngine.Util
{
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrIdConverter {

    [EditorBrowsable(EditorBrowsableState.Never)]
    public const string IRL_SEPARATOR = "#";

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrIdConverter() { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetEngineIdentifier(String businessIdentifier) {
        if (businessIdentifier == null || businessIdentifier.Length == 0) {
            return businessIdentifier;
        }
        string[] splittedId = businessIdentifier.Split("\\.".ToCharArray());
        StringBuilder buffy = new StringBuilder(businessIdentifier.Length);
        // Consecutive dots give empty segments, which GetEngineTokenIdentifier returns unchanged,
        // so "a..b" keeps both dots.
        for (int arrayIndex = 0; arrayIndex < splittedId.Length; arrayIndex++) 
        {
            string s1 = splittedId[arrayIndex];
            // Without this check "*" would come out as "_42_", because '*' cannot start a C#
            // identifier.
            if (s1.Equals("*")) 
            {
                buffy.Append(s1); // wildcard is kept as is
            }
            else 
            {
                buffy.Append(GetEngineTokenIdentifier(s1));
            }
            // The dot goes only between segments, so the result never gains a trailing dot.
            if (arrayIndex < splittedId.Length - 1) 
            {
                buffy.Append(".");
            }
        } // end of for ()
        return buffy.ToString();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetEngineTokenIdentifier(String identifier) {
        if (identifier == null || identifier.Length == 0) {
            return identifier;
        }
        StringBuilder buffy = new StringBuilder(identifier.Length);
        char identifierChar = identifier[0];
        if (identifierChar == '$') 
        {
            // The dollar is doubled because the decoder reads a lone '$' as the start of an
            // escape.
            buffy.Append("$$");
        }
        else if (identifierChar == ' ') 
        {
            // The space becomes '_', which GetBusinessTokenIdentifier turns back into a space.
            buffy.Append("_");
        }
        else if (identifierChar == '_') 
        {
            // do nothing
        }
        else if (!ILOG.J2CsMapping.Util.Character.IsCSharpIdentifierStart(identifierChar)) 
        {
            // Writes the character's decimal code between underscores; for example, '-' becomes
            // "_45_".
            buffy.Append("_");
            buffy.Append((int) identifierChar);
            buffy.Append("_");
        }
        else 
        {
            buffy.Append(identifierChar);
        }

        for (int i = 1; i < identifier.Length; i++) 
        {
            identifierChar = identifier[i];
            if (identifierChar == '$') 
            {
                buffy.Append("$$");
            }
            else if (identifierChar == ' ') 
            {
                buffy.Append("_");
            }
            else if (identifierChar == '_') 
            {
                // A later underscore is written as "$_$" so the decoder restores '_' instead of
                // reading a bare '_' as a space.
                buffy.Append("$_$");
            }
            else if (!ILOG.J2CsMapping.Util.Character.IsCSharpIdentifierPart(identifierChar)) 
            {
                buffy.Append("_");
                buffy.Append((int) identifierChar);
                buffy.Append("_");
            }
            else 
            {
                buffy.Append(identifierChar);
            }
        } // end of for ()
        return buffy.ToString();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetBusinessIdentifier(String identifier) {
        return GetBusinessTokenIdentifier(identifier);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetRuleFlowName(String taskName) {
        // The test needs a "#" after position 0, so "#task" and a name with no "#" both give null,
        // and a null taskName throws. The split is made at the last "#": "flow#sub#task" gives
        // "flow#sub".
        if (taskName.IndexOf(IRL_SEPARATOR) > 0)
        {
            return taskName.Substring(0, taskName.LastIndexOf(IRL_SEPARATOR));
        }
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetTaskName(String taskName) {
        // Uses the same "#" test as GetRuleFlowName and returns the text after the last "#":
        // "flow#sub#task" gives "task".
        if (taskName.IndexOf(IRL_SEPARATOR) > 0)
        {
            return taskName.Substring(taskName.LastIndexOf(IRL_SEPARATOR)+1);
        }
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetBusinessTokenIdentifier(String identifier) {
        if (identifier == null || identifier.Length == 0) {
            return identifier;
        }
        StringBuilder stringBuilder = new StringBuilder(identifier.Length);
        // While specialCharacter is true, the loop is inside a '$'…'$' escape and collects its
        // characters in number instead of writing them out.
        bool specialCharacter = false;
        StringBuilder number = new StringBuilder(10);

        for (int i=0;i<identifier.Length;i++) 
        {
            char c = identifier[i];
            if (specialCharacter) 
            {
                if (c == '$')
                {
                    specialCharacter = false;
                    // An empty escape, "$$", stands for a single '$'.
                    if (number.Length == 0) 
                    {
                        stringBuilder.Append('$');
                    }
                    else if ((number.Length == 1) && (number[0] == '_')) 
                    {
                        stringBuilder.Append('_');
                    }
                    else 
                    {
                        String code = number.ToString();
                        try 
                        {
                            // A numeric escape gives the character with that code; for example,
                            // "$65$" gives 'A'.
                            int charCode = Int32.Parse(code);
                            stringBuilder.Append((char)charCode);
                        } 
                        catch (FormatException) 
                        {
                            // invalid code
                            // restore
                            stringBuilder.Append("$");
                            stringBuilder.Append(code);
                            stringBuilder.Append(" $");
                        }
                    }
                } 
                else 
                {
                    number.Append(c);
                }
            } 
            else 
            { // !specialCharacter
                if (c == '$') 
                {
                    // Clears the characters left over from the previous escape before a new one
                    // starts.
                    number.Remove(0, number.Length);
                    specialCharacter = true;
                } 
                else if (c == '_') 
                {
                    // An underscore outside an escape decodes to a space, matching the way the
                    // encoder writes spaces.
                    stringBuilder.Append(' ');
                } 
                else 
                {
                    stringBuilder.Append(c);
                }
            }
        } // end of for ()
        // An escape that is never closed has its collected characters appended without the opening
        // '$': "ab$12" gives "ab12".
        if (specialCharacter) 
        {
            stringBuilder.Append(number);
        }
        return stringBuilder.ToString();
    }
}
}
