using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Xml;
using System.Reflection;
using ILOG.Rules.ExecutionServer.Model;
using System.ServiceModel;
using ILOG.Rules.ExecutionServer.Session;

namespace ILOG.Rules.ExecutionServer.Xu
{
    /// <summary>
    /// Specify what kind of parameters exist in the service contract.
    /// </summary>
    public enum OperationParameterDirection
    {
	    /// <summary>
	    /// incoming parameter
	    /// </summary>
	    In,
	    /// <summary>
	    /// incoming/outgoing parameter
	    /// </summary>
	    InOut,
	    /// <summary>
	    /// out parameter
	    /// </summary>
        Out,
    }

    /// <summary>
    /// Structure containing all elements required to generate the XML schemas
    /// for a parameter and to create a RulesetInformationParameter.
    /// </summary>
    internal struct SchemaParameterInfo
    {
      internal string ParamName { get; set; }
      internal string TypeName { get; set; }
      internal OperationParameterDirection Direction { get; set;}
}

    /// <summary>
    /// This structure is used as a return type of the function
    /// GenerateXmlSchema, which generates the XML schema for one type.
    /// </summary>
    internal struct SchemaParameterImportInfo
    {
        internal Type ParamType { get; set; }
        internal XmlAttributes OverrideAttributes { get; set; }
        internal XmlRootAttribute RootAttribute { get; set; }
    }

    /// <summary>
    /// This class manages the registration of schemas for parameters.
    /// </summary>
    public class XmlSchemaContext
    {
      private bool _toLower;
      private readonly XmlSchemas _schemas;
      private XmlReflectionImporter _defaultImporter;
      private XmlSchemaExporter _exporter;
      private int _nsPrefixCount;
      private readonly Dictionary<String, String> _nsPrefixTable = new Dictionary<String, String>();

      /// <summary>
      /// Construct a context object.
      /// </summary>
      /// <param name="toLower">
      ///     The lower-case option.
      /// </param>
      public XmlSchemaContext(bool toLower)
      {
          _toLower = toLower;
          _schemas = new XmlSchemas();
          _nsPrefixCount = 1;
      }
      /// <summary>
      ///     Return a reference to the namespace prefix table. 
      /// </summary>
      public Dictionary<String, String> NsPrefixTable
      {
        get {
          return _nsPrefixTable;
        }
      }

      /// <summary>
      ///     Return a reference to the set of XML schemas.
      /// </summary>
      public XmlSchemas Schemas
      {
        get {
          return _schemas;
        }
      }
      XmlReflectionImporter DefaultImporter
      {
          get
          {
              if (_defaultImporter == null)
              {
                  _defaultImporter = new XmlReflectionImporter();
              }
              return _defaultImporter;
          }
      }

      XmlSchemaExporter Exporter
      {
          get
          {
              if (_exporter == null)
              {
                  _exporter = new XmlSchemaExporter(_schemas);
              }
              return _exporter;
          }
      }

      /// <summary>
      ///     Return the parameter type given its name.
      /// </summary>
      /// <param name="typeName">
      /// The full name of the type.
      /// </param>
      /// <returns>The type.
      /// if the type cannot be found, null is returned.
      /// </returns>
      public static Type GetParameterType(string typeName)
      {
        // Searches only assemblies already loaded in the current domain, in load order; the first
        // assembly defining the name wins, and a type whose assembly is not yet loaded yields
        // null.
        Assembly [] asses = AppDomain.CurrentDomain.GetAssemblies();
        foreach(Assembly ass in asses)
        {
          Type t = ass.GetType(typeName);
          if (t != null)
            return t;
        }
        return null;
      }

