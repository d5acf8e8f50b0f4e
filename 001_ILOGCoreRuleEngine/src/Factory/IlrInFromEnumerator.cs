/*
 * Holds the clause and source value of an in or from enumerator after the reflection layer checks
 * that the value's type can be enumerated for the given class. A value that fits directly is kept
 * as it is, and one that fits only by boxing is converted when autoboxing is on. Any other value
 * leaves both fields null, so GetClause and GetValue then return null.
 */
using System;
using ILOG.CoreRuleEngine.Util.Prefs;

using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrInFromEnumerator
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrValue value;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private string clause;

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrInFromEnumerator(IlrReflectClass type, string clause, IlrValue value)
		{
            // Only the exact lowercase words "in" and "from" pass; anything else, null included,
            // throws ArgumentException.
            if (clause == null ||
                (!clause.Equals("in") && !clause.Equals("from")))
            {
                string message = IlrMessages.Format("messages.Enumerator.4", clause == null ? null : clause);
            	throw new ArgumentException(message);
            }

			IlrReflect reflect = type.GetReflect();
			// A null value, an inapplicable type, or a boxing case with autoboxing off all fall
			// through and leave both fields unset.
			if (value != null)
			{
				if ("in".Equals(clause))
				{
					IlrReflectClass_Constants.Applicable appli = reflect.IsInEnumerator(type, value.GetReflectType());
					if (appli == IlrReflectClass_Constants.Applicable.APPLICABLE)
					{
						this.clause = clause;
						this.value = value;
                        return;
					}
					else if (appli == IlrReflectClass_Constants.Applicable.BOXING &&
                             reflect.IsAutoboxing())
					{
						this.clause = clause;
                        // For in, the boxed form comes from BoxArrayByEnum; for from, it comes
                        // from Box with the target class.
                        this.value = value.BoxArrayByEnum();
						return;
					}
				}
				else
				{
					IlrReflectClass_Constants.Applicable appli = reflect.IsFromEnumerator(type, value.GetReflectType());
					if (appli == IlrReflectClass_Constants.Applicable.APPLICABLE)
					{
						this.clause = clause;
						this.value = value;
                        return;
					}
					else if (appli == IlrReflectClass_Constants.Applicable.BOXING &&
                             reflect.IsAutoboxing())
					{
						this.clause = clause;
						this.value = value.Box(type);
						return;
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetClause()
		{
			return clause;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetValue()
		{
			return value;
		}
	}
}
