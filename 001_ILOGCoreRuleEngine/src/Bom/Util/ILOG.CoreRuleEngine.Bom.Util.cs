/*
 * Provides support code for building and querying a rule object model. IlrNativeMethodCollection
 * names reflected methods by their simple name. IlrAbstractJavaLookup builds the primitive types
 * from the IlrNativeBinding tables and supplies Java names for the core classes. IlrNoLookup maps
 * no types at all and creates those core classes as bare public mutable classes. IlrSelectors
 * wraps iterators so they yield only the model elements a selector accepts, with shared selector
 * instances and helpers for dynamic types and first matches.
 */
namespace ILOG.CoreRuleEngine.Bom.Util {
   using System;
   using System.ComponentModel;
   /// <exclude/>
   /// <summary>
   /// Provides a collection of native methods.
   /// </summary>
   [Serializable]
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class IlrNativeMethodCollection: ILOG.CoreRuleEngine.Bom.Util.IlrHomonymCollection {
      
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override string GetName(object o) {
         // The element must be a System.Reflection.MethodInfo, or the cast throws
         // InvalidCastException; MethodInfo.Name carries no parameter list, so overloads of one
         // method all get the same name.
         return ((System.Reflection.MethodInfo)o).Name;
      }
   }
}
namespace ILOG.CoreRuleEngine.Bom.Util.Platform {
   using System;
   using System.Collections;
   using System.ComponentModel;
   using System.Reflection;
   using ILOG.CoreRuleEngine.Bom.Mutable;
   /// <exclude/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public abstract class IlrAbstractJavaLookup: IlrClassLookup {
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public IlrAbstractJavaLookup(IlrMutableObjectModel objectModel)
            : base(objectModel) {
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override System.Collections.IList InitPrimitiveTypes() {
         // Builds one IlrClass per entry of IlrNativeBinding.primitiveTypesTable, in table order.
         System.Collections.IList types;
         IlrModelFactory factory;
         
         types = new System.Collections.ArrayList();
         factory = this.GetObjectModel().GetModelFactory();
         // The same index i selects the primitive class and its wrapper class and is passed to
         // CreatePrimitiveType, so types[i] always matches table entry i; an empty table gives an
         // empty list.
         for (int i = 0; i < IlrNativeBinding.primitiveTypesTable.Length; i++) {
            System.Type primitiveClass = IlrNativeBinding.GetPrimitiveClass(i);
            System.Type wrapperClass = IlrNativeBinding.GetWrapperClass(i);
            // The factory receives the .NET full names of the primitive and wrapper types, and its
            // result is cast to IlrClass, which throws if the factory returns another kind of
            // type.
            IlrClass type = (IlrClass)factory.CreatePrimitiveType(primitiveClass.FullName, wrapperClass.FullName, i);
            ILOG.J2CsMapping.Collections.Collections.Add(types, type);
         }
         return types;
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override string GetObjectClassname() {
         // The core class names are Java names whatever the host platform; IlrNoLookup creates its
         // core classes under these names.
         return "java.lang.Object";
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override string GetStringClassname() {
         return "java.lang.String";
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override string GetSerializableClassname() {
         return "java.io.Serializable";
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override string GetCloneableClassname() {
         return "java.lang.Cloneable";
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override string GetNumberClassname() {
         return "java.lang.Number";
      }
   }
}
namespace ILOG.CoreRuleEngine.Bom.Util {
   using System;
   using System.ComponentModel;
   using IlrAbstractJavaLookup = ILOG.CoreRuleEngine.Bom.Util.Platform.IlrAbstractJavaLookup;
   using IlrMutableObjectModel = ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableObjectModel;
   using IlrMutableClass = ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass;
   /// <exclude/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class IlrNoLookup: ILOG.CoreRuleEngine.Bom.Util.Platform.IlrAbstractJavaLookup {
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public IlrNoLookup(IlrMutableObjectModel objectModel)
            : base(objectModel) {
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrType MapType(string className) {
         // Resolves no class name: every lookup by name gives null, so no type can be found
         // through this lookup.
         return null;
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrClass MapGenericDefinition(string className, int numberOfGenericArguments) {
         // No generic definition resolves either, whatever the argument count.
         return null;
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrType MapType(System.Type javaClass) {
         // Mapping from a System.Type also always gives null.
         return null;
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected internal ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass CreateClass(string className) {
         // Shared helper for the Create* overrides: the class comes from the object model's
         // factory and is marked public, with no members or supertypes added here.
         ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass aClass = this.GetObjectModel().GetModelFactory().CreateClass(className);
         aClass.SetPublic();
         return aClass;
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected internal override IlrClass CreateCloneableInterface() {
         ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass cloneableInterface = this.CreateClass(this.GetCloneableClassname());
         // Flagged as an interface so the model treats Cloneable as one rather than as a class.
         cloneableInterface.SetInterface(true);
         return cloneableInterface;
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected internal override IlrClass CreateObjectClass() {
         // The object class is left without added supertypes, since it is the root the other core
         // classes point to.
         ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass objectClass = this.CreateClass(this.GetObjectClassname());
         return objectClass;
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected internal override IlrClass CreateSerializableInterface() {
         ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass serializableInterface = this.CreateClass(this.GetSerializableClassname());
         serializableInterface.SetInterface(true);
         return serializableInterface;
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected internal override IlrClass CreateStringClass() {
         ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass stringClass = this.CreateClass(this.GetStringClassname());
         // String is sealed, and its two supertypes are read from the object model, so the object
         // class and the serializable interface must be obtainable when this runs.
         stringClass.SetSealed(true);
         stringClass.AddSuperclass(this.GetObjectModel().GetObjectClass());
         stringClass.AddSuperclass(this.GetObjectModel().GetSerializableInterface());
         return stringClass;
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected internal override IlrClass CreateNumberInterface() {
         ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass numberInterface = this.CreateClass(this.GetNumberClassname());
         // Number is not flagged as an interface here, and its only added supertype is the
         // serializable interface from the object model.
         numberInterface.AddSuperclass(this.GetObjectModel().GetSerializableInterface());
         return numberInterface;
      }
   }
}
namespace ILOG.CoreRuleEngine.Bom.Util {
   using System;
   using System.Collections;
   using System.ComponentModel;
   using IIterator = ILOG.J2CsMapping.Collections.IIterator;
   using IlrSelector = ILOG.CoreRuleEngine.Util.IlrSelector;
   using Collections = ILOG.J2CsMapping.Collections.Collections;
   using IteratorAdapter = ILOG.J2CsMapping.Collections.IteratorAdapter;
   /// <exclude/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class IlrSelectors {
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static readonly ILOG.CoreRuleEngine.Util.IlrSelector AllElements = new ILOG.CoreRuleEngine.Bom.Util.IlrSelectors.AllElementsSelector();
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static readonly ILOG.CoreRuleEngine.Util.IlrSelector StaticMembers = new ILOG.CoreRuleEngine.Bom.Util.IlrSelectors.StaticMembersSelector();
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static readonly ILOG.CoreRuleEngine.Util.IlrSelector VisibleElements = new ILOG.CoreRuleEngine.Bom.Util.IlrSelectors.VisibleElementsSelector();
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static readonly ILOG.CoreRuleEngine.Util.IlrSelector InterfaceClasses = new ILOG.CoreRuleEngine.Bom.Util.IlrSelectors.InterfaceClassesSelector();
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static readonly ILOG.CoreRuleEngine.Util.IlrSelector DynamicClasses = new ILOG.CoreRuleEngine.Bom.Util.IlrSelectors.DynamicClassesSelector();
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static ILOG.J2CsMapping.Collections.IIterator DynamicTypes(IIterator typeIter) {
         // Filters the given iterator through the shared DynamicClasses selector; the result is
         // lazy, and no element is tested until it is iterated.
         return IlrSelectors.Select(typeIter, ILOG.CoreRuleEngine.Bom.Util.IlrSelectors.DynamicClasses);
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static ILOG.J2CsMapping.Collections.IIterator DynamicTypes(IlrObjectModel objectModel) {
         // Enums are visited first, then classes, because of the order the two iterators are
         // passed to the concatenation.
         return IlrSelectors.DynamicTypes(
            (IIterator)new IlrConcatenationIterator(
               objectModel.AllEnums(), 
               objectModel.AllClasses()));
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static ILOG.J2CsMapping.Collections.IIterator Select(ILOG.J2CsMapping.Collections.IIterator iter, ILOG.CoreRuleEngine.Util.IlrSelector selector) {
         // A null iterator yields an empty iterator instead of null, so callers can iterate
         // without a null check.
         if (iter != null) {
            ILOG.J2CsMapping.Collections.IIterator result = new SelectingIterator(iter, selector);
            return result;
         }
         // The empty result wraps the enumerator of the shared empty list.
         return new ILOG.J2CsMapping.Collections.IteratorAdapter(ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST.GetEnumerator());
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static ILOG.J2CsMapping.Collections.IIterator Select(System.Collections.IList list, ILOG.CoreRuleEngine.Util.IlrSelector selector) {
         // The list is adapted to an IIterator and filtered the same way; a null list again gives
         // an empty iterator.
         if (list != null) {
            return IlrSelectors.Select(
               (IIterator)new IteratorAdapter(list.GetEnumerator()), 
               selector);
         }
         return new ILOG.J2CsMapping.Collections.IteratorAdapter(ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST.GetEnumerator());
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static IlrModelElement FirstMatch(IIterator iter, IlrSelector selector) {
         // Next runs Advance, so for a non-null iterator this returns the first accepted element,
         // or null when none is accepted, since the buffer stays null.
         return (IlrModelElement)IlrSelectors.Select(iter, selector).Next();
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static IlrModelElement FirstMatch(System.Collections.IList list, IlrSelector selector) {
         if (list != null) {
            return IlrSelectors.FirstMatch(
               (IIterator)new IteratorAdapter(list.GetEnumerator()), 
               selector);
         }
         // Unlike Select, a null list gives null here rather than an empty iterator.
         return null;
      }
      /// <summary>
      /// Looks one element ahead: nVal buffers the next accepted element so HasNext can answer
      /// without consuming it.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      private sealed class SelectingIterator: ILOG.J2CsMapping.Collections.IIterator {
         [EditorBrowsable(EditorBrowsableState.Never)]
         private readonly ILOG.J2CsMapping.Collections.IIterator f_iter;
         [EditorBrowsable(EditorBrowsableState.Never)]
         private readonly ILOG.CoreRuleEngine.Util.IlrSelector f_selector;
         /// <summary>
         /// Holds the pending accepted element, or null when nothing is buffered.
         /// </summary>
         [EditorBrowsable(EditorBrowsableState.Never)]
         internal object nVal;
         
         /// <exclude/>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public void Advance() {
            // Stops as soon as an element is buffered, so each source element is pulled and tested
            // at most once; rejected elements are dropped. Each element is cast to
            // IlrModelElement, which throws if the source yields anything else.
            while (nVal == null && f_iter != null && f_iter.HasNext()) {
               IlrModelElement m = (IlrModelElement)f_iter.Next();
               if (f_selector.IsAccepted(m)) {
                  nVal = m;
               }
            }
         }
         /// <exclude/>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public bool HasNext() {
            // Repeated calls are harmless, because Advance does nothing while an element is
            // buffered.
            Advance();
            return nVal != null;
         }
         /// <exclude/>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public object Next() {
            // Trace with source a, b, c where b is rejected: HasNext buffers a; Next returns a and
            // clears the buffer; the next Next skips b and returns c; a further Next returns null
            // rather than throwing.
            Advance();
            object result = nVal;
            // Clearing the buffer makes the following call fetch a fresh element instead of
            // returning the same one again.
            nVal = null;
            return result;
         }
         /// <exclude/>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public void Remove() {
            // Removal is not supported: Advance may already have moved the source past the element
            // last returned.
            throw new System.NotSupportedException();
         }
         [EditorBrowsable(EditorBrowsableState.Never)]
         public SelectingIterator(ILOG.J2CsMapping.Collections.IIterator iter, ILOG.CoreRuleEngine.Util.IlrSelector selector) {
            this.f_iter = iter;
            this.f_selector = selector;
            // Starts with nothing buffered, so the first HasNext or Next pulls from the source.
            this.nVal = null;
         }
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public class AllElementsSelector: ILOG.CoreRuleEngine.Util.IlrSelector {
         /// <exclude/>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public override bool Accepts(object o) {
            // Accepts every object, including null.
            return true;
         }
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public class StaticMembersSelector: ILOG.CoreRuleEngine.Bom.Util.IlrSelectors.AllElementsSelector {
         /// <exclude/>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public bool Accepts(IlrMember member) {
            // Overload taking IlrMember that is true only for static members; the inherited
            // Accepts(object) still returns true.
            return member.IsStatic();
         }
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public class VisibleElementsSelector: ILOG.CoreRuleEngine.Util.IlrSelector {
         /// <exclude/>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public bool Accepts(IlrModelElement element) {
            // True only for elements whose IsVisible returns true.
            return element.IsVisible();
         }
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public class InterfaceClassesSelector: ILOG.CoreRuleEngine.Bom.Util.IlrSelectors.AllElementsSelector {
         /// <exclude/>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public bool Accepts(IlrClass aClass) {
            // Overload taking IlrClass that is true only when the class is an interface.
            return aClass.IsInterface();
         }
      }
      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public class DynamicClassesSelector: ILOG.CoreRuleEngine.Bom.Util.IlrSelectors.AllElementsSelector {
         /// <exclude/>
         [EditorBrowsable(EditorBrowsableState.Never)]
         public bool Accepts(IlrClass aClass) {
            // Overload taking IlrClass that is true only when the class has no native class,
            // meaning GetNativeClass returns null.
            return aClass.GetNativeClass() == null;
         }
      }
   }
}
