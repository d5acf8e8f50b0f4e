/*
 * Nine consecutive integer codes, 0 through 8, one per kind of testing expression, starting with
 * COMPLICATED at 0. Being public const values, they are copied into the code that reads them when
 * that code is compiled. Changing a value therefore takes effect elsewhere only after those
 * callers are rebuilt, so renumbering an existing code is risky.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTestingExpression_Constants
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int COMPLICATED = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int METHOD_CALL = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int FUNCTION_CALL = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int BOOLEAN_CONSTANT = 3;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int NUMBER_CONSTANT = 4;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int CHARACTER_CONSTANT = 5;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int STRING_CONSTANT = 6;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DATE_CONSTANT = 7;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int OBJECT_CONSTANT = 8;
	}
}
