/*
 * Holds one loaded ruleset and serves both execution and WSDL requests for it. The logger must be
 * set first, then InitRuleset, which reads the ruleset bytes, loads the supporting assemblies,
 * creates the counters and the serializer cache, and builds the metadata. InitPool creates the
 * pool; its factory reads the ruleset and metadata whenever it builds an engine wrapper. Execute
 * borrows a wrapper, runs it, records timing when profiling is on, and resets and returns the
 * wrapper in a finally block. ExecuteDecisionService deserializes string parameters around
 * Execute, while GetWsdl turns the ruleset signature into schema parameters for
 * DefaultWsdlGenerator.
 */
#region usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Schema;

using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using ILOG.Rules.ExecutionServer.Model.Archive;
using ILOG.Rules.ExecutionServer.Session;
using ILOG.Rules.ExecutionServer.Session.Logging;
using ILOG.Rules.ExecutionServer.Session.Util;
using ILOG.Rules.ExecutionServer.Trace;
using ILOG.Rules.ExecutionServer.Util;
using ILOG.Rules.ExecutionServer.Xu.Util;
using TraceFilter = ILOG.Rules.ExecutionServer.Trace.TraceFilter;

#endregion

namespace ILOG.Rules.ExecutionServer.Xu
{
	/// <summary>
	/// Ruleset Execution class for managing ruleset execution at service level context.
	/// </summary>
	class RulesetExecution
	{
		/// <summary>
		/// Every execution borrows one wrapper from this shared pool of engine wrappers and returns
		/// it in a finally block.
		/// </summary>
		private GenericPool<RuleEngineWrapper> contextPool;

		/// <summary>
		/// This serializer cache is passed by reference to SerializerHelper for every parameter and
		/// response conversion. It is created only at the end of a successful load in InitRuleset.
		/// </summary>
		private ListDictionary serializerCacheTable;

		private RuleSet ruleset;

        /// <summary>
        /// The path the ruleset was loaded under. It is used in log messages, as the basis of the
        /// counter instance name, and to locate assembly directories in LoadBOM.
        /// </summary>
        private string canonicalRuleSetPath;

        private ISessionLogger logger;

        internal ISessionLogger Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        /// <summary>
        /// The counters are created only when profiling is on at load time. RegisterExecutionTime
        /// is called only under the same profiling check.
        /// </summary>
        private PerformanceCounter executionCountCounter;
        private PerformanceCounter averageExecutionTimeCounter;

        private PerformanceCounter minExecutionTimeCounter;

        private PerformanceCounter maxExecutionTimeCounter;

        private PerformanceCounter totalExecutionTimeCounter;

		private RuleSetMetaData meta;

		/// <summary>
		/// The running execution count and summed duration are kept here. The average is computed
		/// from these fields rather than read back from the counters.
		/// </summary>
		private int nbExecutions;

		private long totalTime;


        internal void InitPool(int poolSize)
        {
            // The timeout comes from app settings. int.Parse throws if that setting is missing or
            // not numeric, so InitPool fails before any pool exists.
            contextPool = new GenericPool<RuleEngineWrapper>(1000,
				int.Parse(ConfigurationManager.AppSettings.Get("ILOG.Rules.ExecutionServer.Execution.PoolTimeout")), poolSize);
            // The pool calls this factory whenever it needs another wrapper.
            contextPool.createResource += new CreateResource(contextPool_createResource);
        }

        private object contextPool_createResource()
        {
            // Each wrapper gets its own RuleEngine bound to the shared ruleset. It also captures
            // the path, metadata and logger current at creation time, so these must be set before
            // the first borrow.
            RuleEngineWrapper ruleEngineWrapper = new RuleEngineWrapper(new RuleEngine { RuleSet = ruleset },
                canonicalRuleSetPath, RuleSetMetaData, logger);
            return ruleEngineWrapper;
        }

		internal RuleSet Ruleset
		{
			get { return ruleset; }
		}

		internal RuleSetMetaData RuleSetMetaData
		{
			get { return meta; }
		}

