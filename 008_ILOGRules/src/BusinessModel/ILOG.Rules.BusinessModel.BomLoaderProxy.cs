using System;
using System.Linq;
using System.Reflection;
using System.Collections;
using System.Security.Policy;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.BusinessModel {
  public class BomLoaderProxy : MarshalByRefObject
  {
    private readonly AssemblyNameCollection _assemblies;

    public BomLoaderProxy()
    {
      _assemblies = new AssemblyNameCollection();
      _assemblies.Loader = new AssemblyNameCollection.AssemblyLoader(BomLoader.LoadAssembly);
    }

    public void SetAssemblies(AssemblyNameCollection assemblies)
    {
      _assemblies.Clear();
      _assemblies.AddRange(assemblies);
    }

    #if !CSHARPTOJQBISCUIT
    [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    #endif
    public string CheckModel(string modelPath, AssemblyNameCollection changedAssemblies, out ICollection messages)
    {
      AppDomain appDomain = AppDomain.CurrentDomain;
      string resultModel = null; 
      InstallEventHandlers(appDomain);

      ErrorMessageLog msgLog = new ErrorMessageLog();
      CrossDomainMessageHandler handler = new CrossDomainMessageHandler();
      msgLog.Add(handler);

      try
      {

        BomModel model = new BomModel("Model");
        model.LoadModel(modelPath);

        ArrayList types2Import = new ArrayList();
        ArrayList typesWithChangedExtensions = new ArrayList();
        Hashtable typeTable = new Hashtable();
        Hashtable extendedTypes = new Hashtable();

        // Try to retrieve extended types contained in the changed assemblies
        // Those types should always be reloaded to detect Binding/Set changes on
        // the extended class (even if they are not extended by a new .NET type)
        // Also build an extended types table in order to avoid duplicate .NET type loading
        // in the loop after
        if (changedAssemblies != null)
        {
          changedAssemblies.Loader = new AssemblyNameCollection.AssemblyLoader(BomLoader.LoadAssembly);
          foreach (AssemblyName asmName in changedAssemblies)
          {

            // This will trigger unresolved assembly load
            // but we want to get the most precise status
            // for the type load process in the next step.

            Assembly asm = changedAssemblies.GetAssembly(asmName);
            if (asm == null)
            {
              continue;
            }

            Type[] asmTypes = asm.GetTypes();

            foreach (Type t in asmTypes)
            {
              ILOG.Rules.BusinessObjectModel.ExtendTypeAttribute extendTypeAttr = null;
              try
              {
                extendTypeAttr = ILOG.Rules.BusinessObjectModel.ExtendTypeAttribute.Get(t);
              }
              catch 
              {
                // Don't Care
              }
              
              string extendedTypeName;

              if (extendTypeAttr != null)
              {
                if (extendTypeAttr.IsSubtype)
                {
                  extendedTypeName = t.FullName;
                  extendedTypes[extendedTypeName] = null;
                }
                else
                {
                  extendedTypeName = extendTypeAttr.TypeName;
                }
                if (extendedTypeName != null && model.FindType(extendedTypeName) != null)
                {
                  typesWithChangedExtensions.Add(t);

                  if (!typeTable.Contains(extendedTypeName))
                  {
                    typeTable.Add(extendedTypeName, null);
                  }
                }
              }
            }
          }

        }

        types2Import.AddRange(typesWithChangedExtensions);

        // mark unresolved types
        foreach (BomType type in model.ToplevelTypes)
        {
          if (!type.IsExternal)
          {
            // This will trigger unresolved assembly load
            // but we want to get the most precise status
            // for the type load process in the next step.
            Type asmType = Type.GetType(type.FullName);

            if (asmType == null)
            {
              SetUnresolved(type, true);
            }
            else
            {
              SetUnresolved(type, false);

              bool isChanged = changedAssemblies == null || changedAssemblies.Contains(asmType.Assembly.FullName);

              if (!isChanged)
              {
                isChanged = typeTable.Contains(asmType.FullName);
              }

              if (isChanged && !extendedTypes.Contains(asmType.FullName))
              {
                // load the type to verify the definition contained in the file
                types2Import.Add(asmType);
              }
            }
          }
        }

        foreach (BomTypeExtender extender in model.TypeExtenders)
        {
          Type asmType = Type.GetType(extender.FullName);
          if (asmType == null)
          {
            BomMemberProperties.SetUnresolved(extender, true);
          }
        }

        BomModel referenceModel = new BomModel("ReferenceModel");
        BomReflectionBuilder bomBuilder = new BomReflectionBuilder(referenceModel);
        bomBuilder.MessageLog = msgLog;
        bomBuilder.ImportTypes(types2Import);

        model.CheckModel(referenceModel);

        foreach (BomTypeExtender extender in model.TypeExtenders.ToArray())
        {
          // If no method is defined, we don't need the extender definition
          if (BomMemberProperties.IsUnresolved(extender) && extender.MethodAttributes.Count == 0)
          {
            BomType bomType = extender.ExtendedType;
            if (bomType != null)
            {
              bool needExtender = false;
              foreach (BomRuntimeMember r in bomType.RuntimeMembers)
              {
                if (r.IsExtended)
                {
                  needExtender = true;
                  break;
                }
              }
              if (!needExtender)
              {
                model.TypeExtenders.Remove(extender);
              }
            }
          }
        }

        resultModel = BomUtilities.ModelToString(model);
      }
      catch (Exception ex)
      {
        string errMsg = "Unhandled exception while checking model: " + ex.Message;
        ErrorMessage errMessage = new ILOG.Rules.Utilities.ErrorMessage(ILOG.Rules.Utilities.ErrorMessageSeverity.Fatal, string.Empty, errMsg);
        errMessage.Exception = ex;
        msgLog.Add(this, errMessage);
      }
      finally
      {
        UninstallEventHandlers(appDomain);
      }

      messages = handler.messages;
      return resultModel;
    }

    private static void SetUnresolved(BomMember member, bool isUnresolved)
    {

      bool alreadyUnresolved = BomMemberProperties.IsUnresolved(member);

      if (alreadyUnresolved == isUnresolved)
      {
        return;
      }

      BomMemberProperties.SetUnresolved(member, isUnresolved);

      BomType aType = member as BomType;
      if (aType != null)
      {
        var en = aType.GetAllMembersEnumerator();
        while (en.MoveNext())
        {
          SetUnresolved((BomMember)en.Current, isUnresolved);
        }
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public string CreateModelFromAssemblies()
    {
      AppDomain appDomain = AppDomain.CurrentDomain;
      InstallEventHandlers(appDomain);
      BomModel model = new BomModel("Model");
      BomReflectionBuilder bomBuilder = new BomReflectionBuilder(model);

      try
      {
        foreach (AssemblyName asmName in _assemblies)
        {
          var asm = BomLoader.LoadAssembly(asmName);
          bomBuilder.ImportTypesFromAssembly(asm, false);
        }
      }
      catch (Exception ex)
      {
        throw new CheckBomException("Error while loading model: " + ex.Message, ex);
      }
      finally
      {
        UninstallEventHandlers(appDomain);
      }
      return BomUtilities.ModelToString(model);
    }

    private void InstallEventHandlers(AppDomain appDomain)
    {
      appDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
      appDomain.TypeResolve += new ResolveEventHandler(this.OnTypeResolve);
    }

    private void UninstallEventHandlers(AppDomain appDomain)
    {
      appDomain.AssemblyResolve -= new System.ResolveEventHandler(OnAssemblyResolve);
      appDomain.TypeResolve -= new System.ResolveEventHandler(OnTypeResolve);
    }

    private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
      return null;
    }

    private Assembly OnTypeResolve(object sender, ResolveEventArgs args)
    {
      foreach (AssemblyName asmName in _assemblies)
      {
        Assembly asm = _assemblies.GetAssembly(asmName.FullName);
        if (asm == null)
        {
          // assume that the loader can load all assemblies
          return null;
        }
        try
        {
          Type type = asm.GetType(args.Name);
          if (type != null)
          {
            return asm;
          }
        }
        catch
        {
        }
      }

      return null;
    }
  }
}
