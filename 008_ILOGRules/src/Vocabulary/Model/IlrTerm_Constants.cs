namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// The types that go with <see cref="IlrTerm"/>.
	/// </summary>
	public static class IlrTerm_Constants
	{
		/// <summary>
		/// A property of a term, as notified when it is added.
		/// </summary>
		public sealed class TermProperty
		{
			private readonly string _key;
			private readonly string _value;

			public TermProperty(string key, string value)
			{
				_key = key;
				_value = value;
			}

			public string GetKey()
			{
				return _key;
			}

			public string GetValue()
			{
				return _value;
			}
		}
	}
}
