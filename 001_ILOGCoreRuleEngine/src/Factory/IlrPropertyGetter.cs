/*
 * Pairs a property with generated getter and setter delegates; either delegate may be null.
 */
using System.Reflection;

namespace ILOG.CoreRuleEngine.Factory {
public class IlrPropertyGetter {
    public PropertyInfo field;
    public PropertyGetter Getter;
    public PropertySetter Setter;
}
}
