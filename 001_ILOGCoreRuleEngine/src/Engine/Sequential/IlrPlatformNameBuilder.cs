using System.ComponentModel;
using System.Text;

using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    /// <summary>
    /// This class is used to convert names to names usable in the platform.
    /// </summary>
    /// 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrPlatformNameBuilder
    {
        /// <summary>
        /// This function is used to build a class name from the name
        /// of a declaration.
        /// </summary>
        /// 
        /// <param name="name">
        /// The name of the declaration.
        /// </param>
        /// 
        /// <returns>
        /// A string corresponding to the class name to use.
        /// </returns>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string MakeClassName(string name)
        {
            // Every character is written as its hexadecimal code after a leading 'C', so the
            // result only contains letters and digits whatever the input holds. For example "ab"
            // gives "C6162". No separator is written, so different names could map to the same
            // result, e.g. codes 1,23 and 12,3 both give "C123".
            StringBuilder javaNameBuilder = new StringBuilder();
            int len = name.Length;
            javaNameBuilder.Append('C');
            for (int i = 0; i < len; i++) {
                char c = name[i];
                string unicode = IlNumber.ToString((int)c, 16);
                javaNameBuilder.Append(unicode);
            }
            return javaNameBuilder.ToString();
        }

        /// <summary>
        /// This function is used to build a C# method name from the name
        /// of a declaration.
        /// </summary>
        /// 
        /// <param name="name">
        /// The name of the .NET method.
        /// </param>
        /// 
        /// <returns>
        /// A string corresponding to the current .NET method name to use.
        /// </returns>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string MakeMethodName(string name)
        {
            return MakePlatformName(name);
        }

        /// <summary>
        /// This function is used to build a string usable in the platform,
        /// that is either a package name, a class or a method.
        /// </summary>
        /// 
        /// <param name="name">
        /// The name to convert.
        /// </param>
        /// 
        /// <returns>
        /// The converted name.
        /// </returns>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string MakePlatformName(string name)
        {
            StringBuilder javaNameBuilder = new StringBuilder();
            int len = name.Length;
            // An empty name throws here, since the first character is read before the length is
            // checked.
            char c = name[0];

            // The first character uses the stricter identifier-start test, so a leading digit such
            // as '1' becomes "_31" instead of being kept as it is.
            AddPlatformNameStart(c, javaNameBuilder);
            for (int i = 1; i < len; i++) {
                c = name[i];
                AddPlatformNamePart(c, javaNameBuilder);
            }
            return javaNameBuilder.ToString();
        }

        /// <summary>
        /// This function is used to translate the first character of a name
        /// into a platform name.
        /// </summary>
        /// 
        /// <param name="c">
        /// The character.
        /// </param>
        /// 
        /// <param name="builder">
        /// The builder of the name.
        /// </param>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void AddPlatformNameStart(char c, StringBuilder builder)
        {
            if (Character.IsCSharpIdentifierStart(c)) {
                builder.Append(c);
            } else {
                // An unusable character becomes '_' followed by its hexadecimal code, e.g. '-'
                // gives "_2d". An underscore already in the name is kept as it is, so the result
                // is not guaranteed unique.
                builder.Append('_');
                builder.Append(IlNumber.ToString((int)c, 16));
            }
        }

        /// <summary>
        /// This function is used to translate a character of a name
        /// into a platform name.
        /// </summary>
        /// 
        /// <param name="c">
        /// The character.
        /// </param>
        /// 
        /// <param name="builder">
        /// The builder of the name.
        /// </param>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void AddPlatformNamePart(char c, StringBuilder builder)
        {
            // Characters that may appear inside an identifier but not at its start, such as
            // digits, are kept as they are here.
            if (Character.IsCSharpIdentifierPart(c)) {
                builder.Append(c);
            } else {
                builder.Append('_');
                builder.Append(IlNumber.ToString((int)c, 16));
            }
        }
    }
}
