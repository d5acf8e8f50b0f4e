using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Util;
namespace ILOG.CoreRuleEngine.Bom
{
	/// <summary>Error or warning message about a model element.</summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrModelMessage
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private string message;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private string elementDisplayName;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool error;

		/// <summary>Constructor.</summary>
		/// <param name="error"> True if the message is an error.</param>
		/// <param name="element"> An IlrModelElement.</param>
		/// <param name="message"> The message id.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrModelMessage(bool error, ILOG.CoreRuleEngine.Bom.IlrModelElement element, string message)
		{
			this.error = error;
			// A null element is reported under the model-wide display name.
			if (element != null)
			{
				elementDisplayName = element.GetDisplayName();
			}
			else
			{
				elementDisplayName = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("bom.ObjectModel");
			}
			SetMessage(message);
		}

		/// <summary>Constructor.</summary>
		/// <param name="error"> True if the message is an error.</param>
		/// <param name="element"> An IlrModelElement.</param>
		/// <param name="message"> The message id.</param>
		/// <param name="paras"> Additional parameters for the message.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrModelMessage(bool error, ILOG.CoreRuleEngine.Bom.IlrModelElement element, string message, object[] paras)
		{
			this.error = error;
			if (element != null)
			{
				elementDisplayName = element.GetDisplayName();
			}
			else
			{
				elementDisplayName = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("bom.ObjectModel");
			}
			SetMessage(message, paras);
		}

		/// <summary>Indicate if the message is an error.</summary>
		/// <returns> True if the message is an error.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsError()
		{
			return error;
		}

		/// <summary>Indicate if the message is a warning.</summary>
		/// <returns> True if the message is a warning.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsWarning()
		{
			return !error;
		}

		/// <summary>Get the message.</summary>
		/// <returns> The message.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string GetMessage()
		{
			return message;
		}

		/// <summary>Set the message.</summary>
		/// <param name="message"> The message to set.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetMessage(string message)
		{
			// The id is prefixed with "bom." to form the message key. For example,
			// "LoopInInheritanceTree" becomes "bom.LoopInInheritanceTree".
			this.message = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("bom." + message);
		}

		/// <summary>Set the message with additional parameters.</summary>
		/// <param name="message"> The message to set.</param>
		/// <param name="paras"> Additional parameters for the message.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetMessage(string message, object[] paras)
		{
			this.message = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("bom." + message, paras);
		}

		/// <summary>Get the displayname of the element.</summary>
		/// <returns> The name of the element.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string GetElementDisplayName()
		{
			return this.elementDisplayName;
		}
	}

}
