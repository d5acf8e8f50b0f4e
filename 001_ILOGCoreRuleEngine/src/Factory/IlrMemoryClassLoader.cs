/*
 * Holds a parent assembly given at construction and an alternate assembly that can be replaced at
 * any time. IlrGetterGenerator creates one with its own assembly and sets the alternate to each
 * member's declaring assembly before generating accessors.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
namespace ILOG.CoreRuleEngine.Factory {
internal class IlrMemoryClassLoader {
    /// <summary>
    /// Starts null and is replaced wholesale by each SetAlternateLoader call.
    /// </summary>
    internal Assembly alternateLoader;
    internal Assembly parent;

    public IlrMemoryClassLoader() {
    }
    public IlrMemoryClassLoader(Assembly parent) {
        this.parent = parent;
    }
    public Assembly GetAlternateLoader() {
        return alternateLoader;
    }
    public void SetAlternateLoader(Assembly cl) {
        alternateLoader = cl;
    }

    public Type ToClass(string name, byte[] data, bool resolve) {
        Type type = null;
        return type;
    }
    public Type GetType(string name, bool resolve) {
        Type klass = null;
    try {
        klass = null;
    }
    catch (TypeLoadException e) {
        if (alternateLoader != null)
            return alternateLoader.GetType(name);
        else throw e;
    }
    return klass;
  }
}
}
