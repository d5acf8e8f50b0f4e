/*
 * Looks up names within a package: functions by name plus an array of classes, and variables by
 * name, each returned as an untyped ArrayList.
 */
namespace ILOG.CoreRuleEngine.Parser {
    using System.Collections;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Factory;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrUseFinder {
        [EditorBrowsable(EditorBrowsableState.Never)]
        ArrayList GetMatchingFunctions(
          IlrPackageFactory currentPkg, string name, IlrReflectClass[] classes);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ArrayList GetVariables(IlrPackageFactory currentPkg, string name);
    }
}