        internal void InitRuleset(string path, byte[] data, string displayName,
            string description, bool debugEnabled)
        {
            //Force the IRL loader to not use the assembly scanner (for Plugin and Bom)
            IlrCSharpBinding.UseAssemblyScanner(false);

            try
            {
                canonicalRuleSetPath = path;

                byte[] brl;
                byte[] bom;
                byte[] dll;

                // unpack reports whether data was an archive and splits it into bom, brl and dll
                // parts. If it was not an archive, data is treated as a bare ruleset in the else
                // branch.
                bool unpacked = RuleSetArchiveUtil.unpack(data, out bom, out brl, out dll);

                if (unpacked)
                {
                    // An archive's bom part is loaded straight from bytes. Only when there is no
                    // bom part are assemblies searched on disk through LoadBOM.
                    if(bom != null)
                        Assembly.Load(bom);

                    else LoadBOM();
                    
                    // A dll part takes precedence over a brl part.
                    if (dll != null)
                        ruleset = LoadRuleSetAsDLL(dll);
                    else if(brl != null)
                    {
                        ruleset = new RuleSet();
                        using (MemoryStream s = new MemoryStream(brl))
                        {
                            ruleset.LoadBinaryRuleSet(s);
                        }
                    }
                }
                else
                {
                    LoadBOM();
                    // A bare ruleset is first read as a binary ruleset. If that throws, the bytes
                    // are tried as an assembly that embeds the ruleset as resources.
                    try
                    {
                        ruleset = new RuleSet();                            
                        using (MemoryStream s = new MemoryStream(data))
                        {
                            ruleset.LoadBinaryRuleSet(s);
                        }
                    }
                    catch (Exception e1)
                    {
                        try
                        {
                            ruleset = LoadRuleSetAsDLL(data);
                        }
                        catch (Exception)
                        {
                            // If both attempts fail, the binary-format error is the one reported,
                            // not the assembly error.
                            throw e1;
                        }
                    }
                    
                }
                // The counters and the serializer cache are set up only after loading has
                // succeeded.
                InitCounters(canonicalRuleSetPath);
                serializerCacheTable = new ListDictionary();
            }
            catch (Exception e)
            {
                // Any load failure is logged with the path and stack trace, then rethrown as
                // RulesetLoadingException carrying the full exception text.
                object[] mp = new object[] { path, e.StackTrace };
                string m = ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0009", mp);
                logger.LogError(m);

                throw new RulesetLoadingException(path, ExceptionUtil.ToString(e));
            }
            // The metadata is built after the try block, from whatever ruleset the load produced.
            meta = new RuleSetMetaData(ruleset, displayName, description, debugEnabled, path);

        }

        /// <summary>
        /// Loads the assembly in reflection-only mode just to read its manifest resources. Every
        /// .xsd resource is loaded into the ruleset as a schema, and a .brc resource supplies the
        /// binary ruleset; if several match, the last one wins. Returns null when the assembly has
        /// no .brc resource.
        /// </summary>
        private RuleSet LoadRuleSetAsDLL(byte[] dll)
        {
            RuleSet ruleset = new RuleSet();

            Assembly asm = Assembly.ReflectionOnlyLoad(dll);

            string[] resources = asm.GetManifestResourceNames();
            int length = resources.Length;

            string brlName = null;

            for (int i = 0; i < length; i++)
            {
                string resourceName = resources[i];
                if (resourceName.EndsWith(".brc"))
                {
                    brlName = resourceName;
                }
                else if (resourceName.EndsWith(".xsd"))
                {
                    ruleset.LoadSchema(XmlSchema.Read(asm.GetManifestResourceStream(resourceName), null));
                }
            }
            if (brlName == null)
                return null;

            ruleset.LoadBinaryRuleSet(asm.GetManifestResourceStream(brlName));

            return ruleset;

        }

