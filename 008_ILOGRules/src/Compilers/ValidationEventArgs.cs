/*
 * Carries one error message to validation event handlers; the parameterless constructor leaves
 * Error null.
 */
using System;

using ILOG.Rules.Utilities;

namespace ILOG.Rules.Compilers
{
	public class ValidationEventArgs : EventArgs
	{
		ErrorMessage _err;

		public ValidationEventArgs()
		{
		}

		public ValidationEventArgs(ErrorMessage err)
		{
			_err = err;
		}

		public ErrorMessage Error
		{
			get { return _err; }
		}
	}
}
