using System.Globalization;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Shared.Model;

namespace ILOG.Rules.Dt
{
	/// <summary>
	/// Messages, preferences and per-element resources of a decision table.
	/// </summary>
	public interface IlrDTResourceManager
	{
		DTContext GetDTContext();

		CultureInfo GetDisplayLocale();

		void SetDisplayLocale(CultureInfo locale);

		/// <summary>
		/// Each getter takes the value to give back when nothing is found for the key.
		/// </summary>
		string GetPreference(string key, string defaultValue);

		bool GetBooleanPreference(string key, bool defaultValue);

		string GetMessage(string key, object[] args, string defaultValue);

		/// <summary>
		/// Resources are keyed by the model element, the decorable element and the key together.
		/// </summary>
		object GetResource(DTModelElement modelElt, IlrDecorableElement elt, string key, object defaultValue);

		void SetResource(DTModelElement modelElt, IlrDecorableElement elt, string key, object value);

		object GetLocalizedResource(DTModelElement modelElt, IlrDecorableElement elt, string key, object defaultValue);

		void SetLocalizedResource(DTModelElement modelElt, IlrDecorableElement elt, string key, object value);
	}
}
