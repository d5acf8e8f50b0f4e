/*
 * A namespace is a model element that can also look up its contents. It finds nested namespaces
 * and classes by name, finds generic classes by raw name plus type-parameter count, and lists its
 * contents through an IIterator or a list of classes.
 */
using System.Collections;
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrNamespace : IlrModelElement, IlrProperties, IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      IIterator ModelElementIterator();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrNamespace GetNamespace(string name);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetClass(string name);

      /// <summary>
      /// Generic classes are found by raw name plus a count, so classes that share a raw name but
      /// differ in type-parameter count are separate lookups.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetGenericClass(string rawClassName, int numberOfTypeParameters);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IList GetClasses();
   }
}
