/*
 * Holds an ordered list of statements, plus an extended value created on demand and a value field
 * that subclasses set. Both constructors start with an empty list of capacity 5; the array
 * constructor then copies the given statements in order, and a null array leaves the list empty.
 * GetStatementsAsArray copies the list into a new IlrStatement array.
 */
using ILOG.J2CsMapping.Collections;
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrAction:IlrBaseStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.String SINGLE = "single";
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal System.Collections.IList statements;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool flag;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrExtendedValue extendedValue;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrAction()
			: base()
		{
			// Capacity 5 is only a starting size; the list grows as statements are added.
			statements = new System.Collections.ArrayList(5);
			flag = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAction(IlrStatement[] statements_0):base ()
		{
			statements = new System.Collections.ArrayList(5);
			flag = false;
			// A null array is allowed and leaves the action with no statements.
			if (statements_0 == null)
				return ;
			Collections.AddAll(Arrays.AsList(statements_0), statements);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrStatement[] GetStatementsAsArray()
		{
			return (IlrStatement[])((System.Object[])Collections.ToArray(statements, new IlrStatement[statements.Count]));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExtendedValue GetOrCreateExtendedValue()
		{
			// The value is created on the first call, and later calls return that same instance
			// until SetExtendedValue replaces it.
			if (extendedValue == null)
				extendedValue = new IlrExtendedValue();
			return extendedValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExtendedValue GetExtendedValue()
		{
			// This can return null, whereas GetOrCreateExtendedValue never does.
			return extendedValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetExtendedValue(IlrExtendedValue extendedValue_0)
		{
			extendedValue = extendedValue_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrValue value_ren;
	}
}
