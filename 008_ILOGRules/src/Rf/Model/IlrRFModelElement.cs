namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// An element of the ruleflow model (task, node or transition), known by the identifier it has
	/// in the ruleflow document.
	/// </summary>
	public abstract class IlrRFModelElement : IlrRFElement
	{
		private readonly string _id;

		protected IlrRFModelElement(string id)
		{
			_id = id;
		}

		public string GetID()
		{
			return _id;
		}
	}
}
