/*
 * Converts data source pool objects to and from XML elements: each of the three nested converters
 * maps one type to a namespaced element, reports its element, type and schema names from
 * IlrXmlDSConstants_Constants, and reads or writes the element body. Nested objects are handed
 * back to the marshalling or unmarshalling context, so a pool's keys and data sources go through
 * whatever converters that context holds for their types. Reading a table data source proxy needs
 * a pool already stored in the unmarshalling context under DS_POOL_CONTEXT_KEY, because only the
 * proxy's key is written to XML.
 */
using System;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Base.Xml;
using System.Xml;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Datasource
{
	
	
	/// <summary> XML converters for the data source pool classes.
	/// These are serialization/deserialization structures.
	/// 
	/// </summary>
	/// <seealso cref="IlrDefaultDataSourcePool.DefaultKey">
	/// 
	/// </seealso>
	/// <since> I2.0
	/// 
	/// </since>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrXmlPoolConverters
	{
		/// <summary> An XML converter for class IlrDefaultDataSourcePool.DefaultKey.
		/// This is a serailization/deserialization structure.
		/// DefaultKey objects are written as "dsDefaultKey" elements, containing an integer.
		/// </summary>
		/// <seealso cref="IlrDefaultDataSourcePool.DefaultKey">
		/// 
		/// </seealso>
		/// <since> 2.0
		/// 
		/// </since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class DSDefaultKeyConverter : IlrXmlConverter, IlrXmlDSConstants
		{
			
			/// <summary>
			/// Returns the same static array on every call rather than a copy.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				return supportedClass;
			}
			
			/// <summary> Returns the "dsDefaultKey" element name.
			/// 
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlDSConstants_Constants.TABLEDS_DEFAULT_KEY_ELEMENT;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				// This has the same namespace and local name as the element returned above.
				return IlrXmlDSConstants_Constants.TABLEDS_DEFAULT_KEY_TYPE;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				// All three converters report this same schema location.
				return IlrXmlDSConstants_Constants.SCHEMA_LOCATION_QNAME;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual bool IsReferenceWorthy()
			{
				return true;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(System.Xml.XmlElement element, IlrXmlUnmarshallingContext context)
			{
				// The integer must be the element's first child: an empty element gives a null
				// FirstChild and then a NullReferenceException on Data, and a first child of
				// another node type fails the cast; neither case is caught below.
				XmlText textNode = (XmlText) element.FirstChild;
                String text = textNode.Data;
				try
				{
					// For example, the text "3" yields DefaultKey(3), and "3a" raises
					// FormatException, handled below; a value beyond the Int32 range raises
					// OverflowException, which is not handled.
					int value_ren = System.Int32.Parse(text);
					return new IlrDefaultDataSourcePool.DefaultKey(value_ren);
				}
				catch (System.FormatException nfe)
				{
					// A malformed number is reported as ERROR_XML_013 with the exception's type
					// name, its message and the element's local name, and null is returned instead
					// of throwing, so the caller receives a null key.
					IlrErrorManager errorManager = context.GetErrorManager();
					System.String messageKey = "ERROR_XML_013";
					System.String[] args = new System.String[]{nfe.GetType().FullName, nfe.Message, element.LocalName};
					errorManager.AddError(messageKey, args, "xml.data");
					return null;
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual void  WriteObject(System.Object obj, System.Xml.XmlElement element, IlrXmlMarshallingContext context)
			{
				IlrDefaultDataSourcePool.DefaultKey key = (IlrDefaultDataSourcePool.DefaultKey) obj;
				// The value becomes the element's only appended text node, which is the
				// first-child text that ReadObject parses back.
				XmlText textNode = context.GetDocument().CreateTextNode(IlNumber.ToString(key.value_ren));
				element.AppendChild(textNode);
			}
			/// <summary>
			/// GetSupportedClasses hands out this array; since it is a shared static array, any
			/// change to its contents is seen by every instance.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal static readonly System.Type[] supportedClass = new System.Type[] { typeof(IlrDefaultDataSourcePool.DefaultKey) };
		}
		
		/// <summary> An XML converter for class IlrPoolTableDataSourceProxy.
		/// This is a serailization/deserialization structure.
		/// </summary>
		/// <seealso cref="IlrPoolTableDataSourceProxy">
		/// 
		/// </seealso>
		/// <since> I2.0
		/// 
		/// </since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class DSProxyConverter : IlrXmlConverter, IlrXmlDSConstants
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				return supportedClass;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlDSConstants_Constants.TABLEDS_PROXY_ELEMENT;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				return IlrXmlDSConstants_Constants.TABLEDS_PROXY_TYPE;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				return IlrXmlDSConstants_Constants.SCHEMA_LOCATION_QNAME;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual bool IsReferenceWorthy()
			{
				return true;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(System.Xml.XmlElement element, IlrXmlUnmarshallingContext context)
			{
				// The pool is not stored in the XML, so it must be placed in the context under
				// this key before unmarshalling starts.
				IlrDataSourcePool pool = (IlrDataSourcePool) context.GetData(IlrXmlDSConstants_Constants.DS_POOL_CONTEXT_KEY);
				// A missing pool is recorded as an error, but reading goes on and the proxy is
				// built with a null pool.
				if (pool == null)
				{
					IlrErrorManager errorManager = context.GetErrorManager();
					System.String messageKey = "ERROR_XML_013";
					System.String[] args = new System.String[]{IlrXmlDSConstants_Constants.DS_POOL_CONTEXT_KEY};
					errorManager.AddError(messageKey, args, "xml.data");
				}
				// The key is taken from the first child element whatever its name, matching
				// WriteObject, which writes the key as the proxy element's only content.
				XmlElement keyElement = context.GetFirstElement(element, null, null);
				IlrDataSourcePool_Constants.Key key = (IlrDataSourcePool_Constants.Key) context.ReadObject(null, keyElement, typeof(IlrDataSourcePool_Constants.Key));
				return new IlrPoolTableDataSourceProxy(key, pool);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual void  WriteObject(System.Object obj, System.Xml.XmlElement proxyElement, IlrXmlMarshallingContext context)
			{
				IlrPoolTableDataSourceProxy proxy = (IlrPoolTableDataSourceProxy) obj;
				// Only the key is written, so the proxy's pool is absent from the XML and is
				// supplied again from the context on reading.
				context.WriteObject(proxy.GetKey(), proxyElement);
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal static readonly System.Type[] supportedClass = new System.Type[]{typeof(IlrPoolTableDataSourceProxy)};
		}
		
		/// <summary> An XML converter for class IlrDefaultDataSourcePool.
		/// This is a serailization/deserialization structure.
		/// </summary>
		/// <seealso cref="IlrDefaultDataSourcePool">
		/// 
		/// </seealso>
		/// <since> I2.0
		/// 
		/// </since>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class DefaultDSPoolConverter : IlrXmlConverter, IlrXmlDSConstants
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				return supportedClass;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlDSConstants_Constants.DEFAULT_DS_POOL_ELEMENT;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				return IlrXmlDSConstants_Constants.DEFAULT_DS_POOL_TYPE;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				return IlrXmlDSConstants_Constants.SCHEMA_LOCATION_QNAME;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual bool IsReferenceWorthy()
			{
				return true;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(System.Xml.XmlElement element, IlrXmlUnmarshallingContext context)
			{
				// The pool starts empty and gains one data source per entry element, so an element
				// with no entries yields an empty pool.
				IlrDefaultDataSourcePool pool = new IlrDefaultDataSourcePool();
				for (System.Xml.XmlElement entry = context.GetFirstElement(element, null, IlrXmlDSConstants_Constants.POOL_ENTRY_ELEMENT); entry != null; entry = context.GetNextElement(entry, null, IlrXmlDSConstants_Constants.POOL_ENTRY_ELEMENT))
				{
					// Inside each entry, the key is the first child element and the data source is
					// the next one, the same order that WriteObject emits.
					XmlElement keyElement = context.GetFirstElement(entry, null, null);
					XmlElement dsElement = context.GetNextElement(keyElement, null, null);
					IlrDataSourcePool_Constants.Key key = (IlrDataSourcePool_Constants.Key) context.ReadObject(null, keyElement, typeof(IlrDataSourcePool_Constants.Key));
					IlrDataSource dataSource = (IlrDataSource) context.ReadObject(null, dsElement, typeof(IlrDataSource));
					pool.AddDataSource(key, dataSource);
				}
				return pool;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual void  WriteObject(System.Object obj, System.Xml.XmlElement poolElement, IlrXmlMarshallingContext context)
			{
				IlrDefaultDataSourcePool pool = (IlrDefaultDataSourcePool) obj;
				// Each data source is paired with its key through a reverse lookup in the pool, so
				// the entries are written in the order GetDataSources returns.
				IlrDataSource[] dataSources = pool.GetDataSources();
				for (int i = 0; i < dataSources.Length; i++)
				{
					// The entry is attached to the pool element first and then filled with the key
					// followed by the data source; swapping the two writes would break ReadObject,
					// which reads the key first.
					System.Xml.XmlElement entry = context.CreateElement(IlrXmlDSConstants_Constants.POOL_ENTRY_ELEMENT);
					poolElement.AppendChild(entry);
					IlrDataSourcePool_Constants.Key key = pool.GetDataSourceKey(dataSources[i]);
					context.WriteObject(key, entry);
					context.WriteObject(dataSources[i], entry);
				}
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal static readonly System.Type[] supportedClass = new System.Type[]{typeof(IlrDefaultDataSourcePool)};
		}
	}
}
