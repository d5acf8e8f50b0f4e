/*
 * Declares the shared contract for named elements of an object model. Each element can report the
 * model it belongs to, its enclosing namespace, a visibility flag and several forms of its name.
 * It also inherits persistent and transient property storage through IlrProperties and
 * IlrTransientProperties.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   /// <summary>
   /// EditorBrowsable with Never hides a type or member from IDE completion lists, but it still
   /// compiles and runs as normal.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrModelElement : IlrProperties, IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrObjectModel GetObjectModel();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrNamespace GetEnclosingNamespace();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsVisible();

      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetVisible(bool visibleFlag);

      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetName();

      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetFullyQualifiedName();

      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetDisplayName();

      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetShortDisplayName();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool SupportsPersistentProperties();
   }
}
