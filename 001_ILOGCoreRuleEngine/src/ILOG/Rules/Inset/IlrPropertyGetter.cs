using ILOG.CoreRuleEngine.Factory;
using System.Reflection;
using ILOG.J2CsMapping.Collections;

namespace Ilog.Rules.Inset
{
    /// <summary>The interface for getting and setting a value thanks to a field.
    /// 
    /// </summary>
    internal abstract class IlrPropertyGetter
    {
        /// <summary>
        /// The reflected property behind this getter; callers read PropertyType for conversion and
        /// pass it when reporting errors.
        /// </summary>
        public PropertyInfo field;

        /// <summary>Gets the value of a field from an object.
        /// 
        /// param  obj     The object from which to retrieve the field.
        /// return The object contained in the field.
        /// </summary>
        public abstract object Get(object obj);

        /// <summary>Sets the value of a field into an object.
        /// 
        /// param obj  The object on which the field is to be set.
        /// param val  their new value.
        /// </summary>
        public abstract void Set(object obj, object val);
    }
}
