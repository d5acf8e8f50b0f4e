/*
 * An issue that marks an error. Both constructors forward unchanged to IlrIssue, and ToString puts
 * the id and a colon before the message, which is the text WriteIssues prints.
 */
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util.Issue
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrError:IlrIssue
	{
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrError(string baseName, string id, params object[] parameters):base(baseName, id, parameters)
		{
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrError(string baseName, string id, Exception sourceException)
			:base(baseName, id, sourceException)
		{
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return id + ": " + GetMessage();
		}
	}
}
