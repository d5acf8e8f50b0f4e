using ILOG.J2CsMapping;
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util
{
	/// <summary>
	/// Utility to handle cancellation requests in synchronous tasks.
	/// <para/>
	/// This class is provided to support cancellation in asynchronous tasks. <strong>Warning : Do
	/// not use : for internal use only.</strong>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrCancellable
    {
		
		/// <summary>
		/// A cancel listener associated to this instance, may be <c>null</c>.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Listener cancelListener;
		
		/// <summary>
		/// Creates an instance without any cancellation listener.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrCancellable()
		{
		}
		
		/// <summary>
		/// Creates an instance with the specified cancellation listener.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrCancellable(Listener listener)
		{
			// The listener may be null; CheckCancelled then never throws.
			this.cancelListener = listener;
		}
		
		/// <summary>
		/// Class of exceptions to be thrown when an operation is requested to cancel.
		/// </summary>
		[System.Serializable]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public class OperationCancelledException : RuntimeException
		{
			/// <summary>
			/// Creates an instance without any reason.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
			public OperationCancelledException()
			{
			}
			
			/// <summary>
			/// Creates an instance with the specified reason.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
			public OperationCancelledException(string reason) : base(reason)
			{
			}
		}

		
		/// <summary>
		/// A cancel event handler to be registered to <c>IlrCancellable</c>.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public interface Listener
		{
			
			/// <summary>
			/// Tests whether a cancel request was done.
			/// </summary>
			/// <returns>
			/// true if a cancel request was done, else false.
			/// </returns>
			[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
			bool IsCancelled();
		}

		
		/// <summary>
		/// A cancel event handler able to give a reason to cancel request.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public interface ExplainingListener : Listener
		{
			
			/// <summary>
			/// Gets the cancellation reason or <c>null</c> if none.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
			string GetCancelReason();
		}

		
		/// <summary>
		/// Tests whether a cancellation was asked.
		/// <para/>
		/// If true, throws an <c>OperationCancelledException</c>.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void CheckCancelled()
		{
			// Polls the listener on each call, so cancellation only takes effect at the points
			// where this is called.
			if (cancelListener != null && cancelListener.IsCancelled())
			{
				// The listener's reason, when it gives one, is carried in the exception message.
				throw MakeOperationCancelledException();
			}
		}
		
		/// <summary>
		/// Gets a new exception when an operation is requested to cancel.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal OperationCancelledException MakeOperationCancelledException()
		{
			// Only an ExplainingListener can supply a reason; any other listener produces an
			// exception without a message.
			if (cancelListener is ExplainingListener)
			{
				// The reason may be null, and it is passed on unchanged.
				string reason = ((ExplainingListener) cancelListener).GetCancelReason();
				return new OperationCancelledException(reason);
			}
			return new OperationCancelledException();
		}
    }
}
