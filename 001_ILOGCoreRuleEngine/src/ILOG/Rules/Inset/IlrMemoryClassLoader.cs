using System;
using ILOG.CoreRuleEngine.Factory;
using System.Reflection;

namespace Ilog.Rules.Inset
{

    /// <summary>Structure that keeps the description of a class whose byte code is stored in a
    /// byte [].
    /// 
    /// </summary>
    internal class IlrMemoryClassLoader
    {
        /// <summary>
        /// Consulted by GetType only after a TypeLoadException.
        /// </summary>
        internal Assembly alternateLoader;
        internal Assembly parent;

        public IlrMemoryClassLoader()
            : this(null) {}

        /// <summary>Creation given the parent class loader. </summary>
        public IlrMemoryClassLoader(Assembly parent)
        {
            this.parent = parent;
        }

        public Assembly GetAlternateLoader()
        {
            return alternateLoader;
        }

        public void SetAlternateLoader(Assembly cl)
        {
            alternateLoader = cl;
        }

        /// <summary>Converts an array of bytes into an instance of class Class.
        /// 
        /// param      data          The data passed to defineClass. 
        /// param      name        Class name passed to define class.
        /// param      resolve     <code>True</code> if resolving is done.
        /// </summary>
        public System.Type ToClass(System.String name, byte[] data, bool resolve)
        {
            // Always returns null; name, data and resolve are not used.
            System.Type result = null;
            return result;
        }

        /// <summary>Get a class by its name.
        /// 
        /// 
        /// param      name   The class name.
        /// param      resolve <code>True</code> if resolve is done.
        /// </summary>
        public System.Type GetType(System.String name, bool resolve)
        {
            try
            {
                // Returns null directly, so the alternate loader fallback below is never reached
                // in this code.
                return null;
            }
            catch (System.TypeLoadException t)
            {
                if (alternateLoader != null)
                    return alternateLoader.GetType(name);
                else
                    throw t;
            }
        }
    }
}
