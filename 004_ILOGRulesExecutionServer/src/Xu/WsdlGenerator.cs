/*
 * Abstract contract that turns ruleset parameter descriptions, an endpoint URL and documentation
 * text into a WSDL service description.
 */
using System.Collections.Generic;
using System.Web.Services.Description;

namespace ILOG.Rules.ExecutionServer.Xu
{
    /// <summary>
    /// Generates a wsdl
    /// </summary>
    abstract class WsdlGenerator
    {
        public abstract ServiceDescription GenerateWsdl(IDictionary<string, RulesetInformationParameter> parameters, string url, string description);
    }
}
