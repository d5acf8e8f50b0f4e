/*
 * Defines a tuple code that adds a reference to an IlrSEQLocal to the index and next code handled
 * by IlrSEQTupleCode. Accept selects the visitor's IlrSEQLoadLocal overload. The simplifier only
 * follows its next code.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQLoadLocal : IlrSEQTupleCode
	{
		/// <summary>
		/// May be null; the parameterless constructor passes null. It is not a reachability link,
		/// so the simplifier never visits the referenced local through it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQLocal local;

		/// <summary>
		/// Gives index -1, no local and no next code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQLoadLocal()
			: this(-1, (IlrSEQLocal)null, (IlrSEQCode)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQLoadLocal(int index, IlrSEQLocal local_0)
			: this(index, local_0, (IlrSEQCode)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQLoadLocal(int index, IlrSEQLocal local_0, IlrSEQCode nextCode)
			: base(index, nextCode)
		{
			local = local_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQLocal GetLocal()
		{
			return local;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetLocal(IlrSEQLocal local_0)
		{
			local = local_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
