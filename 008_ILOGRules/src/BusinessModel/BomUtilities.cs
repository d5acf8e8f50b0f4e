using ILOG.Rules.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO.Compression;

namespace ILOG.Rules.BusinessModel {
  /// <summary> This class provides services to work with BOM types and members.
  /// <para>Many services are not provided as BOM API's so they are placed here.</para>
  /// </summary>
	public static class BomUtilities {

    /// <summary> Empty BOM model. </summary>	
    private static BomModel _emptyBomModel;

    /// <summary> Table that maps BRL types names to native types names. </summary>
    private static readonly Dictionary<string, string> _brlToNativeTypeTable;

    /// <summary> Table that maps native types names to BRL types names. </summary>
    private static readonly Dictionary<string, string> _nativeToBrlTypeTable;

    /// <summary> Table that describes BOM boot types. </summary>
    private static readonly Dictionary<string, string> _bootTypeTable;

    /// <summary> Table that maps Method FQN to BRL Method name. </summary>
    private static readonly Dictionary<string, string> _methodNameMapping;

    /// <summary> Table that maps BRL Method name to native Method name. </summary>
    private static readonly Dictionary<string, string> _brlToNativeMethodTable;

    /// <summary> Empty members filter singleton. </summary>
    private readonly static SelectiveEnumerator.Filter UnresolvedMemberFilter = new ILOG.Rules.Collections.SelectiveEnumerator.Filter(IsUnresolvedMember);

    /// <summary>
    /// Regular expression to recognize BOM array type names: a base type name followed by any
    /// number of bracketed rank specifiers. It is initialized lazily.
    /// </summary>
    private static Regex _arrayFqnRegex;

    /// <summary> Fills the mapping tables. </summary>
    static BomUtilities() {
      // "ilog.rules.brl.Object[]" maps to ICollection, and _nativeToBrlTypeTable maps it back; the
      // two entries must stay paired.
      _brlToNativeTypeTable = new Dictionary<string, string> {
        { "ilog.rules.brl.Boolean", typeof(bool).FullName },
        { "ilog.rules.brl.Character", typeof(char).FullName },
        { "ilog.rules.brl.Date", typeof(DateTime).FullName },
        { "ilog.rules.brl.DayOfWeek", "System.Day" },
        { "ilog.rules.brl.Month", "System.Month" },
        { "ilog.rules.brl.Number", typeof(double).FullName },
        { "ilog.rules.brl.Object", typeof(object).FullName },
        { "ilog.rules.brl.SimpleDate", "System.SimpleDate" },
        { "ilog.rules.brl.String", typeof(string).FullName },
        { "ilog.rules.brl.System", "System.BrlPlatform" },
        { "ilog.rules.brl.Time", "System.Time" },
        { "ilog.rules.brl.UniversalDate", "System.UniversalDate" },
        { "ilog.rules.brl.UniversalTime", "System.UniversalTime" },
        { "ilog.rules.brl.Year", "System.Year" },
        { "ilog.rules.brl.Object[]", "System.Collections.ICollection" }
      };

      // a null value means the boot type has no BRL counterpart
      _bootTypeTable = new Dictionary<string, string> {
        { "System.Array", null },
        { "System.Boolean", "ilog.rules.brl.Boolean" },
        { "System.BrlPlatform", "ilog.rules.brl.System" },
        { "System.Char", "ilog.rules.brl.Character" },
        { "System.Collections.ICollection", "ilog.rules.brl.Object[]" },
        { "System.Collections.IEnumerable", null },
        { "System.Collections.IList", null },
        { "System.DateTime", "ilog.rules.brl.Date" },
        { "System.Double", "ilog.rules.brl.Number" },
        { "System.ICloneable", null },
        { "System.IComparable", null },
        { "System.IConvertible", null },
        { "System.IFormattable", null },
        { "System.Int32", null },
        { "System.Object", "ilog.rules.brl.Object" },
        { "System.String", "ilog.rules.brl.String" },
        { "System.Day", "ilog.rules.brl.DayOfWeek" },
        { "System.Month", "ilog.rules.brl.Month" },
        { "System.SimpleDate", "ilog.rules.brl.SimpleDate" },
        { "System.Time", "ilog.rules.brl.Time" },
        { "System.UniversalDate", "ilog.rules.brl.UniversalDate" },
        { "System.UniversalTime", "ilog.rules.brl.UniversalTime" },
        { "System.Void", null },
        { "System.Year", "ilog.rules.brl.Year" }
      };

      // Many numeric types map to Number, so this mapping is not reversible: Number always maps
      // back to Double.
      _nativeToBrlTypeTable = new Dictionary<string, string> {
        { "System.Boolean", "ilog.rules.brl.Boolean" },
        { "System.BrlPlatform", "ilog.rules.brl.System" },
        { "System.Char", "ilog.rules.brl.Character" },
        { "System.DateTime", "ilog.rules.brl.Date" },
        { "System.Double", "ilog.rules.brl.Number" },
        { "System.Object", "ilog.rules.brl.Object" },
        { "System.String", "ilog.rules.brl.String" },
        { "System.Day", "ilog.rules.brl.DayOfWeek" },
        { "System.Month", "ilog.rules.brl.Month" },
        { "System.SimpleDate", "ilog.rules.brl.SimpleDate" },
        { "System.Time", "ilog.rules.brl.Time" },
        { "System.UniversalDate", "ilog.rules.brl.UniversalDate" },
        { "System.UniversalTime", "ilog.rules.brl.UniversalTime" },
        { "System.Year", "ilog.rules.brl.Year" },
        { "System.Int16", "ilog.rules.brl.Number" },
        { "System.UInt16", "ilog.rules.brl.Number" },
        { "System.Int32", "ilog.rules.brl.Number" },
        { "System.UInt32", "ilog.rules.brl.Number" },
        { "System.Short", "ilog.rules.brl.Number" },
        { "System.UShort", "ilog.rules.brl.Number" },
        { "System.Int64", "ilog.rules.brl.Number" },
        { "System.UInt64", "ilog.rules.brl.Number" },
        { "System.Single", "ilog.rules.brl.Number" },
        { "System.Decimal", "ilog.rules.brl.Number" },
        { "System.Byte", "ilog.rules.brl.Number" },
        { "System.SByte", "ilog.rules.brl.Number" },
        { "System.Collections.ICollection", "ilog.rules.brl.Object[]" }
      };

      // Keys are native type FQN plus "." plus method name; DateTime.IsBetween and
      // Double.IsBetween both map to "isBetweenII".
      _methodNameMapping = new Dictionary<string, string> {
        { "System.Object.Equals", "is" },
        { "System.Object.DoesNotEqual", "isNot" },
        { "System.Boolean.True", "TRUE" },
        { "System.Boolean.False", "FALSE" },
        { "System.BrlPlatform.Print", "print" },
        { "System.DateTime.IsAfter", "after" },
        { "System.DateTime.IsAfterOrEquals", "afterOrEquals" },
        { "System.DateTime.IsBefore", "before" },
        { "System.DateTime.IsBeforeOrEquals", "beforeOrEquals" },
        { "System.DateTime.IsBetween", "isBetweenII" },
        { "System.Double.IsBetween", "isBetweenII" },
        { "System.Double.Add", "plus" },
        { "System.Double.Subtract", "minus" },
        { "System.Double.Divide", "div" },
        { "System.Double.Multiply", "mult" },
        { "System.String.get_Length", "length" }
      };

      // Must stay the inverse of _methodNameMapping under the BRL type names, plus
      // "ilog.rules.brl.System/print".
      _brlToNativeMethodTable = new Dictionary<string, string> {
        { "ilog.rules.brl.Object/is", "Equals" },
        { "ilog.rules.brl.Object/isNot", "DoesNotEqual" },
        { "ilog.rules.brl.Boolean/TRUE", "True" },
        { "ilog.rules.brl.Boolean/FALSE", "False" },
        { "ilog.rules.brl.Date/after", "IsAfter" },
        { "ilog.rules.brl.Date/afterOrEquals", "IsAfterOrEquals" },
        { "ilog.rules.brl.Date/before", "IsBefore" },
        { "ilog.rules.brl.Date/beforeOrEquals", "IsBeforeOrEquals" },
        { "ilog.rules.brl.Date/isBetweenII", "IsBetween" },
        { "ilog.rules.brl.Number/isBetweenII", "IsBetween" },
        { "ilog.rules.brl.Number/plus", "Add" },
        { "ilog.rules.brl.Number/minus", "Subtract" },
        { "ilog.rules.brl.Number/div", "Divide" },
        { "ilog.rules.brl.Number/mult", "Multiply" },
        { "ilog.rules.brl.String/length", "get_Length" },
        { "ilog.rules.brl.System/print", "Print" }
      };
    }

