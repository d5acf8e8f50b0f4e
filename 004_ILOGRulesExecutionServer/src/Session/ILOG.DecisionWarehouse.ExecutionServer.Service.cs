/*
 * Exposes a rule execution service over WCF and converts rule parameters between CLR objects and
 * XML. RuleSessionService is one instance called concurrently. It answers HTTP GET with a
 * ruleset's WSDL, which an XSLT renders as HTML unless the WSDL query option is present. For POST
 * or PUT it splits the body into a ruleflow name and raw parameter XML fragments, runs them
 * through the execution unit and returns a SOAP 1.1 message. Ruleset change notifications arrive
 * through a WMI subscriber and are forwarded to the execution unit. LocalRuleSessionProvider
 * lazily hands out one shared session, and SerializerHelper writes response documents and reads
 * parameters, caching type mappings and XmlSerializer instances in a dictionary the caller passes
 * by reference.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Principal;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Configuration.Install;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Syndication;

using ILOG.Rules.ExecutionServer.Execution.Properties;
using ILOG.Rules.ExecutionServer.Session;
using ILOG.Rules.ExecutionServer.Xu;
using ILOG.Rules.ExecutionServer.Util;
using ILOG.Rules.ExecutionServer.Model.Notification;


namespace ILOG.Rules.ExecutionServer.Session
{
  /// <summary>
  /// The rule session service
  /// </summary>
  [ServiceBehavior(IncludeExceptionDetailInFaults = true,
                   InstanceContextMode = InstanceContextMode.Single,
                   ConcurrencyMode = ConcurrencyMode.Multiple
                  )]
  public class RuleSessionService : IRuleSessionContract
  {
    /// <summary>
    /// Raises ReceiveNotification for ruleset changes; it is subscribed and started during
    /// construction.
    /// </summary>
    private WMIEventNotificationSubscriber notifier;
    /// <summary>
    /// The execution unit
    /// </summary>
    private ExecutionUnit xu;
    /// <summary>
    /// Name of the assembly holding this class; its Version is logged at startup and passed to
    /// every XSLT as PRODUCT-VERSION.
    /// </summary>
    private AssemblyName assName;
    /// <summary>
    /// Static, so all service instances share one compiled viewer that turns WSDL into HTML; each
    /// construction loads the stylesheet into it again.
    /// </summary>
    private static System.Xml.Xsl.XslCompiledTransform xsltWsdlViewer;
    /// <summary>
    /// Static transform that renders an exception message as the HTML error page returned for
    /// failed GET requests.
    /// </summary>
    private static System.Xml.Xsl.XslCompiledTransform xsltError;

    /// <summary>
    /// Kept from construction; the same flag is handed to the ExecutionUnit constructor.
    /// </summary>
    internal bool useLocalAppDomain;

    /// <summary>
    /// Initializes a new instance of the RuleSessionService class.
    /// </summary>
    public RuleSessionService()
    {
      // The default is false, as used by HtdsService and LocalRuleSessionProvider.
      this.useLocalAppDomain = false;
      Initialize(false);
    }

    public RuleSessionService(Boolean useLocalAppDomain)
    {
      this.useLocalAppDomain = useLocalAppDomain;
      Initialize(useLocalAppDomain);
    }

    private void Initialize(Boolean useLocalAppDomain)
    {
      // Created before the notifier starts, so a notification that arrives at once finds xu set
      // instead of being ignored by the null checks in the ruleset handlers.
      xu = new ILOG.Rules.ExecutionServer.Xu.ExecutionUnit(useLocalAppDomain);
      try
      {
        this.notifier = new WMIEventNotificationSubscriber();
        this.notifier.EventNotifier += new WMIEventNotificationSubscriber.NotificationEventHandler(this.ReceiveNotification);

        this.notifier.StartNotification();
      }
      catch (Exception ex)
      {
        // A failure to subscribe or start becomes a service exception, so construction fails
        // instead of running without notifications.
        HandlerException.ThrowNewServiceException("RESES_WMI_NOTIFICATION_0001", ex);
      }

      assName = this.GetType().Assembly.GetName(); 
      try
      {
        ILOG.Rules.ExecutionServer.Session.Logging.LoggingUtil.LogInfo(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0015", assName.Version));
      }
      catch (System.TypeInitializationException ex)
      {
        // A TypeInitializationException while logging the startup message is reported under the
        // configuration error code, failing construction.
        HandlerException.ThrowNewServiceException("RESES_CONFIG_0002", (object[])null, ex, false);
      }

      // The transform object is created once per process; only its stylesheet is loaded again
      // below.
      if (xsltWsdlViewer == null)
      {
        xsltWsdlViewer = new System.Xml.Xsl.XslCompiledTransform();
      }
      try
      {
        System.IO.Stream xslStream = new System.IO.MemoryStream(ILOG.Rules.ExecutionServer.Execution.Properties.ExecutionCodeMessage.GetXSLTWSDLViewer());

        System.Xml.XmlReader xr = System.Xml.XmlReader.Create(xslStream);
        // TrustedXslt enables the document() function and embedded script in the stylesheet; the
        // null resolver means no external imports or includes are resolved.
        xsltWsdlViewer.Load(xr, System.Xml.Xsl.XsltSettings.TrustedXslt, null);
      }
      catch (Exception ex)
      {
        HandlerException.ThrowNewServiceException("RESES_TDS_0006", new string[] { "XSDLWsldViewer" }, ex, false);
      }

      if (xsltError == null)
      {
        xsltError = new System.Xml.Xsl.XslCompiledTransform();
      }
      try
      {
        System.IO.Stream xslStream = new System.IO.MemoryStream(ILOG.Rules.ExecutionServer.Execution.Properties.ExecutionCodeMessage.GetXSLTError());
        System.Xml.XmlReader xr = System.Xml.XmlReader.Create(xslStream);
        xsltError.Load(xr, System.Xml.Xsl.XsltSettings.TrustedXslt, null);
      }
      catch (Exception ex)
      {
        HandlerException.ThrowNewServiceException("RESES_TDS_0006", new string[] { "XSDLWsldViewer" }, ex, false);
      }
    }

    /// <summary>
    /// Gets the execution unit.
    /// </summary>
    /// <value>The execution unit.</value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ILOG.Rules.ExecutionServer.Xu.ExecutionUnit Xu
    {
      get
      {
        return xu;
      }
      // Setting xu to null makes every request method throw through CheckSessionReleased and makes
      // the ruleset handlers do nothing.
      internal set
      {
        xu = value;
      }
    }

    /// <summary>
    /// Handles the requests to get the WSDL
    /// </summary>
    /// <param name="options">the request options</param>
    /// <returns>the WSDL</returns>
    private Message GetWsdl(Dictionary<String, String> options)
    {
      CheckSessionReleased();
      // The execution unit keeps Callback per thread, so with ConcurrencyMode.Multiple each
      // request runs the callback that it set.
      xu.Callback = new ExecutionUnit.ExecutionCallback(xu.GetWsdlCallback);

      // Both the ruleset id and URL keys must be in options, or the indexer throws
      // KeyNotFoundException, which ExecuteDecisionService turns into a 400 error page.
      WsdlResponse response = (WsdlResponse)xu.ExecuteCallback(new WsdlRequest(options[DecisionServiceConfigurator.TDS_RULESETID_KEY], options[DecisionServiceConfigurator.TDSURL_URL_KEY], options));
      string xml = response.Response;
      HttpResponseMessageProperty httpResponse = new HttpResponseMessageProperty();
      httpResponse.StatusCode = System.Net.HttpStatusCode.OK;
      String output = xml;
      // With the WSDL query option present, the raw WSDL is returned as XML; otherwise it is
      // rendered into an HTML page.
      if (!options.ContainsKey(DecisionServiceConfigurator.TDSWSDL_QUERYOPTION))
      {
        //transformation XSLT
        Dictionary<String, String> opt = new Dictionary<string, string>();
        opt.Add("WSDL-URL", options[DecisionServiceConfigurator.TDS_WSDL_URL_KEY]);
        opt.Add("RULESETPATH", options[DecisionServiceConfigurator.TDS_RULESETID_KEY]);
        // WSDL-URL and RULESETPATH become XSLT parameters next to PRODUCT-VERSION, which ApplyXslt
        // adds itself.
        output = ILOG.Rules.ExecutionServer.Xu.SerializerHelper.ApplyXslt(xsltWsdlViewer, xml, assName.Version.ToString(), opt);
        httpResponse.Headers.Add(System.Net.HttpResponseHeader.ContentType, "text/html;");
      }
      else
      {
        httpResponse.Headers.Add(System.Net.HttpResponseHeader.ContentType, "text/xml;");
      }

      System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(output));
      // MessageVersion.None sends the body with no SOAP envelope, as plain HTTP content.
      Message responseMessage = Message.CreateMessage(MessageVersion.None, "DecisionServiceReply", xmlReader);
      responseMessage.Properties.Add(HttpResponseMessageProperty.Name, httpResponse);
      return responseMessage;
    }

    /// <summary>
    /// Single entry point for all HTTP verbs: GET serves the WSDL, POST and PUT execute a decision,
    /// any other verb gets 405, and a message without HTTP request properties is refused with
    /// InvalidOperationException.
    /// </summary>
    public Message ExecuteDecisionService(Message request)
    {
      Message responseMessage = null;
      try
      {
        // Get HTTP request properties
        object httpRequestProperty;
        if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out httpRequestProperty))
        {
          HttpRequestMessageProperty httpRequest = httpRequestProperty as HttpRequestMessageProperty;
          if (String.Equals("GET", httpRequest.Method, StringComparison.OrdinalIgnoreCase))
          {
            // Get Wsdl
            try
            {
              DecisionServiceConfigurator configurator = new DecisionServiceConfigurator(httpRequest.QueryString, request);
              responseMessage = this.GetWsdl(configurator.Options);
              return responseMessage;
            }
            catch (Exception e)
            {
              ILOG.Rules.ExecutionServer.Session.Logging.LoggingUtil.LogError(e.ToString());
              // The message is escaped before being wrapped in a string element, so characters
              // such as < or & in it keep the document well-formed for the error XSLT.
              String responseInError = ILOG.Rules.ExecutionServer.Xu.SerializerHelper.ApplyXslt(xsltError, "<string>" + System.Security.SecurityElement.Escape(e.Message) + "</string>", assName.Version.ToString(), null);
              System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(responseInError));
              responseMessage = Message.CreateMessage(MessageVersion.None, String.Empty, xmlReader);
              HttpResponseMessageProperty responseError = new HttpResponseMessageProperty();
              responseError.Headers.Add(System.Net.HttpResponseHeader.ContentType, "text/html;");
              // Every GET failure, including a missing option, is answered as 400 with an HTML
              // page rather than a fault.
              responseError.StatusCode = System.Net.HttpStatusCode.BadRequest;
              responseMessage.Properties.Add(HttpResponseMessageProperty.Name, responseError);
              return responseMessage;
            }
          }
          else if (String.Equals("PUT", httpRequest.Method, StringComparison.OrdinalIgnoreCase) 
                   || string.Equals("POST", httpRequest.Method, StringComparison.OrdinalIgnoreCase))
          {
            try
            {
              responseMessage = ExecuteRuleRequest(request);

              HttpResponseMessageProperty httpResponse = new HttpResponseMessageProperty();
              httpResponse.StatusCode = System.Net.HttpStatusCode.OK;
              httpResponse.Headers.Add(System.Net.HttpResponseHeader.ContentType, "text/xml;");
              httpResponse.Headers.Add("SOAPAction", "\"ExecuteDecisionService\"");
              // Set through the indexer so a response property already on the message is replaced
              // rather than causing a duplicate-key error from Add.
              responseMessage.Properties[HttpResponseMessageProperty.Name] = httpResponse;
            }
            catch (FaultException ex)
            {
              // Faults are rethrown as they are, so the general handler below does not wrap them
              // again.
              throw ex;
            }
            catch (Exception ex)
            {
              // Throw new managed exception that will create a fault with a summary of the raised exception
              DecisionServiceHandlerException.ThrowNewServiceException(ex, true);
            }
          }
          else
          {
            // Unsupported verbs get 405 with an empty-string body and no SOAP envelope.
            responseMessage = Message.CreateMessage(MessageVersion.None, String.Empty, String.Empty);
            HttpResponseMessageProperty responseMethodNotAllowed = new HttpResponseMessageProperty();
            responseMethodNotAllowed.StatusCode = System.Net.HttpStatusCode.MethodNotAllowed;
            responseMessage.Properties.Add(HttpResponseMessageProperty.Name, responseMethodNotAllowed);
          }
        }
        else
        {
          throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TDS_0007"));
        }
      }
      catch (Exception ex)
      {
        // Every exception leaving this method is logged here before it is rethrown.
        ILOG.Rules.ExecutionServer.Session.Logging.LoggingUtil.LogError(ex.ToString());
        throw ex;
      }
      return responseMessage;
    }

    /// <summary>
    /// Reads the ruleset id and body parameters from the SOAP request, runs the decision service on
    /// the execution unit and wraps the response XML in a SOAP 1.1 message under the
    /// ExecuteDecisionService action; any failure becomes a service exception summarising it.
    /// </summary>
    private Message ExecuteRuleRequest(Message request)
    {
      string[] parameters;
      string ruleflowName;

      Message message = null;

      try
      {
        this.CheckSessionReleased();
        string rulesetPath = DecisionServiceConfigurator.GetRulesetIdFromMessage(request);

        // GetReaderAtBodyContents can be used only once per message, so nothing after this step
        // can read the body again.
        ExtractParametersFromMessage(request, out ruleflowName, out parameters);

        // ExecuteCallback returns a DecisionServiceResponse whose Response string
        // ResponseBodyWriter writes as the message body.
        xu.Callback = new ExecutionUnit.ExecutionCallback(xu.ExecuteDecisionServiceCallback);
        DecisionServiceResponse decisionServiceResponse = (DecisionServiceResponse)xu.ExecuteCallback(
          new DecisionServiceRequest(
          rulesetPath,
          ruleflowName,
          parameters));

        message = Message.CreateMessage(
          MessageVersion.Soap11,
          "ExecuteDecisionService",
          new ResponseBodyWriter(decisionServiceResponse.Response));
      }
      catch (Exception ex)
      {
        // Throw new managed exception that will create a fault with a summary of the raised exception
        DecisionServiceHandlerException.ThrowNewServiceException(ex, true);
      }

      return message;
    }

    /// <summary>
    /// Walks the body's top-level nodes. The element named ILOG.Rules.RuleflowName gives the
    /// ruleflow name as its inner XML, and every other element is kept whole as its outer XML, in
    /// document order. For a body holding RuleflowName, then a and b elements, the result is the
    /// ruleflow text plus two strings, the full a and b elements. Without a RuleflowName element
    /// the name stays null.
    /// </summary>
    private static void ExtractParametersFromMessage(Message message, out string ruleflowName, out string[] requestValue)
    {
      ruleflowName = null;
      
      List<string> parameters = new List<string>();
      using (System.Xml.XmlDictionaryReader xdr = message.GetReaderAtBodyContents())
      {
        // Moves onto the first body node; each ReadInnerXml or ReadOuterXml call then advances
        // past the node it read, which is what drives the loop.
        xdr.Read();
        while (!xdr.EOF)
        {
          if (xdr.LocalName.Equals("ILOG.Rules.RuleflowName"))
          {
            // A second element of this name replaces the value taken from the first.
            ruleflowName = xdr.ReadInnerXml();
          }
          else
          {
            string tempValue = xdr.ReadOuterXml();
            // Nodes that are not elements, such as whitespace between parameters, read as an empty
            // string and are dropped.
            if(!string.IsNullOrEmpty(tempValue))
            {
              parameters.Add(tempValue);
            }
          }
        }
      }

      requestValue = parameters.ToArray();
    }

    /// <summary>
    /// Execute the requests.
    /// </summary>
    /// <param name="request">
    /// The execution request.
    /// </param>
    /// <returns>
    /// The response.
    /// </returns>
    public ExecutionResponse Execute(ExecutionRequest request)
    {
      // Rejects calls after the execution unit has been cleared.
      CheckSessionReleased();

      xu.Callback = new ExecutionUnit.ExecutionCallback(xu.ExecuteRulesetExecution);

      ExecutionResponse response = null;
      try
      {
        // The request goes to the execution unit unchanged; every failure, whatever its type, is
        // wrapped in a RuleSessionException and reported under one session error code.
        response = (ExecutionResponse)xu.ExecuteCallback(request);
      }
      catch (Exception ex)
      {
        RuleSessionException rse = new RuleSessionException(ex);
        HandlerException.ThrowNewServiceException("RESES_SESSION_0001", rse);
      }
      return response;
    }

    /// <summary>
    /// Guards the request entry points; the InvalidOperationException carries no message.
    /// </summary>
    private void CheckSessionReleased()
    {
      if (xu == null)
      {
        throw new InvalidOperationException();
      }
    }

    #region IRuleSessionControl Members

    #region observer

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void NotifyUpdate(String rulesetPath)
    {
      // These notification handlers are skipped once xu has been cleared, instead of throwing like
      // the request methods.
      if (xu != null)
      {
        ILOG.Rules.ExecutionServer.Session.Logging.LoggingUtil.LogInfo(ExecutionCodeMessage.GetMessage("RESES_RULESET_0001", rulesetPath));
        xu.NotifyUpdate(rulesetPath);
      }
    }

    public void AddRuleset(String rulesetPath)
    {
      if (xu != null)
      {
        ILOG.Rules.ExecutionServer.Session.Logging.LoggingUtil.LogInfo(ExecutionCodeMessage.GetMessage("RESES_RULESET_0004", rulesetPath));
        xu.AddRuleset(rulesetPath);
      }
    }

    public void RemoveRuleset(String rulesetPath)
    {
      if (xu != null)
      {
        ILOG.Rules.ExecutionServer.Session.Logging.LoggingUtil.LogInfo(ExecutionCodeMessage.GetMessage("RESES_RULESET_0006", rulesetPath));
        xu.RemoveRuleset(rulesetPath);
      }
    }

    public void UpdateRulesetProperties(String rulesetPath)
    {
      if (xu != null)
      {
        ILOG.Rules.ExecutionServer.Session.Logging.LoggingUtil.LogInfo(ExecutionCodeMessage.GetMessage("RESES_RULESET_0005", rulesetPath));
        xu.UpdateRulesetProperties(rulesetPath);
      }
    }

    public void InvalidateAllRulesets()
    {
      if (xu != null)
      {
        ILOG.Rules.ExecutionServer.Session.Logging.LoggingUtil.LogInfo(ExecutionCodeMessage.GetMessage("RESES_RULESET_0007"));
        xu.InvalidateAllRulesets();
      }
    }

    #endregion

    /// <summary>
    /// Called by the WMI subscriber for each ruleset change and maps the operation onto the
    /// matching handler; INVALIDATE_ALL ignores rulesetPath, and an operation not listed does
    /// nothing.
    /// </summary>
    public void ReceiveNotification(String rulesetPath, RulesetNotificationEnum operation)
    {
      switch (operation)
      {
        case RulesetNotificationEnum.INVALIDATE_ALL:
          this.InvalidateAllRulesets();
          break;
        case RulesetNotificationEnum.ADD:
          this.AddRuleset(rulesetPath);
          break;
        case RulesetNotificationEnum.REMOVE:
          this.RemoveRuleset(rulesetPath);
          break;
        case RulesetNotificationEnum.UPDATE:
          this.NotifyUpdate(rulesetPath);
          break;
        case RulesetNotificationEnum.UPDATE_PROPERTIES:
          this.UpdateRulesetProperties(rulesetPath);
          break;
      }
    }
    #endregion
  }

  #region Class RuleSessionProvider

  /// <summary>
  /// Hands out one RuleSessionService shared by all callers and created on first use. The provider
  /// is itself a lazily built singleton reached through Provider, and both are guarded by the same
  /// static lock.
  /// </summary>
  public class LocalRuleSessionProvider : IRuleSessionProvider
  {
    /// <summary>
    /// Session provider - Singleton.
    /// </summary>
    static LocalRuleSessionProvider provider;

    /// <summary>
    /// Rule session - Singleton.
    /// </summary>
    private IRuleSessionContract mSession;

    /// <summary>
    /// Lock to stop multithreading problems
    /// </summary>
    private static SynchroObject hostLock = new SynchroObject("HostLock");

    private LocalRuleSessionProvider()
    {
    }

    /// <summary>
    /// Provides the provider
    /// </summary>
    public static LocalRuleSessionProvider Provider
    {
      get
      {
        try
        {
          // Taking the lock around the null check means threads arriving together all receive the
          // same instance.
          SynchroUtil.Lock("LocalRuleSessionProvider.CreateProvider", hostLock);
          if (provider == null)
          {
            provider = new LocalRuleSessionProvider();
          }
        }
        finally
        {
          SynchroUtil.Unlock("LocalRuleSessionProvider.CreateProvider", hostLock);
        }
        return provider;
      }
    }

    private IRuleSessionContract RuleSession
    {
      get
      {
        try
        {
          SynchroUtil.Lock("LocalRuleSessionProvider.GetRuleSession", hostLock);
          if (mSession == null)
          {
            // Built with the default constructor, so useLocalAppDomain is false.
            mSession = new RuleSessionService();
          }
        }
        finally
        {
          SynchroUtil.Unlock("LocalRuleSessionProvider.GetRuleSession", hostLock);
        }
        return mSession;
      }
    }

    #region [public] methods

    [Obsolete("Use the CreateSession() method.")]
    public IRuleSessionContract CreateSession(Binding binding, String serviceAddress)
    {
      return CreateSession();
    }

    public IRuleSessionContract CreateSession()
    {
      // Goes through the static provider rather than this instance, so Provider must have been
      // read first; each call returns the same session until ReleaseSession.
      return provider.RuleSession;
    }

    [Obsolete("Use the ReleaseSession() method.")]
    public void ReleaseSession(IRuleSessionContract pSession)
    {
      ReleaseSession();
    }

    public void ReleaseSession()
    {
      // Only drops the reference; the next CreateSession builds a new RuleSessionService with its
      // own execution unit and WMI subscriber.
      mSession = null;
    }

    #endregion
  }

  #endregion
  /// <summary>
  /// Prefix filtering lets this instance receive messages addressed to any URL under its endpoint
  /// address, not only the exact one.
  /// </summary>
  [ServiceBehavior(AddressFilterMode = AddressFilterMode.Prefix,
                  IncludeExceptionDetailInFaults = true,
                  InstanceContextMode = InstanceContextMode.Single)]
  public class HtdsService : RuleSessionService
  {
    public HtdsService()
      : base()
    {
    }
  }

}


namespace ILOG.Rules.ExecutionServer.Xu
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Diagnostics;

  using System.Security.Principal;
  using System.Text;
  using System.Web;
  using System.Web.Services;
  using System.Web.Services.Protocols;
  using System.Xml;
  using System.Xml.Serialization;
  using System.Xml.XPath;

  using System.Runtime.Serialization;
  using System.Runtime.Serialization.Formatters;
  using System.Runtime.Serialization.Formatters.Binary;

  using ILOG.Rules.ExecutionServer.Execution.Properties;
  using ILOG.Rules.ExecutionServer.Session;
  using System.IO;

  using System.Xml.Schema;

  using ILOG.Rules.ExecutionServer.Session.DecisionService;

  /// <summary>
  /// Static helpers; the serializer cache lives in the ListDictionary the caller owns and passes by
  /// reference, keyed by type full name.
  /// </summary>
  public class SerializerHelper
  {
    /// <summary>
    /// Builds the DecisionServiceResponse document as a string holding the fired rule count, the
    /// resolved ruleset path, the execution trace when present, then the ruleset's output
    /// parameters. The root is in the DecisionService namespace and declares the xsi and xsd
    /// prefixes used by the typed values below.
    /// </summary>
    public static string CreateResponseContent(
		  string resolvedRulesetPath,
		  ExecutionResponse response, RuleSet ruleset, 
		  ref ListDictionary serializerCache)
    {
      StringWriter writer = new StringWriter();
      XmlTextWriter xmlWriter = new XmlTextWriter(writer);
      xmlWriter.WriteStartElement("DecisionServiceResponse", 
		  "http://www.ilog.com/rules/DecisionService");

      xmlWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
      xmlWriter.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
      
      // Uses the short overload, so a value that cannot be serialized is skipped without error.
      SerializeObject(xmlWriter, response.RuleInstanceCount.GetType().FullName, 
		      "ILOG.Rules.FiredRulesCount", response.RuleInstanceCount, 
		      ref serializerCache);
      SerializeObject(xmlWriter, resolvedRulesetPath.GetType().FullName, 
		      "ILOG.Rules.RulesetPath", resolvedRulesetPath, 
		      ref serializerCache);

      if(response.Trace != null)
      {
        // The trace arrives already serialized; the children of its first ExecutionTrace element
        // are copied with WriteRaw, so they are not escaped again, into a new element in the
        // response namespace.
        XmlReader tempReader = XmlReader.Create(new System.IO.MemoryStream(new UTF8Encoding().GetBytes(response.Trace.SerializedExecutionTrace)));
        tempReader.ReadToFollowing("ExecutionTrace"); 
        xmlWriter.WriteStartElement("ILOG.Rules.ExecutionTrace", "http://www.ilog.com/rules/DecisionService");
        xmlWriter.WriteRaw(tempReader.ReadInnerXml());
        xmlWriter.WriteEndElement();
      }
      
      // In/out parameters are written before out-only parameters, each group in the ruleset's own
      // order. Any parameter the ruleset declares but the response lacks aborts the whole
      // response. A null value is written as an empty element marked xsi:nil, as an XmlSerializer
      // writes a null.
      foreach (KeyValuePair<String, String> parameter in ruleset.InOutParameters)
      {
        if (!response.RulesetParameters.Contains(parameter.Key))
        {
          throw new ApplicationException("Unknow Out Parameter found in the response");
        }
        // SerializeObject only sees the runtime type of the value, never the declared one.
        object parameterValue = response.RulesetParameters[parameter.Key];

        if (parameterValue == null)
        {
          WriteNilElement(xmlWriter, parameter.Key);
          continue;
        }
        SerializeObject(xmlWriter, parameterValue.GetType().FullName, 
			parameter.Key, parameterValue, ref serializerCache);
      }

      foreach (KeyValuePair<String, String> parameter in ruleset.OutParameters)
      {
        if (!response.RulesetParameters.Contains(parameter.Key))
        {
          throw new ApplicationException("Unknow Out Parameter found in the response");
        }
        object parameterValue = response.RulesetParameters[parameter.Key];

        if (parameterValue == null)
        {
          WriteNilElement(xmlWriter, parameter.Key);
          continue;
        }
        SerializeObject(xmlWriter, parameterValue.GetType().FullName, 
			parameter.Key, parameterValue, ref serializerCache);
      }
      xmlWriter.WriteEndElement();
      xmlWriter.Flush();
      return writer.ToString();
    }

    /// <summary>
    /// Writes an empty element marked xsi:nil="true", with the name encoded as SerializeObject
    /// encodes it, so nil and non-nil parameters get matching element names.
    /// </summary>
    private static void WriteNilElement(XmlWriter writer, string nameElement)
    {
      writer.WriteStartElement(XmlConvert.EncodeName(nameElement));
      writer.WriteAttributeString("xsi", "nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
      writer.WriteEndElement();
    }

    /// <summary>
    /// Looks the full name up in each assembly loaded in the current domain, in order, returning
    /// the first match; a type in an assembly not yet loaded, or an assembly-qualified name, gives
    /// null.
    /// </summary>
    public static Type GetParameterType(string typeName)
    {
      Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
      foreach (Assembly assembly in assemblies)
      {
        Type typeToSerialize = assembly.GetType(typeName);
        if(typeToSerialize != null)
        {
          return typeToSerialize;
        }
      }
      return null;
    }

    public static void SerializeObject(XmlWriter writer,
                                     string typeName,
                                     string nameElement, object param,
                                     ref ListDictionary serializerCache)
    {
      // Defaults: errors are swallowed and the root element goes in the DecisionService namespace.
      SerializeObject(writer,
                      typeName,
                      nameElement, param,
                      false,
                      true,
                      ref serializerCache);
    }

    /// <summary>
    /// Writes one value as an element named nameElement. A type that maps to an XML Schema built-in
    /// type is written directly with an xsi:type, so an int 5 named count becomes a count element
    /// with xsi:type xsd:int and text 5. Other types go through an XmlSerializer whose root is
    /// renamed to nameElement, kept in the type's cache entry per set of overrides.
    /// </summary>
    public static void SerializeObject(XmlWriter writer,
                                     string typeName,
                                     string nameElement, object param,
                                     bool throwError,
                                     bool decisionService,
                                     ref ListDictionary cacheObjects)
    {
      try
      {
        Type toSerializeType;
        string typeNamespace;
        string typeXmlName;
        XmlSerializer serializer = null;
        bool addSerializer = false;
        XmlAttributeOverrides myOverrides = null;

        //Cache system
        RulesetExecutionTdsCacheObject executionObjectCache = null;
        // The cache is read by typeName but written under the resolved type's FullName; the two
        // match when callers pass a Type.FullName, as CreateResponseContent does.
        if (cacheObjects.Contains(typeName))
        {
          executionObjectCache = (RulesetExecutionTdsCacheObject)cacheObjects[typeName];
        }

        if (executionObjectCache != null)
        {
          toSerializeType = executionObjectCache.CachedType;
          typeNamespace = executionObjectCache.XsdTypeNameSpace;
          typeXmlName = executionObjectCache.XsdTypeName;
        }
        else
        {
          // On the first sight of a type, its XSD name and namespace come from
          // XmlReflectionImporter; a null from GetParameterType makes the next line throw into the
          // catch block.
          toSerializeType = GetParameterType(typeName);
          System.Xml.Serialization.XmlReflectionImporter importer = new System.Xml.Serialization.XmlReflectionImporter();
          System.Xml.Serialization.XmlTypeMapping myXmlTypeMapping = importer.ImportTypeMapping(toSerializeType, toSerializeType.Namespace);
          typeNamespace = myXmlTypeMapping.XsdTypeNamespace;
          typeXmlName = myXmlTypeMapping.XsdTypeName;
        }

        // The XML Schema namespace marks a built-in type such as string, int or dateTime, which
        // WriteValue can write directly.
        if (typeNamespace.Equals("http://www.w3.org/2001/XMLSchema"))
        {
          writer.WriteStartElement(XmlConvert.EncodeName(nameElement));
          writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
          writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
          writer.WriteAttributeString("xsi", "type", null, "xsd:" + typeXmlName);
          writer.WriteValue(param);
          writer.WriteEndElement();
        }
        else
        {
          XmlAttributeOverrides overrides = new XmlAttributeOverrides();
          XmlAttributes xmlAttributes = new XmlAttributes();
          xmlAttributes.XmlType = new XmlTypeAttribute();
          xmlAttributes.XmlType.TypeName = toSerializeType.Name;
          xmlAttributes.XmlType.Namespace = typeNamespace;

          xmlAttributes.XmlRoot = new XmlRootAttribute();
          xmlAttributes.XmlRoot.ElementName = nameElement;
          // Decision service responses put every parameter in the DecisionService namespace; other
          // callers keep the type's own XSD namespace.
          if(decisionService)
          {
            xmlAttributes.XmlRoot.Namespace = "http://www.ilog.com/rules/DecisionService";
          }
          else
          {
            xmlAttributes.XmlRoot.Namespace = typeNamespace;
          }

          overrides.Add(toSerializeType, xmlAttributes);
          myOverrides = overrides;


          if (executionObjectCache != null)
          {
            // An XmlSerializer built with overrides is costly to create, so one is kept per
            // overrides in the cache entry and reused when GetSerializer returns it.
            serializer = executionObjectCache.GetSerializer(overrides);
          }

          if (serializer == null)
          {
            serializer = new XmlSerializer(toSerializeType, overrides);
            addSerializer = true;
          }
          else
          {
            addSerializer = false;
          }

          serializer.Serialize(writer, param);
        }

        // Type and XSD names are cached only after a write that did not throw, so later calls skip
        // the reflection import.
        if (executionObjectCache == null)
        {
          RulesetExecutionTdsCacheObject toCache = new RulesetExecutionTdsCacheObject(toSerializeType, typeXmlName, typeNamespace);
          cacheObjects[toSerializeType.FullName] = toCache;
        }

        if (myOverrides != null && serializer != null)
        {
          // Only a newly built serializer is added, so a reused one is not inserted twice.
          if (addSerializer)
          {
            ((RulesetExecutionTdsCacheObject)cacheObjects[toSerializeType.FullName]).Serializers.Add(myOverrides, serializer);
          }
        }
      }
      catch (Exception ex)
      {
        // With throwError false the failure is dropped and the caller goes on with the next value.
        if (throwError)
        {
          SerializationException se = new SerializationException(ExecutionCodeMessage.GetMessage("RESES_TDS_0009", nameElement, typeName) + ExecutionCodeMessage.GetCausedBy() + ex.Message);
          throw se;
        }
      }
    }

    

    /// <summary>
    /// Reads one parameter value from its XML fragment. Built-in XSD types are read as the content
    /// of the first element named with the encoded paramName in the DecisionService namespace.
    /// Other types use an XmlSerializer whose root name and namespace come from the fragment's
    /// first node. Any failure becomes a SerializationException naming the parameter and the type.
    /// </summary>
    public static object DeserializeObject(string strXml, string paramName, string typeName, ref ListDictionary cacheObjects)
    {
      System.IO.MemoryStream mySerialMemoryStream = null;
      
      try
      {          
        Type toDeserializeType;
        string typeNamespace;
        string typeXmlName;
        XmlSerializer serializer = null;
        bool addSerializer = true;
        XmlAttributeOverrides myOverrides = null;
        RulesetExecutionTdsCacheObject executionObjectCache = null;

        if (cacheObjects.Contains(typeName))
        {
          executionObjectCache = (RulesetExecutionTdsCacheObject)cacheObjects[typeName];
        }

        if (executionObjectCache != null)
        {
          toDeserializeType = executionObjectCache.CachedType;
          typeNamespace = executionObjectCache.XsdTypeNameSpace;
          typeXmlName = executionObjectCache.XsdTypeName;
        }
        else
        {
          toDeserializeType = GetParameterType(typeName);
          System.Xml.Serialization.XmlReflectionImporter importer = new System.Xml.Serialization.XmlReflectionImporter();
          System.Xml.Serialization.XmlTypeMapping myXmlTypeMapping = importer.ImportTypeMapping(toDeserializeType, toDeserializeType.Namespace);
          // A type outside any CLR namespace is put in the DecisionService namespace; otherwise
          // the importer's XSD namespace is used, or the CLR namespace when that is empty.
          if (toDeserializeType.Namespace == null)
          {
            typeNamespace = "http://www.ilog.com/rules/DecisionService";
          }
          else
          {
            typeNamespace = string.IsNullOrEmpty(myXmlTypeMapping.XsdTypeNamespace) ? toDeserializeType.Namespace : myXmlTypeMapping.XsdTypeNamespace;
          }
          typeXmlName = myXmlTypeMapping.TypeName;
        }
     
        mySerialMemoryStream = new System.IO.MemoryStream(SerializerHelper.StringToUTF8ByteArray(strXml));

        
        if (typeNamespace.Equals("http://www.w3.org/2001/XMLSchema"))
        {
          System.Xml.XmlDictionaryReader reader = System.Xml.XmlDictionaryReader.CreateTextReader(
            mySerialMemoryStream, new System.Xml.XmlDictionaryReaderQuotas());
          String tempName = XmlConvert.EncodeName(paramName);
          // If no such element exists, ReadElementContentAs throws and the catch reports it.
          reader.ReadToDescendant(tempName, "http://www.ilog.com/rules/DecisionService");
          if (executionObjectCache == null)
          {
            RulesetExecutionTdsCacheObject toCache = new RulesetExecutionTdsCacheObject(toDeserializeType, typeXmlName, typeNamespace);
            cacheObjects[toDeserializeType.FullName] = toCache;
          }
          return reader.ReadElementContentAs(toDeserializeType, null);            
        }
        else
        {
          XmlAttributeOverrides overrides = new System.Xml.Serialization.XmlAttributeOverrides();
          XmlAttributes xmlAttributes = new System.Xml.Serialization.XmlAttributes();
          xmlAttributes.XmlRoot = new XmlRootAttribute();
          xmlAttributes.XmlType = new XmlTypeAttribute();
          xmlAttributes.XmlType.TypeName = toDeserializeType.Name;
          XmlTextReader tempReader = new XmlTextReader(mySerialMemoryStream);
          // With no resolver, the reader fetches no external DTDs or entities while it reads the
          // root name.
          tempReader.XmlResolver = null;
          // Only the first node is read: a fragment whose root is p in namespace u gives root p in
          // u, and names are decoded, so an encoded root such as my_x0020_param yields my param
          // for the serializer.
          if (tempReader.Read())
          {
            xmlAttributes.XmlRoot.ElementName = XmlConvert.DecodeName(tempReader.LocalName);
            xmlAttributes.XmlRoot.Namespace = tempReader.NamespaceURI;
            xmlAttributes.XmlType.Namespace = typeNamespace;
            
          }
          overrides.Add(toDeserializeType, xmlAttributes);

          myOverrides = overrides;

          if (executionObjectCache != null)
          {
            serializer = executionObjectCache.GetSerializer(overrides);
          }              
          if (serializer == null)
          {
            serializer = new XmlSerializer(toDeserializeType, overrides);
            
          }
          else
          {
            addSerializer = false;
          }
          if (executionObjectCache == null)
          {
            RulesetExecutionTdsCacheObject toCache = new RulesetExecutionTdsCacheObject(toDeserializeType, typeXmlName, typeNamespace);
            cacheObjects[toDeserializeType.FullName] = toCache;
          }
          if(addSerializer)
          {
            ((RulesetExecutionTdsCacheObject)cacheObjects[toDeserializeType.FullName]).Serializers.Add(myOverrides, serializer);
          }

          // The probe reader has advanced the stream, so it is rewound before the serializer reads
          // the whole fragment.
          mySerialMemoryStream.Position = 0;
          return serializer.Deserialize(mySerialMemoryStream);
        }
      }
      catch (Exception ex)
      {
        SerializationException se = new SerializationException(ExecutionCodeMessage.GetMessage("RESES_TDS_0010", (object[])new string[] { paramName, typeName }) + ExecutionCodeMessage.GetCausedBy() + ex.Message);
        throw se;
      }
      finally
      {
        if (mySerialMemoryStream != null)
       {
          // Runs after both the returns and the throw above.
          mySerialMemoryStream.Close();
        }
      }

    }

    /// <summary>
    /// Returns str when it is already a valid XML name, otherwise its encoded form, so 1abc becomes
    /// _x0031_abc; if encoding also fails, str comes back unchanged.
    /// </summary>
    public static String EncodeNCName(String str)
    {
      try
      {
        XmlConvert.VerifyName(str);
        return str;
      }
      catch (XmlException)
      {
        try
        {
          return XmlConvert.EncodeName(str);
        }
        catch (XmlException)
        {
        }
      }
      return str;
    }

    public static byte[] StringToUTF8ByteArray(string pXmlString)
    {
      UTF8Encoding encoding = new UTF8Encoding();
      Byte[] byteArray = encoding.GetBytes(pXmlString);
      return byteArray;
    }

    internal static string UTF8ByteArrayToString(byte[] characters)
    {
      UTF8Encoding encoding = new UTF8Encoding();
      String constructedString = encoding.GetString(characters);
      return (constructedString);
    }

    /// <summary>
    /// Runs the stylesheet over the input XML with PRODUCT-VERSION and every option as parameters
    /// in the empty namespace; an option named PRODUCT-VERSION makes AddParam throw, since each
    /// parameter can be added only once.
    /// </summary>
    internal static String ApplyXslt(System.Xml.Xsl.XslCompiledTransform xslProcessor, String strToTransform, String version, Dictionary<String, String> options)
    {
      StringBuilder output = new StringBuilder();
      System.Xml.Xsl.XsltArgumentList argList = new System.Xml.Xsl.XsltArgumentList();
      argList.AddParam("PRODUCT-VERSION", "", version);
      if (options != null)
      {
        foreach (KeyValuePair<string, string> option in options)
        {
          argList.AddParam(option.Key, "", option.Value);
        }
      }
      xslProcessor.Transform(System.Xml.XmlReader.Create(new System.IO.StringReader(strToTransform)), argList, System.Xml.XmlWriter.Create(output));
      return output.ToString();
    }
  }
}
