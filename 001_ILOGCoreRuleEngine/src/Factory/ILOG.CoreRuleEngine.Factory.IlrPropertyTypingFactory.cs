/*
 * Records property declarations as two parallel lists, names and types, where the type at an index
 * belongs to the name at that same index. An IlrType is converted through the reflect object,
 * while an IlrReflectClass or an IlrHierarchicalPropertyElement is stored as given. Lookups find a
 * name's position and read the type beside it. The XOM variants convert reflect classes to their
 * XOM class and pass hierarchical elements through unchanged.
 */
namespace ILOG.CoreRuleEngine.Factory
{
	using System;
    using System.Collections;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Util.Prefs;
    
    using Collections = ILOG.J2CsMapping.Collections.Collections;

	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrPropertyTypingFactory
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList properties;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList propertyTypes;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflect reflect;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyTypingFactory(IlrReflect reflect_0)
		{
			propertyTypes = new ArrayList();
			properties = new ArrayList();
			reflect = reflect_0;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddPropertyDeclaration(System.Object type, System.String name)
		{
			// The type is checked and stored before the name is added, and a rejected type throws
			// before either list changes, so the two lists always have the same length.
			if (type is IlrType)
			{
				IlrType type1 = (IlrType) type;
				Collections.Add(propertyTypes, reflect.MapClass(type1));
			}
			else if (type is IlrReflectClass || type is IlrHierarchicalPropertyElement)
			{
				Collections.Add(propertyTypes, type);
			}
			else
			{
				System.String s = IlrMessages.GetMessage("messages.PropertyTyping.3");
				throw new System.ArgumentException(s);
			}
			Collections.Add(properties, name);
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object GetPropertyType(System.String property)
		{
			// ArrayList.IndexOf compares with Equals, so a repeated name resolves to its first
			// declaration.
			System.Int32 index = properties.IndexOf(property);
			if (index == (- 1))
				return null;
			return propertyTypes[index];
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object GetXOMPropertyType(System.String property)
		{
			System.Int32 index = properties.IndexOf(property);
			if (index == (- 1))
				return null;
			System.Object type = propertyTypes[index];
			if (type is IlrHierarchicalPropertyElement)
				return type;
			IlrReflectClass type1 = (IlrReflectClass) type;
			return type1.GetXOMClass();
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Boolean Contains(System.String property)
		{
			System.Int32 index = properties.IndexOf(property);
			return index != (- 1);
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.ArrayList GetProperties()
		{
			// Returns the internal list itself, so a caller that changes it also changes the
			// factory's state, including its alignment with the type list.
			return properties;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.ArrayList GetPropertyTypes()
		{
			return propertyTypes;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.ArrayList GetXOMPropertyTypes()
		{
			System.Collections.ArrayList result = new System.Collections.ArrayList();
			System.Int32 count = propertyTypes.Count;
			for (System.Int32 i = 0; i < count; i++)
			{
				System.Object type = propertyTypes[i];
				if (type is IlrHierarchicalPropertyElement)
					Collections.Add(result, type);
				else
				{
					IlrReflectClass type1 = (IlrReflectClass) type;
					Collections.Add(result, type1.GetXOMClass());
				}
			}
			
			return result;
		}
		
	}
}
