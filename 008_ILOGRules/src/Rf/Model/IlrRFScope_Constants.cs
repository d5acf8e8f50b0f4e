namespace ILOG.Rules.Rf.Model
{
	public class IlrRFScope_Constants
	{
		/// <summary>
		/// An entry of a scope: of type "Rule" with a uuid as identifier, or "Package" with a
		/// package name.
		/// </summary>
		public class ScopeEntry
		{
			private readonly string _type;
			private readonly string _id;

			public ScopeEntry(string type, string id)
			{
				_type = type;
				_id = id;
			}

			public new string GetType()
			{
				return _type;
			}

			public string GetID()
			{
				return _id;
			}
		}
	}
}
