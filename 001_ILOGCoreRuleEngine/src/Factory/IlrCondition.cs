using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections.Generics;
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// This class represents a standard Rule Language condition in a Rule Language
    /// rule. This condition is matched against working memory.
    /// </summary>
	[global::System.Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrCondition
    {
		/// <summary>
		/// Set by Init; stays null until Init runs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflect reflect;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectClass clazz;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrObjectValue objectValue;
		/// <summary>
		/// Defaults to false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal bool isEventCondition = false;

		[EditorBrowsable(EditorBrowsableState.Never)]
        public abstract System.Object ExploreCondition(IlrFactoryExplorer explorer);

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrCondition()
        {
            // nothing to do here.
        }

        /// <summary>
        /// Not to be used in user's class that extends this one.
        /// </summary>
        /// <param name="clazz">A reflect class.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal void Init(IlrReflectClass clazz)
        {
            // Every accessor below dereferences clazz, so Init must run before any of them.
            reflect = clazz.GetReflect();
            this.clazz = clazz;
            // The object value is made from this condition, so each condition has its own object
            // that BindField and BindObject refer to.
            this.objectValue = new IlrObjectValue(this);
        }

        /// <summary>
        /// Returns the native class scope.
        /// </summary>
        /// <returns>The native class scope.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.Type GetClassScope()
        {
            // The cast to IlrType reaches the native class; clazz must not be null.
            return ((ILOG.CoreRuleEngine.Bom.IlrType)clazz).GetNativeClass();
        }

        /// <summary>
        /// Returns the XOM class scope.
        /// </summary>
        /// <returns>The XOM class scope.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Bom.IlrType GetXOMClassScope()
        {
            return clazz.GetXOMClass();
        }

        /// <summary>
        /// Returns the reflect class scope.
        /// </summary>
        /// <returns>An object of type IlrReflectClass.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetReflectClassScope()
        {
            return clazz;
        }

        /// <summary>
        /// Returns the name of the class.
        /// </summary>
        /// <returns>The qualified name of the class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetClassName()
        {
            return clazz.GetClassName();
        }

        /// <summary>
        /// Returns the short name of the class.
        /// </summary>
        /// <returns>The short name of the class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetShortClassName()
        {
            return clazz.GetShortClassName();
        }

        /// <summary>
        /// Returns true if the condition is such as test(MyClass(), myEvent());
        /// </summary>
        /// <returns>true if the condition is such as test(MyClass(), myEvent())
        /// false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsEventCondition()
        {
            return isEventCondition;
        }

        /// <summary>
        /// Returns the IlrObjectValue corresponding to this condition.
        /// </summary>
        /// <returns>An object of type IlrObjectValue.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrObjectValue GetObject()
        {
            return objectValue;
        }
    }
}
