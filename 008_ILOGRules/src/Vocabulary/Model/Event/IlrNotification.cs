namespace ILOG.Rules.Vocabulary.Model.Event
{
	/// <summary>
	/// A change of a feature (property or collection) of a vocabulary model object.
	/// </summary>
	public interface IlrNotification
	{
		/// <summary>The object that changed.</summary>
		object GetNotifier();

		/// <summary>The feature that changed, such as the terms of a glossary.</summary>
		int GetFeatureID();

		/// <summary>The kind of change: a value added, removed or set.</summary>
		int GetEventType();

		object GetOldValue();

		object GetNewValue();
	}
}
