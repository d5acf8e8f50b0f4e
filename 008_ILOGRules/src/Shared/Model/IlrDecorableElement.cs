using System.Collections;

namespace ILOG.Rules.Shared.Model
{
	/// <summary>
	/// An element that carries properties by key besides its own content.
	/// </summary>
	public interface IlrDecorableElement
	{
		object Clone();

		object GetProperty(object key);

		void SetProperty(object key, object value);

		IDictionary GetProperties();

		void AddProperties(IDictionary properties);

		void ClearProperties();

		/// <summary>
		/// Drops the properties that are only kept in memory.
		/// </summary>
		void ClearVolatileProperties();
	}
}
