/*
 * Holds type extenders indexed by the name of the type each one extends. A linear search by the
 * extender's own full name returns the first match, or null if none matches.
 */
using System;

namespace ILOG.Rules.BusinessModel
{
  /// <summary>
  /// A collection of extenders.
  /// </summary>
  public class BomTypeExtenderCollection : IndexedCollection<BomTypeExtender>
  {
    public BomTypeExtenderCollection()
      : base(extender => extender.ExtendedTypeName)
    {
    }

    public BomTypeExtender GetExtenderByFullName(String fullName)
    {
      foreach (BomTypeExtender extender in InnerList)
      {
        if (extender.FullName.Equals(fullName))
        {
          return extender;
        }
      }
      return null;
    }

  }
}
