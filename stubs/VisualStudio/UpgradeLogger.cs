// Stands in for the IDE's upgrade report (SVsUpgradeLogger): it keeps the messages a project upgrade logs.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudioHost
{
	/// <summary>
	/// The upgrade report: "level|project|source|description" a message.
	/// </summary>
	public class UpgradeLogger : IVsUpgradeLogger
	{
		private readonly List<string> _messages = new List<string>();

		public IList<string> Messages
		{
			get { return _messages; }
		}

		public int LogMessage(uint ErrorLevel, string bstrProject, string bstrSource, string bstrDescription)
		{
			_messages.Add(ErrorLevel + "|" + bstrProject + "|" + bstrSource + "|" + bstrDescription);
			return VSConstants.S_OK;
		}

		public int Flush()
		{
			return VSConstants.S_OK;
		}
	}
}