    #region BOM model services

    /// <summary> Returns the BOM model used to resolve system platform members.  The member UniqueName
    /// is used to discriminate between error types and method parameters. </summary>
    /// <remarks> The UniqueName of system platform method parameters contains
    /// the name of the method containing the parameter and the name of the system type:<br />
    /// <code>
    /// System.BrlPlatform().ifErrorThen(System.Object):Object</code>
    /// </remarks>
    public static BomModel EmptyBomModel {
      get {
        // Lazily created and not synchronized; concurrent first calls may create two models, and
        // only one is kept.
        if (_emptyBomModel == null) {
          _emptyBomModel = new BomModel();
        }
        return _emptyBomModel;
      }
    }

    /// <summary> Tests if the method is a system platform method. </summary>
    public static bool IsBootMethod(BomMethod method) {
      // A method is a boot method when the empty model, which holds only platform members, knows
      // its UniqueName.
      return EmptyBomModel.FindMember(method.UniqueName) != null;
    }

    /// <summary> Returns the display text of a BOM member. </summary>
    public static string GetDisplayText(BomMember member) {
      return GetDisplayText(member, false);
    }

    /// <summary> Returns the display text of a BOM member.
    /// <para>This is public for any programs using a BOM model in the additional artifacts. </para>
    /// <para>direct: if true, the member display name is the property's display name.
    /// Else, returns the accessor (getter or setter) display name.</para>
    /// </summary>
    public static string GetDisplayText(BomMember member, bool direct) {
      BomRuntimeMember bomRuntimeMember = member as BomRuntimeMember;
      if (bomRuntimeMember == null) {
        return member.VisibleDisplayText;
      }
      string text;
      if (direct) {
        text = member.VisibleDisplayText;

      } else if ((bomRuntimeMember.MemberType & BomMemberTypes.Property) != 0 && bomRuntimeMember.CanRead) {
        text = ((BomProperty)bomRuntimeMember).GetMethod.VisibleDisplayText;
      }
      else {
        text = member.VisibleDisplayText;
      }
      // a static member needs no "this" placeholder
      bool thisFound = bomRuntimeMember.IsStatic;
      // One flag per parameter; each argument placeholder must appear exactly once and lie in
      // 0..Count-1, or the default display text is used.
      bool[] parametersFound = new bool[(bomRuntimeMember).Parameters.Count];
      try {
        TextParser parser = new TextParser(text);
        while (parser.Read()) {
          switch (parser.TokenType) {
            case TextParser.Token.This:
              if (thisFound) {
                return member.DefaultDisplayText;
              }
              thisFound = true;
              break;
            case TextParser.Token.Argument:
              if (parser.Argument >= parametersFound.Length) {
                return member.DefaultDisplayText;
              }
              if (parametersFound[parser.Argument]) {
                return member.DefaultDisplayText;
              }
              parametersFound[parser.Argument] = true;
              break;
          }
        }
        if (!thisFound) {
          return member.DefaultDisplayText;
        }
        for (int i = 0; i < parametersFound.Length; i++) {
          if (!parametersFound[i]) {
            return member.DefaultDisplayText;
          }
        }
      }
      catch {
        text = member.DefaultDisplayText;
      }
      return text;
    }

    /// <summary> Tests the equality of the two member's display texts.
    /// <para>This is public for any programs using a BOM model in the additional artifacts. </para>
    /// </summary>
    public static bool SameDisplayText(string text1, string text2) {
      TextParser parser1 = new TextParser(text1);
      TextParser parser2 = new TextParser(text2);
      bool read1, read2;
      // The non-short-circuit "&" makes both parsers advance on every pass, so when the loop stops
      // read1 and read2 show whether both texts ended together; "&&" would skip parser2 once parser1
      // ends.
      while ((read1 = parser1.Read()) & (read2 = parser2.Read())) {
        if (parser1.TokenType != parser2.TokenType) {
          return false;
        }
        // This and other non-text tokens are already compared by kind above; only text and
        // argument tokens carry a value that must also match.
        switch (parser1.TokenType) {
          case TextParser.Token.Text:
            if (parser1.Text != parser2.Text) {
              return false;
            }
            break;
          case TextParser.Token.Argument:
            if (parser1.Argument != parser2.Argument) {
              return false;
            }
            break;
        }
      }
      // Texts with one token sequence as a prefix of the other differ; only equal-length sequences
      // match.
      return read1 == read2;
    }

    /// <summary> Tests if the member is visible, in a BRL sense. </summary>
    public static bool IsVisible(BomMember member) {
      return BomMemberProperties.IsVisible(member);
    }

