using System;
using System.Globalization;
using System.IO;
using System.Resources;

namespace ILOG.Rules.ExecutionServer.Execution.Properties
{
    /// <summary>
    /// Texts of the execution service's message codes, and the stylesheets, schemas and WSDL template that the
    /// decision service serves. All are resources embedded in this assembly.
    /// </summary>
    public static class ExecutionCodeMessage
    {
        private const string RESOURCE_PREFIX = "ILOG.Rules.ExecutionServer.Execution.Properties.";

        private static readonly ResourceManager messages =
            new ResourceManager(RESOURCE_PREFIX + "ExecutionCodeMessage", typeof(ExecutionCodeMessage).Assembly);

        /// <summary>
        /// The text of the code, preceded by the code itself, formatted with the arguments.
        /// </summary>
        public static String GetMessage(String code, params object[] args)
        {
            return GetMessage(true, code, args);
        }

        /// <summary>
        /// The text of the code formatted with the arguments; withCode puts the code in front of it. An unknown code
        /// gives the code itself.
        /// </summary>
        public static String GetMessage(bool withCode, String code, params object[] args)
        {
            String text = messages.GetString(code, CultureInfo.CurrentUICulture);
            if (text == null)
            {
                return code;
            }
            if (args != null && args.Length > 0)
            {
                text = String.Format(CultureInfo.CurrentCulture, text, args);
            }
            return withCode ? code + ": " + text : text;
        }

        /// <summary>
        /// The words that introduce the cause of an error, with a space on each side: callers join them to the
        /// message and to the cause without one.
        /// </summary>
        public static String GetCausedBy()
        {
            return " " + messages.GetString("CAUSED_BY", CultureInfo.CurrentUICulture) + " ";
        }

        /// <summary>
        /// The stylesheet that renders a WSDL as an HTML page.
        /// </summary>
        public static byte[] GetXSLTWSDLViewer()
        {
            return GetResource("WsdlViewer.xsl");
        }

        /// <summary>
        /// The stylesheet that renders an error message as an HTML page.
        /// </summary>
        public static byte[] GetXSLTError()
        {
            return GetResource("Error.xsl");
        }

        /// <summary>
        /// The schema of the trace filter of a decision service request.
        /// </summary>
        public static byte[] GetXSDTraceFilter()
        {
            return GetResource("TraceFilter.xsd");
        }

        /// <summary>
        /// The schema of the execution trace of a decision service response.
        /// </summary>
        public static byte[] GetXSDExecutionTrace()
        {
            return GetResource("ExecutionTrace.xsd");
        }

        /// <summary>
        /// The WSDL that each decision service description starts from.
        /// </summary>
        public static byte[] GetDefaultWsdlTemplate()
        {
            return GetResource("DecisionService.wsdl");
        }

        private static byte[] GetResource(String name)
        {
            using (Stream stream = typeof(ExecutionCodeMessage).Assembly.GetManifestResourceStream(RESOURCE_PREFIX + name))
            using (MemoryStream bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }
}
