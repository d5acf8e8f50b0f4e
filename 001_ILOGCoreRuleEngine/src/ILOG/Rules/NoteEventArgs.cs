using System;
namespace ILOG.Rules
{
	/// <summary>
	/// Provides event data related to notes or messages.
	/// </summary>
	public class NoteEventArgs : EventArgs
	{
		private string note;

		/// <summary>
		/// The note text is passed through unchanged and may be null.
		/// </summary>
		internal NoteEventArgs(string note)
		{
			this.note = note;
		}

		/// <summary>
		/// Returns the message or note as a string.
		/// </summary>
		public string Note
		{
			get { return note; }
		}
	}
}
