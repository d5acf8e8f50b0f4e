/*
 * Builds a WSDL service description for a ruleset by parsing a template description and filling it
 * in. The constructor reads the template and caches its first service port and the element
 * sequences of the request and response wrapper elements in the decision service schema.
 * GenerateWsdl then adds the endpoint address, the schema imports and the documentation. It
 * appends each parameter's schema element to the request sequence, the response sequence or both,
 * according to the parameter's direction. All of this edits the cached description in place, and
 * the same object is returned.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using System.IO;
using System.Web.Services.Description;

namespace ILOG.Rules.ExecutionServer.Xu
{
    /// <summary>
    /// Generator type for generating wsdl from ruleset parameter types.
    /// </summary>
    class DefaultWsdlGenerator : WsdlGenerator
    {
        /// <summary>
        /// Supplies the generated schemas and the namespace-to-prefix table that AddSchemaImport
        /// merges into the description.
        /// </summary>
        private readonly XmlSchemaContext _scgenerator;

        private ServiceDescription _description;

        /// <summary>
        /// These are the positions of the request and response wrapper elements among the items of
        /// the decision service schema. initWsdl relies on the template listing the request element
        /// first and the response element second.
        /// </summary>
        private static readonly short REQUEST_INDEX = 0;

        private static readonly short RESPONSE_INDEX = 1;

        private XmlSchema _dsSchema;

        /// <summary>
        /// These are the live item collections of the wrapper sequences. Adding to them changes the
        /// schema held inside _description directly.
        /// </summary>
        private XmlSchemaObjectCollection _request;

        private XmlSchemaObjectCollection _response;

        private Port _soapPort;

        public DefaultWsdlGenerator(XmlSchemaContext scgenerator)
        {
            _scgenerator = scgenerator;
            // The template is parsed here so that every cached field is set before GenerateWsdl
            // runs.
            initWsdl();
        }


        private void initWsdl()
        {
            _description = ServiceDescription.Read(new XmlTextReader(new MemoryStream(
                ExecutionCodeMessage.GetDefaultWsdlTemplate())));

            // The template's first service and its first port receive the SOAP address later, in
            // AddAddressEndpoint.
            Service service = _description.Services[0];
            if (service == null)
            {
                throw new ApplicationException(ExecutionCodeMessage.GetMessage("RESES_TDS_0001"));
            }
            _soapPort = service.Ports[0];
            if (_soapPort == null)
            {
                throw new ApplicationException(ExecutionCodeMessage.GetMessage("RESES_TDS_0002"));
            }
            // Selects the template schemas that target the decision service namespace. The first
            // of them holds the request and response wrapper elements.
            System.Collections.IList list = _description.Types.Schemas.GetSchemas("http://www.ilog.com/rules/DecisionService");
            if (list.Count == 0)
            {
                throw new ApplicationException(ExecutionCodeMessage.GetMessage("RESES_TDS_0003"));
            }
            _dsSchema = (XmlSchema)list[0];


            // Each wrapper element must have an inline complex type whose particle is a sequence.
            // The casts throw InvalidCastException if the template has another shape.
            XmlSchemaElement requestSchemaElem =
            (XmlSchemaElement)_dsSchema.Items[REQUEST_INDEX];

            XmlSchemaComplexType type = ((XmlSchemaComplexType)requestSchemaElem.SchemaType);

            _request = ((XmlSchemaSequence)type.Particle).Items;


            XmlSchemaElement responseSchemaElem =
                (XmlSchemaElement)_dsSchema.Items[RESPONSE_INDEX];

            type = ((XmlSchemaComplexType)responseSchemaElem.SchemaType);

            _response = ((XmlSchemaSequence)type.Particle).Items;
        }

        /// <summary>
        /// Parameters are appended in the enumeration order of parInfos.Values. That order
        /// therefore becomes the element order inside each wrapper sequence.
        /// </summary>
        public override ServiceDescription GenerateWsdl(IDictionary<string, RulesetInformationParameter> parInfos, string url, string description)
        {
            AddAddressEndpoint(url);

            AddSchemaImport();

            AddDocDescription(description);

            foreach (RulesetInformationParameter paramInfo in parInfos.Values)
            {
                AddParamInWrapperMessage(paramInfo);
            }

            return _description;
        }

        private void AddAddressEndpoint(string url)
        {

            // A SOAP address extension on the port sets the endpoint location that clients of the
            // generated service call.
            SoapAddressBinding soapAddress = new SoapAddressBinding();
            soapAddress.Location = url;
            _soapPort.Extensions.Add(soapAddress);
        }

        /// <summary>
        /// Add the wsdl:documentation element
        /// </summary>
        private void AddDocDescription(string documentation)
        {
            // The same text is set on the first service and on the first operation of the first
            // binding.
            _description.Services[0].Documentation = documentation;
            _description.Bindings[0].Operations[0].Documentation = documentation;
        }

        /// <summary>
        /// An In parameter goes only to the request and an Out parameter only to the response. An
        /// InOut parameter goes to both, through two separate ToSchemaElement calls, so each
        /// wrapper gets its own element. Any other direction value adds nothing.
        /// </summary>
        private void AddParamInWrapperMessage(RulesetInformationParameter paramInfo)
        {
            if (paramInfo.Direction == OperationParameterDirection.InOut
                || paramInfo.Direction == OperationParameterDirection.In)
            {
                _request.Add(paramInfo.ToSchemaElement());
            }

            if (paramInfo.Direction == OperationParameterDirection.InOut
                || paramInfo.Direction == OperationParameterDirection.Out)
            {
                _response.Add(paramInfo.ToSchemaElement());
            }
        }

        private void AddSchemaImport()
        {
            foreach (KeyValuePair<string, string> keyValue in _scgenerator.NsPrefixTable)
            {
                // For each table entry, the key is a namespace to import into the decision service
                // schema. The value is the prefix declared for that namespace on the schema.
                XmlSchemaImport xmlSchemaImport = new XmlSchemaImport();
                xmlSchemaImport.Namespace = keyValue.Key;
                if (!_dsSchema.Includes.Contains(xmlSchemaImport))
                {
                    _dsSchema.Includes.Add(xmlSchemaImport);
                }
                _dsSchema.Namespaces.Add(keyValue.Value, keyValue.Key);
            }
            foreach (XmlSchema schema in _scgenerator.Schemas)
            {
                // Inserting at index 0 puts each generated schema ahead of the template schemas.
                // Because every insert goes to the front, the last generated schema ends up first.
                _description.Types.Schemas.Insert(0, schema);
            }
        }
    }

}
