using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Inset
{
	
    /// <summary>Execution class for getting the value of a "variable-like" objectvalue.field.
    /// 
    /// In getter mode, retrieves the field of the encapsulated object.
    /// 
    /// </summary>
    public sealed class IlrExecObjectGetterValue : IlrComputingValue, IlrExecAssignable
    {
        internal IlrFieldGetter getter;
        internal IlrExecValue execobj;
        public int index = - 1;
        public bool checkIlrDefaultEvent;

        /// <summary>Constructs an "object" getter value.
        /// 
        /// param  index       The index of the object in the match environment
        /// param  getter      The object used to get the field value.
        /// param checkIDE     Check if the object is an instance of IlrEventCreator
        /// </summary>
        public IlrExecObjectGetterValue(int index, IlrFieldGetter getter, bool checkIDE)
        {
            this.index = index;
            this.getter = getter;
            this.checkIlrDefaultEvent = checkIDE;
        }

        /// <summary>Constructs an "object" getter value.
        /// 
        /// param  obj         The object value used to extract the object in wich the
        /// value must be getted.
        /// param  getter      The object used to get the field value.
        /// param checkIDE     Check if the object is an instance of IlrEventCreator
        /// </summary>
        public IlrExecObjectGetterValue(IlrExecValue obj, IlrFieldGetter getter, bool checkIDE)
        {
            this.execobj = obj;
            this.getter = getter;
            this.checkIlrDefaultEvent = checkIDE;
        }
        /// <summary>Gets the value of the field in the getter object.
        /// 
        /// param  env      The match environment.
        /// return The value asked.
        /// </summary>
        public override System.Object GetValue(IlrMatchContext env)
        {
            System.Object obj = null;
            // Exactly one source is used: the env slot if index is set, otherwise execobj; with
            // neither, obj stays null.
            if (this.index != - 1)
            {
                obj = env.objects[this.index];
            }
            else if (this.execobj != null)
            {
                obj = this.execobj.GetValue(env);
            }
            if (checkIlrDefaultEvent)
                if (obj is IlrDefaultEvent)
                    obj = ((IlrDefaultEvent)obj).obj0;

            try
            {
                // Getter exceptions are passed to the handler with false and the value is null if
                // the handler returns.
                System.Object result = getter.Getter.Invoke(obj);
                return result;
            }
            catch (System.Exception e)
            {
                env.context.HandleException(e, getter.field, false);
            }
            return null;
        }

        public override System.Object Explore(IlrExecValueExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }

        /// <summary>
        /// Resolves the target the same way as GetValue, so reads and writes address the same
        /// object.
        /// </summary>
        public void SetValue(System.Object val, IlrMatchContext env)
        {
            System.Object obj = null;
            if (this.index != -1)
            {
                obj = env.objects[this.index];
            }
            else if (this.execobj != null)
            {
                obj = this.execobj.GetValue(env);
            }
            if (checkIlrDefaultEvent)
                if (obj is IlrDefaultEvent)
                    obj = ((IlrDefaultEvent)obj).obj0;

            // Unlike GetValue, setter exceptions are not caught here and propagate to the caller.
            getter.Setter.Invoke(obj, val);
        }
    }
}
