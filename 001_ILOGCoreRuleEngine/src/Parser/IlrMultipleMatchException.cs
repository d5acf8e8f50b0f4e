/*
 * An exception that carries a class name and the names of the classes it matched; ToErrorMessage
 * renders both as one message.
 */
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Util.Logging;
using System;
using System.ComponentModel;
using System.Text;
namespace ILOG.CoreRuleEngine.Parser
{
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrMultipleMatchException : Exception
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string className;
		
		/// <summary>A list of all classes matching className.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] matchedClassNames;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrMultipleMatchException(string className_0, string[] matchedClassNames_1)
        {
            className = className_0;
            matchedClassNames = matchedClassNames_1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal string ToErrorMessage()
		{
			string className = this.className;
			string[] matchedClassNames = this.matchedClassNames;
			System.Text.StringBuilder buffer = new System.Text.StringBuilder(100);
			string s = "messages.Names.53";
			string message;
			int i;
			object[] arguments = new object[]{className};
			// The message key is formatted with the class name as its only argument.
			message = IlrMessages.Format(s, arguments);
			buffer.Append(message);
			buffer.Append(": ");
			// Names are joined with ", " and no trailing separator, so the matches {"a.X", "b.X"}
			// give "<message>: a.X, b.X". An empty array leaves the message followed by ": ", and
			// the array must not be null.
			for (i = 0; i < matchedClassNames.Length; i++)
			{
				buffer.Append(matchedClassNames[i]);
				if (i < matchedClassNames.Length - 1)
				{
					buffer.Append(", ");
				}
			}
			return buffer.ToString();
		}
	}
}
