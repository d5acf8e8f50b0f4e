/*
 * Holds an assembly and, after DefineClass, the class name and byte data last passed in.
 * DefineClass then returns the result of GetType, which returns null for every input.
 */
using System;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Inset
{
	internal class IlrLoader
	{
		internal Assembly thisLoader;
		
		internal System.String className;
		
		internal byte[] data;
		
		internal IlrLoader(Assembly thisLoader)
		{
			this.thisLoader = thisLoader;
		}
		
		public Type GetType(String className, bool resolve)
		{
			Type c = null;
			
			return c;
		}
		
		internal Type DefineClass(String className, byte[] data)
		{
			// Each call overwrites the name and data stored by the previous call.
			this.className = className;
			this.data = data;
			return GetType(className, true);
		}
	}
}
