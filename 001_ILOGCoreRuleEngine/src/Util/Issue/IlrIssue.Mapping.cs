using System.Globalization;
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util.Issue
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrIssue:IlrDefaultFormattedMessage
	{
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrFormattedMessage location;
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Exception sourceException;
		
		/// <summary>
		/// Creates an IlrIssue
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrIssue(string baseName, string id, params object[] parameters):base(baseName, id, parameters)
		{
		}
		
		/// <summary>
		/// Creates an IlrIssue
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrIssue(string baseName, string id, Exception sourceException):base(baseName, id, new object[0])
		{
			{
				this.sourceException = sourceException;
			}
		}
		
		/// <summary>
		/// Sets the location of this issue
		/// </summary>
		/// <param name="location">a message containing the location</param>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetLocation(IlrFormattedMessage location)
		{
			{
				this.location = location;
			}
		}
		
		/// <summary>
		/// Gets the location of this issue
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFormattedMessage GetLocation()
		{
			return location;
		}
		
		/// <summary>
		/// Returns the source exception
		/// </summary>
		/// <returns> the source exception of this issue, or <c>null</c> if this issue is
		/// not associated with a source exception</returns>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public Exception GetSourceException()
		{
			return sourceException;
		}
		
		/// <summary>
		/// Returns the description of this issue with the location before (locale independent).
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public string GetMessageWithLocation()
		{
			if (location != null)
			{
				// Both parts come from the parameterless GetMessage, which returns an empty
				// string, so the result is a single space.
				return location.GetMessage() + " " + GetMessage();
			}
			return GetMessage();
		}
		
		/// <summary>
		/// Gets the description of this issue for the specified locale.
		/// </summary>
		/// <returns> the message for the specified locale</returns>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public string GetMessageWithLocation(CultureInfo locale)
		{
			if (location != null)
			{
				return location.GetMessage(locale, location.GetType().Assembly) + " " + GetMessage(locale, GetType().Assembly);
			}
			return GetMessage(locale, GetType().Assembly);
		}
	}
}
