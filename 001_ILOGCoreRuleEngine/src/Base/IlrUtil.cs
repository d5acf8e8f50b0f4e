/*
 * Offers two static helpers backed by lookup tables that are built lazily on first use.
 * GetClassFromName resolves a type name, trying a small table of primitive names first and then
 * falling back to J2CsMapping's native type lookup. AreSameBoxingType compares two types after
 * passing each through a second table, and uses the type itself when it has no entry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;

namespace ILOG.CoreRuleEngine.Base {
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrUtil {

    /// <summary>
    /// Map between tyephFqn and type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static private Hashtable classFromName = null;

    /// <summary>
    /// Map between type and boxingType to determine if 
    /// it is same boxing type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static private Hashtable typeFromBoxingType = null;

    [EditorBrowsable(EditorBrowsableState.Never)]
    static public System.Type GetClassFromName(string typeFqn) {
      // The table is filled only on the first call. Later calls reuse the same static Hashtable.
      if (classFromName == null) {
        classFromName = new Hashtable();
        Collections.Put(classFromName, "int", typeof(int));
        Collections.Put(classFromName, "short", typeof(short));
        Collections.Put(classFromName, "byte", typeof(byte));
        Collections.Put(classFromName, "long", typeof(long));
        Collections.Put(classFromName, "float", typeof(float));
        Collections.Put(classFromName, "double", typeof(double));
        // The key is "boolean", not "bool". A lookup of "bool" misses this table and goes to the
        // fallback below.
        Collections.Put(classFromName, "boolean", typeof(bool));
      }
      Type type = (Type)Collections.Get(classFromName, typeFqn);
      // Any name that is not one of the seven primitive keys, such as "char" or a full class name,
      // is resolved by Helper.GetNativeType.
      if (type == null) {
        type = ILOG.J2CsMapping.Reflect.Helper.GetNativeType(typeFqn);
      }
      return type;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static bool AreSameBoxingType(Type type1, Type type2) {
      // Built lazily like classFromName. Each key is stored with itself as its value.
      if (typeFromBoxingType == null) {
        typeFromBoxingType = new Hashtable();
        Collections.Put(typeFromBoxingType, typeof(int), typeof(int));
        Collections.Put(typeFromBoxingType, typeof(byte), typeof(byte));
        Collections.Put(typeFromBoxingType, typeof(short), typeof(short));
        Collections.Put(typeFromBoxingType, typeof(long), typeof(long));
        Collections.Put(typeFromBoxingType, typeof(float), typeof(float));
        Collections.Put(typeFromBoxingType, typeof(double), typeof(double));
        // The boolean type maps to itself.
        Collections.Put(typeFromBoxingType, typeof(bool), typeof(bool));
      }
      // Identical types match at once, before the table is consulted.
      if (type1 == type2) {
        return true;
      } else {
        Type boxingType1 = (Type)Collections.Get(typeFromBoxingType, type1);
        Type boxingType2 = (Type)Collections.Get(typeFromBoxingType, type2);
        // Types with no entry stand for themselves. Since every entry maps a type to itself, int
        // against long compares int with long and gives false.
        boxingType1 = boxingType1 == null ? type1 : boxingType1;
        boxingType2 = boxingType2 == null ? type2 : boxingType2;
        return boxingType1 == boxingType2;
      }
    }
  }
}