    /// <summary> Tests if the type is visible in a BRL sense or is a numeric type. </summary>
    public static bool IsVisibleOrNumeric(BomType type) {
      return IsVisible(type) || type.TypeRef.IsNumericType;
    }

    /// <summary> Tests if the parameter type is assignable from the argument type.
    /// <para>The test is made on types and not on type references.</para>
    /// <para>This test can be done between class types and interfaces.</para>
    /// <para>Moreover, this tests base types even if base types are external.</para>
    /// <para>t2NotVoid: If true, the argument t2 is a Void type then false is returned.</para>
    /// </summary>
    public static bool IsAssignableFrom(BomType t1, BomType t2, bool t2NotVoid) {
      // Void is looked up by name in t1's model, so a Void from another model is not recognized.
      if (t2NotVoid && t2 == t1.Model.FindType("System.Void")) {
        return false;
      }
      return t1.TypeRef.IsAssignableFrom(t2.TypeRef);
    }

    /// <summary> Same thing with a BomTypeRef as the first parameter. </summary>
    public static bool IsAssignableFrom(BomTypeRef t1, BomType t2, bool t2NotVoid) {
      return IsAssignableFrom(t1.Type, t2, t2NotVoid);
    }

    /// <summary> Same thing with a BomTypeRef as the second parameter. </summary>
    public static bool IsAssignableFrom(BomType t1, BomTypeRef t2, bool t2NotVoid) {
      return IsAssignableFrom(t1, t2.Type, t2NotVoid);
    }

    /// <summary> Same thing with BomTypeRef parameters. </summary>
    public static bool IsAssignableFrom(BomTypeRef t1, BomTypeRef t2, bool t2NotVoid) {
      if (t2NotVoid && t2.Type == t1.Model.FindType("System.Void")) {
        return false;
      }
      return t1.IsAssignableFrom(t2);
    }

    /// <summary> Gets all the types compatible with this type.
    /// <para>checkVisibility: if true, only returns visible types.</para>
    /// </summary>
    public static ArrayList GetCompatibleTypes(BomType type, bool checkVisibility) {
      ArrayList result = new ArrayList();
      foreach (BomType t in type.Model.SelectTypes()) {
        if (checkVisibility && !IsVisible(t)) {
          continue;
        }
        if (IsAssignableFrom(type, t, true)) {
          result.Add(t);
        }
      }
      return result;
    }

    /// <summary> Returns all the BOM types in the model.
    /// <para>checkVisibility: if true, only returns visible types.</para>
    /// </summary>
    public static ArrayList GetAllTypes(BomModel model, bool checkVisibility) {
      ArrayList result = new ArrayList();
      foreach (BomType t in model.SelectTypes()) {
        if (checkVisibility && !IsVisible(t)) {
          continue;
        }
        result.Add(t);
      }
      return result;
    }

    /// <summary> Returns all the BOM types that can be instantiated and which are visible. </summary>
    public static ArrayList GetAllAssertableTypes(BomModel model, bool checkVisibility) {
      ArrayList result = new ArrayList();
      foreach (BomType t in model.SelectTypes()) {
        if (checkVisibility && !IsVisible(t)) {
          continue;
        }
        // Value types and boot types are never listed as assertable.
        if (t.IsValueType || t.IsBootType) {
          continue;
        }
        result.Add(t);
      }
      return result;
    }

    /// <summary> Returns an enumerator of all the runtime members of a BOM model. </summary>
    public static IEnumerator SelectAllRuntimeMembers(BomModel model) {
      return new RuntimeMemberEnumerator(model.SelectAllRuntimeMembers());
    }

    /// <summary>
    /// Tests if the type is editable in RES (can be converted from a string).
    /// </summary>	
    public static bool IsEditableType(BomType type) {
      // Enums are excluded even when their converter accepts strings.
      return type.Category != BomTypeCategory.Enum &&
        BomTypeDescriptor.GetConverter(type).CanConvertFrom(typeof(string));
    }

    /// <summary>
    /// Gets the types compatible with this BOM type, and which are editable in RES.
    /// <para>
    /// The implementation computes the set of types which BOM types assignable to the given type are converted from (can be edited in RES).
    /// </para>
    /// </summary>	
    public static ArrayList GetCompatibleEditableTypes(BomType type) {
      ArrayList result = new ArrayList();
      BomTypeId id = type.TypeRef.TypeId;
      // Arrays, pointers, variants and void cannot be built from a string, so they give an empty
      // list.
      if (id == BomTypeId.Array || id == BomTypeId.Pointer || id == BomTypeId.Variant || id == BomTypeId.Void) {
        // those types cannot be converted from
      } else if (id == BomTypeId.Bool || id == BomTypeId.Char || id == BomTypeId.String) {
        // case of basic types
        if (IsVisible(type)) {
          result.Add(type);
        }
      } else {
        ArrayList l = GetCompatibleTypes(type, true);
        for (int i = 0; i < l.Count; i++) {
          if (IsEditableType((BomType)l[i])) {
            result.Add(l[i]);
          }
        }
      }
      return result;
    }

    /// <summary> Gets all the runtime members of a model which have the given right type. </summary>
    /// <param name="types">contains BomType objects</param>
    public static ArrayList GetCompatibleRuntimeMembers(ArrayList types, string[] categories) {
      ArrayList result = new ArrayList();
      // An empty list returns an empty result; the model is taken from the first type, so all
      // types must share it.
      if (types.Count == 0) {
        return result;
      }
      BomType firstType = (BomType)types[0];
      BomType voidType = firstType.Model.FindType("System.Void");
      IEnumerator z = SelectAllRuntimeMembers(firstType.Model);
      while (z.MoveNext()) {
        BomRuntimeMember m = (BomRuntimeMember)z.Current;
        BomType dt = m.DeclaredType.Type;
        for (int i = 0; i < types.Count; i++) {
          BomType t = (BomType)types[i];
          // Void-returning members match only a void entry in types, since IsAssignableFrom with
          // t2NotVoid rejects void.
          if ((t == voidType && dt == voidType) || IsAssignableFrom(t, dt, true)) {
            if (categories == null) {
              result.Add(m);
            } else if (Intersects(categories, BomMemberProperties.GetCategories(m))) {
              result.Add(m);
            }
            // The break adds a member at most once, even when several listed types accept it.
            break;
          }
        }
      }
      return result;
    }

    /// <summary> Returns the member that has the given text. </summary>
    public static BomRuntimeMember FindRuntimeMember(BomModel model, string text) {
      // The text is trimmed before lookup; a null text throws.
      text = text.Trim();
      BomRuntimeMember m = model.FindRuntimeMember(text);
      if (m == null) {
        return null;
      }
      if (BomMemberProperties.IsUnresolved(m)) {
        return null;
      }
      BomProperty p = m.Parent as BomProperty;
      // A property getter is returned as its property, matching how properties are shown.
      if (p != null && m == p.GetMethod) {
        m = p;
      }
      return m;
    }