      /// <summary>
      ///     Add schema to the context.
      /// </summary>
      /// <param name="xsdContents">
      /// The byte array containing the schema definition.
      /// </param>
      public void AddSchemaTrace(byte[] xsdContents)
      {
        // The schema is read from the given bytes; the stream is disposed with the reader.
        using (XmlTextReader xr = new XmlTextReader(new MemoryStream(xsdContents)))
        {
          // With no resolver, includes and imports inside the schema are not fetched while
          // reading.
          xr.XmlResolver = null;
          // The empty handler ignores validation events, so a schema with errors is still returned
          // rather than raising an exception.
          XmlSchema readSchema = XmlSchema.Read(xr, delegate(object sender, ValidationEventArgs args) { });
          //if no schema exists with the appropriate TargetNamespace we add it to the schema collection
          if (!this._schemas.Contains(readSchema.TargetNamespace))
          {
            _schemas.Add(readSchema);
          }
          else
          {
            //this case would come into play only rarely where we get back 
            //XmlSchema objects generated from our types in multiple XSDs
            //in those cases we should be able to merge the items from the 
            //various XmlSchemas
            XmlSchema mySchema = this._schemas[readSchema.TargetNamespace];
            
            // Items of a second schema for an already registered namespace are merged into the
            // first; items that fail to add are skipped one by one, so the merge is partial rather
            // than failing as a whole.
            foreach (XmlSchemaObject xso in readSchema.Items)
            {
              try {
                mySchema.Items.Add(xso);
              }
              catch
              {   
              }                  
            }
          }
        }        
      }

      /// <summary>
      ///     Get the name space prefix of a parameter.
      /// </summary>
      /// <param name="typeNameSpace">
      /// The namespace where the type is defined or a newly defined namespace.
      /// </param>
      /// <returns>Return the namespace prefix.</returns>
      /// <remarks>If namespace does not exist before, create a new one
      ///</remarks>
      public String GetNsPrefix(String typeNameSpace)
      {
        if (!_nsPrefixTable.ContainsKey(typeNameSpace))
        {
            // Prefixes are numbered from ns1 in order of first request: the first new namespace
            // gets ns1, the second ns2; asking again for a known namespace returns the same
            // prefix.
            string result = "ns" + _nsPrefixCount++;
            _nsPrefixTable.Add(typeNameSpace, result);
            return result;
        }
        else
        {
            return _nsPrefixTable[typeNameSpace];
        }
      }

