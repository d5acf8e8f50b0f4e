/*
 * Defines the string keys of engine configuration properties as constants, and the protected
 * constructor stops the abstract holder from being built directly.
 */
using System;
namespace ILOG.CoreRuleEngine.Util
{
public abstract class EngineProperties {

    public const String DISABLE_ASSEMBLYSCANNER_PROPERTY = "ilog.disableAssemblyScanner";

    public const String ASSEMBLY_PATH_PROPERTY = "ilog.assemblyPath";

    public const String USER_ASSEMBLIES_PROPERTY = "ilog.userAssemblies";

    protected EngineProperties() { } // Exclude default ctor

}
}
