/*
 * Static helpers for the binary runtime: one fills an array range, and a pair writes and reads
 * strings as a length prefix followed by chars. WriteString and ReadString are used together, so
 * the reader's encoding has to match the writer's.
 */
using System;
using System.ComponentModel;
using System.IO;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    /// <summary>
    /// This class contains utility methods used in the binary engine.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTCSharpUtil
    {

        public IlrSEQRTCSharpUtil()
        {
        }

        public static void Fill(object[] array, int fromIndex, int toIndex, object value)
        {
             Arrays.Fill(array, fromIndex, toIndex, value);
        }

        #region string methods

        public static void WriteString(String str, BinaryWriter output)
        {
            // The prefix is the UTF-16 code unit count, so a surrogate pair counts as two and is
            // written as two chars together. For "ab" the output is the int 2 followed by 'a' and
            // 'b'.
            int length = str.Length;
            output.Write(length);
            for (int i = 0; i < length; i++)
            {
                char c = str[i];
                if (char.IsHighSurrogate(c) && i + 1 < length && char.IsLowSurrogate(str[i + 1]))
                {
                    output.Write(new char[] { c, str[i + 1] });
                    i++;
                    continue;
                }
                output.Write(c);
            }
        }

        public static String ReadString(BinaryReader input)
        {
            int length = input.ReadInt32();
            char[] chars = new char[length];
            for (int i = 0; i < length; i++)
            {
                // Read may return fewer chars than asked, so the loop resumes at the next free
                // slot: i += read - 1 plus the loop's i++ advances by exactly read. A return of 0
                // before length chars are read means the stream ended early.
                int read = input.Read(chars, i, length - i);
                if (read == 0)
                {
                    throw new EndOfStreamException();
                }
                i += read - 1;
            }
            return new String(chars);
        }

        #endregion // string methods
    }
}
