/*
 * A subroutine node holding a body tree and an untyped list of the call nodes that refer to it.
 * The list accepts duplicates, and GetCall casts each entry back to IlrSEQCall. Accept dispatches
 * to Visit(IlrSEQSubRoutine).
 */
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQSubRoutine : IlrSEQTree
	{
		/// <summary>
		/// Holds IlrSEQCall entries, in insertion order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList calls;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree body;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQSubRoutine() : this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQSubRoutine(IlrSEQTree body_0)
		{
			calls = new ArrayList();
			body = body_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetCallCount()
		{
			return calls.Count;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQCall GetCall(int index)
		{
			return (IlrSEQCall)calls[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddCall(IlrSEQCall call)
		{
			calls.Add((object)call);
		}

		/// <summary>
		/// Removes only the first occurrence, found by IndexOf. A call that is not in the list
		/// leaves it unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveCall(IlrSEQCall call)
		{
			int num = calls.IndexOf((object)call);
			if (num != -1)
			{
				Collections.RemoveAt(calls, num);
			}
		}

		/// <summary>
		/// Appends every call of other after this node's own calls. Passing this node itself is
		/// skipped, so its list is never appended to itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddCalls(IlrSEQSubRoutine other)
		{
			if (other != this)
			{
				calls.AddRange((ICollection)other.calls);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree GetBody()
		{
			return body;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetBody(IlrSEQTree body_0)
		{
			body = body_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQTreeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