    /// <summary> Gets all the types A such that there are members which are
    /// compatible with "type" and which are compatible with A. </summary>
    public static ArrayList GetLeftTypesOfCompatibleMembers(BomType type, string[] categories) {
      BomType voidType = type.Model.FindType("System.Void");
      Hashtable table = new Hashtable();
      // The type itself is always in the result, even when no member matches.
      table[type] = type;
      IEnumerator z = SelectAllRuntimeMembers(type.Model);
      while (z.MoveNext()) {
        BomRuntimeMember m = (BomRuntimeMember)z.Current;
        BomType dt = m.DeclaredType.Type;
        // Void members are kept even when not visible, as are numeric types.
        if (dt != voidType && !IsVisible(dt) && !dt.TypeRef.IsNumericType) {
          continue;
        }
        if (type != dt && !IsAssignableFrom(type, dt, true)) {
          continue;
        }
        if (categories != null && !Intersects(categories, BomMemberProperties.GetCategories(m))) {
          continue;
        }
        string displayText = GetDisplayText(m);
        TextParser parser = new TextParser(displayText);
        // Only members whose display text starts with "this" or an argument placeholder have a
        // left operand; any other first token skips the member.
        if ((!parser.Read() || parser.TokenType != TextParser.Token.This) &&
          parser.TokenType != TextParser.Token.Argument) {
          continue;
        }
        BomType t;
        if (parser.TokenType == TextParser.Token.This) {
          t = m.DeclaringType;
        } else {
          // The leading placeholder names a parameter, so that parameter's type is the left type.
          t = m.Parameters[parser.Argument].TypeRef.Type;
        }
        ArrayList types = GetCompatibleTypes(t, true);
        for (int i = 0; i < types.Count; i++) {
          t = (BomType)types[i];
          table[t] = t;
        }
      }
      return new ArrayList(table.Keys);
    }

    /// <summary> Tests if the two sets of categories intersect. </summary>
    public static bool Intersects(string[] rulecats, string[] membercats) {
      // A member tagged "None" never matches, even against a rule tagged "Any"; this check must
      // stay first.
      if (membercats != null && Array.IndexOf(membercats, "None") != -1) {
        return false;
      }
      // Null rule categories match nothing, while null member categories still match a rule tagged
      // "Any".
      if (rulecats == null) {
        return false;
      }
      if (Array.IndexOf(rulecats, "Any") != -1) {
        return true;
      }
      if (membercats == null) {
        return false;
      }
      if (Array.IndexOf(membercats, "Any") != -1) {
        return true;
      }
      for (int i = 0; i < membercats.Length; i++) {
        if (Array.IndexOf(rulecats, membercats[i]) != -1) {
          return true;
        }
      }
      return false;
    }

    /// <summary> Gets the method name mapping of CLR to BRL method names.
    /// <para>Returns null if the name is not found in mapping</para>
    /// </summary>
    public static string GetMethodNameMapping(string methodFQN) {
      // TryGetValue sets the argument to null when the key is missing, which is how null is
      // returned for unknown names.
      _methodNameMapping.TryGetValue(methodFQN, out methodFQN);
      return methodFQN;
    }

    #region Mapping tables API's

    /// <summary> Returns the native method name corresponding to the BRL method,
    /// or null if there is none. </summary>
    public static string BrlTypeToNativeMethod(string methodName) {
      // Keys have the form "brlType/method", e.g. "ilog.rules.brl.Number/plus" maps to "Add".
      _brlToNativeMethodTable.TryGetValue(methodName, out methodName);
      return methodName;
    }

    /// <summary> Returns the BRL type corresponding to the native type.
    /// If there is no such type null is returned.
    /// Ex: NativeTypeToBrlType("System.Int32") returns "ilog.rules.brl.Number" </summary>
    public static string NativeTypeToBrlType(string typeName) {
      _nativeToBrlTypeTable.TryGetValue(typeName, out typeName);
      return typeName;
    }

    /// <summary> Returns the native type corresponding to the BRL type, or null if there is none. </summary>
    public static string BrlTypeToNativeType(string typeName) {
      _brlToNativeTypeTable.TryGetValue(typeName, out typeName);
      return typeName;
    }

    /// <summary> Tests if a boot BOM/JST type.
    /// <para>Use BomTypeRef.IsBootType for a BOM type.</para>
    /// </summary>
    public static bool IsBootType(string typeName) {
      return _bootTypeTable.ContainsKey(typeName);
    }

    /// <summary> Tests if a boot BRL type. </summary>
    public static bool IsBrlBootType(string typeName) {
      string v;
      // Keys with a null value are boot types with no BRL counterpart, so they are boot types but
      // not BRL boot types.
      return _bootTypeTable.TryGetValue(typeName, out v) && v != null;
    }

    /// <summary> Tests if the BOM type name is a native .NET type. </summary>
    public static bool IsNativeType(string typeName) {
      // Any name outside these three counts as native, including unknown or null names.
      return typeName != "System.SimpleDate" &&
        typeName != "System.UniversalDate" &&
        typeName != "System.UniversalTime";
    }
    #endregion

    /// <summary> Gets a string that can be used to identify a member in a message or Id. </summary>
    public static string GetShortDisplayText(BomRuntimeMember member) {
      if (member is BomMethod) {
        return String.Format("{0}({1})", member.Name,
          GetParametersString(member.Parameters, false));
      }
      // Drops the declaring type name and its separator; assumes UniqueName starts with
      // DeclaringType.FullName followed by one character.
      return member.UniqueName.Substring(member.DeclaringType.FullName.Length + 1);
    }

    /// <summary> Tests is the method  is a property setter. </summary>
    public static bool IsPropertySetter(BomRuntimeMember member) {
      BomProperty p = member.Parent as BomProperty;
      return p != null && p.SetMethod == member;
    }

    /// <summary> Tests if the method is a property getter. </summary>
    public static bool IsPropertyGetter(BomRuntimeMember member) {
      BomProperty p = member.Parent as BomProperty;
      return p != null && p.GetMethod == member;
    }
    #region BOM model services

    /// <summary> Builds the set of types referenced in a model, recursively. </summary>
    /// <remarks>
    /// A type is referenced if it is a member type, a super type etc.  This is typically used in
    /// conjunction with IsTypeReferenced to remove useless boot types from a model.
    /// </remarks>
    public static Dictionary<string, object> GetReferencedTypes(BomModel model, bool forceBootTypes) {
      Dictionary<string, object> result = new Dictionary<string, object>();
      foreach (BomType t in model.ToplevelTypes) {
        // External types are roots only when boot types are forced and the type is a boot type;
        // other external types enter only when referenced.
        if (!t.IsExternal || (forceBootTypes && t.IsBootType)) {
          CollectReferencedTypes(t, true, forceBootTypes, result);
        }
      }
      foreach (BomTypeExtender extender in model.TypeExtenders) {
        CollectReferencedTypes(extender, true, forceBootTypes, result);
      }
      return result;
    }

