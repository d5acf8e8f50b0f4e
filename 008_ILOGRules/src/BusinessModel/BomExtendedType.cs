/*
 * A BOM type flagged as Extended whose translation comes from the root type reached through its
 * extender. It is built either directly in a model or from a base type, whose model and category
 * it reuses and which it sets as its base type.
 */
using System;

namespace ILOG.Rules.BusinessModel
{
  /// <summary>
  /// Represents a Bom Type which is extended for better verbalization.
  /// </summary>
  internal class BomExtendedType : BomType
  {
    internal BomExtendedType(BomModel model, string fullName, BomTypeCategory category)
      : base(model, fullName, category)
    {
    }

    internal BomExtendedType(BomType baseType, string fullName)
      : base(baseType.Model, fullName, baseType.Category)
    {
      SetBaseType(baseType);
    }

    #region Attributes

    public override BomMemberTypes MemberType
    {
      get { return BomMemberTypes.Type | BomMemberTypes.Extended; }
    }

    public override string GetTranslation()
    {
      // The extender is found by this type's full name. Its root extended type supplies the text,
      // so every type in an extension chain shares one translation.
      return Extender.GetRootExtendedType().GetTranslation();
    }

    #endregion

    internal override BomType Copy(BomType declaringType, BomTypeImporter typeImporter)
    {
      // The copy is built in the importer's target model. Only the name, category, external flag
      // and properties carry over; no base type is set on it.
      BomExtendedType copy = new BomExtendedType(typeImporter.TargetModel, FullName, Category);
      copy.SetIsExternal(this.IsExternal);
      copy.CopyPropertiesFrom(this);

      return copy;
    }
  }
}
