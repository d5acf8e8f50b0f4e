using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Globalization;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.BusinessModel {
  /// <summary>
  /// Retrieves information about business types and their members.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The loader can load the members of types defined in an assembly that
  /// are understandable by the rule engine.
  /// </para>
  /// <para>
  /// The loader creates an application domain to load the model. The configuration of
  /// this application domain can be set using the property <c>ApplicationBase</c>.
  /// By default, the application base of the loader is the current directory of the
  /// process that created the loader.
  /// </para>
  /// </remarks>
  public class BomLoader : IDisposable
  {

    private bool _disposed;
    private readonly string _applicationBase;
    private AppDomain _domain;
    private ErrorMessageLog _messageLog;

    /// <summary>
    /// Creates an instance of a business model loader.
    /// </summary>
    public BomLoader() : this((string)null)
    {
    }

    /// <summary>
    /// Creates an instance of a business model loader.
    /// </summary>
    /// <param name="applicationBase">The application base of the loader.</param>
    /// <remarks>
    /// The application base of the loader is a directory which the loader uses to
    /// probe for necessary assemblies to load the model.
    /// If <c>applicationBase</c> is null or an empty string, then the loader uses the
    /// current directory of the process that creates the loader.
    /// </remarks>
    public BomLoader(string applicationBase)
    {
      _applicationBase = applicationBase;
    }

    /// <summary>
    /// The application domain that is used by this <c>BomLoader</c>.
    /// </summary>
    protected AppDomain AppDomain
    {
      get
      {
        // The domain is created lazily, on first use, and is then reused for every check and load
        // until Dispose unloads it.
        if (_domain == null)
        {
          _domain = CreateAppDomain();
        }
        return _domain;
      }
    }

    /// <summary>
    /// Reports the application base of the business object model loader.
    /// </summary>
    public string ApplicationBase
    {
      get
      {
        return _applicationBase; 
      }
    }

    /// <summary>
    /// Specifies where warning and error messages are logged.
    /// </summary>
    public ErrorMessageLog MessageLog
    {
      get { return _messageLog; } 
      set { _messageLog = value; }
    }

    ~BomLoader ()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Performs common finalization for everything that inherits from BomLoader.
    /// </summary>
    /// <param name="disposing">Indicates whether to release resources. If true, the method releases managed and unmanaged resources. If false, the method releases unmanaged resources only.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          if (_domain != null)
          {
            // The domain is unloaded only when Dispose is called explicitly; the finalizer path
            // skips it.
            AppDomain.Unload(_domain);
          }
        }
        _disposed = true;
      }
    }

    public string CheckModel(string modelPath, AssemblyNameCollection assemblies, AssemblyNameCollection changedAssemblies)
    {

      // The proxy is created inside the separate domain, so the assemblies it loads while checking
      // stay there and are released with the domain.
      var domain = AppDomain;

      BomLoaderProxy proxy = (BomLoaderProxy) domain.CreateInstanceAndUnwrap(typeof(BomLoaderProxy).Assembly.FullName, typeof(BomLoaderProxy).FullName);
      proxy.SetAssemblies(assemblies);

      ICollection msgs;

      string modelString;
      try
      {
        modelString = proxy.CheckModel(modelPath, changedAssemblies, out msgs);
      }
      catch
      {
        throw;
      }

      // Messages come back as a collection marshalled from the other domain and are replayed here
      // with this loader as the sender.
      if (_messageLog != null && msgs != null)
      {
        foreach (ErrorMessage msg in msgs)
        {
          _messageLog.Add(this, msg);
        }
      }

      return modelString;
    }

    public void LoadModel(BomModel model, AssemblyNameCollection asmReferences)
    {
      // This works in the current domain: when every referenced assembly is already loaded here,
      // types are imported directly without the separate domain.
      var domain = AppDomain.CurrentDomain;

      // check if the assemblies are already loaded
      var currentAsm = domain.GetAssemblies();
      SortedList loadedAsms = new SortedList();
      for (int i = 0; i < currentAsm.Length; ++ i)
      {
        // The list is keyed by full assembly name, so a reference matches only when name, version,
        // culture and key all agree.
        loadedAsms[currentAsm[i].FullName] = currentAsm[i];
      }
      bool needNewAssemblies = false;
      foreach (AssemblyName asmName in asmReferences)
      {
        if (!loadedAsms.Contains(asmName.FullName))
        {
          needNewAssemblies = true;
          break;
        }
      }
      if (needNewAssemblies)
      {
        string modelString = LoadModelFromDomain(asmReferences);
        BomUtilities.LoadModelFromString(model, modelString);
      } 
      else 
      {
        BomReflectionBuilder bomBuilder = new BomReflectionBuilder(model);
        foreach (AssemblyName asmName in asmReferences)
        {
          Assembly asm = (Assembly) loadedAsms[asmName.FullName];
          bomBuilder.ImportTypesFromAssembly(asm, false);
        }
      }

      if (BomModel.TraceSwitch.TraceInfo)
      {
        BomStatistics.GetSummary(model);
      }
    }

    private string LoadModelFromDomain(AssemblyNameCollection asmReferences)
    {
      var domain = AppDomain;

      BomLoaderProxy proxy = (BomLoaderProxy) domain.CreateInstanceAndUnwrap(typeof(BomLoaderProxy).Assembly.FullName, typeof(BomLoaderProxy).FullName);
      proxy.SetAssemblies(asmReferences);

      return proxy.CreateModelFromAssemblies();
    }

    private AppDomain CreateAppDomain()
    {
      AppDomainSetup setup = new AppDomainSetup();
      setup.ApplicationName = "BomLoader";
      setup.ApplicationBase = _applicationBase;

      // The private bin path points at the host's base directory so that the loader's own
      // assemblies can be probed from the new domain.
      setup.PrivateBinPath = AppDomain.CurrentDomain.BaseDirectory;
      setup.LoaderOptimization = LoaderOptimization.SingleDomain;

      AppDomain domain = AppDomain.CreateDomain("ModelLoaderDomain", null, setup);

      return domain;
    }

    /// <summary>
    /// This method is meant to be called from an executable which can load the main
    /// domain assemblies to create the business model for resources.
    /// </summary>
    public static string LoadModelFromAssembly(Assembly asm, object arg)
    {
      BomModel model = new BomModel(asm.GetName().Name);
      model.LoadModel(asm);

      if (model.Localizable)
      {
        ResourceManager resMgr = new ResourceManager("Model", asm);


        model.ResourceManager = new BomResourceManager(c => resMgr);
        if (arg is CultureInfo)
        {
          model.Language = (CultureInfo) arg;
        }
        // The texts are captured while the model is still localizable and written back once
        // localization is off. Duplicate unique names make Hashtable.Add throw.
        Hashtable uniqueId2Text = new Hashtable();
        foreach (BomType type in model.SelectTypes().Where (t => !t.IsExternal))
        {
          string text = type.DisplayText;
          if (text != null)
          {
            uniqueId2Text.Add(type.UniqueName, text);
          }
          foreach (BomRuntimeMember member in type.RuntimeMembers)
          {
            text = member.DisplayText;
            if (text != null)
            {
              uniqueId2Text.Add(member.UniqueName, text);
            }
          }
        }

        // Turning localization off before reassigning the texts makes them plain text, so they are
        // serialized with the model.
        model.Localizable = false;
        foreach (BomType type in model.SelectTypes().Where (t => !t.IsExternal))
        {
          type.DisplayText = (string) uniqueId2Text[type.UniqueName];
          foreach (BomRuntimeMember member in type.RuntimeMembers)
          {
            member.DisplayText = (string) uniqueId2Text[member.UniqueName];
          }
        }
      }
      return BomUtilities.ModelToString (model);
    }

    /// <summary>
    /// Tries a full-name load, then the code base, and last a partial-name load; the first two
    /// swallow every failure.
    /// </summary>
    internal static Assembly LoadAssembly(AssemblyName asmName)
    {
      Assembly asm = null;
      try
      {
        asm = Assembly.Load(asmName);
      }
      catch
      {
      }
      if (asm == null)
      {
        try
        {
          asm = Assembly.LoadFrom(asmName.CodeBase);
        }
        catch (Exception)
        {
        }
      }
      if (asm == null)
      {
        asm = Assembly.LoadWithPartialName(asmName.Name);
      }
      return asm;
    }
  }

  internal class CrossDomainMessageHandler : IErrorMessageHandler
  {

    public CrossDomainMessageHandler()
    {
    }

    public void MessageAdded(object sender, ErrorMessageEventArgs args)
    {
      messages.Add(args.Message);
    }

    internal ArrayList messages = new ArrayList();
  }
}
