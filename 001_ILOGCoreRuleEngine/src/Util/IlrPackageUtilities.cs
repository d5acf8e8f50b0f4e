/*
 * Splits dotted fully qualified names at their last dot, joins package and short names back
 * together, and turns '$' markers into dots. Most methods go through GetLastDotIndex and return -1
 * when there is no dot. FindPackageName and FindShortName treat a dot at position 0 as a
 * separator, while GetSplitName and GetName require the dot to come after position 0.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Util
{
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrPackageUtilities {

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String FindPackageName(String name) {
        // "a.b.C" gives "a.b", a name with no dot gives "", and ".C" gives "".
        int lastDot = GetLastDotIndex(name);
        if (lastDot == -1) {
            return ""; // Default package
        }
        String res = name.Substring(0, lastDot);
        return res;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String FindShortName(String name) {
        // "a.b.C" gives "C", and ".C" gives "C".
        int lastDot = GetLastDotIndex(name);
        if (lastDot == -1) {
            return name;
        }
        String res = name.Substring(lastDot + 1);
        return res;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String ComputeFQName(String shortName, String pkgName) {
        // A null or empty package gives just the short name, so no leading dot is added.
        if (pkgName == null || pkgName.Equals("")) {
            return shortName;
        }
        return pkgName + '.' + shortName;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static int GetLastDotIndex(String fullyQualifiedName) {
        return fullyQualifiedName.LastIndexOf('.');
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String[] GetSplitName(String fullyQualifiedName) {
        String[] result = new String[2];
        int index = GetLastDotIndex(fullyQualifiedName);
        // Because the test is index > 0, ".C" gives [null, ".C"]. The package slot stays null
        // whenever there is no package.
        if (index > 0) {
            result[0] = fullyQualifiedName.Substring(0, index);
            result[1] = fullyQualifiedName.Substring(index+1);
        } else {
            result[1] = fullyQualifiedName;
        }
        return result;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetName(String fullyQualifiedName) {
        int index = GetLastDotIndex(fullyQualifiedName);
        // The same > 0 test applies, so ".C" is returned unchanged.
        if(index > 0) {
            return fullyQualifiedName.Substring(index+1);
        }
        return fullyQualifiedName;
    }

    //          A      .    B   . C $ sym
    //          A.B    .    C   . sym
    //                   ^
    //          A      .    B   . C $ sym
    //          A      .    B $ C   $ sym
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String ChangeNestedNativeClassname(String fqn) {
        int lastdot = fqn.LastIndexOf('.');
        if (lastdot == -1) {
            // With no dot at all, every '$' becomes '.'.
            return fqn.Replace('$','.');
        }

        // Only '$' signs after the last dot are replaced: "A.B.C$sym" gives "A.B.C.sym", and
        // "A$x.C$y" gives "A$x.C.y".
        return fqn.Substring(0, lastdot) + fqn.Substring(lastdot).Replace('$', '.');
    }
}
}
