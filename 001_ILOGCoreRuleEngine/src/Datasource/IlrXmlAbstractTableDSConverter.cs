/*
 * Base for XML converters of table data sources. WriteObject stores the data source name as an
 * attribute and the model inside the element. ReadObject reverses this, leaving the creation of
 * the concrete data source to the subclass through CreateDataSource. Rows are not written, only
 * the name and the model.
 */
using System;
using System.ComponentModel;
using System.Xml;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Base.Xml;
namespace ILOG.CoreRuleEngine.Datasource
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrXmlAbstractTableDSConverter : IlrXmlConverter, IlrXmlDSConstants
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrTableDataSource CreateDataSource(string name, IlrTableDataSourceModel model);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrQName GetSchemaLocation();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract System.Type[] GetSupportedClasses();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrQName GetXmlElement();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrQName GetXmlType();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool IsReferenceWorthy();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void WriteObject(System.Object obj0, XmlElement dsElement, IlrXmlMarshallingContext context)
		{
			IlrTableDataSource ds = (IlrTableDataSource) obj0;
			dsElement.SetAttribute("name", ds.GetName());
			// The context marshals the model into the same element, where ReadObject later takes
			// it back through GetFirstElement.
			context.WriteObject(ds.GetModel(), dsElement);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual System.Object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context)
		{
			IlrTableDataSource ds = null;
			// XmlElement.GetAttribute returns an empty string when the attribute is absent.
			System.String name = element.GetAttribute("name");
			XmlElement modelElement = context.GetFirstElement(element, null, null);
			IlrTableDataSourceModel model = (IlrTableDataSourceModel) context.ReadObject(null, modelElement, typeof(IlrTableDataSourceModel));
			// Without a model no data source is created, and null is returned.
			if (model != null)
			{
				ds = CreateDataSource(name, model);
			}
			return ds;
		}
	}
}
