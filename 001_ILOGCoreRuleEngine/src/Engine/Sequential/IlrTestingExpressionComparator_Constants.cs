/*
 * Seven integer codes, 0 through 6, for comparing testing expressions. Being public const values,
 * they are copied into calling code at compile time. The tuple matcher definition uses DONTKNOW
 * (0) as its "nothing found yet" marker when it resolves optimization-method properties.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTestingExpressionComparator_Constants
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DONTKNOW = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int UNRELATED = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int EQUIVALENT = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int COMPLEMENT = 3;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DISJOINT = 4;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int SUBTEST = 5;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int SUPERTEST = 6;
	}
}
