/*
 * Converts a BomModel into an IlrDynamicObjectModel of business kind, optionally tuning how
 * value-converter types are described. A fresh builder creates the IlrReflect model and hides the
 * classes it already holds, except boot and mapped native types. It then walks the model's types
 * and namespaces, creating packages and classes and queueing instance members into _members. Only
 * after every type is walked are the queued members turned into attributes and methods.
 * ProcessMember requires its declaring class to exist by then. Enum members are the exception and
 * are built as soon as their enum is processed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text.RegularExpressions;

using System.Text;

using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules.Vocabulary.Classic;
using ILOG.Rules.Vocabulary.Model.Bom;
using ILOG.Rules.BusinessModel.Value;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Builds a {@link IlrDynamicObjectModel} from a <code>BomModel</code>
    /// </summary>
    public sealed class DynamicObjectModelBuilder
    {
      /// <summary>
      /// Key of the persistent property that GetOrCreateSystemClass writes with the native type
      /// name; ChooseAppropriateType reads it back to match a field's type against its own class.
      /// </summary>
      private const string ORIGINAL_NAME = "original_type";
      /// option (autovalue)
      public bool AutoGenerateBrlValueProperties { get; set; }

      /// <summary>
      /// Exposed static method.
      /// </summary>
      /// <param name="from">model to build the dynamic OM from.</param>
      /// <returns>the built dynamic OM.</returns>
      public static IlrDynamicObjectModel CreateDynamicObjectModel(BomModel from) {
        // Delegates with auto-generation off, so value-converter types get the encoded
        // "§Converter:" descriptor form built in ConfigureBOMProperties.
        return CreateDynamicObjectModel(from, false);
      }

      /**
       * Exposed static method.
       * @param autoGenerateBrlValues This parameter tells the builder to support automatic conversion from and to bmx value literal to brl literal.
       * @param from model to build the dynamic OM from
       */
      public static IlrDynamicObjectModel CreateDynamicObjectModel(BomModel from, bool autoGenerateBrlValues) {
        // Each call gets its own builder, so _bom, _classes, _members and the cached display texts
        // never carry over from one model to the next.
        DynamicObjectModelBuilder dombuilder = new DynamicObjectModelBuilder(from);
        dombuilder.AutoGenerateBrlValueProperties = autoGenerateBrlValues;
        return dombuilder.CreateDynamicObjectModel();
      }

      /**
       * Constructor.
       * @param model the BAL model to build the dynamic one from.
       */
      private DynamicObjectModelBuilder(BomModel model) {
        // Only stores the source model; nothing is built until the private
        // CreateDynamicObjectModel runs.
        this._model = model;
      }

      /// <summary>
      /// Builds in three passes over shared state: hide preexisting classes, create classes from
      /// types and namespaces, then turn the queued members into BOM members.
      /// </summary>
      private IlrDynamicObjectModel CreateDynamicObjectModel()
      {
        _bom = new IlrReflect(IlrObjectModel_Constants.Kind.BUSINESS);
        // ensure everything is hidden
        IIterator iter = _bom.AllClasses();
        while (iter.HasNext())
        {
          IlrType type = (IlrType)iter.Next();
          String qName = type.GetFullyQualifiedName();
          // A class stays visible only if it is a BRL boot type or a native type that has a BRL
          // mapping; GetOrCreateClass later makes visible any class backing a visible BomType.
          if (!BomUtilities.IsBrlBootType(qName) && BomUtilities.NativeTypeToBrlType(qName) == null)
            ((IlrModelElement)type).SetVisible(false);
        }
        // Top-level namespaces are nested under this default package.
        IlrDynamicPackage defaultPackage = (IlrDynamicPackage)_bom.GetDefaultPackage();
        // create all namespaces, classes and members
        foreach (BomType type in _model.Types)
          ProcessType(type);
        foreach (BomNamespace ns in _model.Namespaces)
          ProcessNamespace(ns, defaultPackage);
        // Runs after all types exist because ProcessMember throws when the declaring class is
        // missing. Properties pass regardless of their own visibility, since ProcessProperty
        // checks each accessor; unresolved members are skipped.
        foreach (BomRuntimeMember member in _members)
        {
          if (BomMemberProperties.IsVisible(member) || member is BomProperty)
          {
            if (BomMemberProperties.IsUnresolved(member)) continue;
            ProcessMember(member);
          }
        }
        return _bom;
      }

      /// <summary>
      /// A null parent falls back to the default package. The new package takes the namespace's
      /// short name; its types are processed, then nested namespaces recurse with this package as
      /// their parent.
      /// </summary>
      private void ProcessNamespace(BomNamespace ns, IlrMutablePackage mutablePackage)
      {
        if (mutablePackage == null)
          mutablePackage = (IlrMutablePackage) _bom.GetDefaultPackage();
        IlrDynamicPackage icPackage = new IlrDynamicPackage(_bom, GetBOMPackageName(ns), mutablePackage);
        foreach (BomType type in ns.Types)
          ProcessType(type);
        foreach (BomNamespace nested in ns.Namespaces)
          ProcessNamespace(nested, icPackage);
      }

      /// <summary>
      /// Arrays are never turned into classes, and external types are kept only when they are BRL
      /// boot types.
      /// </summary>
      private static bool AcceptsType(BomType type)
      {
        if (type.TypeRef.IsArray)
          return false;
        if (type.IsExternal && !type.IsBrlBootType)
          return false;
        return true;
      }

      private void ProcessType(BomType type) 
      {
        // _classes is filled only at the end, so rejected types and the Number case below are not
        // recorded and are re-examined on each call.
        if(_classes.Contains(type)) return;
        if (!AcceptsType(type))
          return;
        IlrDynamicClass bomClass = GetOrCreateClass(type);
        String qname = ((IlrDynamicModelElement)bomClass).GetFullyQualifiedName();
        // Any type other than System.Double that resolves to ilog.rules.brl.Number gets the class
        // created but copies no supertypes or members onto it.
        if (qname.Equals("ilog.rules.brl.Number") && !type.FullName.Equals("System.Double"))
          return; // workaround
        // Other categories keep the created class but get no supertypes or members, and are still
        // recorded as processed.
        if (type.Category == BomTypeCategory.Class || type.Category == BomTypeCategory.Interface || type.Category == BomTypeCategory.Struct)
          DoProcessType(type, bomClass);
        else if (type.Category == BomTypeCategory.Enum)
          DoProcessEnum(type, bomClass);
        _classes.Add(type);
      }

      /// <summary>
      /// Looks the declaring class up without creating it. If that class is an array class, the
      /// member is placed on its component class instead.
      /// </summary>
      private void ProcessMember(BomRuntimeMember runtimeMember)
      {
        // get declaring class
        IlrDynamicClass mutableClass = GetClass(runtimeMember.DeclaringType);
        if (mutableClass == null)
          throw new InvalidOperationException("The class " + runtimeMember.DeclaringType.FullName + " has not been found in BOM.");
        if (mutableClass.IsArray())
          mutableClass = (IlrDynamicClass) mutableClass.GetComponentType();
        if (runtimeMember is BomField)
          ProcessField((BomField) runtimeMember, mutableClass);
        else if (runtimeMember is BomMethod)
          ProcessMethod((BomMethod) runtimeMember, mutableClass);
        else if (runtimeMember is BomProperty)
          ProcessProperty((BomProperty) runtimeMember, mutableClass);
      }

      /// <summary>
      /// Adds the accepted base type and accepted interfaces as superclasses, copies the type's BRL
      /// properties, queues its members and then recurses into nested types.
      /// </summary>
      private void DoProcessType(BomType type, IlrDynamicClass cls)
      {
        BomType baseType = type.BaseType;
        if (baseType != null && AcceptsType(baseType))
        {
          IlrClass baseClass = GetOrCreateClass(baseType);
          cls.AddSuperclass(baseClass);
        }
        BomTypeCollection interfaces = type.Interfaces;
        foreach (BomType intf in interfaces)
        {
          if (!AcceptsType(intf))
            continue;
          // System.Collections.ICollection is never added as a superclass, even when accepted.
          if (intf.FullName == "System.Collections.ICollection") continue;
          IlrClass interfaceClass = GetOrCreateClass(intf);
          cls.AddSuperclass(interfaceClass);
        }
        this.ConfigureBOMProperties(cls, type);

        foreach (BomRuntimeMember member in type.RuntimeMembers)
        {
          BomMethod method = member as BomMethod;
          if (method != null && FilterEqualityOperators(method))
            continue;
          // Members are only queued here; CreateDynamicObjectModel processes them once every type
          // and namespace has been walked.
          _members.Add(member);
        }
        foreach (BomType nested in type.NestedTypes)
          ProcessType(nested);
      }
      /// <summary>
      /// Unlike classes, enum members are built immediately rather than queued. The enum class
      /// itself only receives categories here, and only when it is not a boot type.
      /// </summary>
      private void DoProcessEnum(BomType type, IlrDynamicClass cls)
      {
        if (!type.IsBootType)
          ConfigureCategories(cls, type);
        foreach (BomRuntimeMember member in type.RuntimeMembers)
        {
          if (member is BomField)
          {
            // Each enum field becomes a static final attribute named with the raw member name,
            // without the mapping that GetBOMRuntimeMemberName applies.
            IlrDynamicAttribute bomAttribute = new IlrDynamicAttribute(_bom, member.Name, cls);
            string typeName = GetBOMTypeRefFullName(member.DeclaredType);
            IlrType bomType = _bom.GetTypeReference(typeName);
            bomAttribute.SetType(bomType);
            bomAttribute.SetStatic(true);
            bomAttribute.SetFinal(true);
            this.ConfigureBOMProperties(bomAttribute, member);
          } 
          else if (member is BomProperty)
            ProcessProperty((BomProperty) member, cls);
          else if (member is BomMethod) {
            BomMethod method = (BomMethod) member;
            if (FilterEqualityOperators(method)) continue;
            ProcessMethod(method, cls);
          }
        }
      }

      /// <summary>
      /// Returns true for methods to drop: instance methods with one parameter and a bool result,
      /// whose parameter is the declaring type or Object. For example, Customer.Equals(Customer)
      /// with no DisplayText is dropped, while one with a DisplayText different from Object.Equals
      /// is kept.
      /// </summary>
      private bool FilterEqualityOperators(BomMethod method)
      {
        if (method.IsStatic || method.Parameters.Count != 1 || method.DeclaredType.TypeId != BomTypeId.Bool)
          return false;
        BomType type = method.DeclaringType;
        BomType p0type = method.Parameters[0].TypeRef.Type;
        if (type == p0type || p0type.TypeRef.TypeId == BomTypeId.Object)
        {
          if (type.TypeRef.TypeId != BomTypeId.Object)
          {
            if (method.Name.Equals("Equals"))
              return SameDisplayText(method, ObjectEqualsDisplayText);
            if (method.Name.Equals("DoesNotEqual"))
              return SameDisplayText(method, ObjectDoesNotEqualDisplayText);
          }
          // On bool and System.DateTime types, a matching "Is" method is always dropped, whatever
          // its display text.
          if (type.TypeRef.TypeId == BomTypeId.Bool || type.FullName == "System.DateTime")
          {
            if (method.Name.Equals("Is"))
              return true;
          }
        }
        return false;
      }

      /// <summary>
      /// True when the method has no DisplayText; otherwise it needs a non-null reference text that
      /// BomUtilities considers the same.
      /// </summary>
      private static bool SameDisplayText(BomMethod method, string text) {
        string text2 = (string) method.GetProperty("DisplayText");
        return text2 == null || text != null && BomUtilities.SameDisplayText(text2, text);
      }
      /// <summary>
      /// Lazily caches System.Object's Equals display text. The model must contain System.Object
      /// with an Equals method; a null result is looked up again on each read.
      /// </summary>
      private string ObjectEqualsDisplayText
      {
        get
        {
          if (_ObjectEqualsDisplayText == null)
          {
            BomType type = _model.FindType("System.Object");// NOI18N
            BomRuntimeMember memb = type.GetMethod("Equals");// NOI18N
            _ObjectEqualsDisplayText = (string) memb.GetProperty("DisplayText");
          }
          return _ObjectEqualsDisplayText;
        }
      }
      private string ObjectDoesNotEqualDisplayText
      {
        get
        {
          // Same lazy caching as above, for System.Object's DoesNotEqual.
          if (_ObjectDoesNotEqualDisplayText == null)
          {
            BomType type = _model.FindType("System.Object");// NOI18N
            BomRuntimeMember memb = type.GetMethod("DoesNotEqual");// NOI18N
            _ObjectDoesNotEqualDisplayText = (string) memb.GetProperty("DisplayText");
          }
          return _ObjectDoesNotEqualDisplayText;
        }
      }

      /// <summary>
      /// If the class carries an original native name and the type name, after removing one
      /// trailing "[]", equals it, the class or its array class is reused. For example,
      /// "System.Double[]" on a class whose original_type is System.Double yields that class's
      /// array class. Otherwise the type is resolved by name.
      /// </summary>
      private IlrType ChooseAppropriateType(String currentType, IlrClass clazz)
      {
        String origName = (String)((IlrTransientProperties)clazz).GetPropertyValue(ORIGINAL_NAME);
        if (origName != null)
        {
          bool isArray = false;
          if (currentType.EndsWith("[]"))
          {
            currentType = currentType.Substring(0, currentType.Length - 2);
            isArray = true;
          }
          if (origName.Equals(currentType))
          {
            return isArray ? clazz.GetArrayClass() : clazz;
          }
        }
        return _bom.GetTypeReference(currentType);
      }

      /// <summary>
      /// The field becomes an attribute typed via ChooseAppropriateType. Static fields become
      /// static, and fields that cannot be written become final.
      /// </summary>
      private IlrDynamicAttribute ProcessField(BomField field, IlrMutableClass mutableClass)
      {
        String fieldName = GetBOMRuntimeMemberName(field);
        IlrDynamicAttribute bomAttribute = new IlrDynamicAttribute(_bom, fieldName, mutableClass);
        String typeName = GetBOMTypeRefFullName(field.DeclaredType);
        IlrType bomType = ChooseAppropriateType(typeName, mutableClass);
        bomAttribute.SetType(bomType);
        if (field.IsStatic)
          bomAttribute.SetStatic(true);
        if (!field.CanWrite)
          bomAttribute.SetFinal(true);
        this.ConfigureBOMProperties(bomAttribute, field);
        ConfigureBOMDomain(bomAttribute, field);
        return bomAttribute;
      }

      /// <summary>
      /// Builds a method with its return type, static flag and parameters, then copies BRL
      /// properties and the collection domain.
      /// </summary>
      private IlrDynamicMethod ProcessMethod(BomMethod method, IlrMutableClass mutableClass)
      {
        IlrDynamicMethod bomMethod = new IlrDynamicMethod(_bom, GetBOMRuntimeMemberName(method));
        bomMethod.SetDeclaringClass(mutableClass);
        BomType retTypeBom = method.DeclaredType.Type;
        if (method.DeclaredType.TypeId == BomTypeId.Void)
          bomMethod.SetReturnType(_bom.GetVoidType());
        else
        {
          String retType = GetBOMTypeFullName(retTypeBom);
          bomMethod.SetReturnType(_bom.GetTypeReference(retType));
        }

        if (method.IsStatic)
          bomMethod.SetStatic(true);

        BomParameterCollection parameters = method.Parameters;
        IList args = new ArrayList();

        // Parameter types are converted to BRL names only for boot methods declared on a
        // non-extended mapped system class, and only for parameters whose own type is a mapped
        // system class.
        bool isSystemMethod = IsSystemClass(method.DeclaringType) && (! method.IsExtended);
        bool isBootMethod = BomUtilities.IsBootMethod(method);
        for (int i = 0; i < parameters.Count; i++)
        {
          BomParameter param = parameters[i];
          BomTypeRef paramTypeRef = param.TypeRef;
          bool hasRef = false;
          // Strips every by-ref and pointer layer down to the underlying type, remembering whether
          // any layer was by-ref; a by-ref Int32 yields Int32 with hasRef true.
          while (paramTypeRef.IsByRef || paramTypeRef.IsPointer)
          {
            if (paramTypeRef.IsByRef)
              hasRef = true;
            paramTypeRef = paramTypeRef.ElementType;
          }
          String param_type;
          if (isBootMethod && isSystemMethod != false && IsSystemClass(paramTypeRef.Type))
            param_type = BomUtilities.NativeTypeToBrlType(paramTypeRef.FullName);
          else
            param_type = GetBOMTypeRefFullName(paramTypeRef);
          IlrType paramType = _bom.GetTypeReference(param_type);
          String paramName = param.Name;
          // Unnamed parameters are numbered from one by position, so an unnamed second parameter
          // becomes "arg2".
          if (string.IsNullOrEmpty(paramName))
            paramName = "arg" + (i + 1);
          IlrDynamicParameter bomParam = new IlrDynamicParameter(_bom, paramName);
          bomParam.SetMethod(bomMethod);
          bomParam.SetParameterType(paramType);
          // By-ref is kept only as a "ref" property on the parameter, since its type has already
          // lost the by-ref layer.
          if (hasRef)
            bomParam.SetPropertyValue("ref", bool.TrueString);
          ConfigureBOMDomain(bomParam, method, i);
          this.ConfigureBOMProperties(bomParam, param);
          args.Add(bomParam);
        }
        bomMethod.SetParameters(args);

        // For a non-void declared type, this overwrites the return type set above, so this one is
        // what remains. A void return keeps the model's void type set above.
        if (method.DeclaredType.TypeId != BomTypeId.Void)
        {
          IlrType bomRetType = _bom.GetTypeReference(GetBOMTypeRefFullName(method.DeclaredType));
          bomMethod.SetReturnType(bomRetType);
        }

        this.ConfigureBOMProperties(bomMethod, method);
        ConfigureBOMDomain(bomMethod, method);
        return bomMethod;
      }

      /// <summary>
      /// The property itself adds no member; each visible accessor becomes a method. When the
      /// property has a display text and the accessor received no "alternate", the accessor's
      /// VisibleDisplayText is stored directly, bypassing SetModelElementProperty's filtering.
      /// </summary>
      private void ProcessProperty(BomProperty property, IlrMutableClass mutableClass)
      {
        bool hasAltDT = BomMemberProperties.GetDisplayText(property) != null;
        BomMethod getter = property.GetMethod;
        if (getter != null && BomMemberProperties.IsVisible(getter)) {
          IlrDynamicMethod bomGetter = ProcessMethod(getter, mutableClass);
          if (hasAltDT && ((IlrDynamicModelElement)bomGetter).GetPropertyValue("alternate") == null)
            ((IlrDynamicModelElement)bomGetter).SetPersistentProperty("alternate", getter.VisibleDisplayText);
        }
        BomMethod setter = property.SetMethod;
        if (setter != null && BomMemberProperties.IsVisible(setter))
        {
          IlrDynamicMethod bomSetter = ProcessMethod(setter, mutableClass);
          if (hasAltDT && ((IlrDynamicModelElement)bomSetter).GetPropertyValue("alternate") == null)
            ((IlrDynamicModelElement)bomSetter).SetPersistentProperty("alternate", setter.VisibleDisplayText);
        }
      }

      /// <summary>
      /// Collection-typed members get a collection domain. Arrays take the element type from the
      /// array; other collections read the element type property, which for a property getter comes
      /// from the owning property.
      /// </summary>
      private void ConfigureBOMDomain(IlrMutableMember bomMember, BomRuntimeMember bmxMember)
      {
        BomType mtype = bmxMember.DeclaredType.Type;
        if (mtype.IsCollection) {
          if (mtype.TypeRef.IsArray)
            bomMember.SetDomain(CreateCollectionDomain(mtype.TypeRef.ElementType.FullName));
          else {
            string elementType = (string)GetBmxParameterProperty(bmxMember, -1, BomMemberProperties.ElementTypeProp);
            bomMember.SetDomain(CreateCollectionDomain(elementType));
          }
        }
      }

      /// <summary>
      /// Same as the member overload, applied to parameter paramIdx; for a setter's last parameter
      /// the element type comes from the owning property.
      /// </summary>
      private void ConfigureBOMDomain(IlrMutableParameter bomParameter, BomRuntimeMember bmxMember, int paramIdx)
      {
        BomType mtype = bmxMember.Parameters[paramIdx].TypeRef.Type;
        if (mtype.IsCollection) {
          if (mtype.TypeRef.IsArray)
            bomParameter.SetParameterDomain(CreateCollectionDomain(mtype.TypeRef.ElementType.FullName));
          else {
            string elementType = (string)GetBmxParameterProperty(bmxMember, paramIdx, BomMemberProperties.ElementTypeProp);
            bomParameter.SetParameterDomain(CreateCollectionDomain(elementType));
          }
        }
      }

      /// <summary>
      /// The domain allows 0 to Int32.MaxValue elements; a null element type name falls back to the
      /// model's object class.
      /// </summary>
      private IlrDomain CreateCollectionDomain(String elementTypeStr) {
        IlrDynamicCollectionDomain dyndomain = new IlrDynamicCollectionDomain(0, Int32.MaxValue);
        IlrType eltype = elementTypeStr!=null? _bom.GetTypeReference(elementTypeStr) : _bom.GetObjectClass();
        dyndomain.SetElementType(eltype);
        return dyndomain;
      }

      /// <summary>
      /// Copies every BRL-flagged component-model property whose CanResetValue is true, renamed by
      /// GetBOMPropName and rendered by GetPropertyValueText; null texts are skipped. Types and
      /// runtime members then get the extra handling below.
      /// </summary>
      private void ConfigureBOMProperties(IlrModelElement bomElt, Object component)
      {
        PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component, BrlPropertiesFilter);
        foreach (PropertyDescriptor property in properties)
        {
          string name = GetBOMPropName(property.Name);
          if (property.CanResetValue(component))
          {
            string value = GetPropertyValueText(property.GetValue(component));
            if (value != null)
            {
              SetModelElementProperty(bomElt, name, value);
            }
          }
        }
        if (component is BomType)
        {
          BomType type = (BomType) component;
          if (!type.IsBootType) {
            string valueConverter = (string) type.GetProperty(BomMemberProperties.ValueConverterProp);
            if(!string.IsNullOrEmpty(valueConverter)) {
              // In auto mode, the value descriptor must be wrapped in braces; the inner text is
              // parsed and any parse error is swallowed. Without a usable non-custom description,
              // a type named Money gets "MoneyValueDescriptor", and in every case
              // "MoneyValueInfo".
              if (AutoGenerateBrlValueProperties) {
                string valueDescriptionString = (string) type.GetProperty(BomMemberProperties.ValueDescriptorProp);
                IValueDescription valueDescription = null;
                try {
                  if (!string.IsNullOrEmpty(valueDescriptionString) && valueDescriptionString.StartsWith("{") && valueDescriptionString.EndsWith("}"))
                    valueDescription = DefaultValueDescription.FromString(valueDescriptionString.Substring(1, valueDescriptionString.Length - 2));
                } catch {
                }
                if (valueDescription != null && valueDescription.ValueCategory != LiteralValueCategory.Custom)
                  ConfigureBrlValueDescriptor(bomElt, valueDescription);
                else
                  SetModelElementProperty(bomElt, "valueDescriptor", type.Name + "ValueDescriptor");
                SetModelElementProperty(bomElt, "valueInfo", type.Name + "ValueInfo");
              } else {
                // Encoded form: with converter C, description D and concept id X, valueDescriptor
                // becomes "§Converter:C§Description:D" and valueInfo
                // "§ConceptID:X§DescID:§Converter:C§Description:D". Only valueInfo has '#'
                // replaced by "ILOG.£".
                string valueDescriptorProp = "§Converter:" + valueConverter;
                String valueDescriptionString = (string) type.GetProperty(BomMemberProperties.ValueDescriptorProp);
                if (!string.IsNullOrEmpty(valueDescriptionString)) {
                  valueDescriptorProp += "§Description:";
                  valueDescriptorProp += valueDescriptionString;
                }
                string conceptID = IlrBOMVocabularyHelper.GetConceptIdentifier((IlrType)bomElt);
                string valueInfoProp = "§ConceptID:" + conceptID + "§DescID:" + valueDescriptorProp;
                valueInfoProp = valueInfoProp.Replace("#", "ILOG.£");
                SetModelElementProperty(bomElt, "valueDescriptor", valueDescriptorProp);
                SetModelElementProperty(bomElt, "valueInfo", valueInfoProp);
                // A converter type with no explicit Style gets the style "value".
                if (type.GetProperty("Style") == null)
                  SetModelElementProperty(bomElt, "Style", "value");
              }
            }
            ConfigureCategories(bomElt, type);
          }
          // The unboxing cast needs AutomaticVariable to hold a bool on every type passed here.
          if ((bool) type.GetProperty("AutomaticVariable"))
            SetModelElementProperty(bomElt, "automaticVariable", "true");
        } else {
          // Runtime members get valueInfo for the return value (index -1), then for each
          // parameter, then categories and any alternate display texts as a transient property.
          BomRuntimeMember member = component as BomRuntimeMember;
          if (member != null) {
            IlrMember bomMember = (IlrMember) bomElt;
            ConfigureBOMProperties(bomMember, member, -1);
            for (int i = 0; i < member.Parameters.Count; i++)
              ConfigureBOMProperties(bomMember, member, i);
            ConfigureCategories(bomElt, member);
            // alt display texts
            string[] altDTs = BomMemberProperties.GetAltDisplayTexts(member);
            if (altDTs != null)
              ((IlrTransientProperties)bomMember).SetPropertyValue("altDisplayTexts", altDTs);
          }
        }
      }

      /// <summary>
      /// Prefix and suffix are read for the model's language. When both equal the auto marker, a
      /// descriptor class is chosen by category and nothing else is set; otherwise the decorated
      /// descriptor is configured.
      /// </summary>
      private void ConfigureBrlValueDescriptor(IlrModelElement bomElt, IValueDescription valueDescription) {
        string prefix = valueDescription.GetValuePrefix(_model.Language);
        string suffix = valueDescription.GetValueSuffix(_model.Language);
        if(prefix == "ILOG.AutoPrefixSuffix" && suffix == "ILOG.AutoPrefixSuffix") {
          string autoVD;
          switch(valueDescription.ValueCategory) {
            case LiteralValueCategory.Number:
              autoVD = "ilog.rules.brl.value.descriptor.IlrNumberifiedValueDescriptor";
              break;
            case LiteralValueCategory.String:
              autoVD = "ilog.rules.brl.value.descriptor.IlrStringifiedValueDescriptor";
              break;
            default:
              autoVD = bomElt.GetName() + "ValueDescriptor";
              break;
          }
          SetModelElementProperty(bomElt, "valueDescriptor", autoVD);
          return;
        }
        
        // Empty prefixes and suffixes are not stored.
        if (!string.IsNullOrEmpty(suffix))
          SetModelElementProperty(bomElt, "DecoratedValueDescriptor.suffix", suffix);
        if (!string.IsNullOrEmpty(prefix))
          SetModelElementProperty(bomElt, "DecoratedValueDescriptor.prefix", prefix);
        string decoTypeName = null;
        switch(valueDescription.ValueCategory) {
          case LiteralValueCategory.Character:
            decoTypeName = "ilog.rules.brl.Character";
            break;
          case LiteralValueCategory.Date:
            decoTypeName = "ilog.rules.brl.SimpleDate";
            break;
          case LiteralValueCategory.Number:
            decoTypeName = "ilog.rules.brl.Number";
            break;
          case LiteralValueCategory.String:
            decoTypeName = "ilog.rules.brl.String";
            break;
        }
        // An element a.b.Price in the Number category gets
        // "a.b.Price#Decorated(ilog.rules.brl.Number)".
        string valueDescriptorValue = ILOG.Rules.StringExtensions.FormatString("{0}#Decorated({1})", bomElt.GetFullyQualifiedName(), decoTypeName);
        SetModelElementProperty(bomElt, "valueDescriptor", valueDescriptorValue);
      }

      /// <summary>
      /// Categories are rendered as comma-joined text; the value "Any" is not stored.
      /// </summary>
      private static void ConfigureCategories(IlrModelElement bomElt, BomMember bmxMember) {
        string value = GetPropertyValueText(BomMemberProperties.GetCategories(bmxMember));
        if (!"Any".Equals(value))
          SetModelElementProperty(bomElt, "categories", value);
      }

      /// <summary>
      /// Only members or parameters with a value converter get valueInfo. For a method with two
      /// parameters, the return value uses role index [3] under "valueInfo", and parameter 0 uses
      /// [1] under "valueInfo[0]".
      /// </summary>
      private static void ConfigureBOMProperties(IlrMember bomMember, BomRuntimeMember bmxMember, int paramIdx)
      {
        string converter = GetBmxParameterProperty(bmxMember, paramIdx, BomMemberProperties.ValueConverterProp) as String;
        if (converter != null)
        {
          string value_descriptor_prop = "§Converter:" + converter;
          int argIndex = paramIdx == -1? bmxMember.Parameters.Count + 1 : paramIdx + 1;
          string nlString = (IlrBOMVocabularyHelper.GetFactTypeIdentifier(bomMember)) + "[" + argIndex + "]";
          string value_info_prop = "§RoleID:" + nlString + "§DescID:" + value_descriptor_prop;
          string prop_name = paramIdx == -1? "valueInfo" :"valueInfo[" + paramIdx +"]";
          SetModelElementProperty(bomMember, prop_name, value_info_prop);
        }
      }

      /// <summary>
      /// Index -1 means the return value: a property getter reads the owning property, and other
      /// members read their own. For a property setter, the last parameter reads the owning
      /// property; other parameters read their own Properties. Indexes at or past the parameter
      /// count throw.
      /// </summary>
      private static object GetBmxParameterProperty(BomRuntimeMember bmxMember, int paramIdx, string propertyName)
      {
        if (paramIdx == -1) {
          BomProperty bprop = bmxMember.Parent as BomProperty;
          if (bprop != null && bprop.GetMethod == bmxMember)
            return bprop.GetProperty(propertyName);
          return bmxMember.GetProperty(propertyName);
        }
        if (paramIdx >= bmxMember.Parameters.Count)
          throw new ArgumentOutOfRangeException("paramIdx");
        BomProperty bprop2 = bmxMember.Parent as BomProperty;
        if (paramIdx == bmxMember.Parameters.Count -1 && bprop2 != null && bprop2.SetMethod == bmxMember)
          return bprop2.GetProperty(propertyName);
        return bmxMember.Parameters[paramIdx].Properties[propertyName];
      }

      /// <summary>
      /// "alternate" is filtered first. On types, each '&lt;' and '&gt;' becomes a space
      /// ("List&lt;Item&gt;" turns into "List Item "), and an empty result becomes null. On
      /// non-static attributes for which AlternateContainsThis returns false, it is stored as
      /// "verbalization.subject". Storage is persistent when supported, else transient.
      /// </summary>
      private static void SetModelElementProperty(IlrModelElement bomElt, string propertyName, string propertyValue){
        if (propertyName == "alternate") {
          if (bomElt is IlrType) {
            propertyValue = FilterTypeDisplayTextRegex.Replace(propertyValue," ");
            if (propertyValue != null && propertyValue.Length == 0) {
              propertyValue = null;
            }
          } else if (bomElt is IlrAttribute) {
            IlrAttribute att = bomElt as IlrAttribute;
            if (!att.IsStatic() && !IlrLegacyAlternateProcessor.AlternateContainsThis(propertyValue,null,null))
              propertyName = "verbalization.subject";
          }
        }
        if (bomElt.SupportsPersistentProperties())
          ((IlrProperties)bomElt).SetPersistentProperty(propertyName, propertyValue);
        else
          ((IlrTransientProperties)bomElt).SetPropertyValue(propertyName, propertyValue);
      }

      /// <summary>
      /// Names listed in _properties are mapped; any other name has its first letter lowercased, so
      /// "UpdateObjectState" gives "update" and "Verbalization" gives "verbalization".
      /// </summary>
      private static string GetBOMPropName(string propName)
        {
            string mapped = (string) _properties[propName];
            if (mapped != null)
                return mapped;
            return propName.Substring(0, 1).ToLower() + propName.Substring(1);
        }

        /// <summary>
        /// A reference with no resolved type yields null.
        /// </summary>
        private string GetBOMTypeRefFullName(BomTypeRef typeRef)
        {
            BomType type = typeRef.Type;
            if (type == null)
                return null;
            return GetBOMTypeFullName(type);
        }

      /// <summary>
      /// Nested type names use '+' in FullName, so "A.Outer+Inner" becomes "A.Outer.Inner".
      /// </summary>
      private static string GetBOMTypeFullName(BomType type) {
        return type.FullName.Replace('+', '.');
      }

        /// <summary>
        /// An explicit mapping wins. Otherwise, members of types with a BRL mapping get a
        /// lowercased first letter ("Length" gives "length"), except static fields, which keep
        /// their name.
        /// </summary>
        private static string GetBOMRuntimeMemberName(BomRuntimeMember rtmember) {
            string mmname = BomUtilities.GetMethodNameMapping(rtmember.FullName);
            if(mmname != null) return mmname;
            BomType declType = rtmember.DeclaringType;
            String nativeToBrlType = BomUtilities.NativeTypeToBrlType(declType.FullName);
            bool isNativeWithMapping = true;
            if(nativeToBrlType == null) isNativeWithMapping = false;

            string name = rtmember.Name;

            if (isNativeWithMapping && !(rtmember.IsStatic && (rtmember is BomField)))
                return char.ToLower(name[0]) + name.Substring(1);
            else
                return name;
        }

        /// <summary>
        /// Short name, used when a package is created under a parent.
        /// </summary>
        private static string GetBOMPackageName(BomNamespace ns)
        {
            return ns.Name;
        }

        /// <summary>
        /// Full name, used to look a package up in the model.
        /// </summary>
        private static string GetBOMPackageFullName(BomNamespace ns)
        {
          return ns.FullName;
        }

      /// <summary>
      /// Only valid for types with a BRL mapping whose name contains a dot: "ilog.rules.brl.Number"
      /// splits into package "ilog.rules.brl" and class "Number". A newly created class records its
      /// native name under ORIGINAL_NAME; an existing class is returned unchanged.
      /// </summary>
      private IlrDynamicClass GetOrCreateSystemClass(BomType type)
      {
        String brlQName = BomUtilities.NativeTypeToBrlType(type.FullName);
        String brlName = brlQName.Substring(brlQName.LastIndexOf('.') + 1);
        String brlPkge = brlQName.Substring(0, brlQName.LastIndexOf('.'));
        IlrDynamicClass bclass = (IlrDynamicClass) _bom.GetClass(brlQName);
        if (bclass == null)
        {
          IlrDynamicPackage pkge = GetOrCreatePackage(brlPkge);
          bclass = (IlrDynamicClass)_bom.GetModelFactory().CreateClass(pkge, brlName);
          ((IlrDynamicModelElement)bclass).SetPersistentProperty(ORIGINAL_NAME, BomUtilities.BrlTypeToNativeType(brlQName));
        }
        return bclass;
      }

      private static bool IsSystemClass(BomType type) {
        return !(BomUtilities.NativeTypeToBrlType(type.FullName) == null);
      }

      /// <summary>
      /// Nested types are created inside their declaring class, which is created first by
      /// recursion; top-level types go into their namespace's package or the default package.
      /// </summary>
      private IlrDynamicClass GetOrCreateClass(BomType type)
      {
        if (IsSystemClass(type))
          return GetOrCreateSystemClass(type);
        IlrDynamicClass bclass = GetClass(type);
        if (bclass == null)
        {
          if (type.DeclaringType != null)
          {
            IlrDynamicClass decl = GetOrCreateClass(type.DeclaringType);
            if (decl == null) {
              throw new InvalidOperationException("ERROR - Declaring type not found: " + type.DeclaringType.FullName);
            }
            bclass = DoCreateClass(type, decl);
          }
          else
          {
            IlrDynamicPackage pkge = type.ModelNamespace == null
              ? (IlrDynamicPackage) _bom.GetDefaultPackage()
              : GetOrCreatePackage(type.ModelNamespace);
            bclass = DoCreateClass(type, pkge);
          }
        }
        // Applies to existing classes too: a visible type makes its class visible again, and an
        // invisible type's class gets an empty categories property.
        if (BomMemberProperties.IsVisible(type)) {
          if (!bclass.IsVisible())
            bclass.SetVisible(true);
        } else {
          bclass.SetProperty("categories", "");
        }
        return bclass;
      }

      /// <summary>
      /// Lookup only: returns null when the class, or any declaring class or package above it, does
      /// not exist yet.
      /// </summary>
      private IlrDynamicClass GetClass(BomType type)
      {
        if (IsSystemClass(type))
        {
          return (IlrDynamicClass)_bom.GetClass(BomUtilities.NativeTypeToBrlType(type.FullName));
        }
        if (type.DeclaringType != null)
        {
          IlrDynamicClass decl = GetClass(type.DeclaringType);
          if (decl == null)
            return null;
          return (IlrDynamicClass) decl.GetClass(type.Name);
        } 
        else 
        {
          IlrNamespace pkge;
          if (type.ModelNamespace == null)
            pkge = _bom.GetDefaultPackage();
          else
            pkge = GetPackage(type.ModelNamespace);
          if (pkge == null)
            return null;
          return (IlrDynamicClass) pkge.GetClass(type.Name);
        }
      }

      private IlrDynamicPackage GetPackage(BomNamespace ns)
      {
        return (IlrDynamicPackage) _bom.GetPackage(GetBOMPackageFullName(ns));
      }

      /// <summary>
      /// Creates missing packages recursively up through the parent namespaces.
      /// </summary>
      private IlrDynamicPackage GetOrCreatePackage(BomNamespace ns)/* throws Exception*/
      {
        IlrDynamicPackage bpkg = GetPackage(ns);
        if (bpkg == null)
          bpkg = CreatePackage(ns);
        return bpkg;
      }

      private IlrDynamicPackage CreatePackage(BomNamespace ns)/* throws Exception*/
      {
        IlrDynamicPackage parentPkge = GetOrCreatePackage(ns.ParentNamespace);
        // If no parent package is obtained, the package goes under the default package.
        if (parentPkge == null)
          parentPkge = (IlrDynamicPackage) _bom.GetDefaultPackage();
        return DoCreatePackage(ns, parentPkge);
      }

      /// <summary>
      /// Splits at the last dot and ensures each prefix exists: "a.b.c" ensures "a" under the
      /// default package, "b" under it, then "c". A name with no dot, or only a leading dot, goes
      /// directly under the default package.
      /// </summary>
      private IlrDynamicPackage GetOrCreatePackage(string fullName)/* throws Exception*/
      {
        int dot = fullName.LastIndexOf('.');
        IlrDynamicPackage parentPkge;
        if (dot > 0)
          parentPkge = GetOrCreatePackage(fullName.Substring(0, dot));
        else
          parentPkge = (IlrDynamicPackage) _bom.GetDefaultPackage();
        String name = fullName.Substring(dot + 1);
        IlrDynamicPackage bpkg = (IlrDynamicPackage)parentPkge.GetNestedPackage(name);
        if (bpkg == null)
          bpkg = DoCreatePackage(name, parentPkge);
        return bpkg;
      }

      private static IlrDynamicPackage DoCreatePackage(BomNamespace ns, IlrDynamicPackage into)
      {
        return DoCreatePackage(GetBOMPackageName(ns), into);
      }

      /// <summary>
      /// The shared creation point for both package overloads.
      /// </summary>
      private static IlrDynamicPackage DoCreatePackage(string name, IlrDynamicPackage into)
      {
        return new IlrDynamicPackage(name, into);
      }

      /// <summary>
      /// Creates a nested class inside its declaring class through the model factory.
      /// </summary>
      private IlrDynamicClass DoCreateClass(BomType type, IlrDynamicClass declClass)
      {
        return (IlrDynamicClass)_bom.GetModelFactory().CreateNestedClass(declClass, type.Name);
      }

      /// <summary>
      /// Creates a top-level class in the given package through the model factory.
      /// </summary>
      private IlrDynamicClass DoCreateClass(BomType type, IlrDynamicPackage pkge)
      {
        return (IlrDynamicClass)_bom.GetModelFactory().CreateClass(pkge, type.Name);
      }

        /// <summary>
        /// Null stays null, strings pass through, and bools become "true" or "false". Arrays are
        /// joined with commas, element by element, recursively, so {"A","B"} gives "A,B". Anything
        /// else uses ToString.
        /// </summary>
        private  static string GetPropertyValueText(object propertyValue)
        {
            if (propertyValue == null) {
                return null;
            } else if (propertyValue is String) {
                return (string)propertyValue;
            } else if (propertyValue is bool) {
                return propertyValue.ToString().ToLower();
        } else if (propertyValue is Array) {
                StringBuilder buffer = new StringBuilder();
          for(int i = 0; i < ((Array)propertyValue).Length; i++) {
                    if(i > 0) buffer.Append(",");
            buffer.Append(GetPropertyValueText(((Array)propertyValue).GetValue(i)));
                }
                return buffer.ToString();
            } else {
                return propertyValue.ToString();
            }
        }

      /// <summary>
      /// Maps component-model property names to BOM property names; filled by the static
      /// constructor, and unlisted names fall back to lowercasing.
      /// </summary>
      private static readonly Hashtable _properties = new Hashtable();
      private readonly BomModel _model;
      /// <summary>
      /// Types already handled by ProcessType, used to skip repeats.
      /// </summary>
      private readonly HashedSet _classes = new HashedSet();
      /// <summary>
      /// Members queued by DoProcessType for the final pass; being a set, it ignores duplicates.
      /// </summary>
      private readonly HashedSet _members = new HashedSet();
      /// <summary>
      /// Created at the start of CreateDynamicObjectModel; every instance helper relies on it being
      /// set first.
      /// </summary>
      private IlrReflect _bom;
      /// <summary>
      /// Lazily filled caches for System.Object's display texts.
      /// </summary>
      private String _ObjectEqualsDisplayText;
        private String _ObjectDoesNotEqualDisplayText;
      static DynamicObjectModelBuilder()
            {
        _properties.Add("DisplayText", "alternate");// NOI18N
        _properties.Add("Style", "Style");// NOI18N
        _properties.Add("DecoratedValueDescriptor.suffix", "DecoratedValueDescriptor.suffix");// NOI18N
        _properties.Add("DecoratedValueDescriptor.prefix", "DecoratedValueDescriptor.prefix");// NOI18N
        _properties.Add("UpdateObjectState", "update");// NOI18N
      }
      /// <summary>
      /// Limits TypeDescriptor to properties marked BrlPropertyAttribute.Yes.
      /// </summary>
      private static readonly Attribute[] BrlPropertiesFilter = new Attribute[] { BrlPropertyAttribute.Yes };
      /// <summary>
      /// Matches each '&lt;' or '&gt;' in a type's display text.
      /// </summary>
      private static readonly Regex FilterTypeDisplayTextRegex = new Regex("[<>]", RegexOptions.Compiled | RegexOptions.Singleline);
  }
}
