/*
 * Declares a hidden contract of three void calls, each taking one object, to add, update and
 * remove an element.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrCollection
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddElement(object element);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdateElement(object element);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemoveElement(object element);
	}
}
