/*
 * Describes one method parameter of the business model as a name plus a type reference, and
 * supplies the property descriptors that editors see for it. The descriptor set is shared by all
 * parameters and chosen by whether the parameter type is a collection. The plain set holds the
 * value converter and value editor entries, and the collection set adds an element type entry.
 * Both sets are built on first access and cached in static fields.
 */
using ILOG.Rules.ComponentModel;
using System;
using System.ComponentModel;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Represents a method parameter.
	/// </summary>
	public class BomParameter : BomElement
	{
		/// <summary>
		/// Shared descriptor set for parameters whose type is not a collection, built on the first
		/// read of ParameterProperties.
		/// </summary>
		private static volatile BomPropertyHolder _parameterProperties;
		/// <summary>
		/// Shared descriptor set for collection-typed parameters, holding the common entries plus
		/// the element type entry.
		/// </summary>
		private static volatile BomPropertyHolder _parameterPropertiesWithElementType;
		/// <summary>
		/// Lock object taken while the collection descriptor set is built.
		/// </summary>
		private static volatile object SyncRoot = new object();

		private readonly string _name;
		private readonly BomTypeRef _typeRef;

		/// <summary>
		/// Constructs a <c>BomParameter</c> instance with
		/// a given name and a given type.
		/// </summary>
		/// <param name="name">Parameter name.</param>
		/// <param name="typeRef">Parameter type.</param>
		public BomParameter(string name, BomTypeRef typeRef)
		{
			this._name = name;
			this._typeRef = typeRef;
		}

		/// <summary>
		/// The name of the parameter.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The type of the parameter.
		/// </summary>
		public BomTypeRef TypeRef
		{
			get { return _typeRef; }
		}

		/// <summary>
		/// Chosen on each call from the type reference, so a parameter whose type is a collection
		/// exposes the extra element type descriptor.
		/// </summary>
		public override PropertyHolder PropertyHolder
		{
			get
			{
				if (!_typeRef.IsCollection)
				{
					return ParameterProperties;
				}
				return ParameterPropertiesWithElementType;
			}
		}

		/// <summary>
		/// A parameter has no parent element here; its model comes from the type reference instead.
		/// </summary>
		public override BomElement Parent
		{
			get { return null; }
		}

		public override BomModel Model
		{
			get { return _typeRef.Model; }
		}

		public override string FullName
		{
			get { return this.Name; }
		}

		/// <summary>
		/// Passes the type reference through the importer, so the copy holds whatever type
		/// reference the importer returns, then copies the stored property values.
		/// </summary>
		internal BomParameter Copy(BomTypeImporter typeImporter)
		{
			BomParameter c = new BomParameter(this.Name, typeImporter.ImportTypeRef(this.TypeRef));
			c.CopyPropertiesFrom(this);
			return c;
		}

		public override string GetClassName()
		{
			return ILOG.Rules.ShellResources.GetString("BomParameter.DisplayName");
		}

		public override string GetComponentName()
		{
			return Name;
		}

		private static BomPropertyHolder ParameterProperties
		{
			get
			{
				if (_parameterProperties == null)
				{
					BomPropertyHolder holder = new BomPropertyHolder();
					AddCommonProperties(holder);
					_parameterProperties = holder;
				}
				return _parameterProperties;
			}
		}

		private static BomPropertyHolder ParameterPropertiesWithElementType
		{
			get
			{
				if (_parameterPropertiesWithElementType == null)
				{
					// The second null check inside the lock stops a thread that waited from
					// building and storing another holder after the first one finished.
					lock (SyncRoot)
					{
						if (_parameterPropertiesWithElementType == null)
						{
							BomPropertyHolder holder = new BomPropertyHolder();
							AddCommonProperties(holder);
							AddElementTypeProperties(holder);
							_parameterPropertiesWithElementType = holder;
						}
					}
				}
				return _parameterPropertiesWithElementType;
			}
		}

		private static void AddCommonProperties(BomPropertyHolder propertyHolder)
		{
			BomPropertyDescriptor p;
			// Both common descriptors carry BrowsableAttribute.No, which keeps them out of
			// standard property grid listings.
			Attribute[] extraAttrs = new Attribute[] { BrowsableAttribute.No };
			Attribute[] attrs = BomPropertyDescriptor.CreateAttributes(
				BomMemberProperties.ValueConverterProp,
				null, true, extraAttrs);
			p = new BomPropertyDescriptor(BomMemberProperties.ValueConverterProp,
				typeof(string), attrs);
			propertyHolder.Descriptors.Add(p);
			attrs = BomPropertyDescriptor.CreateAttributes(
				BomMemberProperties.ValueEditorProp,
				null, true, extraAttrs);
			p = new BomPropertyDescriptor(BomMemberProperties.ValueEditorProp,
				typeof(string), attrs);
			propertyHolder.Descriptors.Add(p);
		}

		private static void AddElementTypeProperties(BomPropertyHolder propertyHolder)
		{
			BomPropertyDescriptor p;
			// No extra attributes are passed here, so the element type entry is not marked
			// non-browsable like the common ones.
			Attribute[] attrs = BomPropertyDescriptor.CreateAttributes(
				BomMemberProperties.ElementTypeProp, null, true, null);
			p = new BomPropertyDescriptor(BomMemberProperties.ElementTypeProp,
				typeof(string), attrs);
			propertyHolder.Descriptors.Add(p);
		}
	}
}
