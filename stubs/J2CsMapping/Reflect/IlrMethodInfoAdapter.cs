// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Reflection;

namespace ILOG.J2CsMapping.Reflect
{
	/// <summary>
	/// The parameter types of a method or constructor (Java's getParameterTypes).
	/// </summary>
	public class IlrMethodInfoAdapter
	{
		private readonly ParameterInfo[] parameters;

		public IlrMethodInfoAdapter(ParameterInfo[] parameters)
		{
			this.parameters = parameters;
		}

		public Type[] GetTypes()
		{
			Type[] types = new Type[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
				types[i] = parameters[i].ParameterType;
			return types;
		}
	}
}
