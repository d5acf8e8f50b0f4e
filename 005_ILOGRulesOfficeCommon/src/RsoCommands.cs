using System;

namespace ILOG.Rules.Office.Common
{
	/// <summary>
	/// Base class for command executing/executed event arguments.
	/// </summary>
	public abstract class RsoCommandEventArgs : EventArgs
	{
		/// <summary>
		/// Immutable so that every handler sees the same command Id.
		/// </summary>
		private readonly string _commandId;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="commandId">the command Id</param>
		protected RsoCommandEventArgs(string commandId)
		{
			_commandId = commandId;
		}

		/// <summary>
		/// Gets the command Id.
		/// </summary>
		public string CommandId
		{
			get { return _commandId; }
		}
	}

	/// <summary>
	/// Represents the parameter of a RsoCommandExecuting event.
	/// </summary>
	public class RsoCommandExcecutingEventArgs : RsoCommandEventArgs
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="commandId">the command Id</param>
		public RsoCommandExcecutingEventArgs(string commandId)
			: base(commandId)
		{
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the RsoCommandExecuting event should be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Represents the parameter of a RsoCommandExecuted event.
	/// </summary>
	public class RsoCommandExcecutedEventArgs : RsoCommandEventArgs
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="commandId">the command Id</param>
		public RsoCommandExcecutedEventArgs(string commandId)
			: base(commandId)
		{
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the RsoCommandExecuted non-default handlers should be skipped.
		/// </summary>
		public bool CancelDefault { get; set; }
	}
}
