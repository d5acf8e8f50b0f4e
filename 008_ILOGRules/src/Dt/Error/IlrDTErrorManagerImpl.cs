using System.Collections;

namespace ILOG.Rules.Dt.Error
{
	/// <summary>
	/// A list of decision table errors.
	/// </summary>
	public class IlrDTErrorManagerImpl : IlrDTErrorManager
	{
		private readonly ArrayList _errors = new ArrayList();

		public IList GetErrors()
		{
			// This is a read-only view of the live list: later errors show through it, but callers
			// cannot change it.
			return ArrayList.ReadOnly(_errors);
		}

		public bool IsEmpty()
		{
			return _errors.Count == 0;
		}

		public void AddError(IlrDTError error)
		{
			_errors.Add(error);
		}

		public void Clear()
		{
			_errors.Clear();
		}
	}
}
