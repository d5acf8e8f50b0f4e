/*
 * Wraps the source a variable comes from and answers its name and reflect type from that source.
 * The source can be a declared variable element, a context value, an instance value, an object
 * value or a time value. Each non-empty constructor fills one source, and the setters can add the
 * object and time values later. GetName and GetReflectType read the fields in the same fixed
 * priority, so both describe the same source.
 */
using System;
namespace ILOG.CoreRuleEngine.Factory
{
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrLocatedVariable
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrVariableElement variableElt;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrContextValue contextValue;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrInstanceValue instanceValue;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrValue objectValue;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrValue timeValue;
		
		/// <summary>
		/// Leaves every source null until SetObjectValue or SetTimeValue is called.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrLocatedVariable()
		{
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrLocatedVariable(IlrVariableElement elt)
		{
			this.variableElt = elt;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrLocatedVariable(IlrContextValue value_ren)
		{
			this.contextValue = value_ren;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrLocatedVariable(IlrInstanceValue value_ren)
		{
			this.instanceValue = value_ren;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetObjectValue(IlrValue value_ren)
		{
			this.objectValue = value_ren;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetTimeValue(IlrValue value_ren)
		{
			this.timeValue = value_ren;
		}
		
		/// <summary>
		/// Takes the first non-null field in the order element, context, instance, object, time. It
		/// returns the element's own name or a fixed word for the other sources. For example, an
		/// instance built from an IlrContextValue and later given SetObjectValue still answers
		/// "context". With nothing set, it returns null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.String GetName()
		{
			if (this.variableElt != null)
				return this.variableElt.GetName();
			if (this.contextValue != null)
				return "context";
			if (this.instanceValue != null)
				return "instance";
			if (this.objectValue != null)
				return "this";
			if (this.timeValue != null)
				return "time";
			return null;
		}
		
		/// <summary>
		/// Uses the same priority as GetName and gives null when no source is set.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrReflectClass GetReflectType()
		{
			if (this.variableElt != null)
				return this.variableElt.GetReflectType();
			if (this.contextValue != null)
				return this.contextValue.GetReflectType();
			if (this.instanceValue != null)
				return this.instanceValue.GetReflectType();
			if (this.objectValue != null)
				return this.objectValue.GetReflectType();
			if (this.timeValue != null)
				return this.timeValue.GetReflectType();
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.String ToString()
		{
			// With no source set, both parts are null, and C# concatenation renders null as empty
			// text, giving "IlrLocatedVariable  of type ".
			return "IlrLocatedVariable " + this.GetName() + " of type " + this.GetReflectType();
		}
	}
}