      /// <summary>
      /// Two passes: the first collects override attributes for every parameter type, and the
      /// second imports with one importer built from all of them, so every override must be
      /// registered before any import.
      /// </summary>
      internal List<RulesetInformationParameter> GenerateXmlSchema(List<SchemaParameterInfo> paramInfos)
      {  
        List<RulesetInformationParameter> result
          = new List<RulesetInformationParameter>();    
        XmlAttributeOverrides xao = new XmlAttributeOverrides();
        Dictionary<SchemaParameterInfo, SchemaParameterImportInfo> paramToImportInfoMap
          = new Dictionary<SchemaParameterInfo, SchemaParameterImportInfo>();
        foreach(SchemaParameterInfo paramInfo in paramInfos)
        {
          string paramName = paramInfo.ParamName;
          string typeName = paramInfo.TypeName;
          OperationParameterDirection dir = paramInfo.Direction;
          
          // Null when the type is not loaded; such a parameter is reported as a service exception
          // before its type is used.
          Type paramType = GetParameterType(typeName);                  

          if (paramType == null)
          {
            Session.HandlerException.ThrowNewServiceException("RESES_TDS_0011", new object[] { paramName, typeName, "Type not found: " + typeName });
            continue;
          }

          //Get the namespace(s)
          XmlRootAttribute rootAttribute = new XmlRootAttribute();          
          rootAttribute.ElementName = paramType.Name;

          if (paramType.Namespace == null)
            rootAttribute.Namespace = "http://www.ilog.com/rules/DecisionService";
          else
            rootAttribute.Namespace = paramType.Namespace;

          object []attrs = paramType.GetCustomAttributes(typeof(XmlRootAttribute), false);
          // An override is built only when the type carries an XmlRoot without namespace or has no
          // CLR namespace; these types get a type name and namespace forced onto them, other types
          // keep their own attributes.
          if ((attrs.Length > 0 && String.IsNullOrEmpty(((XmlRootAttribute)attrs[0]).Namespace))
              || paramType.Namespace == null
            )
          {
            XmlAttributes attributes = new XmlAttributes();
            
            attributes.XmlType = new XmlTypeAttribute();
            attributes.XmlType.TypeName = paramType.Name;
            if (paramType.Namespace == null)
              attributes.XmlType.Namespace = "http://www.ilog.com/rules/DecisionService";
            else
              attributes.XmlType.Namespace = paramType.Namespace;

            attributes.XmlRoot = rootAttribute;
            
            xao.Add(paramType, attributes);

            SchemaParameterImportInfo importInfo = new SchemaParameterImportInfo();
            importInfo.OverrideAttributes = attributes;
            importInfo.RootAttribute = rootAttribute;
            importInfo.ParamType = paramType;

            // SchemaParameterInfo is a struct keyed by value, so two parameters with equal name,
            // type and direction make Add throw ArgumentException.
            paramToImportInfoMap.Add( paramInfo, importInfo);
          }
          else
          {
            SchemaParameterImportInfo importInfo = new SchemaParameterImportInfo();
            importInfo.RootAttribute = rootAttribute;
            importInfo.ParamType = paramType;

            paramToImportInfoMap.Add(paramInfo, importInfo);
          }
        }
        
        {
          XmlReflectionImporter xtm = new XmlReflectionImporter(xao);
          // Results follow the order of the dictionary keys, not necessarily the order of the
          // input list.
          foreach (SchemaParameterInfo paramInfo in paramToImportInfoMap.Keys)
          {
            SchemaParameterImportInfo importInfo = paramToImportInfoMap[paramInfo];
            Type paramType = importInfo.ParamType;     
            string paramName = paramInfo.ParamName;
            string typeName = paramInfo.TypeName;
            OperationParameterDirection dir = paramInfo.Direction;

            try
            {
              XmlTypeMapping xtmr = null;
              // Types with overrides go through the importer that knows the overrides; the rest
              // share the lazily built default importer.
              if (importInfo.OverrideAttributes != null)
              {
                xtmr = xtm.ImportTypeMapping(paramType, importInfo.OverrideAttributes.XmlRoot);
              }
              else
              {
                xtmr = DefaultImporter.ImportTypeMapping(paramType,  importInfo.RootAttribute);
              }

              string typeElemName = xtmr.XsdTypeName;
              // Built-in XSD types such as int or string are reported as simple parameters and are
              // not exported into the schema set.
              if (xtmr.XsdTypeNamespace.Equals("http://www.w3.org/2001/XMLSchema"))
              {
                result.Add(new SimpleTypeParameter(dir, paramName, typeElemName));
              }
              else
              {  
                // Exporting adds the type's schema to the shared schema set, which the Exporter
                // property binds to at first use.
                Exporter.ExportTypeMapping(xtmr);
                object[] attrs = paramType.GetCustomAttributes(typeof(XmlTypeAttribute), false);

                string typeNameSpace;
                if (attrs.Length != 0 && ((XmlTypeAttribute)attrs[0]).Namespace != null)
                {
                  // An explicit XmlType namespace on the type takes precedence over the root
                  // namespace when choosing the prefix.
                  typeNameSpace = ((XmlTypeAttribute)attrs[0]).Namespace;
                }
                else
                {
                  if (importInfo.RootAttribute.Namespace == null)
                    typeNameSpace = "http://www.ilog.com/rules/DecisionService";
                  else
                    typeNameSpace = importInfo.RootAttribute.Namespace;
                }
                string nsPrefix = GetNsPrefix(typeNameSpace);

                result.Add(new ComplexTypeParameter(dir, nsPrefix, paramName, xtmr.XsdTypeName));
              }
            }
            catch (Exception e)
            {
              // Any import or export failure is turned into a service exception naming the
              // parameter and type.
              Session.HandlerException.ThrowNewServiceException("RESES_TDS_0011", new object[] { paramName, typeName, e.Message });
              result.Add(null);
            }
          }
          return result;
        }      
      }
    }
}
