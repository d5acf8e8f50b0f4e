/*
 * Converts objects to and from System.Xml DOM documents by handing each object or element to a
 * registered converter. Converters are indexed three ways: by element name, by xsi:type name and
 * by .NET type; singletons are indexed both by id and by object. WriteObject and ReadObject each
 * build a fresh context for the call, a graph variant when objectGraphSupport is set and a tree
 * variant otherwise. Converters call back into that context to create elements and attributes and
 * to read nested objects. The graph contexts track object identity, so a repeated object is
 * written once and later occurrences carry a reference attribute that points at the first
 * element's id. Problems are reported to the shared error manager; the tree reader also turns
 * converter runtime exceptions into an exception from that manager.
 */
using ILOG.CoreRuleEngine.Base.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml
{
	using Bag = System.Collections.IDictionary;
	using XmlAttribute = System.Xml.XmlAttribute;
	using XmlElement = System.Xml.XmlElement;
	using XmlNamedNodeMap = System.Xml.XmlAttributeCollection;
	using XmlNode = System.Xml.XmlNode;
	using XmlDocument = System.Xml.XmlDocument;
	using XmlNodeType = System.Xml.XmlNodeType;
	
	using ILOG.J2CsMapping.Collections;
	/// <summary>
	/// Holds the converter and singleton registries that every context it creates reads through its
	/// enclosing instance. AddConverter, RemoveConverter and AddSingleton change these maps;
	/// contexts only read them.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrXmlDefaultConverterManager : IlrXmlBaseConstants
	{
		/// <summary>
		/// Keyed by the converter's element IlrQName.ToString(). The read side builds its key with
		/// the static IlrQName.ToString(namespace, localName, null), so the two string forms must
		/// agree for a lookup to succeed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal System.Collections.Generic.IDictionary<System.String, IlrXmlConverter> converterFromXmlElement;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal System.Collections.Generic.IDictionary<System.String, IlrXmlConverter> converterFromXmlType;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal System.Collections.Generic.IDictionary<System.Object, IlrXmlConverter> converterFromClass;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal System.Collections.Generic.IDictionary<System.Object, System.String> singletonNames;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal System.Collections.Generic.IDictionary<System.String, System.Object> singletons;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrErrorManager errorManager;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal bool objectGraphSupport;
		
		/// <summary>
		/// Starts with empty registries. Converters and singletons must be added before WriteObject
		/// or ReadObject can resolve anything.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrXmlDefaultConverterManager(IlrErrorManager errorManager, bool objectGraphSupport)
		{
			singletons = new System.Collections.Generic.Dictionary<System.String, System.Object>();
			singletonNames = new System.Collections.Generic.Dictionary<System.Object, System.String>();
			converterFromClass = new System.Collections.Generic.Dictionary<System.Object, IlrXmlConverter>();
			converterFromXmlType = new System.Collections.Generic.Dictionary<System.String, IlrXmlConverter>();
			converterFromXmlElement = new System.Collections.Generic.Dictionary<System.String, IlrXmlConverter>();
			this.errorManager = errorManager;
			this.objectGraphSupport = objectGraphSupport;
		}
		
		/// <summary> Marshal an object to XML.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public  void  WriteObject(System.Object obj0, IlrQName rootQName, IlrXmlNamespaceManager nsManager, XmlDocument document, Bag data)
		{
			// A new context per call, so ids, references and collected schema locations never leak
			// from one document to the next.
			MarshallingContext context;
			if (objectGraphSupport)
			{
				context = new GraphMarshallingContext(this, nsManager, document, data);
			}
			else
			{
				context = new TreeMarshallingContext(this, nsManager, document, data);
			}
			// The root is written with no father, so the context does not attach it; the manager
			// appends it to the document below. A rootQName that differs from the converter's own
			// element name makes the context add xsi:type.
			XmlElement root = context.WriteObject(obj0, null, rootQName);
			// A null root means the context found no converter or no element name and has already
			// logged that. ERROR_XML_001 is added on top, and the document is left unchanged.
			if (root == null)
			{
				errorManager.AddError("ERROR_XML_001", new string[]{obj0.GetType().FullName}, "xml.data");
				return ;
			}
			document.AppendChild(root);
			// Declarations are added only after the whole tree has been written. CreateElement,
			// SetAttribute and SetXsiTypeAttribute allocate prefixes lazily during the walk, so
			// only now does the namespace manager hold all of them.
			DeclareNamespaceAttributes(root, nsManager);
			// Uses the locations that converters registered through AddSchemaLocation while the
			// tree was being written.
			DeclareSchemaLocationAttribute(root, context);
		}
		
		/// <summary> Additional namespaces
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal void  DeclareNamespaceAttributes(XmlElement elem, IlrXmlNamespaceManager nsManager)
		{
			// Writes one xmlns:prefix declaration on the given element for each prefix the
			// namespace manager knows. For example, prefix a mapped to urn:x gives
			// xmlns:a="urn:x".
			ILOG.J2CsMapping.Collections.IIterator itr = nsManager.IteratePrefix();
			while (itr.HasNext())
			{
				System.String prefix = (System.String) itr.Next();
				System.String ns = nsManager.GetNamespace(prefix);
				elem.SetAttribute("xmlns" + ':' + prefix, ns);
			}
		}
		
		/// <summary> Create the schemaLocation attribute using the locations gathered during
		/// the marshalling of the XML doc.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal void  DeclareSchemaLocationAttribute(XmlElement elem, MarshallingContext context)
		{
			// The keys are copied into a list set before iterating, so the iteration works on a
			// snapshot. Pair order follows the dictionary's key enumeration.
			ILOG.J2CsMapping.Collections.Generics.IIterator<string> itr = new ILOG.J2CsMapping.Collections.Generics.IteratorAdapter<string>(new ILOG.J2CsMapping.Collections.Generics.ListSet<string>(context.xsdLocationFromNs.Keys).GetEnumerator());
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			// The first flag puts a space between pairs but not before the first one. For example,
			// namespaces A and B with locations a.xsd and b.xsd give "A a.xsd B b.xsd".
			bool first = true;
			while (itr.HasNext())
			{
				System.String ns = (System.String) itr.Next();
				System.String loc = (System.String) ILOG.J2CsMapping.Collections.Generics.Collections.Get(context.xsdLocationFromNs, ns);
				if (first)
				{
					first = false;
				}
				else
				{
					buf.Append(' ');
				}
				buf.Append(ns);
				buf.Append(' ');
				buf.Append(loc);
			}
			System.String schemaLocVal = buf.ToString();
			// With no recorded locations the buffer is empty, and no schemaLocation attribute is
			// added at all.
			if (schemaLocVal.Length != 0)
			{
				// The attribute is created in the same schema-instance namespace that
				// SetXsiTypeAttribute and GetXsiType use in this file.
				XmlAttribute schemaLocAtt = elem.OwnerDocument.CreateAttribute("xsi:schemaLocation", "http://www.w3.org/2000/10/XMLSchema-instance");
				schemaLocAtt.Value = schemaLocVal;
				elem.SetAttributeNode(schemaLocAtt);
			}
		}
		
		/// <summary> Unmarshall an XML document into a POJO.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object  ReadObject(XmlDocument document, Bag data, System.Type expectedType)
		{
			// The namespace manager is seeded only from declarations on the root element. Prefixes
			// in xsi:type values are resolved against it, so a prefix declared only on a nested
			// element does not resolve.
			IlrXmlNamespaceManager nsManager = CreateNamespaceManager(document.DocumentElement);
			UnmarshallingContext context;
			if (objectGraphSupport)
			{
				context = new GraphUnmarshallingContext(this, nsManager, document, data);
			}
			else
			{
				context = new TreeUnmarshallingContext(this, nsManager, document, data);
			}
			// The root is read with a null parent. The graph reader uses that parent to bind ids
			// of enclosing elements, and the root has none.
			System.Object obj0 = context.ReadObject(null, document.DocumentElement);
			// The type check runs only when both the result and expectedType are non-null. On a
			// mismatch it logs ERROR_XML_002 and returns null instead of the object.
			if (obj0 != null && expectedType != null && !expectedType.IsAssignableFrom(obj0.GetType()))
			{
				errorManager.AddError("ERROR_XML_002", new string[]{obj0.ToString(), obj0.GetType().FullName, expectedType.FullName}, "xml.data");
				return null;
			}
			return obj0;
		}
		
		/// <summary> Adds namespaces from the root element to the namespace manager. </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrXmlNamespaceManager CreateNamespaceManager(XmlElement rootElement)
		{
			var nsManager = new IlrXmlNamespaceManager();
			XmlNamedNodeMap atts = rootElement.Attributes;
			// i caches the attribute count while j walks the indexes from 0.
			for (int i = atts.Count, j = 0; j < i; j++)
			{
				XmlNode att = atts.Item(j);
				// Keeps only namespace declaration attributes, where LocalName is the declared
				// prefix. In System.Xml a default declaration xmlns="..." has LocalName "xmlns",
				// so it is registered under that name.
				if ("http://www.w3.org/2000/xmlns/".Equals(att.NamespaceURI))
				{
					nsManager.AddNamespace(att.LocalName, att.Value);
				}
			}
			return nsManager;
		}
		
		/// <summary>
		/// Registers the converter under each key it reports that is not null: element name, XML
		/// type, and every entry of its supported classes. A converter may reach the class map
		/// alone, or the XML maps alone.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  AddConverter(IlrXmlConverter converter)
		{
			IlrQName elementName = converter.GetXmlElement();
			if (elementName != null)
			{
				ILOG.J2CsMapping.Collections.Generics.Collections.Put(converterFromXmlElement, elementName.ToString(), converter);
			}
			IlrQName typeName = converter.GetXmlType();
			if (typeName != null)
			{
				ILOG.J2CsMapping.Collections.Generics.Collections.Put(converterFromXmlType, typeName.ToString(), converter);
			}
			System.Type[] objectClasses = converter.GetSupportedClasses();
			if (objectClasses != null)
			{
				for (int i = 0; i < objectClasses.Length; i++)
				{
					
					System.Type objectClass = objectClasses[i];
					// A null entry in the supported classes is stored under NULLPLACEHOLDER. The
					// writer's GetConverter looks up null objects under that same key.
					ILOG.J2CsMapping.Collections.Generics.Collections.Put(converterFromClass, objectClass == null?NULLPLACEHOLDER:((System.Object) objectClass), converter);
				}
			}
		}
		
		/// <summary>
		/// Mirrors AddConverter. Removal goes by key only and does not check that the entry still
		/// maps to this converter.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  RemoveConverter(IlrXmlConverter converter)
		{
			IlrQName elementName = converter.GetXmlElement();
			if (elementName != null)
			{
				ILOG.J2CsMapping.Collections.Generics.Collections.Remove(converterFromXmlElement, elementName.ToString());
			}
			IlrQName typeName = converter.GetXmlType();
			if (typeName != null)
			{
				ILOG.J2CsMapping.Collections.Generics.Collections.Remove(converterFromXmlType, typeName.ToString());
			}
			System.Type[] objectClasses = converter.GetSupportedClasses();
			if (objectClasses != null)
			{
				for (int i = 0; i < objectClasses.Length; i++)
				{
					
					System.Type objectClass = objectClasses[i];
					ILOG.J2CsMapping.Collections.Generics.Collections.Remove(converterFromClass, objectClass == null?NULLPLACEHOLDER:((System.Object) objectClass));
				}
			}
		}
		
		/// <summary>
		/// Stores the pair both ways, so the writer can go from object to id and the reader from id
		/// to object. The object lookup uses the dictionary's default equality for the object.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  AddSingleton(System.String id, System.Object singleton)
		{
			ILOG.J2CsMapping.Collections.Generics.Collections.Put(singletons, id, singleton);
			ILOG.J2CsMapping.Collections.Generics.Collections.Put(singletonNames, singleton, id);
		}
		
		// ====== internal methods ======
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal static readonly System.Object NULLPLACEHOLDER = new System.Object();
		
		/// <summary> Obtains a converter from a bean class. </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrXmlConverter GetConverter(IlrXmlMarshallingContext context, XmlElement father, System.Object obj0)
		{
			// Looks up the exact runtime type, so a subclass of a registered class has no entry
			// unless it is registered itself. A null object is looked up under NULLPLACEHOLDER.
			return (IlrXmlConverter) ILOG.J2CsMapping.Collections.Generics.Collections.Get(converterFromClass, obj0 == null?NULLPLACEHOLDER:((System.Object) obj0.GetType()));
		}
		
		/// <summary> Obtains the converter to read an XML element.
		/// First looks in the attribut xsi:type then tries the element name.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrXmlConverter GetConverter(IlrXmlUnmarshallingContext context, System.Xml.XmlElement element)
		{
			// xsi:type wins when it names a registered type. For example, an element named item
			// with xsi:type special uses the special converter if one exists, and otherwise falls
			// back to the item element converter.
			IlrQName typeQName = context.GetXsiType(element);
			IlrXmlConverter converter = null;
			if (typeQName != null)
			{
				converter = (IlrXmlConverter) ILOG.J2CsMapping.Collections.Generics.Collections.Get(converterFromXmlType, typeQName.ToString());
			}
			if (converter == null)
			{
				// The key is built with a null prefix so it matches the prefix-free form used when
				// converters were registered.
				System.String elementName = IlrQName.ToString(element.NamespaceURI, element.LocalName, null);
				converter = (IlrXmlConverter) ILOG.J2CsMapping.Collections.Generics.Collections.Get(converterFromXmlElement, elementName);
			}
			return converter;
		}
		/// <summary>
		/// Base for both writers. It holds the namespace manager, the target document, the caller's
		/// data bag and the schema locations collected during the walk. Subclasses decide only how
		/// an element's content is written, through WriteObjectInternal.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract class MarshallingContext : IlrXmlMarshallingContext
		{
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrXmlDefaultConverterManager enclosingInstance;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrXmlNamespaceManager nsManager;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private XmlDocument document;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private Bag data;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public System.Collections.Generic.IDictionary<System.String, System.String> xsdLocationFromNs ;
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal MarshallingContext(IlrXmlDefaultConverterManager ilrXmlDefaultConverterManager, IlrXmlNamespaceManager nsManager, XmlDocument document, Bag data)
			{
				this.enclosingInstance = ilrXmlDefaultConverterManager;
				xsdLocationFromNs = new System.Collections.Generic.Dictionary<System.String, System.String>();
				this.nsManager = nsManager;
				this.document = document;
				this.data = data;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual XmlElement WriteObject(System.Object obj0, XmlElement father)
			{
				// Passing a null name means the converter's own element name is used.
				return WriteObject(obj0, father, null);
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual XmlElement WriteObject(System.Object obj0, XmlElement father, IlrQName elementQName)
			{
				// The singleton check comes before the converter lookup, so a registered singleton
				// is written as a reference to its id and is never passed to a converter. A null
				// object skips this check.
				System.String singleton = (obj0 == null)?null:(System.String) ILOG.J2CsMapping.Collections.Generics.Collections.Get(enclosingInstance.singletonNames, obj0);
				if (singleton != null)
				{
					// A singleton is written as an unqualified element named singleton whose
					// singleton attribute holds the id. The reader resolves that attribute in
					// UnmarshallingContext.ReadObject.
					XmlElement elem = CreateElement(null, "singleton");
					elem.SetAttribute("singleton", singleton);
					// The element is attached only when there is a father; for the root, the
					// manager's WriteObject appends it to the document.
					if (father != null)
					{
						father.AppendChild(elem);
					}
					return elem;
				}
				else
				{
					// The converter is chosen from the object's exact runtime type.
					IlrXmlConverter converter = enclosingInstance.GetConverter(this, father, obj0);
					XmlElement result = null;
					if (converter == null)
					{
						// With no converter, ERROR_XML_003 is logged and null is returned to the
						// caller.
						enclosingInstance.errorManager.AddError("ERROR_XML_003", new string[]{obj0.GetType().FullName}, "xml.data");
					}
					else
					{
						IlrQName xsiType = null;
						// With no caller-supplied name, the converter's element name is used. A
						// caller name that differs from it keeps the caller's name, and xsi:type
						// records the converter's type so the reader can find the right converter.
						// For example, a field element owner written by a person converter gives
						// an owner element with xsi:type.
						if (elementQName == null)
						{
							elementQName = converter.GetXmlElement();
						}
						else if (!elementQName.Equals(converter.GetXmlElement()))
						{
							xsiType = converter.GetXmlType();
						}
						// Neither the caller nor the converter supplied an element name, so
						// ERROR_XML_004 is logged and null is returned.
						if (elementQName == null)
						{
							enclosingInstance.errorManager.AddError("ERROR_XML_004", new string[]{obj0.ToString(), obj0.GetType().FullName}, "xml.data");
						}
						else
						{
							// The schema location travels as a QName whose namespace part is the
							// namespace and whose local part is the location.
							IlrQName schemaLocation = converter.GetSchemaLocation();
							if (schemaLocation != null)
							{
								AddSchemaLocation(schemaLocation.GetNamespaceURI(), schemaLocation.GetLocalPart());
							}
							// The element is attached to its father before the converter fills it,
							// so the converter writes into an element that is already in the tree.
							result = CreateElement(elementQName.GetNamespaceURI(), elementQName.GetLocalPart());
							if (result != null && father != null)
							{
								father.AppendChild(result);
							}
							WriteObjectInternal(obj0, result, converter);
							// xsi:type is added only after WriteObjectInternal has run on the
							// element.
							if (xsiType != null)
							{
								SetXsiTypeAttribute(result, xsiType);
							}
						}
					}
					return result;
				}
			}
			
            /// <summary>
            /// Called once the element exists and is attached. It must fill the element, or in the
            /// graph writer mark it as a reference.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal abstract void WriteObjectInternal(System.Object obj0, XmlElement elmt, IlrXmlConverter converter);
			
            /// <summary>
            /// A null namespace gives an unqualified element. Otherwise the namespace's existing
            /// prefix is reused, or a new one is requested with the hint ns; if that still yields
            /// null, the bare local name is used with the namespace.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual XmlElement CreateElement(System.String ns, System.String localName)
			{
				if (ns == null)
				{
					return CreateElement(localName);
				}
				else
				{
					System.String prefix = nsManager.GetPrefix(ns);
					if (prefix == null)
						prefix = nsManager.GetNewPrefix(ns, "ns");
					System.String qn = (prefix == null)?localName:prefix + ":" + localName;
					return document.CreateElement(qn, ns);
				}
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual XmlElement CreateElement(System.String localName)
			{
				return document.CreateElement(localName);
			}
			
            /// <summary>
            /// Same prefix logic as CreateElement. Any prefix allocated here is declared on the
            /// root later, by DeclareNamespaceAttributes.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual void  SetAttribute(XmlElement element, System.String ns, System.String localName, System.String value_)
			{
				if (ns == null)
				{
					element.SetAttribute(localName, value_);
				}
				else
				{
					System.String prefix = nsManager.GetPrefix(ns);
					if (prefix == null)
						prefix = nsManager.GetNewPrefix(ns, "ns");
					System.String qName = (prefix == null)?localName:prefix + ":" + localName;
					XmlAttribute attribute = document.CreateAttribute(qName, ns);
					attribute.Value = value_;
					element.SetAttributeNode(attribute);
				}
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual XmlDocument GetDocument()
			{
				return document;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrErrorManager GetErrorManager()
			{
				return enclosingInstance.errorManager;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrXmlNamespaceManager GetNamespaceManager()
			{
				return nsManager;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual void  SetXsiTypeAttribute(XmlElement element, IlrQName xmlType)
			{
				System.String prefix = nsManager.GetPrefix(xmlType.GetNamespaceURI());
				if (prefix == null)
					prefix = nsManager.GetNewPrefix(xmlType.GetNamespaceURI(), "ns");
				System.String xsiTypeValue = IlrQName.ToString(null, xmlType.GetLocalPart(), prefix);
				// Goes through SetAttribute, which also gives the schema-instance namespace a
				// prefix.
				SetAttribute(element, "http://www.w3.org/2000/10/XMLSchema-instance", "type", xsiTypeValue);
			}
			
            /// <summary>
            /// The data bag is the object the caller passed to WriteObject. Converters can use it
            /// to share values during one call, and changes remain visible to the caller.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Object GetData(System.Object key)
			{
				return Collections.Get(data, key);
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Object PutData(System.Object key, System.Object value_)
			{
				return Collections.Put(data, key, value_);
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Object RemoveData(System.Object key)
			{
				return Collections.Remove(data, key);
			}
			
            /// <summary>
            /// Records the location for a namespace, to be emitted as schemaLocation on the root
            /// once writing ends.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual void  AddSchemaLocation(System.String ns, System.String location)
			{
				ILOG.J2CsMapping.Collections.Generics.Collections.Put(xsdLocationFromNs, ns, location);
			}
		}
        /// <summary>
        /// Writes each object in full wherever it appears, with no identity tracking; a repeated
        /// object is written again each time.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class TreeMarshallingContext:MarshallingContext
		{
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrXmlDefaultConverterManager enclosingInstance;
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal TreeMarshallingContext(IlrXmlDefaultConverterManager ilrXmlDefaultConverterManager, IlrXmlNamespaceManager nsManager, XmlDocument document, Bag data):base(ilrXmlDefaultConverterManager, nsManager, document, data)
			{
				this.enclosingInstance = ilrXmlDefaultConverterManager;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override void  WriteObjectInternal(System.Object obj0, XmlElement elmt, IlrXmlConverter converter)
			{
				converter.WriteObject(obj0, elmt, this);
			}
		}
        /// <summary>
        /// Writes objects from reference-worthy converters only once. Later occurrences get an
        /// empty element carrying reference, which holds the id of the first element.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class GraphMarshallingContext:MarshallingContext
		{
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrXmlDefaultConverterManager enclosingInstance;
            /// <summary>
            /// Maps each reference-worthy object already written to its first element. Matching
            /// uses the object's Equals and GetHashCode.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private System.Collections.Generic.IDictionary<System.Object, XmlElement> object2Element;
            /// <summary>
            /// Starts at 0, so the first id given out is "1".
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private int idCounter;
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal GraphMarshallingContext(IlrXmlDefaultConverterManager ilrXmlDefaultConverterManager, IlrXmlNamespaceManager nsManager, XmlDocument document, Bag data):base(ilrXmlDefaultConverterManager, nsManager, document, data)
			{
				this.enclosingInstance = ilrXmlDefaultConverterManager;
				object2Element = new System.Collections.Generic.Dictionary<System.Object, XmlElement>();
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public System.String GetId(XmlElement element)
			{
				System.String id = element.GetAttribute("id");
				if (id.Length == 0)
				{
					idCounter++;
					id = "" + idCounter;
					element.SetAttribute("id", id);
				}
				return id;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			protected internal override void  WriteObjectInternal(System.Object obj0, XmlElement elmt, IlrXmlConverter converter)
			{
				// Objects from converters that are not reference-worthy are always written in
				// full.
				if (converter.IsReferenceWorthy())
				{
					XmlElement otherElement = (XmlElement) ILOG.J2CsMapping.Collections.Generics.Collections.Get(object2Element, obj0);
					if (otherElement == null)
					{
						// The object is mapped before its converter runs. A cycle that comes back
						// to the same object during its own writing therefore produces a reference
						// instead of recursing again.
						ILOG.J2CsMapping.Collections.Generics.Collections.Put(object2Element, obj0, elmt);
						converter.WriteObject(obj0, elmt, this);
					}
					else
					{
						// The repeat element gets no content from the converter. It keeps its
						// name, and possibly xsi:type, plus the reference attribute.
						System.String id = GetId(otherElement);
						elmt.SetAttribute("reference", id);
					}
				}
				else
				{
					converter.WriteObject(obj0, elmt, this);
				}
			}
		}
        /// <summary>
        /// Base for both readers. It holds the namespace manager seeded from the root, the document
        /// and the data bag, and offers child navigation and type lookup to converters.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract class UnmarshallingContext : IlrXmlUnmarshallingContext
		{
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public abstract System.Object ReadObject(System.Object parent, XmlElement element);
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrXmlDefaultConverterManager enclosingInstance;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrXmlNamespaceManager nsManager;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private XmlDocument document;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private Bag data;
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal UnmarshallingContext(IlrXmlDefaultConverterManager ilrXmlDefaultConverterManager, IlrXmlNamespaceManager nsManager, XmlDocument document, Bag data)
			{
				this.enclosingInstance = ilrXmlDefaultConverterManager;
				this.nsManager = nsManager;
				this.document = document;
				this.data = data;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(System.Object parent, XmlElement element, System.Type expectedType)
			{
				System.String singleton = element.GetAttribute("singleton");
				if (singleton.Length != 0)
				{
					System.Object obj0 = ILOG.J2CsMapping.Collections.Generics.Collections.Get(enclosingInstance.singletons, singleton);
					if (obj0 != null)
					{
						return obj0;
					}
					System.String message = enclosingInstance.errorManager.FormatMessage("ERROR_XML_014", new System.String[]{element.Name, singleton});
					enclosingInstance.errorManager.AddError(new IlrError(message, "ERROR_XML_014"));
				}
				
				System.Object result = ReadObject(parent, element);
				// expectedType must not be null whenever a result is produced. A mismatch logs
				// ERROR_XML_002 and yields null.
				if (result != null && !expectedType.IsAssignableFrom(result.GetType()))
				{
					enclosingInstance.errorManager.AddError("ERROR_XML_002", new System.String[]{result.ToString(), result.GetType().FullName, expectedType.FullName}, "xml.data");
					return null;
				}
				return result;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public bool IsSelectedNode(XmlNode node, System.String ns, System.String localName)
			{
				XmlNodeType nodeType = node.NodeType;
				if (nodeType == XmlNodeType.Element)
				{
					System.String nodeNS = node.NamespaceURI;
					bool sameNS = (ns == null || ns.Equals(nodeNS));
					System.String nodeLocalName = node.LocalName;
					bool sameLocalName = (localName == null || localName.Equals(nodeLocalName));
					if (sameNS)
						return sameLocalName;
					else
						return false;
				}
				return false;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual XmlElement GetFirstElement(XmlElement father, System.String ns, System.String localName)
			{
				if (father == null)
				{
					return null;
				}
				XmlNode node = father.FirstChild;
				while (node != null && !IsSelectedNode(node, ns, localName))
				{
					node = node.NextSibling;
				}
				return (XmlElement) node;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual XmlElement GetNextElement(XmlElement previous, System.String ns, System.String localName)
			{
				if (previous == null)
				{
					return null;
				}
				XmlNode node = previous.NextSibling;
				while (node != null && !IsSelectedNode(node, ns, localName))
				{
					node = node.NextSibling;
				}
				return (XmlElement) node;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual XmlDocument GetDocument()
			{
				return document;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.String GetNamespace(System.String prefix)
			{
				// Resolves only through declarations collected from the root element.
				return GetNamespaceManager().GetNamespace(prefix);
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrErrorManager GetErrorManager()
			{
				return enclosingInstance.errorManager;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrXmlNamespaceManager GetNamespaceManager()
			{
				return nsManager;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual System.Object GetData(System.String key)
			{
				return Collections.Get(data, key);
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrXmlConverter GetConverterFromClass(System.Type objectClass)
			{
				return (IlrXmlConverter) ILOG.J2CsMapping.Collections.Generics.Collections.Get(enclosingInstance.converterFromClass, objectClass);
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public virtual IlrQName GetXsiType(XmlElement element)
			{
				// Reads xsi:type in the same namespace the writer uses. A missing attribute gives
				// an empty string here, and the method then returns null.
				System.String xsiTypeAttribute = element.GetAttribute("type", "http://www.w3.org/2000/10/XMLSchema-instance");
				if (System.String.IsNullOrEmpty(xsiTypeAttribute))
				{
					return null;
				}
				// The prefix is resolved through root-level declarations and turned into a
				// namespace-qualified name matching the registration keys.
				IlrQName xsiType = IlrQName.Parse(xsiTypeAttribute);
				System.String ns = GetNamespace(xsiType.GetPrefix());
				return new IlrQName(ns, xsiType.GetLocalPart());
			}
		}
        /// <summary>
        /// Rebuilds shared and cyclic objects by mapping element ids to objects and resolving
        /// reference attributes against that map.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class GraphUnmarshallingContext:UnmarshallingContext
		{
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrXmlDefaultConverterManager enclosingInstance;
            /// <summary>
            /// Binds ids to objects. Each element's id is first bound to the partly built object it
            /// passes as parent to child reads, then to its finished result.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private System.Collections.Generic.IDictionary<System.String, System.Object> id2Object;
            /// <summary>
            /// Ids of the elements currently being read, innermost on top. An element without an id
            /// pushes an empty string, so the stack depth matches the nesting.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private System.Collections.Generic.Stack<System.String> parentIdStack;
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal GraphUnmarshallingContext(IlrXmlDefaultConverterManager ilrXmlDefaultConverterManager, IlrXmlNamespaceManager nsManager, XmlDocument document, Bag data):base(ilrXmlDefaultConverterManager, nsManager, document, data)
			{
				this.enclosingInstance = ilrXmlDefaultConverterManager;
				parentIdStack = new System.Collections.Generic.Stack<System.String>();
				id2Object = new System.Collections.Generic.Dictionary<System.String, System.Object>();
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override System.Object ReadObject(System.Object parent, XmlElement element)
			{
				
				// When a converter reads a child and passes its own partly built object as parent,
				// the enclosing element's id is bound to that object before the child is read. A
				// child that refers back to an ancestor then resolves even though the ancestor's
				// converter has not returned. An entry under the empty id is never consulted,
				// because only non-empty references are looked up.
				if (parentIdStack.Count>0)
				{
					System.String parentId = parentIdStack.Peek();
					if (!id2Object.ContainsKey(parentId))
					{
						ILOG.J2CsMapping.Collections.Generics.Collections.Put(id2Object, parentId, parent);
					}
				}
				// The parent binding above happens even when the element is null.
				if (element == null)
				{
					return null;
				}
				
				System.String reference = element.GetAttribute("reference");
				// A known reference returns the earlier object. An unknown one raises
				// WARNING_XML_001, and the element is then read through its converter like any
				// other.
				if (reference.Length != 0)
				{
					System.Object obj0 = ILOG.J2CsMapping.Collections.Generics.Collections.Get(id2Object, reference);
					if (obj0 != null)
					{
						return obj0;
					}
					System.String message = enclosingInstance.errorManager.FormatMessage("WARNING_XML_001", new System.String[]{reference});
					enclosingInstance.errorManager.AddWarning(new IlrWarning("WARNING_XML_001", message));
				}
				IlrXmlConverter converter = enclosingInstance.GetConverter(this, element);
				if (converter == null)
				{
					enclosingInstance.errorManager.AddError("ERROR_XML_006", new System.String[]{element.Name}, "xml.data");
					return null;
				}
				// The id is pushed before the converter runs, so nested reads see this element as
				// their parent.
				System.String id = element.GetAttribute("id");
				parentIdStack.Push(id);
				
				System.Object result = converter.ReadObject(element, this);
				// Once the converter returns, the finished result is recorded under the element's
				// id for later references.
				if (id.Length != 0)
				{
					ILOG.J2CsMapping.Collections.Generics.Collections.Put(id2Object, id, result);
				}
				parentIdStack.Pop();
				return result;
			}
		}
        /// <summary>
        /// Reads each element as a fresh object, with no id or reference handling.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class TreeUnmarshallingContext:UnmarshallingContext
		{
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private IlrXmlDefaultConverterManager enclosingInstance;
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal TreeUnmarshallingContext(IlrXmlDefaultConverterManager ilrXmlDefaultConverterManager, IlrXmlNamespaceManager nsManager, XmlDocument document, Bag data):base(ilrXmlDefaultConverterManager, nsManager, document, data)
			{
				this.enclosingInstance = ilrXmlDefaultConverterManager;
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override System.Object ReadObject(System.Object parent, XmlElement element)
			{
				if (element == null)
				{
					return null;
				}
				
				IlrXmlConverter converter = enclosingInstance.GetConverter(this, element);
				if (converter == null)
				{
					enclosingInstance.errorManager.AddError("ERROR_XML_006", new System.String[]{element.Name}, "xml.data");
					return null;
				}
				
				System.Object result = null;
				try
				{
					// A runtime exception from the converter is logged as ERROR_XML_012, with its
					// type, message and element name. The exception the error manager creates is
					// then thrown in its place.
					result = converter.ReadObject(element, this);
				}
				catch (ILOG.J2CsMapping.RuntimeException rte)
				{
                    enclosingInstance.errorManager.AddError("ERROR_XML_012", new string[] { rte.GetType().FullName, rte.Message, element.Name }, "xml.data", rte);
					throw enclosingInstance.errorManager.CreateException();
				}
				return result;
			}
		}

    }
}
