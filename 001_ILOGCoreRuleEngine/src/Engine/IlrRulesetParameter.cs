using System;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>
	/// <para>
	/// This class is internal and should not be used.
	/// </para>
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRulesetParameter
	{
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private Bom.IlrType type;
  
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private string name;
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private int modifier;
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private Factory.IlrValue defaultValue;
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private int kind;
  
		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public IlrRulesetParameter(Factory.IlrReflectClass clazz, 
			string name, int modifier) 
		{
			// The type is resolved once, before InitKind, which reads it.
			this.type = clazz.GetXOMClass();
			this.name = name;
			this.modifier = modifier;
			InitKind();
		}
		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public Bom.IlrType GetType() 
		{
			return type;
		}
		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public string GetName() 
		{
			return name;
		}
		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void PrefixName(string pkgName) 
		{
			// A null or empty package leaves the name unqualified; a name prefixed twice gets the
			// package twice.
			if(pkgName != null && pkgName.Length != 0) {
				name = pkgName + "." + name;
			}
		}
		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public int GetModifier() 
		{
			return modifier;
		}
		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public int GetKind() 
		{
			return kind;
		}
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void InitKind() 
		{
			string xmlDefaultDriverName = 
				"ilog.rules.xml.binding.IlrXmlDefaultDataDriver"; // NOT PUBLIC API
			string xmlJaxRpcDriverName = 
				"ilog.rules.xml.soap.IlrXmlJaxRpcDataDriver"; // NOT PUBLIC API
			// Kind is 1 for the default XML driver, 2 for the JAX-RPC driver, and 0 for no XML
			// driver or an unrecognised one.
			string xmlDataDriverName = GetXmlDataDriverName();
			if(xmlDataDriverName == null) {
				kind = 0;
			} else if(xmlDefaultDriverName.Equals(xmlDataDriverName)) {
				kind = 1;
			} else if(xmlJaxRpcDriverName.Equals(xmlDataDriverName)) {
				kind = 2;
			} else {
				kind = 0;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private string GetXmlDataDriverName() 
		{
			string key = "ilog.rules.xml.classInfo"; // NOT PUBLIC API
			string key2 = "version"; // NOT PUBLIC API
			// The driver name is the part of the version property before the first separator, for
			// example "X_1" gives "X"; a version with no separator gives no driver.
			char VERSION_SEPARATOR = '_';
			string result = null;
			// Only types of IlrClass can carry the XML class properties; any other type gives kind
			// 0.
			if (type is Bom.IlrClass) {
				Bom.IlrClass c = (Bom.IlrClass)type;
				if (c != null) {
					Bom.IlrProperties infos 
						= (Bom.IlrProperties)c.GetPropertyValue(key);
					if(infos != null) {
						string version 
							= (string)infos.GetPropertyValue(key2);
						if(version != null) {
							int sepIndex = version.IndexOf(VERSION_SEPARATOR);
							if(sepIndex != -1) {
								result = version.Substring(0, sepIndex);
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void SetDefaultValue(Factory.IlrValue value_ren) 
		{
			this.defaultValue = value_ren;
		}
		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public Factory.IlrValue GetDefaultValue() 
		{
			return defaultValue;
		}

	}

}
