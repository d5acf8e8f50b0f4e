/*
 * Builds BOM types inside a BomModel from .NET reflection metadata. ImportTypesFromAssembly hands
 * an assembly's types to ImportTypes, which splits the public types into extenders (types carrying
 * ExtendTypeAttribute) and ordinary types, resolves the ordinary ones first and then builds the
 * extenders against them. ResolveType is the common entry for every type reference: it reuses a
 * type already in the model or in the current batch, otherwise creates it, and walks declaring,
 * base, interface, nested and member types recursively. The resolvedTypes collection passed
 * through each call chain is the state shared by one batch. Types that are only referenced become
 * external shells without members until imported directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.Text;
using ILOG.Rules.BusinessObjectModel;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.BusinessModel
{
  /// <summary>
  /// Defines a class to import Java or .NET types from an assembly.
  /// </summary>
  public class BomReflectionBuilder : BomBuilder
  {
    /// <summary>
    /// Constructs a <code>BomReflectionBuilder</code> instance.
    /// </summary>
    /// <param name="model">The <code>BomModel</code> in which the types
    /// are imported</param>
    public BomReflectionBuilder(BomModel model) : base(model)
    {}

    /// <summary>
    /// Indicates whether the builder imports only public members in
    /// a public BOM type, or both public and private members so that
    /// the BOM type is defined as a partial type.
    /// </summary>
    public bool PartialTypes
    {
      get;
      set;
    }

    /// <summary>
    /// Imports a set of types from a specified .NET assembly.
    /// </summary>
    /// <param name="assembly">The <code>Assembly</code> containing the types
    /// to be imported</param>
    /// <param name="loadDependencies">If <code>true</code>, the builder 
    /// recursively imports types from an assembly's dependencies 
    /// (i.e. the assemblies it references, including its referenced 
    /// system assemblies).<br/>
    /// It does not import types that are already defined in the <code>BomModel</code>.</param>
    /// @exception BomException one or more types cannot be resolved 
    ///   because they are defined in an assembly not loaded in the current
    ///   application domain.
    public void ImportTypesFromAssembly(Assembly assembly, 
                                        bool loadDependencies)
    {
      // Loader errors are gathered here rather than thrown at once, so dependencies are still
      // processed before the caller sees the failure.
      StringBuilder errors = new StringBuilder();
      try
      {
        // GetTypes throws ReflectionTypeLoadException when any type cannot be loaded, and
        // ImportTypes is then never called, so no type of this assembly is imported.
        ImportTypes(assembly.GetTypes());
      }
      catch (ReflectionTypeLoadException typeExc)
      {        
        errors.Append(ShellResources.GetString("BomError.CannotLoadTypesError", assembly.FullName));
        // The message starts with one header line for the assembly, followed by each loader
        // exception message on its own line.
        foreach (Exception exc in typeExc.LoaderExceptions)
        {
          errors.Append(Environment.NewLine);
          errors.Append(exc.Message);
        }
      }

      // Dependencies are imported with loadDependencies set to false, so only direct references
      // are visited: if A references B and B references C, importing A with true imports A and B
      // but not C.
      if (loadDependencies)
      {
        foreach (AssemblyName asblyName in assembly.GetReferencedAssemblies())
        {
          try
          {
            Assembly dependency = Assembly.Load(asblyName);
            // A BomException from a dependency is swallowed by the catch below, so only the top
            // assembly's load errors reach the caller.
            ImportTypesFromAssembly(dependency, false);
          }
          catch
          {
            // We don't care if loading the assembly fails, 
            // this operation is not relevant anymore
          }
        }
      }

      // Thrown only after the dependency pass, so referenced assemblies are imported even when
      // this assembly had load errors.
      if (errors.Length > 0)
      {
        throw new BomException(errors.ToString());
      }
    }

    /// <summary>
    /// Imports a set of .NET types. 
    /// </summary>
    /// <param name="clrTypes">The <code>System.Type</code>s to be imported</param>
    public void ImportTypes(ICollection clrTypes)
    {
      // The finally block guarantees EndUpdate runs even when an import step throws, keeping
      // BeginUpdate and EndUpdate paired.
      Model.BeginUpdate();
      try
      {
        ArrayList extenders = new ArrayList();
        ArrayList toResolve = new ArrayList();
        foreach (Type clrType in clrTypes)
        {
          // Nested types report IsPublic as false even when declared public, so they are never
          // taken here and are reached only through their declaring type's ResolveNestedTypes.
          if (clrType.IsPublic)
          {
            // Extenders are set aside rather than imported as types; the remaining candidates must
            // be top-level types, which report MemberTypes.TypeInfo.
            if (IsExtender(clrType))
            {
              extenders.Add(clrType);
            }
            else if (clrType.MemberType == MemberTypes.TypeInfo)
            {
              toResolve.Add(clrType);
            }
          }
        }

        // One collection for the whole batch lets a type reached through several paths, such as a
        // base type shared by two imported classes, be created only once.
        BomTypeCollection resolvedTypes = new BomTypeCollection();
        foreach (Type clrType in toResolve)
        {
          ImportType(clrType, resolvedTypes);
        }
        // Extenders are built after all ordinary types so that their target types can be found in
        // resolvedTypes or the model.
        foreach (Type clrType in extenders)
        {
          ImportExtender(clrType, resolvedTypes);
        }
        UpdateExtendedTypes();
      }
      finally
      {
        Model.EndUpdate();
      }
    }

    /// <summary>
    /// Imports a .NET type.
    /// </summary>
    /// <param name="clrType">The <code>System.Type</code>to be imported</param>
    public void ImportType(Type clrType)
    {
      // Goes through the full batch path, so a non-public or nested type passed here is ignored
      // without error.
      ImportTypes(new Type[] { clrType });
    }

    /// <summary>
    /// Boot types are resolved as external shells, without the IsPublic filter and outside a
    /// BeginUpdate/EndUpdate bracket.
    /// </summary>
    internal void ImportBootTypes(IList types)
    {
      BomTypeCollection resolvedTypes = new BomTypeCollection();
      foreach (Type clrType in types)
      {
        ResolveType(clrType, true, resolvedTypes);
      }
    }

    private void ImportType(Type clrType, BomTypeCollection resolvedTypes)
    {
      // Generic type definitions and constructed generic types are skipped entirely at the top
      // level.
      if (!clrType.IsGenericType)
      {
        ResolveType(clrType, false, resolvedTypes);
      }
    }

    private static bool IsExtender(Type clrType)
    {
      // A type counts as an extender exactly when ExtendTypeAttribute.Get returns an attribute for
      // it.
      return ExtendTypeAttribute.Get(clrType) != null;
    }

    /// <summary>
    /// Imports an extender type.
    /// </summary>
    /// <param name="clrType">The .NET <code>System.Type</code> of 
    /// extender</param>
    public void ImportExtender(Type clrType, 
                               BomTypeCollection resolvedTypes)
    {
      // A failure while building the extender is turned into an error message rather than thrown,
      // and the extender is then not added to the model.
      BomTypeExtender extender = null;
      try
      {
        extender = CreateExtender(clrType, resolvedTypes);
      }
      catch (Exception e)
      {
        string msg = ShellResources.GetString("BomError.CannotCreateExtender",
                                              clrType.FullName,
                                              e.Message);
        // Logging is optional; with no MessageLog the extender is skipped without any message.
        if (MessageLog != null)
        {
          MessageLog.Add(this, new BomMessage(ErrorMessageSeverity.Error, string.Empty,
                                              msg, null));
        }
      }
      if (extender != null)
      {
        Model.TypeExtenders.Add(extender);
      }
    }

    private BomTypeExtender CreateExtender(Type clrType, 
                                           BomTypeCollection resolvedTypes)
    {
      ExtendTypeAttribute extenderAttribute = 
        ExtendTypeAttribute.Get(clrType);
      string extenderName = clrType.FullName;
      BomTypeExtender extender = new BomTypeExtender(Model,
                                                     extenderName,
                                                     extenderAttribute);
      // For a subtype extender a new BomExtendedType named after the extender is added to the
      // model, and the attribute is repointed to that name so later lookups target the subtype
      // instead of the original type.
      if (extenderAttribute.IsSubtype)
      {
        BomExtendedType extendedType = CreateExtendedSubtype(extender, 
                                                             resolvedTypes);
        if (extendedType == null)
        {
          string msg = ShellResources.GetString("BomError.CannotCreateExtendedType",
                                                extender.ExtendedTypeName);
          if (MessageLog != null)
          {
            MessageLog.Add(this, new BomMessage(ErrorMessageSeverity.Error, string.Empty,
                                                msg,
                                                extender.FullName));
          }
        }
        else
        {
          Model.AddType(extendedType);
          extenderAttribute.SetTypeName(extendedType.FullName);
        }
      }

      // With isExtender true, FilterMemberInfo drops all fields and properties and keeps only
      // methods that carry an ExtenderMethodAttribute.
      BomRuntimeMemberCollection members = CreateRuntimeMembers(clrType, extender, 
                                                                true, resolvedTypes);

      extender.SetRuntimeMembers(members);

      // GetMethods returns public methods, inherited ones included; only those with an
      // ExtenderMethodAttribute are processed further.
      MethodInfo[] clrMethods = clrType.GetMethods();
      foreach (MethodInfo clrMethod in clrMethods)
      {
        ExtenderMethodAttribute extenderMethodAttr =
          ExtenderMethodAttribute.Get(clrMethod);
        if (extenderMethodAttr != null)
        {
          // The same key, "{declaring type}.{name}({parameters})", is stored in the attribute and
          // used to look the method up in the extender's runtime members.
          string methodName =
            string.Format(CultureInfo.InvariantCulture,
                          "{0}.{1}({2})",
                          clrMethod.DeclaringType.FullName,
                          clrMethod.Name,
                          BomUtilities.GetParametersString(clrMethod.GetParameters()));
          extenderMethodAttr.MethodName = methodName;
          string msg = null;

          // A MatchingCriteriaAttribute gets its category computed from the method signature
          // before being accepted.
          if (extenderMethodAttr is MatchingCriteriaAttribute)
          {
            // The matching category of a matching criteria method is
            // an immutable property because it is automatically determined by
            // the builder and its value cannot be changed by the BRL writer.
            // Therefore, it is better to set it now.
            BomMethod matchingMethod =
              extender.RuntimeMembers[methodName] as BomMethod;
            MatchingCategory category = GetMatchingCategory(extender, matchingMethod);
            ((MatchingCriteriaAttribute)extenderMethodAttr).Category = category;

            // An Error category or a category the extender cannot take again yields a warning, and
            // that attribute is left out while the rest are still processed.
            if (category == MatchingCategory.Error)
            {
              msg = ShellResources.GetString("BomError.BadMatchingCategory",
                                             methodName);
            }
            else if (!(extender.MethodAttributes.CanAddMatching(category)))
            {
              msg = ShellResources.GetString("BomError.MatchingMethodConflict",
                                             methodName);
            }
          }

          // Only attributes that produced no message are attached to the extender.
          if (msg == null)
          {
            extender.MethodAttributes.Add(extenderMethodAttr);
          }
          else if (MessageLog != null)
          {
            MessageLog.Add(this, new BomMessage(ErrorMessageSeverity.Warning, 
                                                string.Empty,
                                                msg,
                                                methodName));
          }
        }
      }

      return extender;
    }

    internal BomExtendedType CreateExtendedSubtype(BomTypeExtender extender,
                                                   BomTypeCollection resolvedTypes)
    {
      BomType extendedType;
      // An explicit target Type is resolved (and created as an external shell if needed);
      // otherwise the target is looked up by name, first among types of the current batch and then
      // in the model.
      if (extender.ExtendAttribute.ExtendedType != null)
      {
        extendedType = ResolveType(extender.ExtendAttribute.ExtendedType, true, resolvedTypes);
      }
      else
      {
        extendedType = resolvedTypes[extender.ExtendedTypeName] ??
                       Model.FindType(extender.ExtendedTypeName);
      }
      if (extendedType == null)
      {
        if (MessageLog != null)
        {
          string msg = ShellResources.GetString("BomError.CannotFindExtenderTarget",
                                                extender.FullName,
                                                extender.ExtendedTypeName);
          MessageLog.Add(this, new BomMessage(ErrorMessageSeverity.Warning, 
                                              string.Empty,
                                              msg,
                                              extender.FullName));
        }
        // Returning null makes CreateExtender log a further error and skip registering the
        // subtype.
        return null;
      }
      BomExtendedType extendedSubtype =
        new BomExtendedType(extendedType, extender.FullName);
      return extendedSubtype;
    }

    /// <summary>
    /// Arrays, by-ref and pointer types are unwrapped to their element type: List&lt;int&gt;[] is
    /// generic because List&lt;int&gt; is, while int[][] unwraps to int and is not.
    /// </summary>
    private static bool IsGenericType(Type clrType)
    {
      if (clrType != null)
      {
        if (clrType.HasElementType)
        {
          return IsGenericType(clrType.GetElementType());
        }
        else
        {
          return clrType.IsGenericType;
        }
      }
      return false;
    }

    /// <summary>
    /// A method counts as generic if it is itself generic or if its return type or any parameter
    /// type is generic, e.g. void Add(List&lt;string&gt; items).
    /// </summary>
    private static bool IsGenericMethod(MethodInfo clrMethod)
    {
      if (clrMethod.IsGenericMethod)
      {
        return true;
      }
      else if (IsGenericType(clrMethod.ReturnType))
      {
        return true;
      }
      else
      {
        foreach (ParameterInfo param in clrMethod.GetParameters())
        {
          if (IsGenericType(param.ParameterType))
          {
            return true;
          }
        }
      }
      return false;
    }

    private static bool IsGenericField(FieldInfo clrField)
    {
      return IsGenericType(clrField.FieldType);
    }

    /// <summary>
    /// Members inherited from a base type are rejected here; they belong to the BomType of the type
    /// that declares them.
    /// </summary>
    private static bool FilterMemberInfo(MemberInfo clrInfo, bool isExtender)
    {
      if (clrInfo.DeclaringType != clrInfo.ReflectedType)
      {
        return false;
      }
      switch (clrInfo.MemberType)
      {
        // Nested types must be public or nested public and non-generic.
        case MemberTypes.TypeInfo:
        case MemberTypes.NestedType:
          Type clrType = (Type)clrInfo;
          bool res = clrType.IsPublic || clrType.IsNestedPublic;
          if (res)
          {
            res = !(clrType.IsGenericType);
          }
          return res;

        // Fields are never taken from extenders; on an enum type only fields accepted by
        // ReflectionUtilities.IsEnumField are kept.
        case MemberTypes.Field:
          FieldInfo clrField = (FieldInfo)clrInfo;
          return !isExtender && clrField.IsPublic && !IsGenericField(clrField)
            && (!clrField.DeclaringType.IsEnum || ReflectionUtilities.IsEnumField(clrField));

        // A property is kept only if each accessor it has is non-generic; a missing getter or
        // setter does not exclude it.
        case MemberTypes.Property:
          PropertyInfo clrProp = (PropertyInfo)clrInfo;
          bool res2 = !isExtender && ReflectionUtilities.IsPublic(clrProp);
          if (res2)
          {
            MethodInfo getter = clrProp.GetGetMethod();
            res2 = getter == null || !IsGenericMethod(getter);
            if (res2)
            {
              MethodInfo setter = clrProp.GetSetMethod();
              res2 = setter == null || !IsGenericMethod(setter);
            }
          }
          return res2;

        // Property and event accessor methods are excluded because properties are built separately
        // from their getters and setters; methods declared on enums are excluded too.
        case MemberTypes.Method:
          MethodInfo clrMethod = (MethodInfo)clrInfo;
          if (isExtender)
          {
            if (ExtenderMethodAttribute.Get(clrMethod) == null)
            {
              return false;
            }
          }
          bool res3 = clrMethod.IsPublic &&
                      !clrMethod.ReflectedType.IsEnum &&
                      !ReflectionUtilities.IsPropertyMethod(clrMethod) &&
                      !ReflectionUtilities.IsEventMethod(clrMethod);
          if (res3)
          {
            res3 = !IsGenericMethod(clrMethod);
          }
          return res3;

        // Constructors, events and any other member kinds are never imported.
        default:
          return false;
      }
    }

    /// <summary>
    /// Categories by signature: bool Match(T x) with T assignable to the root extended type gives
    /// Candidate; a non-bool return assignable to that type gives Resource; a one-dimensional array
    /// or an ICollection-assignable return gives Collection; anything else, including a bool method
    /// with no parameters, gives Error.
    /// </summary>
    private static MatchingCategory GetMatchingCategory(BomTypeExtender extender,
                                                        BomMethod matchingMethod)
    {
      BomType extendedType = extender.GetRootExtendedType();
      BomTypeRef extendedParamRef = matchingMethod.DeclaredType;
      if (extendedParamRef.TypeId == BomTypeId.Bool)
      {
        if (matchingMethod.Parameters.Count > 0)
        {
          BomParameter objectParam = matchingMethod.Parameters[0];
          if (extendedType.TypeRef.IsAssignableFrom(objectParam.TypeRef))
          {
            return MatchingCategory.Candidate;
          }
        }
      }
      else
      {
        if (extendedType.TypeRef.IsAssignableFrom(extendedParamRef))
        {
          return MatchingCategory.Resource;
        }

        bool isCollectionType = false;
        // Only rank-one arrays count as collections, so a return type of Customer[,] ends as
        // Error.
        if (extendedParamRef.ArrayRank > 0)
        {
          isCollectionType = (extendedParamRef.ArrayRank == 1);
        }
        else
        {
          // ICollection is looked up by name in the model; if it is not present there, non-array
          // return types cannot qualify as Collection.
          BomType clrCollection = extender.Model.FindType("System.Collections.ICollection");
          isCollectionType = (clrCollection != null) &&
                             clrCollection.TypeRef.IsAssignableFrom(extendedParamRef);
        }

        if (isCollectionType)
        {
          return MatchingCategory.Collection;
        }
      }

      return MatchingCategory.Error;
    }

    /// <summary>
    /// Lookup order is model first, then the current batch. A nested type is reached by resolving
    /// its declaring type first and then finding or creating the nested BomType under it, so the
    /// nested type is registered in its declaring type's NestedTypes rather than added to the model
    /// directly. Any exception during creation is swallowed, so callers must accept a null result.
    /// </summary>
    private BomType ResolveType(Type clrType, bool isExternal, 
                                BomTypeCollection resolvedTypes)
    {
      string typeName = clrType.FullName;
      BomType bomType = Model.FindType(typeName) ?? resolvedTypes[typeName];
      if (bomType == null)
      {
        try
        {
          if (clrType.DeclaringType != null)
          {
            bomType = ResolveType(clrType.DeclaringType, isExternal, resolvedTypes);
            if (bomType != null)
            {
              // Nested types are keyed by their reflection full name, which for nested types has
              // the form Outer+Inner.
              BomType nestedType = bomType.NestedTypes[typeName];
              if (nestedType == null)
              {
                nestedType = CreateType(clrType, bomType, isExternal, resolvedTypes);
                // The shared empty sentinel is replaced by a fresh collection before adding, so
                // the nested type is not added to the instance other types share.
                if (bomType.NestedTypes == BomTypeCollection.EmptyTypes)
                {
                  bomType.SetNestedTypes(new BomTypeCollection());
                }
                bomType.NestedTypes.Add(nestedType);
              }
              bomType = nestedType;
            }
          }
          else
          {
            bomType = CreateType(clrType, null, isExternal, resolvedTypes);
            if (bomType != null)
            {
              Model.AddType(bomType);
            }
          }
        }
        catch (Exception)
        {
        }
      }
      else if (bomType.IsExternal && !isExternal)
      {
        // A type first met only as a reference gets its members once it is requested as a
        // non-external type.
        ImportExternalType(clrType, bomType, resolvedTypes);
      }
      return bomType;
    }

    /// <summary>
    /// Turns an existing external shell into a full type: it clears the external flag, builds
    /// runtime members, applies numeric styling, and recurses only into nested types that already
    /// exist in the BOM; nested types not yet present are not created here.
    /// </summary>
    private void ImportExternalType(Type clrType, BomType type, 
                                    BomTypeCollection resolvedTypes)
    {
      type.SetIsExternal(false);     
      
      BomRuntimeMemberCollection members = CreateRuntimeMembers(clrType, type, false, resolvedTypes);

      if (type.TypeRef.TypeId != BomTypeId.Double && type.TypeRef.IsNumericType)
      {
        type.SetProperty("Style", "number");
        type.SetProperty("AutomaticVariable", false);
        members = AddNumericOperators(type, members);
      }

      // Members are appended when the type already has some; otherwise the collection is replaced,
      // which also covers the shared EmptyRuntimeMembers set on external types.
      if (type.RuntimeMembers.Count > 0)
      {
        type.RuntimeMembers.AddRange(members);
      }
      else
      {
        type.SetRuntimeMembers(members);
      }

      Type[] nestedTypes = clrType.GetNestedTypes();
      foreach (Type nestedType in nestedTypes)
      {
        BomType nestedBomType = type.NestedTypes[nestedType.FullName];
        if (nestedBomType != null)
        {
          ImportExternalType(nestedType, nestedBomType,
                             resolvedTypes);
        }
      }
    }

    /// <summary>
    /// The new type goes into resolvedTypes before its base, interfaces, nested types and members
    /// are resolved, so a member that refers back to the same type, such as a property returning
    /// it, finds it there instead of recursing endlessly. The model only receives it after this
    /// method returns.
    /// </summary>
    private BomType CreateType(Type clrType, BomType declaringType,
                               bool isExternal,
                               BomTypeCollection resolvedTypes)
    {
      string typeName = clrType.FullName;
      // Boot types are primitives or names known to BomUtilities; among them, BRL boot types and
      // ICollection are marked visible.
      bool isBoot = IsBootType(clrType);
      BomType type = new BomType(Model, declaringType, typeName,
                                 GetTypeCategory(clrType));
      type.SetIsExternal(isExternal);
      resolvedTypes.Add(type);
      if (isBoot)
      {
        if (IsVisibleBootType(clrType))
        {
          BomMemberProperties.SetVisible(type, true);
        }
      }

      // Base types and interfaces are resolved as external, so they become member-less shells
      // unless imported directly.
      BomType baseType = GetBaseType(clrType, resolvedTypes);
      if (baseType != null)
      {
        type.SetBaseType(baseType);
      }

      BomTypeCollection interfaces =
        ResolveInterfaces(clrType, resolvedTypes);
      type.SetInterfaces(interfaces);

      ResolveNestedTypes(clrType, type, resolvedTypes);

      BomRuntimeMemberCollection members =
        BomRuntimeMemberCollection.EmptyRuntimeMembers;
      // External types keep the shared empty member collection, which keeps referenced types
      // lightweight.
      if (!isExternal)
      {
        members = CreateRuntimeMembers(clrType, type, false, resolvedTypes);

        // Numeric types other than Double, such as Int32, get a number style, no automatic
        // variable and the operators from AddNumericOperators.
        if (type.TypeRef.TypeId != BomTypeId.Double && type.TypeRef.IsNumericType)
        {
          type.SetProperty("Style", "number");
          type.SetProperty("AutomaticVariable", false);
          members = AddNumericOperators(type, members);
        }
      }
      type.SetRuntimeMembers(members);

      return type;
    }

    /// <summary>
    /// Enums are checked first because they are also value types; primitives are value types but
    /// fall through to Class, so DateTime is a Struct, int is a Class and IComparable is an
    /// Interface.
    /// </summary>
    private static BomTypeCategory GetTypeCategory(Type clrType)
    {
      BomTypeCategory category;
      if (clrType.IsEnum)
      {
        category = BomTypeCategory.Enum;
      }
      else if (clrType.IsValueType && !clrType.IsPrimitive)
      {
        category = BomTypeCategory.Struct;
      }
      else if (!clrType.IsInterface)
      {
        category = BomTypeCategory.Class;
      }
      else
      {
        category = BomTypeCategory.Interface;
      }
      return category;
    }

    private void ResolveNestedTypes(Type clrType, BomType declaringType,
                                    BomTypeCollection resolvedTypes)
    {
      // GetNestedTypes without binding flags returns only public nested types; each one passing
      // the filter inherits the declaring type's external flag.
      Type[] nestedTypes = clrType.GetNestedTypes();
      foreach (Type nestedType in nestedTypes)
      {
        if (FilterMemberInfo(nestedType, false))
        {
          ResolveType(nestedType, declaringType.IsExternal, resolvedTypes);
        }
      }
    }
    
    /// <summary>
    /// GetMembers returns public static and instance members, including inherited ones that the
    /// filter then drops; only fields, properties and methods become runtime members. A
    /// SecurityException stops the scan and returns the members built so far.
    /// </summary>
    private BomRuntimeMemberCollection
      CreateRuntimeMembers(Type clrType, BomType declaringType,
                           bool isExtender,
                           BomTypeCollection resolvedTypes)
    {
      BomRuntimeMemberCollection members = new BomRuntimeMemberCollection();
      try
      {
        MemberInfo[] clrMembers = clrType.GetMembers();
        foreach (MemberInfo clrMember in clrMembers)
        {
          if (!FilterMemberInfo(clrMember, isExtender))
          {
          }
          else if (clrMember.MemberType == MemberTypes.Field)
          {
            members.Add(CreateField(declaringType,
                                    (FieldInfo)clrMember, resolvedTypes));
          }
          else if (clrMember.MemberType == MemberTypes.Property)
          {
            members.Add(CreateProperty(declaringType,
                                       (PropertyInfo)clrMember, resolvedTypes));
          }
          else if (clrMember.MemberType == MemberTypes.Method)
          {
            members.Add(CreateMethod(declaringType,
                                     (MethodInfo)clrMember, resolvedTypes));
          }
        }
      }
      catch (System.Security.SecurityException)
      {
      }
      return members;
    }

    /// <summary>
    /// Generic ancestors are skipped: for class C : List&lt;int&gt;, the walk moves past
    /// List&lt;int&gt; to Object. A type with no non-generic ancestor, such as Object, gets no base
    /// type.
    /// </summary>
    private BomType GetBaseType(Type clrType, BomTypeCollection resolvedTypes)
    {
      Type parentType = clrType.BaseType;
      while (parentType != null && parentType.IsGenericType)
      {
        parentType = parentType.BaseType;
      }

      if (parentType == null)
      {
        return null;
      }
      return ResolveType(parentType, true, resolvedTypes);
    }

    private BomTypeCollection ResolveInterfaces(Type clrType, BomTypeCollection resolvedTypes)
    {
      // Interfaces that fail to resolve are dropped, and a type with no direct interfaces gets the
      // shared EmptyTypes collection.
      Type[] clrInterfaces = ReflectionUtilities.GetDirectInterfaces(clrType, true);
      if (clrInterfaces.Length == 0)
      {
        return BomTypeCollection.EmptyTypes;
      }

      BomTypeCollection interfaces = new BomTypeCollection();
      foreach (Type clrInterface in clrInterfaces)
      {
        BomType type = ResolveType(clrInterface, true, resolvedTypes);
        if (type != null)
        {
          interfaces.Add(type);
        }
      }
      return interfaces;
    }

    /// <summary>
    /// Type references are cached in Model.TypeRefs by full name. By-ref, pointer and array types
    /// wrap a reference to their element type built recursively: int[] becomes a rank-one array
    /// reference whose element is the System.Int32 reference.
    /// </summary>
    internal BomTypeRef GetTypeRef(Type clrType, BomTypeCollection resolvedTypes)
    {
      BomTypeRef typeRef = Model.TypeRefs[clrType.FullName];
      if (typeRef == null)
      {
        if (clrType.IsByRef || clrType.IsPointer)
        {
          typeRef = new BomTypeRef(
            Model, clrType.FullName, clrType.IsByRef,
            GetTypeRef(clrType.GetElementType(), resolvedTypes));
        }
        else if (clrType.IsArray)
        {
          typeRef = new BomTypeRef(
            Model, clrType.FullName, clrType.GetArrayRank(),
            GetTypeRef(clrType.GetElementType(), resolvedTypes));
        }
        else
        {
          typeRef = new BomTypeRef(Model, clrType.FullName);
        }
        // The reference is registered before its type is resolved, so recursive resolution
        // reaching the same name reuses it.
        Model.TypeRefs.Add(typeRef);
        // Only non-composite references are bound to a BomType, and that type is resolved as
        // external.
        if (typeRef.ElementType == null)
        {
          typeRef.SetType(ResolveType(clrType, true, resolvedTypes));
        }
      }
      return typeRef;
    }

    private static bool IsBootType(Type clrType)
    {
      return clrType.IsPrimitive ||
             BomUtilities.IsBootType(clrType.FullName);
    }

    private static bool IsVisibleBootType(Type clrType)
    {
      return BomUtilities.IsBrlBootType(clrType.FullName) ||
             clrType == typeof(System.Collections.ICollection);
    }

    /// <summary>
    /// Indexer parameters come from the getter; without a getter they come from the setter minus
    /// its last, value, parameter: a setter (int index, string value) yields one parameter. Static
    /// and override flags follow the getter, falling back to the setter only when there is no
    /// getter.
    /// </summary>
    private BomRuntimeMember CreateProperty(BomType type, PropertyInfo clrProp,
                                            BomTypeCollection resolvedTypes)
    {
      BomTypeRef typeRef = GetTypeRef(clrProp.PropertyType, resolvedTypes);
      BomParameterCollection parameters = null;
      MethodInfo getter = clrProp.GetGetMethod();
      MethodInfo setter = clrProp.GetSetMethod();
      BomMethod accessor = null;
      BomMethod mutator = null;
      bool isStatic = false;
      bool isOverride = false;
      if (getter != null)
      {
        parameters = CreateParameters(getter.GetParameters(), resolvedTypes);
        isStatic = getter.IsStatic;
        isOverride = getter.GetBaseDefinition() != getter;
        accessor = (BomMethod) CreateMethod(type, getter, resolvedTypes);
      }
      if (setter != null)
      {
        if (parameters == null)
        {
          ParameterInfo[] setParams = setter.GetParameters();
          parameters = CreateParameters(setParams, setParams.Length - 1, resolvedTypes);
          if (!isStatic)
          {
            isStatic = setter.IsStatic;
          }
          if (!isOverride)
          {
            isOverride = setter.GetBaseDefinition() != setter;
          }
        }
        mutator = (BomMethod) CreateMethod(type, setter, resolvedTypes);
        // A non-static setter is marked as updating object state.
        if (!mutator.IsStatic)
        {
          BomMemberProperties.SetUpdateObjectState(mutator, true);
        }
      }

      BomProperty property = new BomProperty(type, clrProp.Name, typeRef, 
                                             accessor, mutator);
      property.SetParameters(parameters);
      property.IsStatic = isStatic;
      property.IsOverride = isOverride;
      return property;
    }

    private BomRuntimeMember CreateField(BomType type, FieldInfo clrField,
                                         BomTypeCollection resolvedTypes)
    {
      // Readonly and const fields are imported as not writable.
      bool writable = (!clrField.IsInitOnly) && (!clrField.IsLiteral);
      BomTypeRef typeRef = GetTypeRef(clrField.FieldType, resolvedTypes);
      BomField field = new BomField(type, clrField.Name, typeRef, 
                                    writable);
      field.IsStatic = clrField.IsStatic;
      return field;
    }

    /// <summary>
    /// A method overrides when GetBaseDefinition returns a different method than itself, that is,
    /// when a base class first declared it.
    /// </summary>
    private BomRuntimeMember CreateMethod(BomType type, MethodInfo clrMethod,
                                          BomTypeCollection resolvedTypes)
    {
      BomTypeRef returnTypeRef = GetTypeRef(clrMethod.ReturnType, resolvedTypes);
      BomMethod method = new BomMethod(type, clrMethod.Name, returnTypeRef);
      BomParameterCollection parameters = 
        CreateParameters(clrMethod.GetParameters(), resolvedTypes);
      method.SetParameters(parameters);
      method.IsStatic = clrMethod.IsStatic;
      method.IsOverride = clrMethod.GetBaseDefinition() != clrMethod;
      return method;
    }
    
    private BomParameterCollection
      CreateParameters(ParameterInfo[] clrParameters,
                       BomTypeCollection resolvedTypes)
    {
      return CreateParameters(clrParameters, clrParameters.Length, resolvedTypes);
    }

    /// <summary>
    /// The count lets a property setter omit its value parameter; a count of zero returns the
    /// shared EmptyParameters instance.
    /// </summary>
    private BomParameterCollection
      CreateParameters(ParameterInfo[] clrParameters, int count,
                       BomTypeCollection resolvedTypes)
    {
      if (count == 0)
      {
        return BomParameterCollection.EmptyParameters;
      }

      BomParameterCollection parameters = new BomParameterCollection();

      for (int i = 0; i < count; i++)
      {
        ParameterInfo clrParam = clrParameters[i];
        parameters.Add(new BomParameter(
                         clrParam.Name, 
                         GetTypeRef(clrParam.ParameterType, resolvedTypes)));
      }
      return parameters;
    }
  }
}
