/*
 * Decides whether a rule instance may fire by comparing one named property of its rule with a
 * fixed expected value. The key and value are stored at construction and read by ToFire on every
 * call. A rule that lacks the property never fires.
 */
using System;

namespace ILOG.CoreRuleEngine.Engine
{

	/// <exclude/>
	[Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrPropertyFilter : IlrAgendaFilter
	{

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.String propertyKey;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Object propertyValue;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrPropertyFilter(System.String propertyKey_0, System.Object propertyValue_1)
		{
			propertyKey = propertyKey_0;
			propertyValue = propertyValue_1;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool ToFire(ILOG.Rules.RuleInstance instance)
		{
			ILOG.Rules.PropertyList properties = instance.GetRule().InternalGetProperties();
			ILOG.Rules.PropertyListEntry entry = properties.Get(propertyKey);
			
			if (entry == null)
				return false;
			
			System.Object value = entry.Value;
			
			// A stored null matches only a null expected value. Otherwise Equals is called on the
			// stored value, so with a null expected value the result depends on that type's
			// Equals.
			if (value == null)
				return propertyValue == null;
			
			return value.Equals(propertyValue);
		}
	}
}
