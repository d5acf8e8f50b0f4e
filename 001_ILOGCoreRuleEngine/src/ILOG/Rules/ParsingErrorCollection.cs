using System.Collections;
using ILOG.CoreRuleEngine.Parser;
namespace ILOG.Rules
{
	/// <summary>
	/// This class gives the collection of parsing errors
	/// during the loading and the compiling of a rule set.
	/// </summary>
	[System.Serializable]		
	public class ParsingErrorCollection : IList
	{
		IlrParserError [] errors;

		internal ParsingErrorCollection(IlrParserError [] errors)
		{
			this.errors = errors;
		}

		/// <summary>
		/// Gets the number of parsing errors.
		/// </summary>
		public int Count
		{
			// Reads the array length, so a null error array makes this throw.
			get { return errors.Length; }
		}

		internal bool Contains(RuleBase rule)
		{
			return false;
		}

		/// <summary>
		/// Gets a parsing error.
		/// Must be invoked after a parsing exeption.
		/// </summary>
		public string this[int index]
		{
			get
			{
				// Formats an error as "(line,column) message", using the begin position of the
				// error zone. For example, "(12,5) unexpected token".
				string error = "("
					+ errors[index].GetZone().GetBeginLine()
					+ ","
					+ errors[index].GetZone().GetBeginColumn()
					+ ") "
					+ errors[index].Message;

				return error;
			}
		 	set
			{
			}
		}

		/// <summary>
		/// Returns a rule sets's collection of errors.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			// Enumerates the raw parser error objects, not the formatted strings returned by the
			// indexer.
			return errors.GetEnumerator();
		}

		public void CopyTo(System.Array array, int index)
		{
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public void RemoveAt(int index)
		{
		}

		public void Clear()
		{
		}

		public bool IsFixedSize
		{
			get {
				return false;
			}
		}

		internal void Insert(int index, RuleBase rule)
		{
		}

		object IList.this[int index]
		{
			get
			{
				// Returns the same formatted string as the typed indexer.
				return this[index];
			}
			set
			{
			}
		}

		void IList.Insert(int index, object value)
		{
		}
	
		void IList.Remove(object value)
		{
		}

		bool IList.Contains(object value)
		{
			// A value that is not a RuleBase throws InvalidCastException before the lookup runs.
			return this.Contains((RuleBase)value);
		}

		int IList.IndexOf(object value)
		{
			return -1;
		}

		int IList.Add(object value)
		{
			return -1;
		}
	}
}
