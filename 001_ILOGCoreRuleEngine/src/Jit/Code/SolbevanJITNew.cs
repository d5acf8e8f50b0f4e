/*
 * Adds no state to SolbevanJITTypeCode: the constructors only forward type and next, and Accept
 * chooses the SolbevanJITNew visitor overload rather than the one for SolbevanJITInstanceOf.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary>
	/// Object creation node for the type held by SolbevanJITTypeCode.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITNew : SolbevanJITTypeCode
	{
		/// <summary>
		/// The type is left at whatever the default constructor of SolbevanJITTypeCode sets.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNew():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNew(SolbevanJITType type):base(type)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNew(SolbevanJITType type, SolbevanJITCode next):base(type, next)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
