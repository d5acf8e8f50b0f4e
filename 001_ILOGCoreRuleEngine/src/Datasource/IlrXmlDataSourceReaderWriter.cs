using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Base.Xml;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Datasource
{
	/// <summary>
	/// <code>IlrXmlDataSourceReaderWriter</code> is a service that can read or write a data source
	/// from or to an XML form and vice versa.
	/// This class is not intended to use outside the framework.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrXmlDataSourceReaderWriter : IlrXmlDefaultService
	{
		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrXmlDataSourceReaderWriter():this(new IlrDefaultErrorManager())
		{}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrXmlDataSourceReaderWriter(IlrErrorManager errorManager):base(errorManager, false)
		{
			// Converters are registered in the order DeclareConverters adds them, so this
			// reader-writer knows only the types listed there.
			ArrayList converterList = new ArrayList();
			ConverterProvider converterProvider = new ConverterProvider();
			converterProvider.DeclareConverters(converterList);
			for (int k = 0; k < converterList.Count; k++)
			{
				AddConverter((IlrXmlConverter)converterList[k]);
			}
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  WriteDataSource(IlrTableDataSource dataSource, System.IO.TextWriter writer)
		{
			// Each call gets its own empty Hashtable, so no state carries over from one write or
			// read to the next.
			WriteObject(dataSource, writer, new Hashtable());
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTableDataSource ReadDataSource(System.IO.TextReader reader, System.String sourcePublicId)
		{
			// A fresh map per read keeps each document's state separate from earlier reads.
			Hashtable map = new Hashtable();
			return (IlrTableDataSource)ReadObject(reader, sourcePublicId, map, typeof(IlrTableDataSource));
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  WritePool(IlrDataSourcePool pool, System.IO.TextWriter writer)
		{
			WriteObject(pool, writer, new Hashtable());
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDataSourcePool ReadPool(System.IO.TextReader reader, System.String sourcePublicId)
		{
			Hashtable map = new Hashtable();
			return (IlrDataSourcePool)ReadObject(reader, sourcePublicId, map, typeof(IlrDataSourcePool));
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  WriteDataSource(IlrTableDataSource dataSource, System.IO.Stream os)
		{
			WriteObject(dataSource, os, new Hashtable());
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTableDataSource ReadDataSource(System.IO.Stream mask0, System.String sourcePublicId)
		{
			Hashtable map = new Hashtable();
			return (IlrTableDataSource)ReadObject(mask0, sourcePublicId, map, typeof(IlrTableDataSource));
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  WritePool(IlrDataSourcePool pool, System.IO.Stream os)
		{
			WriteObject(pool, os, new Hashtable());
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDataSourcePool ReadPool(System.IO.Stream mask0, System.String sourcePublicId)
		{
			Hashtable map = new Hashtable();
			return (IlrDataSourcePool)ReadObject(mask0, sourcePublicId, map, typeof(IlrDataSourcePool));
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class ConverterProvider : IlrXmlConverterProvider
		{
			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void  DeclareConverters(ArrayList converterList)
			{
				// These cover the in-memory data source, its model, property maps, the pool types,
				// and the primitive and string cell values.
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrMemDataSourceConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrDefaultDataSourceModelConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrMutableStringMapConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrXmlPoolConverters.DSDefaultKeyConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrXmlPoolConverters.DSProxyConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrXmlPoolConverters.DefaultDSPoolConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrBooleanConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrByteConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrDoubleConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrFloatConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrIntConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrLongConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrShortConverter());
				ILOG.J2CsMapping.Collections.Collections.Add(converterList, new IlrStringConverter());
			}
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class IlrMemDataSourceConverter : IlrXmlConverter, IlrXmlDSConstants
		{

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void  WriteObject(object obj0, XmlElement dsElement, IlrXmlMarshallingContext context)
			{
				// The model is written before the tables element, and ReadObject depends on that
				// order: it takes the first child as the model and then looks for "tables" after
				// it.
				IlrMemTableDataSource ds = (IlrMemTableDataSource) obj0;
				XmlDocument doc = context.GetDocument();
				dsElement.SetAttribute("name", ds.GetName());
				context.WriteObject(ds.GetModel(), dsElement);
				// Any exception while writing rows is passed on to the caller. The model and any
				// rows already appended stay in the element.
				try
				{
					WriteRows(dsElement, ds, doc, context);
				}
				catch (System.Exception)
				{
					throw;
				}
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void  WriteRows(XmlElement dsElement, IlrMemTableDataSource ds, XmlDocument doc, IlrXmlMarshallingContext context)
			{
				XmlElement tablesElem = doc.CreateElement("tables");
				dsElement.AppendChild(tablesElem);
				IlrTableDataSourceModel_Constants.Table[] tables = ds.GetModel().GetTables();
				// Every table in the model gets a table element, even when it has no rows, so each
				// table name reaches the XML.
				for (int i = 0; i < tables.Length; i++)
				{
					XmlElement tableElem = doc.CreateElement("table");
					System.String tableName = tables[i].GetName();
					tableElem.SetAttribute("name", tableName);
					tablesElem.AppendChild(tableElem);
					// Rows are taken by table name, and the table elements follow the order
					// GetTables returns.
					IlrTableDataSource_Constants.RowIterator iter = ds.IterateRows(tableName);
					while (iter.HasNext())
					{
						IlrTableDataSource_Constants.Row row = iter.NextRow();
						XmlElement rowElem = doc.CreateElement("row");
						tableElem.AppendChild(rowElem);
						WriteRow(row, rowElem, doc, context);
					}
				}
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void  WriteRow(IlrTableDataSource_Constants.Row row, XmlElement rowElem, XmlDocument doc, IlrXmlMarshallingContext context)
			{
				object[] cells = row.GetCells();
				// One cell element is written per cell, in column order. ReadCell pairs them back
				// with columns by position alone.
				for (int i = 0; i < cells.Length; i++)
				{
					context.WriteObject(cells[i], rowElem, new IlrQName("cell"));
				}
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context)
			{
				System.String name = element.GetAttribute("name");
				// The first child element is read as the model whatever its name, so the model
				// must come first under the data source element.
				XmlElement modelElem = context.GetFirstElement(element, null, null);
				IlrTableDataSourceModel ds = (IlrTableDataSourceModel)context.ReadObject(null, modelElem, typeof(IlrTableDataSourceModel));
				// If the model cannot be read, the data source is not created and null is
				// returned.
				if (ds != null)
				{
					XmlElement tablesElem = context.GetNextElement(modelElem, null, "tables");
					if (tablesElem == null)
					{
						// A missing tables element is reported to the error manager, and null is
						// returned instead of a data source with no rows.
						context.GetErrorManager().AddError("ERROR_XML_009", new System.String[]{"tables", modelElem.ToString()}, "xml.data");
						return null;
					}
					// The data source is built on the model just read, so the table names found in
					// the XML must exist in that model.
					IlrMemTableDataSource memDS = new IlrMemTableDataSource(name, ds);
					ReadTables(tablesElem, memDS, context);
					return memDS;
				}
				return null;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void  ReadTables(XmlElement tablesElem, IlrMemTableDataSource ds, IlrXmlUnmarshallingContext context)
			{
				// GetElementsByTagName matches every descendant with this name in document order,
				// not only direct children.
				XmlNodeList tables = tablesElem.GetElementsByTagName("table");
				for (int i = 0; i < tables.Count; i++)
				{
					XmlElement tableElem = (XmlElement) tables.Item(i);
					System.String tableName = tableElem.GetAttribute("name");
					IlrTableDataSourceModel_Constants.Table table = ds.GetModel().GetTable(tableName);
					XmlNodeList rows = tableElem.GetElementsByTagName("row");
					for (int r = 0; r < rows.Count; r++)
					{
						XmlElement rowElem = (XmlElement) rows.Item(r);
						// A failing row is reported and reading moves on to the next row, so one
						// bad row does not stop the whole table.
						try
						{
							// The row is added before its cells are read. If ReadCell fails
							// partway, the row stays in the data source with only the cells set
							// before the failure.
							IlrMutableTableDataSource_Constants.MutableRow row = ds.AddRow(tableName);
							ReadCell(rowElem, table, row, context);
						}
						catch (System.Exception e)
						{
							// The exception is passed along with its message so the error manager
							// keeps the cause.
							context.GetErrorManager().AddError("ERROR_XML_007", new System.String[]{e.Message}, "datasource", e);
						}
					}
				}
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void  ReadCell(XmlElement rowElem, IlrTableDataSourceModel_Constants.Table table, IlrMutableTableDataSource_Constants.MutableRow row, IlrXmlUnmarshallingContext context)
			{
				XmlNodeList cells = rowElem.GetElementsByTagName("cell");
				for (int i = 0; i < cells.Count; i++)
				{
					XmlElement cellElem = (XmlElement) cells.Item(i);
					// Cell i is paired with column i by position. For example, the third cell
					// element is read against the table's third column.
					IlrTableDataSourceModel_Constants.Column col = table.GetColumn(i);
					System.Type type = col.GetType();
					System.Object cell = null;
					// The converter is chosen from the column's type, not from anything on the
					// cell element itself.
					IlrXmlConverter converter = context.GetConverterFromClass(type);
					if (converter == null)
					{
						// If no converter is found, the error is reported and the cell is still
						// set below, as null.
						context.GetErrorManager().AddError("ERROR_DS_001", new System.String[]{type.FullName, col.GetName(), table.GetName()}, "datasource");
					}
					else
					{
						cell = converter.ReadObject(cellElem, context);
					}
					// Setting the cell even when it is null keeps later cells aligned with their
					// columns.
					row.SetCell(i, cell);
				}
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				return new System.Type[]{typeof(IlrMemTableDataSource)};
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlDSConstants_Constants.MEM_DATASOURCE_ELEMENT;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				return IlrXmlDSConstants_Constants.MEM_DATASOURCE_TYPE;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				return IlrXmlDSConstants_Constants.SCHEMA_LOCATION_QNAME;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual bool IsReferenceWorthy()
			{
				// Instances of this type are marked as worth referencing, so the marshalling
				// context can treat repeated instances as references.
				return true;
			}
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class IlrDefaultDataSourceModelConverter : IlrXmlConverter, IlrXmlDSConstants
		{
			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void  WriteObject(System.Object obj0, XmlElement modelElement, IlrXmlMarshallingContext context)
			{
				IlrDefaultDataSourceModel model = (IlrDefaultDataSourceModel) obj0;
				XmlDocument doc = context.GetDocument();
				// Output the properties of IlrDefaultDataSourceModel
				context.WriteObject(model.GetProperties(), modelElement);
				// Output the "tables" element.
				XmlElement tablesElem = context.CreateElement("http://schemas.datasource.example/JRules/1.0/datasource", "tables");
				// The element is created through the context with an explicit namespace, while
				// table elements are created on the document without one.
				modelElement.AppendChild(tablesElem);
				IlrTableDataSourceModel_Constants.Table[] tables = model.GetTables();
				for (int i = 0; i < tables.Length; i++)
				{
					// Tables are written in the order GetTables returns them. On reading they are
					// added back in document order.
					tablesElem.AppendChild(WriteTable(tables[i], doc, context));
				}
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public XmlElement WriteTable(IlrTableDataSourceModel_Constants.Table table, XmlDocument doc, IlrXmlMarshallingContext context)
			{
				XmlElement tableElem = doc.CreateElement("table");
				tableElem.SetAttribute("name", table.GetName());
				// <properties> is outside so that it's not visited as columns.
				context.WriteObject(table.GetProperties(), tableElem);
				// Output <columns> element.
				XmlElement columnsElem = doc.CreateElement("columns");
				tableElem.AppendChild(columnsElem);
				foreach (IlrTableDataSourceModel_Constants.Column col in table.GetColumns())
				{
					// Output <column> element.
					XmlElement columnElem = doc.CreateElement("column");
					columnsElem.AppendChild(columnElem);
					columnElem.SetAttribute("name", col.GetName());
					// The type's full name is stored so that ReadTable can resolve it back with
					// IlrUtil.GetClassFromName.
					columnElem.SetAttribute("type", col.GetType().FullName);
					// Column properties go inside the column element, and ReadTable finds them as
					// that column's first properties child.
					context.WriteObject(col.GetProperties(), columnElem);
				}
				return tableElem;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context)
			{
				// Read Properties from 'properties' element.
				XmlElement propertiesElem = context.GetFirstElement(element, IlrXmlDSConstants_Constants.PROPERTIES_ELEMENT.GetNamespaceURI(), IlrXmlDSConstants_Constants.PROPERTIES_ELEMENT.GetLocalPart());
				// The model's properties are read before any table, because the model is
				// constructed from them.
				IlrMutableStringMap properties = (IlrMutableStringMap)context.ReadObject(null, propertiesElem, typeof(IlrMutableStringMap));
				IlrDefaultDataSourceModel model = new IlrDefaultDataSourceModel(properties);
				// Read tables
				XmlElement tables = context.GetNextElement(propertiesElem, null, "tables");
				// Descendant matching picks up every "table" element below "tables", in document
				// order.
				XmlNodeList tablesNodeList = tables.GetElementsByTagName("table");
				for (int n = 0; n < tablesNodeList.Count; n++)
				{
					XmlElement tableNode = (XmlElement) tablesNodeList.Item(n);
					IlrMutableTableDataSourceModel_Constants.MutableTable table = ReadTable(tableNode, context);
					// Tables are added to the model in the same order they appear in the document.
					model.AddTable(table);
				}
				return model;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrMutableTableDataSourceModel_Constants.MutableTable ReadTable(XmlElement tableElmt, IlrXmlUnmarshallingContext context)
			{
				System.String tableName = tableElmt.GetAttribute("name");
				// Get properties from <properties> element.
				XmlElement propertiesElem = context.GetFirstElement(tableElmt, IlrXmlDSConstants_Constants.PROPERTIES_ELEMENT.GetNamespaceURI(), IlrXmlDSConstants_Constants.PROPERTIES_ELEMENT.GetLocalPart());
				IlrMutableStringMap properties = (IlrMutableStringMap)context.ReadObject(null, propertiesElem, typeof(IlrMutableStringMap));
				IlrMutableTableDataSourceModel_Constants.MutableTable table = new IlrDefaultTableModel(tableName, properties);
				// "columns" is looked up after the table's properties element, the order
				// WriteTable writes them in.
				XmlElement columnsElem = context.GetNextElement(propertiesElem, null, "columns");
				XmlNodeList columnNodes = columnsElem.GetElementsByTagName("column");
				for (int c = 0; c < columnNodes.Count; c++)
				{
					XmlElement columnNode = (XmlElement) columnNodes.Item(c);
					System.String columnName = columnNode.GetAttribute("name");
					System.String typeStr = columnNode.GetAttribute("type");
					System.Type type = null;
					if (typeStr != null)
					{
						try
						{
							// If the name cannot be resolved, the error is reported and the column
							// is still built, with a null type.
							type = IlrUtil.GetClassFromName(typeStr);
						}
						catch (System.Exception)
						{
							// The error carries the type name, column and table, so the failing
							// column can be found.
							context.GetErrorManager().AddError("ERROR_DS_001", new System.String[]{typeStr, columnName, tableName}, "datasource");
						}
					}
					XmlElement columnPropertiesElem = context.GetFirstElement(columnNode, IlrXmlDSConstants_Constants.PROPERTIES_ELEMENT.GetNamespaceURI(), IlrXmlDSConstants_Constants.PROPERTIES_ELEMENT.GetLocalPart());
					IlrMutableStringMap columnProperties = (IlrMutableStringMap)context.ReadObject(null, columnPropertiesElem, typeof(IlrMutableStringMap));
					// Columns are added in document order, and that order is the positional order
					// ReadCell uses to pair cells with columns.
					IlrMutableTableDataSourceModel_Constants.MutableColumn column = new IlrDefaultColumnModel(columnName, type, columnProperties);
					table.AddColumn(column);
				}
				return table;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				return new System.Type[] { typeof(IlrDefaultDataSourceModel) };
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlDSConstants_Constants.DEFAULT_MODEL_ELEMENT;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				return IlrXmlDSConstants_Constants.DEFAULT_MODEL_TYPE;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				return IlrXmlDSConstants_Constants.SCHEMA_LOCATION_QNAME;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual bool IsReferenceWorthy()
			{
				return true;
			}
		}

		/// <summary>
		/// This class is not intended to use outside the framework.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class IlrMutableStringMapConverter : IlrXmlConverter, IlrXmlDSConstants
		{
			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				return new System.Type[] { typeof(IlrMutableStringMap) };
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlDSConstants_Constants.PROPERTIES_ELEMENT;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				return IlrXmlDSConstants_Constants.PROPERTIES_TYPE;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				return IlrXmlDSConstants_Constants.SCHEMA_LOCATION_QNAME;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual bool IsReferenceWorthy()
			{
				return true;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context)
			{
				IlrMutableStringMap properties = new IlrMutableStringMap();
				// Property elements are matched at any depth below this element and added in
				// document order.
				XmlNodeList propertyNodes = element.GetElementsByTagName("property");
				for (int n = 0; n < propertyNodes.Count; n++)
				{
					XmlElement propertyNode = (XmlElement) propertyNodes.Item(n);
					// Each key and value pair is passed to AddProperty as it appears. What happens
					// with a repeated key depends on AddProperty.
					properties.AddProperty(propertyNode.GetAttribute("key"), propertyNode.GetAttribute("value"));
				}
				return properties;
			}

			/// <summary>
			/// This class is not intended to use outside the framework.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void  WriteObject(System.Object obj0, XmlElement propertiesElem, IlrXmlMarshallingContext context)
			{
				IlrMutableStringMap properties = (IlrMutableStringMap) obj0;
				XmlDocument doc = context.GetDocument();
				// One property element is written per key, in the order GetKeys returns the keys.
				System.String[] keys = properties.GetKeys();
				for (int i = 0; i < keys.Length; i++)
				{
					XmlElement propertyNode = doc.CreateElement("property");
					propertyNode.SetAttribute("key", keys[i]);
					// The value is stored as an attribute next to its key, the same form
					// ReadObject reads back.
					propertyNode.SetAttribute("value", properties.GetValue(keys[i]));
					propertiesElem.AppendChild(propertyNode);
				}
			}
		}
	}
}