    /// <summary> Tests if the type is a member, a super type, etc. of a type in the table. </summary>
    public static bool IsTypeReferenced(BomType type, Dictionary<string, object> referencedTypes) {
      // need to test the FQN instead of the name since model can contain a type and an array of this type
      if (referencedTypes.ContainsKey(type.FullName)) {
        return true;
      }
      foreach (BomType t in type.NestedTypes) {
        if (IsTypeReferenced(t, referencedTypes)) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// The FQN is recorded before recursing, which stops cycles such as a type whose members return
    /// itself.
    /// </summary>
    private static void CollectReferencedTypes(BomType type, bool checkDeclaringType,
      bool forceBootTypes, Dictionary<string, object> refTypes) {
      // need to test the FQN instead of the name since model can contain a type and an array of this type
      if (refTypes.ContainsKey(type.FullName)) {
        return;
      }
      refTypes.Add(type.FullName, null);
      if (checkDeclaringType && type.DeclaringType != null) {
        CollectReferencedTypes(type.DeclaringType, true, forceBootTypes, refTypes);
      }
      if (type.BaseType != null) {
        CollectReferencedTypes(type.BaseType, true, forceBootTypes, refTypes);
      }
      foreach (BomType t in type.Interfaces) {
        CollectReferencedTypes(t, true, forceBootTypes, refTypes);
      }
      foreach (BomType t in type.NestedTypes) {
        // Nested types do not walk back up to their declaring type, which is already being
        // collected.
        CollectReferencedTypes(t, false, forceBootTypes, refTypes);
      }
      // Members of external types are not scanned unless boot types are forced and the type is a
      // boot type, so their signatures add no references.
      if (!type.IsExternal || (forceBootTypes && type.IsBootType)) {
        foreach (BomRuntimeMember m in type.RuntimeMembers) {
          AddTypeRef(m.DeclaredType, forceBootTypes, refTypes);
          foreach (BomParameter p in m.Parameters) {
            AddTypeRef(p.TypeRef, forceBootTypes, refTypes);
          }
        }
      }
    }
    private static void AddTypeRef(BomTypeRef typeRef, bool forceBootTypes,
      Dictionary<string, object> refTypes) {
      // Array and other element types record the composite name, e.g. "Foo[]", and then recurse on
      // the element; such names have no BomType to collect.
      if (typeRef.HasElementType) {
        refTypes[typeRef.FullName] = null;
        AddTypeRef(typeRef.ElementType, forceBootTypes, refTypes);
      } else {
        CollectReferencedTypes(typeRef.Type, true, forceBootTypes, refTypes);
      }
    }
    #endregion

    #region BOM array services

    /// <summary> Returns a parameter string, ex: "System.String,System.String".
    /// <para>useFullTypeName: if false, only the type names without namespace are used.</para>
    /// </summary>
    public static string GetParametersString(BomParameterCollection parameters, bool useFullTypeName) {
      if (parameters == null || parameters.Count <= 0) {
        return string.Empty;
      }
      StringBuilder parametersText = new StringBuilder();
      for (int i = 0, n = parameters.Count; i < n; i++) {
        if (i != 0) {
          parametersText.Append(",");
        }
        if (useFullTypeName) {
          parametersText.Append(parameters[i].TypeRef.FullName);
        }
        else {
          String typeName = parameters[i].TypeRef.FullName;
          // Keeps only the text after the last dot, so "System.String" becomes "String".
          int dotIndex = typeName.LastIndexOf(".");
          if (dotIndex != -1) {
            typeName = typeName.Substring(dotIndex + 1);
          }
          parametersText.Append(typeName);
        }
      }
      return parametersText.ToString();
    }

    /// <summary> Returns the display text parameters section: "{0}, {1}". </summary>
    public static string GetParametersDisplayText(BomParameterCollection parameters) {
      if (parameters == null || parameters.Count <= 0) {
        return string.Empty;
      }
      StringBuilder parametersText = new StringBuilder();
      for (int i = 0; i < parameters.Count; i++) {
        if (i != 0) {
          parametersText.Append(", ");
        }
        parametersText.Append('{');
        parametersText.Append(i);
        parametersText.Append("}");
      }
      return parametersText.ToString();
    }

    /// <summary> Returns a string containing parameters type names separated by ",".
    /// <para>No parenthesis are included.</para>
    /// </summary>
    internal static string GetParametersString(ParameterInfo[] parameters) {
      if (parameters == null || parameters.Length <= 0) {
        return string.Empty;
      }
      return StringExtensions.StringConcat(parameters, ",", info =>  info.ParameterType.FullName, null).ToString();
    }

    /// <summary> Tests the equality of all the parameters in src from srcIndex to (srcIndex + count)
    /// and all the parameters in dest from destIndex to (destIndex + count). </summary>
    public static bool ParametersMatch(BomParameterCollection srcParams, int srcIndex,
      BomParameterCollection destParams, int destIndex, int count) {
      // A range that runs past either collection makes the parameters unequal instead of throwing.
      if (srcIndex + count > srcParams.Count || destIndex + count > destParams.Count) {
        return false;
      }
      for (int i = 0; i < count; i++) {
        // Type references are compared with != on BomTypeRef, not by name.
        if (srcParams[srcIndex + i].TypeRef != destParams[destIndex + i].TypeRef) {
          return false;
        }
      }
      return true;
    }

    /// <summary> Compose an argument string from arguments. </summary>
    internal static string GetArgumentString(params string[] args) {
      if (args != null && args.Length > 0) {
        StringBuilder argsBuilder = new StringBuilder();
        for (int i = 0; i < args.Length; ++i) {
          if (i != 0) {
            argsBuilder.Append(", ");
          }
          argsBuilder.Append(args[i]);
        }
        return argsBuilder.ToString();
      }
      return String.Empty;
    }

    #endregion

    #region Static serialization services

    /// <summary> Loads a BOM model from a string. </summary>
    /// <param name="model">Where the model is loaded. Loads into a newly constructed one
    /// if null.
    /// </param>
    /// <param name="modelString">The string contents of a BOM file.
    /// If null or empty, model is left unchanged.
    /// </param>
    public static BomModel LoadModelFromString(BomModel model, string modelString) {
      if (model == null) {
        model = new BomModel(string.Empty);
      }
      if (!string.IsNullOrEmpty(modelString)) {
        using (StringReader sr = new StringReader(modelString)) {
          // XmlResolver is set to null so no external entities or DTDs are fetched while loading.
          XmlTextReader r = new XmlTextReader(sr);
          r.XmlResolver = null;
          model.LoadModel(r);
          r.Close();
        }
      }
      return model;
    }

    /// <summary> Saves a BOM model into a string. </summary>
    public static string ModelToString(BomModel model) {
      StringWriter sw = new StringWriter();
      XmlTextWriter w = new XmlTextWriter(sw);
      model.SaveModel(w);
      w.Flush();
      return sw.ToString();
    }

    /// <summary>
    /// Saves a BOM model into a string encoded in utf-8 while preserving indent.
    /// </summary>
    public static string ModelToUTF8String(BomModel model) {
      byte[] data = ModelToBytes(model);
      return Encoding.UTF8.GetString(data);

    }

    /// <summary>
    /// Saves a BOM model into a byte array encoded in utf-8 while preserving indent.
    /// </summary>
    static byte[] ModelToBytes(BomModel model) {
      MemoryStream ms = new MemoryStream();
      // UTF8Encoding.UTF8 writes a byte order mark, so the bytes, and the string decoded from
      // them, may start with it.
      XmlTextWriter w = new XmlTextWriter(ms, UTF8Encoding.UTF8);
      w.Formatting = Formatting.Indented;
      w.Indentation = 2;
      try {
        model.SaveModel(w);
      }
      finally {
        // The writer is flushed and closed even when saving fails; the MemoryStream stays readable
        // through ToArray after it is closed.
        w.Flush();
        w.Close();
      }
      return ms.ToArray();
    }

    /// <summary> Creates a byte array from a BOM model. </summary>
    public static byte[] ModelToByteArray(BomModel model) {
      MemoryStream stream1 = new MemoryStream(1024);
      DeflateStream stream2 = new DeflateStream(stream1, CompressionMode.Compress);
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.CloseOutput = true;
      // With CloseOutput, disposing the writer closes the DeflateStream, which writes the final
      // compressed block; reading stream1 before that would give truncated data.
      using (XmlWriter w = XmlWriter.Create(stream2, settings)) {
        model.SaveModel(w);
      }
      // ToArray still works after the MemoryStream has been closed through the DeflateStream.
      return stream1.ToArray();
    }

    /// <summary> Loads a BOM model from a byte array. </summary>
    public static BomModel ModelFromByteArray(byte[] bytes, BomModel model) {
      MemoryStream stream1 = new MemoryStream(bytes);
      DeflateStream stream2 = new DeflateStream(stream1, CompressionMode.Decompress);
      XmlReaderSettings settings = new XmlReaderSettings();
      settings.CloseInput = true;
      // CloseInput closes the DeflateStream and the MemoryStream when the reader is disposed.
      using (XmlReader r = XmlReader.Create(stream2, settings)) {
        if (model == null) {
          model = new BomModel();
        }
        model.LoadModel(r);
      }
      return model;
    }

    #endregion

    /// <summary> Selects all the unresolved members of the model. </summary>
    public static IEnumerator SelectUnresolvedMembers(BomModel model) {
      return new SelectiveEnumerator(new UnresolvedMembersEnumerator(model), UnresolvedMemberFilter);
    }

    /// <summary> Tests if the member is unresolved (has placeholder or references unresolved objects). </summary>
    private static bool IsUnresolvedMember(object member, object arg) {
      BomMember m = member as BomMember;
      return m != null && BomMemberProperties.IsUnresolved(m);
    }

    /// <summary> Gets the declaring type name of a member short name (declarer + "." + member name).
    /// <para>Returns the empty string if not found.</para>
    /// </summary>
    public static string GetDeclaringTypeName(string memberName) {
      string declarerName = string.Empty;
      // remove parameters
      int i = memberName.IndexOf('(');
      if (i == -1) {
        i = memberName.IndexOf('[');
      }
      if (i != -1) {
        memberName = memberName.Substring(0, i);
      }
      // "+" separates nested types; what follows it is split again at its last dot and joined back
      // with "+".
      i = memberName.LastIndexOf('+');
      if (i != -1) {
        declarerName = memberName.Substring(0, i);
        memberName = memberName.Substring(i + 1);
      }
      i = memberName.LastIndexOf('.');
      if (i != -1) {
        if (declarerName.Length > 0) {
          declarerName += '+';
        }
        declarerName += memberName.Substring(0, i);
      }
      return declarerName;
    }

    #region Model comparison services

    /// <summary>
    /// Compares the content (type hierarchy and members) of two BOM models.
    /// </summary>
    /// <remarks>
    /// Unresolved types, type extenders and members are ignored.
    /// </remarks>
    public static bool AreModelsEqual(BomModel model1, BomModel model2) {
      return ComputeDiff(model1, model2, null, null, false);
    }

    /// <summary>
    /// Compares the content (type hierarchy and members) of two BOM models and collects the
    /// differences.
    /// </summary>
    public static bool ComputeDiff(BomModel model1, BomModel model2,
      IDictionary addedMembers, IDictionary removedMembers) {
      return ComputeDiff(model1, model2, addedMembers, removedMembers, true);
    }

    private static bool ComputeDiff(BomModel model1, BomModel model2,
      IDictionary addedMembers, IDictionary removedMembers, bool collect) {
      bool equals = true;
      // Unresolved types are left out on both sides; a type unresolved in model2 counts as
      // removed.
      foreach (BomType type1 in model1.SelectTypes().Where(t => !BomMemberProperties.IsUnresolved(t))) {
        BomType type2 = model2.FindType(type1.UniqueName);
        if (type2 == null || BomMemberProperties.IsUnresolved(type2)) {
          equals = false;
          if (!collect) {
            // In plain comparison mode the dictionaries are null, so work stops at the first
            // difference before touching them.
            break;
          }
          // A nested type is not listed when its declaring type is already listed as removed.
          if (type1.DeclaringType == null || !removedMembers.Contains(type1.DeclaringType.FullName)) {
            removedMembers.Add(type1.UniqueName, type1);
          }
        }
      }
      // The second pass always runs when collecting; otherwise only when no difference was found
      // yet.
      if (collect || equals) {
        foreach (BomType type2 in model2.SelectTypes().Where(t => !BomMemberProperties.IsUnresolved(t))) {
          BomType type1 = model1.FindType(type2.UniqueName);
          if (type1 == null || BomMemberProperties.IsUnresolved(type1)) {
            equals = false;
            if (!collect) {
              break;
            }
            if ((type2.DeclaringType == null || !removedMembers.Contains(type2.DeclaringType.FullName))
              && (type1 == null || type1.IsExternal == type2.IsExternal)) {
              addedMembers.Add(type2.UniqueName, type2);
            }
          } else {
            if (!ComputeDiff(type1.RuntimeMembers, type2.RuntimeMembers, addedMembers, removedMembers,
                collect)) {
              equals = false;
            }
            // Type shapes are compared only while nothing differs; when collecting, member diffs
            // still run for every type.
            if (equals) {
              equals = AreTypeEquals(type1, type2);
            }
            if (!equals && !collect) {
              break;
            }
          }
        }
      }
      // Type extenders are compared only for equality, never collected, and only when nothing else
      // differed.
      if (equals) {
        foreach (BomTypeExtender extender1 in
            model1.TypeExtenders.Where(extender => !BomMemberProperties.IsUnresolved(extender))) {
          BomTypeExtender extender2 = model2.TypeExtenders[extender1.ExtendedTypeName];
          if (extender2 == null || BomMemberProperties.IsUnresolved(extender2)) {
            equals = false;
            break;
          }
        }
        if (equals) {
          foreach (BomTypeExtender extender2 in
              model2.TypeExtenders.Where(extender => !BomMemberProperties.IsUnresolved(extender))) {
            BomTypeExtender extender1 = model1.TypeExtenders[extender2.ExtendedTypeName];
            if (extender1 == null || BomMemberProperties.IsUnresolved(extender1)) {
              equals = false;
              break;
            }
          }
        }
      }
      return equals;
    }

    private static bool AreTypeEquals(BomType type1, BomType type2) {
      // Interfaces are compared as sets: same count, and each one of type1 present in type2.
      if (type1.Category == type2.Category && Object.Equals(type1.BaseType, type2.BaseType)) {
        BomTypeCollection interfaces1 = type1.Interfaces;
        BomTypeCollection interfaces2 = type2.Interfaces;
        if (interfaces1.Count == interfaces2.Count) {
          foreach (BomType type in interfaces1) {
            if (!interfaces2.Contains(type)) {
              return false;
            }
          }
          return true;
        }
      }
      return false;
    }

    private static bool ComputeDiff(BomRuntimeMemberCollection members1,
      BomRuntimeMemberCollection members2, IDictionary addedMembers, IDictionary removedMembers, bool collect) {
      bool equals = true;
      foreach (BomRuntimeMember member1 in members1) {
        if (BomMemberProperties.IsUnresolved(member1)) {
          // don't take in account unresolved members
          continue;
        }
        BomRuntimeMember member2 = members2[member1.UniqueName];
        if (member2 == null || BomMemberProperties.IsUnresolved(member2)) {
          equals = false;
          if (!collect) {
            break;
          }
          removedMembers.Add(member1.UniqueName, member1);
        }
      }
      if (collect || equals) {
        foreach (BomRuntimeMember member2 in members2) {
          if (BomMemberProperties.IsUnresolved(member2)) {
            // don't take in account unresolved members
            continue;
          }
          BomRuntimeMember member1 = members1[member2.UniqueName];
          if (member1 == null || BomMemberProperties.IsUnresolved(member1)) {
            equals = false;
            if (!collect) {
              break;
            }
            addedMembers.Add(member2.UniqueName, member2);
          } else if (equals) {
            // Member equality is checked only until the first difference; when collecting, later
            // members are only checked for presence.
            equals = member1.Equals(member2);
          }
        }
      }
      return equals;
    }
    #endregion

    /// <summary> Returns the BOM type corresponding to the given name in the model,
    /// resolving array type names if needed. </summary>
    /// <param name="model">The BOM model</param>
    /// <param name="typeName">The name of the BOM type to look for</param>
    /// <returns>the found BOM type, or null if not found</returns>
    public static BomType FindReferencedType(BomModel model, string typeName) {
      if (typeName == null) {
        return null;
      }

      BomType result = model.FindType(typeName);
      if (result == null) {
        // The direct lookup comes first; array parsing runs only for a name the model does not
        // already know, and it may add new refs to the model.
        var tyRef = model.TypeRefs[typeName] ?? ResolveArrayType(model, typeName);
        if (tyRef != null) {
          result = tyRef.Type;
        }
      }
      return result;
    }

    /// <summary>
    /// Resolve a string corresponding to a LaFqn, potentially including array rank, to get its BOM type.
    /// </summary>
    internal static BomTypeRef ResolveArrayType(BomModel model, string typeName) {
      // The lazy initialization is not synchronized; two threads may both build the regex, and
      // either instance matches the same way.
      if (_arrayFqnRegex == null) {
        // Any number of square brackets with zero or more commas before the closing square bracket, with optional
        // white space in between.
        _arrayFqnRegex = new Regex(@"^([^\[]*)(\[[^\]]*\]\s*)*$", RegexOptions.Singleline);
      }
      var match = _arrayFqnRegex.Match(typeName);
      if (match.Success) {
        var baseTypeName = match.Groups[1].Value;
        // A name that starts with "[" leaves no base type, so it cannot be resolved.
        if (string.IsNullOrEmpty(baseTypeName)) {
          return null;
        }
        // Remove surrounding white space from the base type name.
        baseTypeName = baseTypeName.Trim();
        var baseType = model.TypeRefs[baseTypeName];
        if (baseType == null) {
          return null;
        }
        // Number of array dimensions is the number of commas + 1
        var items = match.Groups[2];
        var tyRef = baseType;
        var sb = new StringBuilder();
        sb.Append(baseTypeName);
        foreach (Capture item in items.Captures) {
          var firstChar = item.Value;
          if (string.IsNullOrEmpty(firstChar)) {
            return null;
          }
          // Each capture keeps its brackets but loses all white space, so "Foo[ , ]" appends "[,]"
          // and the running name stays canonical for TypeRefs lookups.
          firstChar = item.Value.RemoveAllWhiteSpaces();  // trims word spaces from *middle* of the type too.
          sb.Append(firstChar);
          // Rank is the comma count plus one: "[]" gives 1 and "[,,]" gives 3.
          var dimension = item.Value.Count(c => c == ',') + 1;
          // Each capture wraps the previous ref, so "Foo[][,]" builds Foo[] (rank 1) and then
          // Foo[][,] (rank 2) whose element type is Foo[].
          tyRef = new BomTypeRef(model, sb.ToString(), dimension, tyRef);
          // Every intermediate ref is registered in the model, so a later lookup of the same name
          // finds it through TypeRefs without running the regex again.
          model.TypeRefs.Add(tyRef);
        }
        return tyRef;
      }
      return null;
    }


    /// <summary> Not supported: always returns null. </summary>
    public static String GetSubject(String displayText) {
      return null;
    }

    /// <summary> Gets the distinct categories used by the members of the model. </summary>
    public static string[] GetUsedCategories(BomModel model) {
      // Members whose "Categories" property data is absent or not a string array are skipped;
      // duplicates are dropped.
      return model.SelectMembers()
        .Select(member => new {Categories = member.GetPropertyData("Categories") as string[]})
        .Where(x => x.Categories != null)
        .SelectMany(x => x.Categories).Distinct()
        .ToArray();
    }

    /// <summary> Returns all supported member (by predicate) in every types of BOM model
    /// that are not external </summary>
    /// <param name="model"> BOM model</param>
    /// <returns> 
    /// supported member 
    /// </returns>
    public static IEnumerable<BomMember> SelectNonExternalMembers(BomModel model) {
      return SelectMembersOfTypes(model, t => !t.IsExternal);
    }

    /// <summary> Returns all supported member (by predicate) in every types of BOM model
    /// that are match via predicate  </summary>
    /// <param name="model"> BOM model</param>
    /// <param name="typeSelector"> type filtering predicate</param>
    /// <returns> 
    /// supported member 
    /// </returns>
    public static IEnumerable<BomMember> SelectMembersOfTypes(BomModel model, Func<BomType, bool> typeSelector) {
      // Yields each type, then each runtime member, then the getter and setter of properties, so
      // accessors follow their property.
      foreach (var type in model.SelectTypes().Where(typeSelector)) {
        yield return type;

        foreach (var member in type.RuntimeMembers) {
          yield return member;

          var property = member as BomProperty;
          if (property != null) {
            if (property.GetMethod != null) {
              yield return property.GetMethod;
            }
            if (property.SetMethod != null) {
              yield return property.SetMethod;
            }
          }
        }
      }
    }

    /// <summary> Tests if the method is an equality method e.g. ==(y), !=(y).</summary>
    /// <param name="member"> A BOM member method to test </param>
    /// <returns> 
    /// True or False  
    /// </returns>
    public static bool IsEqualityOverload(BomMember member) {
      var method = member as BomMethod;
      if (method == null) {
        return false;
      }
      // Only instance methods with one parameter that return bool qualify; the parameter must be
      // of the declaring type.
      if (method.IsStatic || method.Parameters.Count != 1 || method.DeclaredType.TypeId != BomTypeId.Bool) {
        return false;
      }
      // Equals and DoesNotEqual both qualify, matching the "is" and "isNot" BRL names.
      return (method.Name.Equals("Equals")
              || method.Name.Equals("DoesNotEqual"))
             && method.DeclaringType == method.Parameters[0].TypeRef.Type;
    }

    /// <summary> Imports the vocabulary of the boot members for the given culture. </summary>
    public static void ImportBootVocabulary(BomModel model, CultureInfo culture) {
      // Only properties marked Localizable are set from resources for the culture.
      Attribute[] attrs = new Attribute[] { LocalizableAttribute.Yes };
      BomResourceManager manager = new BomResourceManager();
      // Only external boot types, per the boot type table, receive the vocabulary.
      IEnumerable<BomMember> members = SelectMembersOfTypes(model, type => type.IsExternal && IsBootType(type.FullName));
      foreach (BomMember member in members) {
        foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(member, attrs)) {
          member.SetPropertyData(pd.Name, manager.GetResource(member, pd.Name, culture));
        }
      }
    }
    #endregion

    #region Internals

    /// <summary> Only returns the visible runtime members. </summary>
    private class RuntimeMemberEnumerator : IEnumerator {
      /// <summary>
      /// Wraps a runtime member enumerator and may yield two items for one property: its getter or
      /// the property, then its setter.
      /// </summary>
      private readonly IEnumerator enumerator;
      private object current;
      /// <summary>
      /// Holds a setter waiting to follow the getter or property just returned, so MoveNext returns
      /// it before advancing the inner enumerator.
      /// </summary>
      private object next;
      private bool firstCall;
      private bool ended;

      /// <summary> Constructs a new enumerator. </summary>
      public RuntimeMemberEnumerator(IEnumerator enumerator) {
        this.enumerator = enumerator;
        this.firstCall = true;
      }

      public void Reset() {
        next = null;
        current = null;
        firstCall = true;
        ended = false;
        enumerator.Reset();
      }

      public object Current {
        get {
          if (firstCall) {
            throw new InvalidOperationException("Enumerator not started.");
          }
          if (ended) {
            throw new InvalidOperationException("Enumerator ended.");
          }
          return current;
        }
      }

      public bool MoveNext() {
        firstCall = false;
        if (next != null) {
          current = next;
          next = null;
          return true;
        }
        while (enumerator.MoveNext()) {
          BomRuntimeMember member = (BomRuntimeMember)enumerator.Current;
          if (!BomMemberProperties.IsUnresolved(member)) {
            if ((member.MemberType & BomMemberTypes.Property) != 0) {
              BomProperty property = (BomProperty)member;
              if (member.CanRead) {
                // A visible property is returned itself; otherwise its visible getter, otherwise
                // its visible setter alone; a property with none visible is skipped.
                if (BomUtilities.IsVisible(member)) {
                  current = member;
                } else if (BomUtilities.IsVisible(property.GetMethod)) {
                  current = property.GetMethod;
                } else if (member.CanWrite && BomUtilities.IsVisible(property.SetMethod)) {
                  current = property.SetMethod;
                  return true;
                } else {
                  continue;
                }
                // A visible setter follows on the next call.
                if (member.CanWrite && BomUtilities.IsVisible(property.SetMethod)) {
                  next = property.SetMethod;
                }
                return true;
              } else if (member.CanWrite && BomUtilities.IsVisible(property.SetMethod)) {
                current = property.SetMethod;
                return true;
              }
            } else if (BomUtilities.IsVisible(member)) {
              current = member;
              return true;
            }
          }
        }
        // After the end, Current throws until Reset.
        current = null;
        ended = true;
        return false;
      }
    }

    /// <summary> Returns all the unresolved members of the model.
    /// <para>These members are not seen by BRL, but might be used as boot variables
    /// and affect configurations, for instance.</para>
    /// </summary>
    private class UnresolvedMembersEnumerator : TreeEnumerator {
      /// <summary> Constructs an enumerator. </summary>
      public UnresolvedMembersEnumerator(BomModel model)
        : base(model, false) {
      }

      /// <summary> Gets the children of a model or BOM type node. </summary>
      protected override IEnumerator GetChildren(object parent) {
        BomModel model = parent as BomModel;
        if (model != null) {
          return model.ToplevelTypes.GetEnumerator();
        }
        BomType type = parent as BomType;
        // Unresolved types are not descended into, so their members are never listed; the filter
        // then keeps only unresolved members of resolved types.
        if (type != null && !BomMemberProperties.IsUnresolved(type)) {
          return type.GetAllMembersEnumerator();
        }
        return null;
      }
    }
    #endregion

  }
}
