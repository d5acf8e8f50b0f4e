/*
 * An action that pairs a target value, kept in value_ren, with the mutable statement list from
 * IlrAction. Statements can be added, removed, counted, copied out as an array, or walked through
 * an iterator over the live list. ExploreStatement passes this object to the explorer's overload
 * for this type.
 */
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrApplyAction:IlrAction
	{

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrApplyAction(IlrValue obj0):base((IlrStatement[]) null)
		{
			value_ren = obj0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrApplyAction(IlrValue obj0, IlrStatement[] statements):base(statements)
		{
			value_ren = obj0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetObject()
		{
			return value_ren;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddStatement(IlrStatement statement)
		{
			Collections.Add(statements, statement);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveStatement(IlrStatement statement)
		{
			Collections.Remove(statements, statement);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatementCount()
		{
			return statements.Count;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrStatement[] GetStatements()
		{
			// This returns a new array each time, so changes to it do not alter the action.
			return GetStatementsAsArray();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.J2CsMapping.Collections.IIterator EnumerateStatements()
		{
			// The adapter wraps the list's own enumerator rather than a copy, so it reflects the
			// current statements.
			return new IteratorAdapter(statements.GetEnumerator());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
