using System;
using ILOG.Rules.BusinessObjectModel;

namespace ILOG.Rules.BusinessModel
{
  /// <summary>
  /// Defines a BOM type that extends a (dotnet) .NET type as a business type.
  /// </summary>
  public class BomTypeExtender : BomType
  {

    private readonly ExtendTypeAttribute _extendAttribute;
    private readonly ExtenderMethodAttributeCollection _methodAttributes;

    internal BomTypeExtender(BomModel model, string fullName, ExtendTypeAttribute extendAttribute)
      : base(model, fullName, BomTypeCategory.Class)
    {
      _methodAttributes = new ExtenderMethodAttributeCollection();
      _extendAttribute = extendAttribute;
    }

    internal ExtendTypeAttribute ExtendAttribute
    {
      get { return _extendAttribute; }
    }

    public string ExtendedTypeName
    {
      get { return _extendAttribute.TypeName; }
    }

    public BomType ExtendedType
    {
      get { return Model.FindType(ExtendedTypeName); }
    }

    /// <summary>
    /// A BomTypeExtender can extend a type that is itself an extended type.
    /// If so, this method return the "root" type that is not itself an extender.
    /// </summary>
    /// <returns> the root type that is extended, or null if the type that is extended does not exist. </returns>
    public BomType GetRootExtendedType()
    {
      BomType extendedType = ExtendedType;
      if (extendedType != null)
      {
        // Walks up base types while they are extended types; it assumes every extended type in the
        // chain has a base type.
        while (extendedType.IsExtended)
        {
          extendedType = extendedType.BaseType;
        }
      }
      return extendedType;
    }

    internal ExtenderMethodAttributeCollection MethodAttributes
    {
      get { return _methodAttributes; }
    }

    //return the BomMethod corresponding to 'attr'
    internal BomMethod GetExtenderMethod(ExtenderMethodAttribute attr)
    {
      return RuntimeMembers[attr.MethodName] as BomMethod;
    }

    //return the BomMethod named methodName and matching args
    internal BomMethod GetExtenderMethod(string methodName, BomParameterCollection args, bool useContext)
    {
      BomMethod[] meths = GetMethods(methodName);
      // Extender methods take "this" as their first parameter, plus two more leading parameters
      // when useContext is set, so those leading parameters are skipped before matching args.
      int extra = useContext ? 3 : 1;
      // First parameter is "this"
      foreach (BomMethod meth in meths)
      {
        // A count of zero means no parameters remain after the leading ones and args; a negative
        // count means too few parameters. Otherwise the types of args are checked.
        int count = meth.Parameters.Count - args.Count - extra;
        if (count >= 0 &&
            BomUtilities.ParametersMatch(meth.Parameters, extra, args, 0, args.Count))
        {
          return meth;
        }
      }
      return null;
    }

    // Returns the native get/set methods for an extension defined as an X-property.
    internal BomMethod[] GetExtenderMethods(string propertyName, BomParameterCollection args)
    {
      // Slot 0 holds the getter and slot 1 the setter; either is null when no overload matches
      // args after the leading "this".
      BomMethod[] result = new BomMethod[2];

      result[0] = null;
      BomMethod[] meths = GetMethods("Get" + propertyName);
      foreach (BomMethod meth in meths)
      {
        // First parameter is "this"
        if (BomUtilities.ParametersMatch(meth.Parameters, 1, args, 0, args.Count))
        {
          result[0] = meth;
          break;
        }
      }

      result[1] = null;
      meths = GetMethods("Set" + propertyName);
      foreach (BomMethod meth in meths)
      {
        // First parameter is "this"
        if (BomUtilities.ParametersMatch(meth.Parameters, 1, args, 0, args.Count))
        {
          result[1] = meth;
          break;
        }
      }
      return result;
    }
  }
}
