using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using System.Reflection;
using System.Text;

namespace ILOG.Rules.ComponentModel
{
    /// <summary>
    /// A #TypeConverter for generic collections.
    /// </summary>
    /// <remarks>The following collection types are supported<list>
    /// <item>Any type that implements <see cref="System.Collections.Generic.IList"/>, provided it has
    /// a default public constructor</item>
    /// <item>If the collection is an interface, any type that implements <see cref="System.Collections.Generic.IList"/></item>
    /// </list></remarks>
    /// <remarks>Note that the converter needs to know the item type for the collection, and will get it from one of the following sources, which are examined in order:<list>
    /// <item>The <see cref="ItemType"/> property</item>
    /// <item>The generic collection type, if it is directly an <see cref="ICollection{T}"/> or if it implements <see cref="ICollection{T}"/> directly</item>
    /// </list>Derived class can override the <see cref="ItemType"/> property to determine the item type of a specific collection type.<br />
    /// For instance, here is the converter for a collection of strings:<code>
    /// public class StringCollectionConverter : GenericCollectionConverter
    /// {
    ///        protected override Type ItemType
    ///         {
    ///             get
    ///             {
    ///                 return typeof(string);
    ///             }
    ///         }
    /// }</code>
    /// </remarks>
    public class GenericCollectionConverter : TypeConverter
    {
        /// <summary>
        /// Determines whether this converter can convert an object from the specified type, using the specified context.
        /// </summary>
        /// <param name="context">An object that provides a format context.</param>
        /// <param name="sourceType">A <see cref="T:System.Type"/> that represents the type that you wish to convert from.</param>
        /// <returns>
        /// true to indicate that this converter can convert an object from the specified type to a generic collection, so the <see cref="ConvertFrom"/> method is available.
        /// </returns>
        /// <seealso cref="ConvertFrom(ITypeDescriptorContext, CultureInfo, Object)"/>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given object to a generic collection using the arguments.
        /// </summary>
        /// <param name="context">An object that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If null (Nothing in Visual Basic) is passed, the current culture is assumed.</param>
        /// <param name="value">The object to convert.</param>
        /// <returns>
        /// An <see cref="Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// The conversion cannot be performed.
        /// </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string))
            {
                return base.ConvertFrom(context, culture, value);
            }
            string str = (string)value;

            // A context whose PropertyDescriptor is set is required; the collection type is taken
            // from the property, not from the value.
            Type objType = context.PropertyDescriptor.PropertyType;
            if (!objType.IsGenericType)
            {
                throw new ArgumentException("The value is not a generic type");
            }
            Type genericDef = objType.GetGenericTypeDefinition();
            // The check is made on the open generic definition, for example List<>, by looking for
            // the ICollection<> interface by name.
            if (genericDef.GetInterface(typeof(ICollection<>).GetGenericTypeDefinition().FullName) == null)
            {
                throw new ArgumentException("The value is a subtype of an ICollection<>");
            }

            // ItemType, when overridden, takes priority; otherwise the first generic argument is
            // used, so List<int> gives int.
            Type itemType = ItemType ?? objType.GetGenericArguments()[0];

            object result;
            if (objType.IsInterface)
            {
                // An interface cannot be created, so a List<> of the item type is created instead;
                // the property must accept a List<>.
                result = typeof(List<>).MakeGenericType(itemType).GetConstructor(Type.EmptyTypes).Invoke(null);
            }
            else
            {
                result = objType.GetConstructor(Type.EmptyTypes).Invoke(null);
            }

            // Items are split on commas inside braces; ConvertTo escapes these characters in each
            // item, so "{a,b}" gives a and b.
            foreach (string itemStr in str.Itemize('{', '}', ','))
            {
                object item = TypeDescriptor.GetConverter(itemType).ConvertFromString(context, culture, itemStr);
                // Add is looked up on the runtime type of the created collection, which declares
                // Add(itemType).
                MethodInfo addMethod = result.GetType().GetMethod("Add", new Type[] { itemType });
                addMethod.Invoke(result, new object[] { item });
            }

            return result;
        }

        /// <summary>
        /// Determines whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">An object that provides a format context.</param>
        /// <param name="destinationType">A <see cref="T:System.Type"/> that represents the type that you wish to convert to.</param>
        /// <returns>
        /// true to indicate that this converter can convert the object to the specified type, so the <see cref="ConvertTo"/> method can be called.
        /// </returns>
        /// <remarks><c>true</c> if the destinattion type is <see cref="string"/></remarks>
        /// <seealso cref="ConvertTo(ITypeDescriptorContext, CultureInfo, Object, Type)"/>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An object that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If null (Nothing in Visual Basic) is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="Type"/> to convert the <paramref name="value"/> parameter to.</param>
        /// <returns>
        /// An <see cref="Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// The conversion cannot be performed.
        /// </exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            if (value == null)
            {
                return null;
            }

            // Characters that would be read as structure when parsing back, so they are escaped
            // inside each item.
            const string noItems = "{},";

            StringBuilder result = new StringBuilder();
            result.Append('{');
            foreach (object item in (System.Collections.IEnumerable)value)
            {
                // Each item is converted with its own runtime type's converter, so null items are
                // not supported.
                string itemStr = TypeDescriptor.GetConverter(item).ConvertToString(context, culture, item);
                result.Append(itemStr.Escape(noItems));
                result.Append(',');
            }

            // A length of 1 means only "{" was written, so the collection was empty and gives
            // "{}".
            if (result.Length > 1)
            {
                result[result.Length - 1] = '}'; // the trailing separator is replaced by the closing brace
            }
            else
            {
                result.Append('}');
            }

            return result.ToString();
        }

        /// <summary>
        /// Gets the type of the collection item.
        /// </summary>
        /// <value>The item type. If null, uses the type of the collection.</value>
        /// <remarks>The default implementation returns null.
        /// Collection converters should override this property if the item type cannot be obtained in any other way.</remarks>
        protected virtual Type ItemType
        {
            get { return null; }
        }
    }
}