        /// <summary>
        /// Loads every .dll file in dirInfos, then recurses into the parent directory until it
        /// reaches the directory matching dirStop. dirStop must be dirInfos itself or one of its
        /// ancestors. Example: starting at base\a\b with stop base, this loads b, then a, then
        /// base, and stops.
        /// </summary>
        private void LoadBOMDirs(DirectoryInfo dirInfos, DirectoryInfo dirStop)
		{
			FileInfo[] fileInfos = dirInfos.GetFiles("*.dll");
			for (int i = 0; i < fileInfos.Length; i++)
			{
				Assembly.LoadFrom(fileInfos[i].FullName);
			}
            // Trimming '/' and '\' from both full names makes a trailing separator irrelevant to
            // the stop comparison.
            string dirInfosTrimed = dirInfos.FullName.Trim('/', '\\');
            if (!dirInfosTrimed.Equals(dirStop.FullName.Trim('/', '\\')))
            {
                LoadBOMDirs(dirInfos.Parent, dirStop);
            }
		}
		/// <summary>
		/// Skips the first character of canonicalRulesetPath, assumed to be a leading '/', and
		/// splits the rest on '/' into up to four segments. It builds the nested directory chain
		/// under baseDir and returns the deepest directory that exists, or baseDir if none does.
		/// Example: "/app/1.0/rs/2.0" gives app, 1.0, rs and 2.0; if base\app\1.0 exists but
		/// base\app\1.0\rs does not, base\app\1.0 is returned.
		/// </summary>
		private string GetFirstSubDirectory(string baseDir, string canonicalRulesetPath)
        {
            string[] paths = new string[4];

            int count = 0;
			int currentPathStart = 1;
            int pos = 1;
            while (pos < canonicalRulesetPath.Length)
            {
                while (pos < canonicalRulesetPath.Length && canonicalRulesetPath[pos] != '/')
                {
                    pos++;
                }
                paths[count++] = canonicalRulesetPath.Substring(currentPathStart, pos - currentPathStart);
                // Steps past the '/' so that the next segment starts after it.
                currentPathStart = pos = pos + 1;
            }

            string[] subdirs = new string[4];
            subdirs[0] = baseDir + "\\" + paths[0];
            subdirs[1] = subdirs[0] + "\\" + paths[1];
            subdirs[2] = subdirs[1] + "\\" + paths[2];
            subdirs[3] = subdirs[2] + "\\" + paths[3];

            // The search runs from the deepest candidate down, so the most specific existing
            // directory wins.
            for (int i = 3; i >= 0; i--)
            {
                if (Directory.Exists(subdirs[i]))
                {
                    return subdirs[i];
                }
            }
			return baseDir;
		}

