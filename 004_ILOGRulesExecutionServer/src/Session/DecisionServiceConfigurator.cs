/*
 * Builds the option map for one decision service request from three sources: the request's query
 * string, the message's Via address and the endpoint address, and defaults read once from
 * application settings. Values set for the request go into a per-instance map and override the
 * shared defaults. Lookups go through the indexer: the request's value is used if present,
 * otherwise the default. The derived values are the ruleset id, the WSDL request URL and the
 * execution endpoint URL.
 */
using System;
using System.Collections.Generic;
using ILOG.Rules.ExecutionServer.Session;
using System.ServiceModel;
using System.Web;
using ILOG.Rules.ExecutionServer.Model;
using System.Configuration;
using ILOG.Rules.ExecutionServer.Model.Memory;

namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Helper class computing the decision service options from the request URL and the configuration.
    /// </summary>
    internal class DecisionServiceConfigurator
    {
        #region Constructor

          /// <summary>
          /// The steps run in a fixed order: the query must be parsed first so ComputeParams can
          /// see a "wsdl" flag, and ComputeURL runs last because it reads the ruleset id that
          /// ComputeParams stores.
          /// </summary>
          internal DecisionServiceConfigurator(String queryString, System.ServiceModel.Channels.Message request)
        {
            ComputQueryStringValue(queryString);
            ComputeParams(request);
            ComputeURL();
        }

        #endregion

        #region Public accessor

        /// <summary>
        /// Keys are lowercased on both get and set. A set writes only the request's map, so it
        /// shadows the default without changing it. A get for a key found in neither map throws
        /// KeyNotFoundException from the defaults dictionary.
        /// </summary>
        public String this[String index]
        {
          get
          {
            if (mRuntimeValues.ContainsKey(index.ToLower()))
            {
                return mRuntimeValues[index.ToLower()];
            }
            else
            {
                return mDefaultValues[index.ToLower()];
            }
          }
          set
          {
            mRuntimeValues[index.ToLower()] = value;
          }
        }

        /// <summary>
        /// Builds a new merged copy on each call. Request entries are added first and defaults only
        /// fill keys not already present, so request values win.
        /// </summary>
        public Dictionary<String, String> Options
        {
          get
          {
            Dictionary<String, String> result = new Dictionary<string, string>();
            foreach (KeyValuePair<String, String> entry in mRuntimeValues)
            {
                result.Add(entry.Key.ToLower(), this[entry.Key]);
            }
            foreach (KeyValuePair<String, String> entry in mDefaultValues)
            {
                if (!result.ContainsKey(entry.Key))
                {
                    result.Add(entry.Key.ToLower(), this[entry.Key]);
                }
            }
            return result;
          }
        }

#endregion

        #region Default value initialization

        internal static String TDS_EXEC_SUFFIX = "/htds";

        internal static String TDS_RULESETID_KEY = "rulesetid";

        internal static String TDS_TOLOWER_KEY = "tolower";
        internal static String TDS_TRACE_KEY = "trace";


        internal static String TDSCACHED_CONFIG_KEY = "ILOG.Rules.ExecutionServer.Execution.DecisionService." + TDSCACHED_KEY;
        internal static String TDSCACHED_DEFAULT_VALUE = System.Boolean.FalseString;
        internal static String TDSCACHED_KEY = "wsdlcached";
        internal static String TDSTOLOWER_CONFIG_KEY = "ILOG.Rules.ExecutionServer.Execution.DecisionService." + TDS_TOLOWER_KEY;
        internal static String TDSWSDL_QUERYOPTION = "wsdl";

        internal static String TDSTRACE_QUERYOPTION = "trace";
        internal static String TDSTRACE_DEFAULT_VALUE = System.Boolean.FalseString;

        internal static String TDSTOLOWER_DEFAULT_VALUE = System.Boolean.FalseString;
        internal static String TDSURL_CONFIG_KEY = "ILOG.Rules.ExecutionServer.Execution.DecisionService.Url";
        internal static String TDSURL_URL_KEY = "endpoint";
        internal static String TDS_WSDL_URL_KEY = "requesturl";
        internal static String TDS_QUERY_OPTION_KEY = "queryurl";
        /// <summary>
        /// Static initializers run in textual order, so the key constants above are already
        /// assigned when the defaults are built; moving this field above them would pass null keys.
        /// </summary>
        private static readonly IDictionary<String, String> mDefaultValues = InitializeDefaultValue();

        /// <summary>
        /// An endpoint URL is composed only when none is configured and none came in the query.
        /// Example: endpoint address B and ruleset id "/app/rs" give B + "/htds/app/rs"; no extra
        /// slash is needed because the id always starts with "/".
        /// </summary>
        private void ComputeURL()
        {
            if (!mDefaultValues.ContainsKey(TDSURL_URL_KEY.ToLower()) && !mRuntimeValues.ContainsKey(TDSURL_URL_KEY.ToLower()) )
            {
                mRuntimeValues[TDSURL_URL_KEY.ToLower()] = OperationContext.Current.EndpointDispatcher.EndpointAddress.Uri + TDS_EXEC_SUFFIX + mRuntimeValues[TDS_RULESETID_KEY.ToLower()];
            }
        }

        /// <summary>
        /// Each parameter goes into the request's map with a lowercased key. Accepted keys are the
        /// default keys, "endpoint" and "wsdl"; any other key raises service exception
        /// RESES_TDS_0004. Values are not checked here.
        /// </summary>
        private void ComputQueryStringValue(String queryString)
        {
            System.Collections.Specialized.NameValueCollection queryParameters = HttpUtility.ParseQueryString(queryString);
            for (int i = 0; i < queryParameters.Count; ++i)
            {
                string key = queryParameters.GetKey(i);
                string value = queryParameters.Get(i);
                // A bare token such as "?wsdl" parses with a null key and the token as its value.
                // It becomes a flag named after the token, with value "True".
                if (key == null && value != null)
                {
                    key = value;
                    value = Boolean.TrueString;
                }
                if (key == null)
                {
                    HandlerException.ThrowNewServiceException("RESES_TDS_0004", queryString);
                }
                key = key.ToLower();
                if (!mDefaultValues.ContainsKey(key) && !key.Equals(TDSURL_URL_KEY) && !key.ToLower().Equals(TDSWSDL_QUERYOPTION))
                {
                    HandlerException.ThrowNewServiceException("RESES_TDS_0004", key);
                }
                mRuntimeValues.Add(key, value);
            }
        }

        /// <summary>
        /// The ruleset id is the part of the Via address after the endpoint address, with the query
        /// removed and a leading "/" ensured. The path parser must accept the result; its exception
        /// propagates to the caller.
        /// </summary>
        internal static String GetRulesetIdFromMessage(System.ServiceModel.Channels.Message message)
        {
            String pathFromEndpoint = message.Properties.Via.OriginalString;
            String withoutQueryString = pathFromEndpoint;
            if (!String.IsNullOrEmpty(message.Properties.Via.Query))
            {
                withoutQueryString = pathFromEndpoint.Remove(pathFromEndpoint.LastIndexOf(message.Properties.Via.Query));
            }

            // Assumes the Via address starts with the endpoint address's original string. Only the
            // length of that string is cut off; the prefix itself is not compared.
            string rulesetId = withoutQueryString.Substring(
                                    OperationContext.Current.EndpointDispatcher.EndpointAddress.Uri.OriginalString.Length);

            if (!rulesetId.StartsWith("/"))
            {
                rulesetId = "/" + rulesetId;
            }

            try
            {
                mPathParser.Parse(rulesetId);
                return rulesetId;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        
        /// <summary>
        /// Stores the ruleset id and the URL that requests the WSDL. The Via string is kept whole,
        /// with its query. "wsdl" is appended after "?" when there is no query, or after "&amp;"
        /// when there is one, so "…/rs?trace" becomes "…/rs?trace&amp;wsdl". If the query already
        /// holds "wsdl", the URL is used as it is.
        /// </summary>
        private void ComputeParams(System.ServiceModel.Channels.Message message)
        {
            String pathFromEndpoint = message.Properties.Via.OriginalString;
            String withoutQueryString = pathFromEndpoint;

            mRuntimeValues[TDS_RULESETID_KEY] = GetRulesetIdFromMessage(message);
            if (mRuntimeValues.Keys.Contains(TDSWSDL_QUERYOPTION))
            {
                mRuntimeValues[TDS_WSDL_URL_KEY] = withoutQueryString;
            }
            else if (String.IsNullOrEmpty(message.Properties.Via.Query))
            {
                mRuntimeValues[TDS_WSDL_URL_KEY] = withoutQueryString + "?" + TDSWSDL_QUERYOPTION;
            }
            else
            {
                mRuntimeValues[TDS_WSDL_URL_KEY] = withoutQueryString + "&" + TDSWSDL_QUERYOPTION;
            }
        }

        /// <summary>
        /// The URL is read under its full configuration key and stored as "endpoint". The three
        /// flags are read under their short keys and kept only if they equal "True" or "False"
        /// exactly; this comparison is case-sensitive, so "true" or a missing setting becomes
        /// "False".
        /// </summary>
        internal static IDictionary<String, String> InitializeDefaultValue()
        {
            Dictionary<String, String> result = new Dictionary<String, String>();
            String tmp = ConfigurationManager.AppSettings.Get(TDSURL_CONFIG_KEY);
            if (tmp != null)
            {
                result.Add(TDSURL_URL_KEY, tmp);
            }

            tmp = ConfigurationManager.AppSettings.Get(TDSCACHED_KEY);
            if (String.IsNullOrEmpty(tmp) || !(tmp.Equals(System.Boolean.TrueString) || tmp.Equals(System.Boolean.FalseString)))
            {
                tmp = TDSCACHED_DEFAULT_VALUE;
            }
            result.Add(TDSCACHED_KEY, tmp);

            tmp = ConfigurationManager.AppSettings.Get(TDS_TOLOWER_KEY);
            if (String.IsNullOrEmpty(tmp) || !(tmp.Equals(System.Boolean.TrueString) || tmp.Equals(System.Boolean.FalseString)))
            {
                tmp = TDSTOLOWER_DEFAULT_VALUE;
            }
            result.Add(TDS_TOLOWER_KEY, tmp);

            tmp = ConfigurationManager.AppSettings.Get(TDS_TRACE_KEY);
            if (String.IsNullOrEmpty(tmp) || !(tmp.Equals(System.Boolean.TrueString) || tmp.Equals(System.Boolean.FalseString)))
            {
                tmp = TDSTRACE_DEFAULT_VALUE;
            }
            result.Add(TDS_TRACE_KEY, tmp);

            return result;
        }

        #endregion
        /// <summary>
        /// Instance of the path parser.
        /// </summary>
        private static readonly IPathParser mPathParser = new RepositoryFactoryImpl().GetPathParser();
        /// <summary>
        /// Holds this request's values, always under lowercase keys: query options, "rulesetid",
        /// "requesturl" and possibly "endpoint".
        /// </summary>
        private readonly IDictionary<String, String> mRuntimeValues = new Dictionary<string, string>();
    }
}
