/*
 * Base for expressions with an argument list; it evaluates every argument and reports failure as a
 * whole, using this expression's error list as the signal.
 */
using System.Collections;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrNaryExpression : IlrExpression {
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrArgumentList argumentList;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrNaryExpression(IlrArgumentList arguments) {
			argumentList = arguments;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue[] GetArgumentValues(IlrRuleExplorer explorer) {
			// Cleared first so errors from an earlier evaluation don't make this call fail.
			ResetErrors();
			if (argumentList == null) {
				// No argument list means zero arguments, not an error.
				return new IlrValue[0];
			}
			System.Collections.IList l = argumentList.arguments;
			int count = l.Count;
			IlrValue[] result = new IlrValue[count];
			IlrExpression v;
			{
				
				// Evaluation continues after a failed argument so errors from every argument are
				// gathered in one pass.
				for (int i = 0; i < count; i++)
				{
					v = (IlrExpression) l[i];
					result[i] = v.GetValue(explorer);
					if (result[i] == null) {
						AddErrors(v);
					}
				}
			}
			// Any collected error makes the whole result null, so callers never get an array with
			// null entries.
			return GetErrorCount() == 0 ? result : null;
		}
	}
}
