/*
 * Holds a body text and its language string; the language defaults to "irl" and the body stays
 * null until SetBody is called.
 */
using System;

namespace ILOG.CoreRuleEngine.Factory.Translation
{
	[Serializable]
	public class IlrBody
	{
		private System.String body;
		private System.String language;

		public IlrBody()
		{
			language = "irl";
		}

		public System.String GetBody()
		{
			return body;
		}

		public void SetBody(System.String body)
		{
			this.body = body;
		}

		public System.String GetLanguage()
		{
			return language;
		}

		public void SetLanguage(System.String language)
		{
			this.language = language;
		}
	}
}
