/*
 * Builds a class condition over one reflect class. The class can come from a reflect class, a
 * native Type, a class name or an IlrClass, and is handed to the inherited Init. SetEventCondition
 * sets the inherited event flag, and ExploreCondition passes the condition to a factory explorer.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Engine;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrNotCondition : IlrClassCondition 
    {
        /// <summary>
        /// Skips Init, so no class is assigned here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrNotCondition()
        {
        }

        public IlrNotCondition(IlrReflectClass clazz)
        {
            Init(clazz);
        }

        public IlrNotCondition(IlrReflect reflect, Type clazz)
        {
            Init(reflect.MapClass(clazz));
        }

        public IlrNotCondition(IlrReflect reflect, string className)
        {
            Init(reflect.FindClassByName(className));
        }

        public IlrNotCondition(IlrClass clazz)
        {
            // The IlrClass's object model must be an IlrReflect. Otherwise the cast throws
            // InvalidCastException before Init runs.
            Init(((IlrReflect)clazz.GetObjectModel()).MapClass((IlrType)clazz));
        }

        public void SetEventCondition(bool eventCondition)
        {
            isEventCondition = eventCondition;
        }

        public override object ExploreCondition(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreCondition(this);
        }
    }
}
