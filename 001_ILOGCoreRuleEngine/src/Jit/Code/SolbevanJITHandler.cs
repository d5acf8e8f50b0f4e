/*
 * Data node holding two targets named start and end, a local named exception, and an entry target,
 * each read and replaced through its own getter and setter. IsDefault reports true exactly when
 * the exception local is null, so the presence of that local is what separates the two kinds of
 * handler. Accept hands the node to the visitor's SolbevanJITHandler overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITHandler : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITTarget start;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITTarget end;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITLocal exception;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITTarget entry;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITHandler():base()
		{
			// All four references start null, so such a node counts as default until SetException
			// gives it a local.
			start = null;
			end = null;
			exception = null;
			entry = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITHandler(SolbevanJITTarget start, SolbevanJITTarget end, SolbevanJITLocal exception, SolbevanJITTarget entry):base()
		{
			this.start = start;
			this.end = end;
			this.exception = exception;
			this.entry = entry;
		}
		
		/// <summary>
		/// Same as the four-argument form except that next is passed to the base first; the
		/// parameter order puts next ahead of the targets here, unlike the other node classes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITHandler(SolbevanJITCode next, SolbevanJITTarget start, SolbevanJITTarget end, SolbevanJITLocal exception, SolbevanJITTarget entry):base(next)
		{
			this.start = start;
			this.end = end;
			this.exception = exception;
			this.entry = entry;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsDefault()
		{
			// Only the exception local decides this: start, end and entry play no part, and
			// SetException(null) turns a handler back into a default one.
			return this.exception == null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITTarget GetStart()
		{
			return this.start;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetStart(SolbevanJITTarget start)
		{
			this.start = start;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITTarget GetEnd()
		{
			return this.end;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetEnd(SolbevanJITTarget end)
		{
			this.end = end;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLocal GetException()
		{
			return this.exception;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetException(SolbevanJITLocal exception)
		{
			this.exception = exception;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITTarget GetEntry()
		{
			return this.entry;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetEntry(SolbevanJITTarget entry)
		{
			this.entry = entry;
		}
		
		/// <summary>
		/// Dispatches to the SolbevanJITHandler overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
