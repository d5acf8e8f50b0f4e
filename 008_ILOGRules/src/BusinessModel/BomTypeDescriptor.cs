using System;
using System.Collections;
using System.ComponentModel;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Type information of BOM types for the component model: their value converters.
	/// </summary>
	public static class BomTypeDescriptor
	{
		/// <summary>
		/// The converter of the values of a type: the one its ValueConverter property names, or
		/// else the one of the .NET type of that name, or a string converter. Converters are kept
		/// per model.
		/// </summary>
		public static TypeConverter GetConverter(BomType type)
		{
			if (type == null)
			{
				return new StringConverter();
			}
			Hashtable cache = type.Model == null ? null : type.Model.TypeDescriptorEntries;
			TypeConverter converter = cache == null ? null : cache[type.FullName] as TypeConverter;
			if (converter == null)
			{
				converter = CreateConverter(type);
				if (cache != null)
				{
					cache[type.FullName] = converter;
				}
			}
			return converter;
		}

		private static TypeConverter CreateConverter(BomType type)
		{
			string converterName = BomMemberProperties.GetValueConverter(type);
			if (!string.IsNullOrEmpty(converterName))
			{
				Type converterType = ReflectionUtilities.LoadType(converterName);
				if (converterType != null)
				{
					Type clrType = GetClrType(type);
					TypeConverter named = (clrType == null ? null : ReflectionUtilities.CreateInstance(converterType, new object[] { clrType }, false) as TypeConverter)
						?? ReflectionUtilities.CreateInstance(converterType, null, false) as TypeConverter;
					if (named != null)
					{
						return named;
					}
				}
			}
			Type runtimeType = GetClrType(type);
			return runtimeType != null ? TypeDescriptor.GetConverter(runtimeType) : new StringConverter();
		}

		/// <summary>
		/// The .NET type of that full name, from the model's assembly or the loaded ones.
		/// </summary>
		private static Type GetClrType(BomType type)
		{
			string name = type.FullName;
			Type clrType = type.ModelAssembly == null ? null : type.ModelAssembly.GetType(name, false);
			if (clrType == null)
			{
				clrType = Type.GetType(name, false);
			}
			if (clrType == null)
			{
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					clrType = assembly.GetType(name, false);
					if (clrType != null)
					{
						break;
					}
				}
			}
			return clrType;
		}
	}
}
