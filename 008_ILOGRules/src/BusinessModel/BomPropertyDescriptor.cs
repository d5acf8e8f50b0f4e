/*
 * Describes business object model properties as .NET property descriptors and builds the attribute
 * arrays those descriptors carry. For bool-typed properties the converter is a localized boolean
 * converter, loaded once by reflection and cached in a static field, with the standard bool
 * converter as fallback. CreateAttributes combines Category, Description and DisplayName
 * attributes looked up by property name, optional editor and converter attributes, an optional
 * default value and caller-supplied attributes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using static ILOG.Rules.ComponentModel.PropertyHolder;
using System.Drawing.Design;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Defines a business object model property using a .NET property.
	/// </summary>
	public class BomPropertyDescriptor : Descriptor
	{
		public BomPropertyDescriptor(String name, Type propertyType, Attribute[] attributes)
			: base(name, propertyType, attributes) { }

		/// <summary>
		/// Gets the <see cref="TypeConverter"/> for this property.
		/// </summary>
		public override TypeConverter Converter {
			get {
				// Only bool properties get the localized converter; every other type falls through
				// to the base converter.
				if (PropertyType == typeof (bool))
					return BooleanConverter;

				return base.Converter;
			}
		}

		public bool IsInherited { get; internal set; }

		public Func<BomElement, object, object> Validator { get; set; }

		public override bool ShouldSerializeValue(object component)
		{
			return this.CanResetValue(component);
		}

		private static TypeConverter BooleanConverter {
			get {
				if (_booleanConverter == null) {
					Assembly assembly = typeof (BomPropertyDescriptor).Assembly;
					// The type name is assembly-qualified by taking this assembly's full name and
					// replacing its simple name with ILOG.Rules.Design, so the other parts of the
					// full name carry over to the target assembly.
					String converterName =
						"ILOG.Rules.ComponentModel.LocalizedBooleanConverter, " +
						assembly.FullName.Replace(assembly.GetName().Name, "ILOG.Rules.Design");

					Type booleanConverterType = ReflectionUtilities.LoadType(converterName);
					if (booleanConverterType != null) {
						_booleanConverter = (TypeConverter)ReflectionUtilities.CreateInstance(booleanConverterType, null, false);
					}

					// Covers both a type that could not be loaded and an instance that could not
					// be created.
					if (_booleanConverter == null) {
						_booleanConverter = TypeDescriptor.GetConverter(typeof (bool));
					}
				}
				return _booleanConverter;
			}
		}

		private static TypeConverter _booleanConverter;

		public static Attribute[] CreateAttributes(String propertyName,
						   Object defaultValue, bool hasDefaultValue,
						   Attribute[] customAttrs)
		{
			// Passing null for editor and converter means no EditorAttribute or
			// TypeConverterAttribute is added.
			return CreateAttributes(propertyName,
						defaultValue, hasDefaultValue, null, null, customAttrs);
		}

		public static Attribute[] CreateAttributes(String propertyName,
						   Object defaultValue, bool hasDefaultValue,
						   string editor, String converter,
						   Attribute[] customAttrs)
		{
			ArrayList attrList = CreateAttributeList(propertyName, editor, converter);
			// The separate flag lets a null default value still be recorded as a
			// DefaultValueAttribute.
			if (hasDefaultValue) {
				attrList.Add(new DefaultValueAttribute(defaultValue));
			}
			if (customAttrs != null) {
				// Custom attributes go after the generated ones.
				attrList.AddRange(customAttrs);
			}
			return (Attribute[])attrList.ToArray(typeof(Attribute));
		}
		private static ArrayList CreateAttributeList(String propertyName, string editor, String converter)
		{
			// Create Display attributes.
			ArrayList attrList = new ArrayList();
			// For propertyName "Name" the key is "BomProperties.Name.Category"; a missing resource
			// adds no attribute, and the same applies to Description and DisplayName.
			String resName = "BomProperties." + propertyName + ".Category";
			String resValue = ShellResources.GetString(resName);
			if (resValue != null) {
				attrList.Add(new CategoryAttribute(resValue));
			}
			resName = "BomProperties." + propertyName + ".Description";
			resValue = ShellResources.GetString(resName);
			if (resValue != null) {
				attrList.Add(new DescriptionAttribute(resValue));
			}
			resName = "BomProperties." + propertyName + ".DisplayName";
			resValue = ShellResources.GetString(resName);
			if (resValue != null) {
				attrList.Add(new DisplayNameAttribute(resValue));
			}
			if (editor != null) {
				attrList.Add(new EditorAttribute(editor, typeof(UITypeEditor)));
			}
			if (converter != null) {
				attrList.Add(new TypeConverterAttribute(converter));
			}
			return attrList;
		}
	}
}
