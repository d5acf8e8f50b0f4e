/*
 * Converts look-up-table models to and from XML by plugging a set of element converters into the
 * inherited XML service. The constructor gathers the table-model and operator converters plus the
 * data-source converters and registers them. The Read overloads place the business object model,
 * and optionally a data source pool, in a data table that converters fetch from the unmarshalling
 * context, so parameter types can be resolved while elements are parsed. The table-model converter
 * writes and reads children in a fixed order: properties, input parameters, output parameters,
 * then the data source. Each parameter holds one operator element, which the operator converters
 * handle.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Base.Xml;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Datasource;

namespace ILOG.CoreRuleEngine.Lut.Model
{
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrXmlLutModelReaderWriter:IlrXmlDefaultService
	{
		
		/// <summary>
		/// Key under which the Read overloads store the object model in the context data.
		/// GetBomType looks it up by this key, so both sides must use this constant.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const System.String BOM_KEY = "ilog.rules.lut.xml.bom";
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList converters;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrXmlLutModelReaderWriter(IlrErrorManager errorManager):base(errorManager, false)
		{
			converters = new ArrayList();
			ArrayList cList = new ArrayList();
			// This file's table-model and operator converters are added to the list before the
			// data-source converters, whose elements appear inside a table model.
			ConverterDeclarer decl = new ConverterDeclarer();
			decl.DeclareConverters(cList);
			IlrXmlDataSourceReaderWriter.ConverterProvider decl1 = new IlrXmlDataSourceReaderWriter.ConverterProvider();
			decl1.DeclareConverters(cList);
			for (int i = 0; i < cList.Count; i++)
			{
				AddConverter((IlrXmlConverter) cList[i]);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class ConverterDeclarer:IlrXmlConverterProvider
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void DeclareConverters(ArrayList converterList)
			{
				Collections.Add(converterList, new IlrXmlLutModelReaderWriter.IlrTableLutModelConverter());
				Collections.Add(converterList, new IlrXmlLutModelReaderWriter.IlrComparisonOperatorConverter());
				Collections.Add(converterList, new IlrXmlLutModelReaderWriter.IlrConstantOperatorConverter());
				Collections.Add(converterList, new IlrXmlLutModelReaderWriter.IlrIntervalOperatorConverter());
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  Write(IlrLutModel lutModel, System.IO.TextWriter writer)
		{
			WriteObject(lutModel, writer, new Hashtable());
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  Write(IlrLutModel lutModel, System.IO.Stream os)
		{
			WriteObject(lutModel, os, new Hashtable());
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrLutModel Read(System.IO.TextReader reader, System.String sourcePublicId, IlrObjectModel bom)
		{
			Hashtable data = new Hashtable();
			Collections.Put(data, BOM_KEY, bom);
			return (IlrLutModel) ReadObject(reader, sourcePublicId, data, typeof(IlrLutModel));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrLutModel Read(System.IO.TextReader reader, System.String sourcePublicId, IlrObjectModel bom, IlrDataSourcePool dataSourcePool)
		{
			Hashtable data = new Hashtable();
			Collections.Put(data, BOM_KEY, bom);
			// Stored under a plain string key next to the object model. It reaches converters only
			// through the context data table.
			Collections.Put(data, "dataSourcePool", dataSourcePool);
			return (IlrLutModel) ReadObject(reader, sourcePublicId, data, typeof(IlrLutModel));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrLutModel Read(System.IO.Stream mask0, System.String sourcePublicId, IlrObjectModel bom)
		{
			Hashtable data = new Hashtable();
			Collections.Put(data, BOM_KEY, bom);
			return (IlrLutModel) ReadObject(mask0, sourcePublicId, data, typeof(IlrLutModel));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrLutModel Read(System.IO.Stream mask0, System.String sourcePublicId, IlrObjectModel bom, IlrDataSourcePool dataSourcePool)
		{
			Hashtable data = new Hashtable();
			Collections.Put(data, BOM_KEY, bom);
			Collections.Put(data, "dataSourcePool", dataSourcePool);
			return (IlrLutModel) ReadObject(mask0, sourcePublicId, data, typeof(IlrLutModel));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class IlrTableLutModelConverter:IlrXmlConverter, IlrXmlConstants
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				Type[] supportedClasses = new Type[]{typeof(IlrTableLutModel)};
				return supportedClasses;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlConstants_Constants.DEFAULT_LUT_MODEL_ELEMENT;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				return IlrXmlConstants_Constants.DEFAULT_LUT_MODEL_ELEMENT;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				return IlrXmlConstants_Constants.SCHEMA_LOCATION_QNAME;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Boolean IsReferenceWorthy()
			{
				return true;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(XmlElement modelElem, IlrXmlUnmarshallingContext context)
			{
				IlrTableLutModel lutModel = new IlrTableLutModel();
				lutModel.SetName(modelElem.GetAttribute("name"));
				lutModel.SetPackageName(modelElem.GetAttribute("package"));
				lutModel.SetDataSourceTableName(modelElem.GetAttribute("dsTable"));
				XmlElement propertiesElem = context.GetFirstElement(modelElem, null, null);
				IlrMutableStringMap properties = (IlrMutableStringMap) context.ReadObject((System.Object) null, propertiesElem, typeof(IlrMutableStringMap));
				lutModel.SetProperties(properties);
				// Both parameter lists are found by searching forward from the properties element,
				// so each is located on its own. If one list is absent, the model just has no
				// parameters of that kind.
				XmlElement inputs = context.GetNextElement(propertiesElem, null, "inputParameters");
				if (inputs != null)
				{
					ReadInputParameters(inputs, lutModel, context);
				}
				XmlElement outputs = context.GetNextElement(propertiesElem, null, "outputParameters");
				if (outputs != null)
				{
					ReadOutputParameters(outputs, lutModel, context);
				}
				// The data source is taken as the element right after outputParameters. The model
				// is passed as the parent object when the data source is read.
				XmlElement datasourceElem = context.GetNextElement(outputs, null, null);
				IlrTableDataSource ds = (IlrTableDataSource) context.ReadObject((System.Object) lutModel, datasourceElem, typeof(IlrTableDataSource));
				lutModel.SetDataSource(ds);
				return lutModel;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void  ReadInputParameters(XmlElement paramsElem, IlrTableLutModel lutModel, IlrXmlUnmarshallingContext context)
			{
				for (XmlElement paramElem = context.GetFirstElement(paramsElem, null, "parameter"); paramElem != null; paramElem = context.GetNextElement(paramElem, null, "parameter"))
				{
					System.String name = paramElem.GetAttribute("name");
					System.String type = paramElem.GetAttribute("type");
					IlrType bomType = GetBomType(type, context);
					XmlElement opElem = context.GetFirstElement(paramElem, null, null);
					// An operator reader may return null after it logs an error, and the parameter
					// is still created with that value.
					IlrLutOperator lut = (IlrLutOperator) context.ReadObject((System.Object) null, opElem, typeof(IlrLutOperator));
					IlrMutableLutModel_Constants.MutableParameter p = lutModel.CreateParameter(name, bomType, lut);
					lutModel.AddInputParameter(p);
				}
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void  ReadOutputParameters(XmlElement paramsElem, IlrTableLutModel lutModel, IlrXmlUnmarshallingContext context)
			{
				for (XmlElement paramElem = context.GetFirstElement(paramsElem, null, "parameter"); paramElem != null; paramElem = context.GetNextElement(paramElem, null, "parameter"))
				{
					System.String name = paramElem.GetAttribute("name");
					System.String type = paramElem.GetAttribute("type");
					IlrType bomType = GetBomType(type, context);
					XmlElement opElem = context.GetFirstElement(paramElem, null, null);
					IlrLutOperator lut = (IlrLutOperator) context.ReadObject((System.Object) null, opElem, typeof(IlrLutOperator));
					IlrMutableLutModel_Constants.MutableParameter p = lutModel.CreateParameter(name, bomType, lut);
					lutModel.AddOutputParameter(p);
				}
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrType GetBomType(System.String typeFqn, IlrXmlUnmarshallingContext context)
			{
				IlrType bomType = null;
				IlrObjectModel b = (IlrObjectModel) context.GetData(IlrXmlLutModelReaderWriter.BOM_KEY);
				if (b == null)
				{
					context.GetErrorManager().AddError("ERROR_XML_010", new System.String[]{ IlrXmlLutModelReaderWriter.BOM_KEY, GetType().FullName}, "xml.data");
				}
				else
				{
					bomType = b.GetType(typeFqn);
					if (bomType == null)
					{
						bomType = b.MapNativeType(typeFqn);
					}
					if (bomType == null)
					{
						context.GetErrorManager().AddError("ERROR_LUT_001", new System.String[]{typeFqn}, "lut");
					}
				}
				return bomType;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void  WriteObject(System.Object obj0, XmlElement modelElem, IlrXmlMarshallingContext context)
			{
				IlrTableLutModel lutModel = (IlrTableLutModel) obj0;
				modelElem.SetAttribute("name", lutModel.GetName());
				modelElem.SetAttribute("package", lutModel.GetPackageName());
				modelElem.SetAttribute("dsTable", lutModel.GetDataSourceTableName());
				context.WriteObject((System.Object) lutModel.GetProperties(), modelElem);
				XmlElement inputsElem = context.CreateElement("inputParameters");
				modelElem.AppendChild(inputsElem);
				IlrLutModel_Constants.Parameter[] ps = lutModel.GetInputParameters();
				int i = 0;
				while (i < ps.Length)
				{
					WriteParameter(ps[i], inputsElem, context);
					i++;
				}
				XmlElement outputsElem = context.CreateElement("outputParameters");
				modelElem.AppendChild(outputsElem);
				IlrLutModel_Constants.Parameter[] ops = lutModel.GetOutputParameters();
				for (int j = 0; j < ops.Length; j++)
				{
					WriteParameter(ops[j], outputsElem, context);
				}
				// Must come last, since the reader looks for the data source right after
				// outputParameters.
				context.WriteObject((System.Object) lutModel.GetDataSource(), modelElem);
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void  WriteParameter(IlrLutModel_Constants.Parameter p, XmlElement paramsElem, IlrXmlMarshallingContext context)
			{
				XmlElement paramElem = context.CreateElement("parameter");
				paramsElem.AppendChild(paramElem);
				paramElem.SetAttribute("name", p.GetName());
				paramElem.SetAttribute("type", p.GetType().GetFullyQualifiedName());
				context.WriteObject((System.Object) p.GetOperator(), paramElem);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class IlrComparisonOperatorConverter:IlrXmlConverter, IlrXmlConstants
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				Type[] supportedClasses = new Type[]{typeof(IlrComparisonOperator)};
				return supportedClasses;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlConstants_Constants.COMPARISON_OP_ELEMENT;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				return IlrXmlConstants_Constants.COMPARISON_OP_TYPE;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				return IlrXmlConstants_Constants.SCHEMA_LOCATION_QNAME;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Boolean IsReferenceWorthy()
			{
				return false;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(XmlElement opElem, IlrXmlUnmarshallingContext context)
			{
				IlrLutOperator comparisonOp = null;
				System.String column = opElem.GetAttribute("dsColumn");
				System.String kindStr = opElem.GetAttribute("kind");
				// A missing attribute arrives as an empty string, so the null check is only a
				// guard.
				if (kindStr == null || kindStr.Length == 0)
				{
					context.GetErrorManager().AddError("ERROR_XML_011", new System.String[]{opElem.LocalName, "kind"}, "lut");
					return comparisonOp;
				}
				int kind;
				// For example, kind="3" gives new IlrComparisonOperator(column, 3). Text such as
				// "lt" fails Int32.Parse and ends in the catch below. The catch also covers any
				// exception from the constructor.
				try
				{
					kind = System.Int32.Parse(kindStr);
					comparisonOp = new IlrComparisonOperator(column, kind);
				}
				catch (System.Exception)
				{
					context.GetErrorManager().AddError("ERROR_LUT_002", new System.String[]{kindStr}, "lut");
				}
				return comparisonOp;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void  WriteObject(System.Object obj0, XmlElement opElem, IlrXmlMarshallingContext context)
			{
				IlrComparisonOperator cop = (IlrComparisonOperator) obj0;
				opElem.SetAttribute("dsColumn", cop.dsColumn);
				opElem.SetAttribute("kind", IlNumber.ToString(cop.kind));
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class IlrConstantOperatorConverter:IlrXmlConverter, IlrXmlConstants
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				Type[] supportedClasses = new Type[]{typeof(IlrConstantOperator)};
				return supportedClasses;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlConstants_Constants.CONSTANT_OP_ELEMENT;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				return IlrXmlConstants_Constants.CONSTANT_OP_TYPE;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				return IlrXmlConstants_Constants.SCHEMA_LOCATION_QNAME;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Boolean IsReferenceWorthy()
			{
				return false;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(XmlElement opElem, IlrXmlUnmarshallingContext context)
			{
				IlrLutOperator cop = null;
				System.String column = opElem.GetAttribute("dsColumn");
				cop = new IlrConstantOperator(column);
				return cop;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void  WriteObject(System.Object obj0, XmlElement opElem, IlrXmlMarshallingContext context)
			{
				IlrConstantOperator cop = (IlrConstantOperator) obj0;
				opElem.SetAttribute("dsColumn", cop.dsColumn);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class IlrIntervalOperatorConverter:IlrXmlConverter, IlrXmlConstants
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Type[] GetSupportedClasses()
			{
				Type[] supportedClasses = new Type[]{typeof(IlrIntervalOperator)};
				return supportedClasses;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlElement()
			{
				return IlrXmlConstants_Constants.INTERVAL_OP_ELEMENT;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetXmlType()
			{
				return IlrXmlConstants_Constants.INTERVAL_OP_TYPE;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrQName GetSchemaLocation()
			{
				return IlrXmlConstants_Constants.SCHEMA_LOCATION_QNAME;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Boolean IsReferenceWorthy()
			{
				return false;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Object ReadObject(XmlElement opElem, IlrXmlUnmarshallingContext context)
			{
				IlrIntervalOperator iop = null;
				iop = new IlrIntervalOperator();
				iop.SetDSMinColumn(opElem.GetAttribute("dsMinColumn"));
				iop.SetDSMaxColumn(opElem.GetAttribute("dsMaxColumn"));
				System.String s = opElem.GetAttribute("minIncluded");
				iop.SetMinIncluded(Boolean.Parse(s).Equals(true));
				System.String s2 = opElem.GetAttribute("maxIncluded");
				iop.SetMaxIncluded(Boolean.Parse(s2).Equals(true));
				return iop;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public System.String ToString(System.Boolean b)
			{
				if (!b)
				{
					return "false";
				}
				return "true";
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void  WriteObject(System.Object obj0, XmlElement opElem, IlrXmlMarshallingContext context)
			{
				IlrIntervalOperator iop = (IlrIntervalOperator) obj0;
				opElem.SetAttribute("dsMinColumn", iop.GetDSMinColumn());
				opElem.SetAttribute("dsMaxColumn", iop.GetDSMaxColumn());
				opElem.SetAttribute("minIncluded", ToString(iop.IsMinIncluded()));
				opElem.SetAttribute("maxIncluded", ToString(iop.IsMaxIncluded()));
			}
		}
	}
}
