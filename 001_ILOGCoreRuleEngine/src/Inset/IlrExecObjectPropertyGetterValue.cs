using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Inset
{
	
	/// <summary>Execution class for getting the value of a "variable-like" objectvalue.field.
	/// 
	/// In getter mode, retrieves the property of the encapsulated object.
	/// 
	/// </summary>
	public sealed class IlrExecObjectPropertyGetterValue : IlrComputingValue, IlrExecAssignable
	{
		internal IlrPropertyGetter getter;
		internal IlrExecValue execobj;
		public int index = - 1;
		public bool checkIlrDefaultEvent;
		
		/// <summary>Constructs an "object" getter value.
		/// 
		/// param  index       The index of the object in the match environment
		/// param  getter      The object used to get the field value.
		/// param checkIDE     Check if the object is an instance of IlrEventCreator
		/// </summary>
		public IlrExecObjectPropertyGetterValue(int index, IlrPropertyGetter getter, bool checkIDE)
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
		public IlrExecObjectPropertyGetterValue(IlrExecValue obj, IlrPropertyGetter getter, bool checkIDE)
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
			// Unlike the method getter, execobj is not consulted when the indexed slot holds null.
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
					obj = ((IlrDefaultEvent) obj).obj0;

			try
			{
				// Any getter failure is routed to the handler together with the property, and the
				// read yields null.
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
		
		public void  SetValue(System.Object val, IlrMatchContext env)
		{
			System.Object obj = null;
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
					obj = ((IlrDefaultEvent) obj).obj0;

            // Primitive values are converted to the property type before setting, so an int can go
            // into a long property; overflow throws.
            if (val != null)
                if (val.GetType().IsPrimitive)
                    if(getter.field != null )
                        if (val.GetType() != this.getter.field.PropertyType)
                            val = System.Convert.ChangeType(val, this.getter.field.PropertyType);

            // Setter failures are not caught here and reach the caller.
            getter.Setter.Invoke(obj, val);
		}
	}
}
