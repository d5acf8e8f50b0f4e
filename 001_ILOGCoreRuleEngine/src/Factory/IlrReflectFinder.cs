#region Imports

using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;

using System.ComponentModel;
using System.Collections.Generic;

#endregion


namespace ILOG.CoreRuleEngine.Factory
{
  /// <summary>
  /// Represents an index method on a clazz.
  /// Index methods allow to retrieve instances of a class using a specific key.
  /// Below are shown 2 IlrReflectFinder. The first one has been defined
  /// on "visitor" for "name", the second one on "city" for "dealerName".
  /// <code> 
  ///     visitor.name string (value)
  ///
  ///     methodFinder = visitor.finder[name]
  ///     methodFinder.final ordered (string value)
  ///
  ///     city.dealerName string (value)
  ///
  ///     methodFinder = city.finder[dealersByName]
  ///     methodFinder.final ordered (string value)
  ///
  ///     Vendor vendor = shop.searchVisitor(name:"aName",dealerName:"aDealer")
  /// </code>
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class IlrReflectFinder : IlrOptimElement
  {
      #region Fields

      /// <summary>
      /// The index method.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      private IlrReflectMethod method;

      #endregion

      #region Constructors

      /// <summary>
      /// Constructs an index method.
      /// </summary>
      /// <param name="method">Java reflect underlying indexed method.</param>
      [EditorBrowsable(EditorBrowsableState.Never)]
      internal IlrReflectFinder(IlrReflectMethod method)
      {
          this.method = method;
      }

      #endregion

      #region Methods

      /// <summary>
      /// Only true if the underlying indexed method is static, False otherwise.
      /// </summary>
      /// <returns>
      /// True if the underlying indexed method is static, False otherwise.
      /// </returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool IsStatic()
      {
          return method.IsStatic();
      }

      /// <summary>
      /// Indexed method used by the indexed method.
      /// </summary>
      /// <returns>The method used to retrieve an instance of a class.</returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrReflectMethod GetMethod()
      {
          return method;
      }

      /// <summary>
      /// Name of the underlying indexed method.
      /// </summary>
      /// <returns> The name of the underlying reflect indexed method.</returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string GetName()
      {
          return method.GetName();
      }

      /// <summary>
      /// Only true if the object is an IlrReflectFinder, False otherwise.
      /// </summary>
      /// <returns> Only true if the object is an IlrReflectFinder,
      /// False otherwise.</returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override bool IsFinder()
      {
          return true;
      }

      /// <summary>
      /// Only true if the object is an IlrReflectHasher, False otherwise.
      /// </summary>
      /// <returns> False </returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override bool IsHasher()
      {
          return false;
      }

      /// <summary>
      /// The return type of the underlying method of this object.
      /// </summary>
      /// <returns>
      /// 	<para>
      /// For a finder, the return type of the underlying reflect method is
      /// an Ilog.Rules.Factory.IlrReflectClass. 
      /// </para>
      ///   <para>
      /// If none, the method declares to return a ILOG.J2CsMapping.Collections.IEnumerator,
      /// then its actual return type is "java.lang.Object".
      /// </para>
        /// </returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public IlrReflectClass GetReturnType()
      {
          return method.GetReflectReturnType();
      }

      /// <summary>
      ///  Verify if the specified reflect Class can be applicable
      ///  to this indexed method.
      /// </summary>
      /// <param name="clazz">The class to be tested.</param>
      /// <returns>
      /// True if the IlrReflectClass can be applicable,
      /// False otherwise.
      /// </returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override bool IsApplicable(IlrReflectClass clazz)
      {
          // Without a method or a key mapping the finder cannot be used, so it is rejected.
          if (method == null || mapping == null) {
              return false;
          }
          // A single finder returns one object directly, so its return type is checked with
          // IsFromEnumerator; otherwise IsInEnumerator checks the enumerated results against the
          // class.
          if (unary) {
              return (clazz.GetReflect().IsFromEnumerator(
                        clazz, GetReturnType()) == 
                          IlrReflectClass_Constants.Applicable.APPLICABLE);
          } else {
              return (clazz.GetReflect().IsInEnumerator(
                        clazz, GetReturnType()) == 
                          IlrReflectClass_Constants.Applicable.APPLICABLE);
          }
      }

      /// <summary>
      /// Index of the blank character that precedes the last word of the string.
      /// </summary>
      /// <param name="starting">The string to search.</param>
      /// <returns>
      /// The index of the blank character before the last word, -1 if none.
      /// </returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      private static int GetLastSpaceBeforeNameIx(string starting)
      {
          // Scans from the end, so trailing blanks are skipped until the first non-blank character
          // is found.
          bool encounteredName = false;
          for (int i = starting.Length - 1; i >= 0; i--) {
              char c = starting[i];
              if (Char.IsWhiteSpace(c)) {
                  if (encounteredName) {
                      // This is the blank just before the last word: for "final single Shop.find "
                      // it is the space before "Shop.find".
                      return i;
                  }
              } else {
                  encounteredName = true;
              }
          }
          // Also reached when the header is a single word such as "Shop.find", which Parse then
          // rejects because no keyword part can be split off.
          return -1;
      }
      /// <summary>
      /// <para>
      /// Constructs an instance of IlrReflectFinder on the bases of a string.
      /// </para>
      /// 	<para>
      /// String format is detailed below :
      /// </para>
      /// <code>[function header]([parameter types]) [method name]</code>
      /// <para>
      /// where [function header] is a string formatted combination of the
      /// following keywords separated by blank characters
      /// </para>
      /// <para>
      /// <code>final</code> or <code>var</code> By default Index methods can
      /// update the values of their key attributes. If you don't need to
      /// change the value of a key attribute, declare the key attribute "final".
      /// </para>
      /// 	<para>
      /// <code>single</code> Using this key means the reflect method return
      /// type is not a ILOG.J2CsMapping.Collections.Iterator but will return directly, in
      /// this case the first object retrieved. If this key is used along
      /// with "accurate," this function will return null if no key has been
      /// found.
      /// </para>
      /// <para>
      /// <code>ordered</code> The index is ordered, in this case if an
      /// inequality operator was used in the rules then the index will
      /// return objects that have a greater key value.
      /// </para>
      /// </summary>
      /// <param name="owner">
      /// The IlrReflectClass which contains the method
      /// described by the string.
      /// </param>
      /// <param name="str">A string defining the method.</param>
      /// <returns>
      /// An instance of Ilog.Rules.Factory.IlrReflectFinder if the string
      /// could be analyzed, null otherwise.
      /// </returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static IlrReflectFinder Parse(IlrReflectClass owner, string str)
      {
          // gets the left parenthesis
          int lpar = str.IndexOf('(');
          // The declaration must contain a parameter list; any text after the right parenthesis is
          // ignored.
          if (lpar == -1) {
              return null;
          }
          // gets right parenthesis
          int rpar = str.IndexOf(')', lpar);
          if (rpar == -1) {
              return null;
          }
          IlrReflect reflect = owner.GetReflect();
          // gets function header
          string functionHeader = str.Substring(0, lpar);
          // gets parameter types
          string parametersType = str.Substring(lpar + 1, rpar - (lpar + 1));
          // gets function name
          int functionNameStarts = GetLastSpaceBeforeNameIx(functionHeader);
          // The header must hold at least a name after some leading text.
          if (functionNameStarts == -1) {
              return null;
          }
          // functionHeader is a prefix of str, so the index found in it is also valid in str. For
          // "final single Shop.find(name)", header2 is "final single" and functionName is
          // "Shop.find".
          string header2 = str.Substring(0, functionNameStarts);
          string functionName = str.Substring(functionNameStarts + 1, 
                                              (lpar - 1) - functionNameStarts)
                                              .Trim(); 
          bool constant = false;
          bool unary = false;
          bool accurate = false;
          bool inequalitySupported = false;
          // parses function header
          StringTokenizer st = new StringTokenizer(header2);
          // Only the four known keywords are accepted; any other word rejects the whole
          // declaration. Repeating a keyword has no extra effect.
          while (st.HasMoreTokens()) {
              string token = st.NextToken();
              if (token.Equals("final")) {
                  constant = true;
              } else if (token.Equals("single")) {
                  unary = true;
              } else if (token.Equals("accurate")) {
                  accurate = true;
              } else if (token.Equals("ordered")) {
                  inequalitySupported = true;
              } else {
                  return null;
              }
          }
          IList members = new ArrayList(5);
          IList types = new ArrayList(5);
          // parses parameters types
          StringTokenizer tokenizer = new StringTokenizer(parametersType, 
                                                          " ,");
          // Each key must name a public field or public property of the owner; otherwise the
          // declaration is rejected.
          if (!ParseArguments(owner, tokenizer, members, types)) {
              return null;
          }
          int size = types.Count;
          IlrReflectClass[] typeArray = new IlrReflectClass[size];
          Collections.ToArray(types, typeArray);
          // gets clazz of the rules using function header argument
          int lastDot = functionName.LastIndexOf('.');
          if (lastDot == -1) {
              return null;
          }
          string classOrInterfaceName = functionName.Substring(0, lastDot);
          string methodName = functionName.Substring(lastDot + 1);
          // gets the method of the rules
          IlrReflectClass owner2 = reflect.FindClassByName(
              classOrInterfaceName);
          if (owner2 == null) {
              return null;
          }
          // The method is matched by name and by the key types, in the order the keys were listed.
          IlrReflectMethod method = owner2.GetMethod(methodName, typeArray);
          if (method == null) {
              return null;
          }
          IlrReflectFinder finder = new IlrReflectFinder(method);
          finder.constant = constant;
          finder.unary = unary;
          finder.accurate = accurate;
          finder.inequalitySupported = inequalitySupported;
          // mapping keeps the key members in the same order as the method parameters.
          finder.mapping = new IlrReflectMember[size];
          Collections.ToArray(members, finder.mapping);
          // The finder is returned only if it passes IsApplicable for the owner class.
          if (! finder.IsApplicable(owner)) {
              return null;
          }
          return finder;
      }

      /// <summary>
      /// Parses the string and collect parameters name of the method.
      /// </summary>
      /// <param name="owner">
      /// Ilog.Rules.Factory.IlrReflectClass containing the method.
      /// </param>
      /// <param name="tokens">
      /// Ilog.Rules.Utility.StringTokenizer which contains
      /// the parameters.
      /// </param>
      /// <param name="members">
      /// a ILOG.J2CsMapping.Collections.IList to construct which contains
      /// the members used by the method.
      /// </param>
      /// <param name="types">
      /// An empty ILOG.J2CsMapping.Collections.IList to construct which will
      /// contain the types of the members
      /// used by the method.
      /// </param>
      /// <returns>True if the string was analysable, false otherwise.</returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      internal static bool ParseArguments(IlrReflectClass owner, 
                                          StringTokenizer tokens, 
                                          IList members, IList types)
      {
          // An empty key list succeeds and leaves both lists empty.
          while (tokens.HasMoreTokens()) {
              string name = tokens.NextToken();
              // Fields are tried before properties, so a public field hides a property with the
              // same name.
              IlrReflectField field = owner.GetField(name);
              if (field != null && field.IsPublic()) {
                  members.Add(field);
                  types.Add(field.GetReflectType());
              } else {
                  IlrReflectComponentProperty pty =
                      owner.GetReflectComponentProperty(name);
                  if (pty != null && pty.IsPublic()) {
                      members.Add(pty);
                      types.Add(pty.GetType());
                  } else {
                      // A key that is neither a public field nor a public property stops parsing;
                      // members already added stay in the lists.
                      return false;
                  }
              }
          }
          return true;
      }

      #endregion
  }
}
