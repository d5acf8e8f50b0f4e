using System.ComponentModel;

namespace ILOG.Rules.Model {
	/// <summary>
	/// Represents an element of a rule model.
	/// </summary>
	/// <threadsafety static="true" instance="false"/>
	public abstract class RuleModelElement {
		/// <summary>
		/// Gets a link to the model containing this element.
		/// </summary>
		[Browsable(false)]
		public RuleModel Model {
			// Null when the element is not attached to a model.
			get { return GetModelImpl(); }
		}

		/// <summary>
		/// Returns a link to the model containing this element.
		/// </summary>
		/// <returns></returns>
		protected abstract RuleModel GetModelImpl();
	}
}