        // The bom is searched from the deepest existing subdirectory of the ruleset path up to baseDir
        private void LoadBOM()
        {
            // The application base is both where the directory search starts and where LoadBOMDirs
            // stops climbing.
            string baseDir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            string subDir = GetFirstSubDirectory(baseDir, canonicalRuleSetPath);

			// GetFirstSubDirectory returns either an existing directory or baseDir. So this branch
			// runs only when baseDir itself is missing, and then no assemblies are loaded.
			if (!Directory.Exists(subDir))
			{
                logger.LogWarning(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0016", subDir));
				return;
			}

            LoadBOMDirs(new DirectoryInfo(subDir), new DirectoryInfo(baseDir));
        }
        
        internal ExecutionResponse Execute(ExecutionRequest request, bool serializeRulesetParametersInResponse)
        {
            // Forwards the request's fields to the private overload. Decision service calls pass
            // null working memory instead.
            return Execute(request.RuleSetPath, request.RulesetParameters,
                request.RuleflowFullName, request.InternalTraceFilter, request.InternalWorkingMemory, serializeRulesetParametersInResponse);
        }

        private ExecutionResponse Execute(string ruleSetPath, IDictionary inputParameters,
             string ruleFlowFullName, TraceFilter traceFilters, List<object> workingMemory, bool serializeRulesetParametersInResponse)
        {
            // If the pool yields null, nothing runs and null is returned.
            ExecutionResponse response = null;

            RuleEngineWrapper ruleEngineWrapper = null;
            try
            {
                // Pool exhaustion is logged and rethrown unchanged. Any other pool failure becomes
                // an EngineExecutionException that keeps only the message.
                ruleEngineWrapper = contextPool.GetObject();
            }
            catch (ExceedPoolSizeException)
            {
                logger.LogError(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0008"));
                throw;
            }
            catch (Exception ex)
            {
                throw new EngineExecutionException(ex.Message);
            }
            if (ruleEngineWrapper != null)
            {
                try
                {
                    string msg = ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0007", canonicalRuleSetPath);
                    logger.LogDebug(msg);
                    response = ruleEngineWrapper.Execute(ruleSetPath, inputParameters,
                     ruleFlowFullName, traceFilters, workingMemory, serializeRulesetParametersInResponse);

                    // Timing is recorded only when profiling is on, the same condition under which
                    // InitCounters created the counters.
                    if (RuleSessionCounter.IsProfiling())
                    {
                        RegisterExecutionTime(response.ExecutionDuration);
                    }
                }
                catch (System.Exception e)
                {
                    // Engine failures are wrapped with the full exception text, including inner
                    // exceptions as formatted by ExceptionUtil.
                    String m = ExceptionUtil.ToString(e);
                    throw new EngineExecutionException(m);
                }
                finally
                {
                    // The wrapper is reset before FreeObject hands it back, so the next borrower
                    // gets cleared state. This runs on both success and failure.
                    ruleEngineWrapper.Reset();
                    contextPool.FreeObject(ruleEngineWrapper);
                }
            }
            return response;
        }

        internal WsdlResponse GetWsdl(WsdlRequest request)
        {
            // The options must hold the to-lower and trace keys with values bool.Parse accepts,
            // otherwise it throws. A fresh schema context and generator are built on each call.
            bool enableToLower = bool.Parse(request.Options[DecisionServiceConfigurator.TDS_TOLOWER_KEY]);
            XmlSchemaContext context = new XmlSchemaContext(enableToLower);
            WsdlGenerator wsdlGenerator = new DefaultWsdlGenerator(context);

            IDictionary<string, RulesetInformationParameter> wrapperParams = GetSchemaParameters(context, request);
            string wsdlDescription = RuleSetMetaData.Description;
            // When the ruleset metadata has no description, a message naming the requested ruleset
            // path is used instead.
            if (string.IsNullOrEmpty(wsdlDescription))
            {
                wsdlDescription = ExecutionCodeMessage.GetMessage(false, "RESES_TDS_0005", request.RuleSetPath);
            }
            System.Web.Services.Description.ServiceDescription serviceDescription = wsdlGenerator.GenerateWsdl(
                wrapperParams, request.EndPointUrl, wsdlDescription);

            TextWriter writer = new StringWriter();
            serviceDescription.Write(writer);
            return new WsdlResponse(writer.ToString());
        }

        /// <summary>
        /// Builds the wsdl parameters of a ruleset.
        /// </summary>        
        /// <param name="request"></param>
        /// <returns> the wsdl parameters by name</returns>
        
        public IDictionary<string, RulesetInformationParameter> GetSchemaParameters(XmlSchemaContext scgenerator, WsdlRequest request)
        {
            // Entries are added in this order. A ruleflow choice input is added only when the
            // ruleset has more than one ruleflow. Then come the fired-rules count and ruleset path
            // outputs, then the trace filter input and execution trace output when tracing is
            // enabled, and finally the ruleset's own parameters. Dictionary.Add throws if a
            // ruleset parameter reuses one of these names.
            IDictionary<string, RulesetInformationParameter> parameters = new Dictionary<string, RulesetInformationParameter>();            

            if (ruleset.Ruleflows.Count > 1)
            {
                List<string> ruleflowNames = new List<string>();
                //Ruleflow needs to be added
                foreach (Ruleflow flow in ruleset.Ruleflows)
                {
                    ruleflowNames.Add(flow.FullName);
                }

                parameters.Add(
                    "ILOG.Rules.RuleflowName",
                    new ChoiceTypeParameter(OperationParameterDirection.In, "ILOG.Rules.RuleflowName", "string", ruleflowNames));
            }
            
            
            // ILOG.Rules.FiredRulesCount - Count of rules execution returned to the client
            parameters.Add("ILOG.Rules.FiredRulesCount",
                new SimpleTypeParameter(OperationParameterDirection.Out, "ILOG.Rules.FiredRulesCount", "int"));

            // ILOG.Rules.RulesetPath - Absolute path name for ruleset
            parameters.Add("ILOG.Rules.RulesetPath",
                new SimpleTypeParameter(OperationParameterDirection.Out, "ILOG.Rules.RulesetPath", "string", request.RuleSetPath));

            // Registering both trace schemas with the context lets their namespace prefix be
            // looked up here. It also lets the generator import them later through the context.
            bool enableTrace = bool.Parse(request.Options[DecisionServiceConfigurator.TDS_TRACE_KEY]);

            if (enableTrace)
            {
                scgenerator.AddSchemaTrace(ExecutionCodeMessage.GetXSDTraceFilter());
                scgenerator.AddSchemaTrace(ExecutionCodeMessage.GetXSDExecutionTrace());

                string nsPrefix = scgenerator.GetNsPrefix("http://www.ilog.com/rules/Trace");

                // ILOG.Rules.TraceFilter - Trace filter set on ruleset execution
                parameters.Add("ILOG.Rules.TraceFilter",
                    new ComplexTypeParameter(OperationParameterDirection.In, nsPrefix, "ILOG.Rules.TraceFilter", "TraceFilter"));

                // ILOG.Rules.ExecutionTrace - Execution trace list containing rules that fire on ruleset execution
                parameters.Add("ILOG.Rules.ExecutionTrace",
                    new ComplexTypeParameter(OperationParameterDirection.Out, nsPrefix, "ILOG.Rules.ExecutionTrace", "ExecutionTrace"));

            }

            //Add Parameters as string-based type in the wsdlresponse xml content            
            addParameters(ruleset.InParameters, ruleset.InOutParameters, ruleset.OutParameters, scgenerator, parameters);

            return parameters;
        }
        

        /// <summary>
        /// Flattens the in, in-out and out parameters, in that order, into SchemaParameterInfo
        /// records that carry their direction. It generates schema for all of them in one call and
        /// pairs the results back by position, so GenerateXmlSchema must return one entry per input
        /// in the same order. Example: in {a} and out {b} give infos [a In, b Out] and results [r0,
        /// r1], so a maps to r0 and b to r1.
        /// </summary>
        private static void addParameters(IDictionary<string, string> inParams, IDictionary<string, string> inOutParams,
            IDictionary<string, string> outParams, XmlSchemaContext context, IDictionary<string, RulesetInformationParameter> parameters)
        {
            List<SchemaParameterInfo> paramInfos = new List<SchemaParameterInfo>();
            //InParameters
            paramInfos.AddRange(inParams.Select(
                delegate(KeyValuePair<string, string> pair) 
                    {
                        SchemaParameterInfo info = new SchemaParameterInfo();
                        info.ParamName = pair.Key;
                        info.TypeName = pair.Value;
                        info.Direction = OperationParameterDirection.In;
                        return info;
                    }));
            //InOutParameters
            paramInfos.AddRange(inOutParams.Select(
                delegate(KeyValuePair<string, string> pair)
                {
                    SchemaParameterInfo info = new SchemaParameterInfo();
                    info.ParamName = pair.Key;
                    info.TypeName = pair.Value;
                    info.Direction = OperationParameterDirection.InOut;
                    return info;
                }));
            //OutParameters
            paramInfos.AddRange(outParams.Select(
                delegate(KeyValuePair<string, string> pair)
                {
                    SchemaParameterInfo info = new SchemaParameterInfo();
                    info.ParamName = pair.Key;
                    info.TypeName = pair.Value;
                    info.Direction = OperationParameterDirection.Out;
                    return info;
                }));

            List<RulesetInformationParameter> parInfos = context.GenerateXmlSchema(paramInfos);
            int i = 0;
            foreach (SchemaParameterInfo paramInfo in paramInfos)
            {
                parameters.Add(paramInfo.ParamName, parInfos[i]);
                i++;
            }

        }

        /// <summary>
        /// Executes a ruleset after having received a SOAP messages representing a Decision Service.
        /// </summary>
        /// <param name="request"></param>
        /// <returns>The decision service response</returns>
        internal DecisionServiceResponse ExecuteDecisionService(DecisionServiceRequest request, bool shouldSerializeRulesetParameters)
        {
            // A trace filter is recognized only as the first parameter string, and only when that
            // string contains the trace filter name. It is deserialized, converted to a
            // TraceFilter and removed, so the remaining strings line up with the ruleset's in and
            // in-out parameters. A deserialization failure becomes an ApplicationException whose
            // message is the code string.
            TraceFilter traceFilter = null;

            string[] parameters = request.Parameters;

            if (parameters.Length > 0 && parameters[0].Contains("ILOG.Rules.TraceFilter"))
            {
                //Deserialize the trace Filter (with an XmlSerializer) from the request
                try
                {
                    traceFilter = ((TraceFilterDecisionService)
                                   SerializerHelper.DeserializeObject(request.Parameters.GetValue(0).ToString(),
                                                            "ILOG.Rules.TraceFilter",
                                                            typeof(TraceFilterDecisionService).ToString(),
                                                            ref serializerCacheTable)).ToTraceFilter();
                }
                catch (Exception ex)
                {                    
                    throw new ApplicationException("RESES_TDS_0008", ex);
                }
                
                //Remove traceFilter Parameters as it has been deserialized
                ArrayList parlist = new ArrayList(parameters);
                parlist.RemoveAt(0);
                parameters = (string[])parlist.ToArray(typeof(string));
            }          

            Hashtable parlistDeserialized = DeserializeParameters(parameters);

            //Execute Ruleset
            ExecutionResponse resp = Execute(request.RuleSetPath, parlistDeserialized,
                                              request.RuleFlowname, traceFilter, null, shouldSerializeRulesetParameters);

            //Serialize the response to the DotNet rule session (share a single XmlSerializer called with different types)
            string reponse = SerializerHelper.CreateResponseContent(canonicalRuleSetPath, resp, ruleset, ref serializerCacheTable);

            return new DecisionServiceResponse(reponse);
        }

        /// <summary>
        /// Maps the strings by position. The first InParameters.Count strings fill the in
        /// parameters in their enumeration order, and the rest fill the in-out parameters. The
        /// count must equal the in plus in-out total exactly. Example: 2 in and 1 in-out need 3
        /// strings; parameters[0] and parameters[1] fill the in parameters, and parameters[2] fills
        /// the in-out one.
        /// </summary>
        private Hashtable DeserializeParameters(string[] parameters)
        {
            int idx = 0;
            int concatParamsSize = ruleset.InParameters.Count + ruleset.InOutParameters.Count;
            Hashtable parlist = new Hashtable();

            if (parameters.Length != concatParamsSize)
            {
                throw new ApplicationException("Receive " + parameters.Length + " Parameter but ruleset signature contain " + concatParamsSize);
            }
            IDictionary<string, string> rsetParam = ruleset.InParameters;

            foreach (KeyValuePair<string, string> paramName in rsetParam)
            {
                parlist.Add(paramName.Key, 
                    SerializerHelper.DeserializeObject(parameters[idx++], paramName.Key, paramName.Value, ref serializerCacheTable));
            }
            rsetParam = ruleset.InOutParameters;

            foreach (KeyValuePair<string, string> paramName in rsetParam)
            {
                parlist.Add(paramName.Key, SerializerHelper.DeserializeObject(parameters[idx++], paramName.Key, paramName.Value, ref serializerCacheTable));
            }
            return parlist;
        }

		/// <summary>
		/// Does nothing when profiling is off, which leaves every counter null. Otherwise it
		/// creates five writable counters on the local machine, each reset to 0. The instance name
		/// is the path with '/' replaced by '_', so "/app/1/rs/1" becomes "_app_1_rs_1".
		/// </summary>
		private void InitCounters(string path)
		{
			if (!RuleSessionCounter.IsProfiling())
			{
				return;
            }
            string counterPath = path.Replace('/', '_');
            averageExecutionTimeCounter = new PerformanceCounter("Rule Execution Server Monitoring",
                "Average Ruleset Execution Duration", counterPath,false);
            averageExecutionTimeCounter.MachineName = ".";           
            averageExecutionTimeCounter.RawValue = 0;            
            executionCountCounter = new PerformanceCounter("Rule Execution Server Monitoring", 
                "Ruleset Execution Counter", counterPath, false);
            executionCountCounter.MachineName = ".";
            executionCountCounter.RawValue = 0;         

            minExecutionTimeCounter = new PerformanceCounter("Rule Execution Server Monitoring",
                "Minimal Ruleset Execution Duration", counterPath, false);
            minExecutionTimeCounter.MachineName = ".";

            minExecutionTimeCounter.RawValue = 0;
            maxExecutionTimeCounter = new PerformanceCounter("Rule Execution Server Monitoring",
                "Maximal Ruleset Execution Duration", counterPath, false);
            maxExecutionTimeCounter.MachineName = ".";
            maxExecutionTimeCounter.RawValue = 0;

            totalExecutionTimeCounter = new PerformanceCounter("Rule Execution Server Monitoring",
                "Total Ruleset Execution Duration", counterPath, false);
            totalExecutionTimeCounter.MachineName = ".";
            totalExecutionTimeCounter.RawValue = 0;
        }

        private void RegisterExecutionTime(long duration)
        {
            // The counters are derived from the field totals rather than read back. Example:
            // durations 30 then 10 give count 2, total 40, average 40 / 2 = 20, minimum 10 and
            // maximum 30. The average uses integer division.
            executionCountCounter.Increment();
            nbExecutions++;
            totalTime += duration;
            totalExecutionTimeCounter.RawValue = totalTime;
            averageExecutionTimeCounter.RawValue = totalTime / nbExecutions;
            long minValue = minExecutionTimeCounter.RawValue;

            // The first run must overwrite the 0 the counter was reset to; otherwise 0 would
            // remain the minimum forever.
            if (nbExecutions == 1)
            {
                minExecutionTimeCounter.RawValue = duration;
            }
            else if (minValue > duration)
            {
                minExecutionTimeCounter.RawValue = duration;
            }
            long maxValue = maxExecutionTimeCounter.RawValue;
            if (maxValue < duration)
            {
                maxExecutionTimeCounter.RawValue = duration;
            }
        }
	}
}
