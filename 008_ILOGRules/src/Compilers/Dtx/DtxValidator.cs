using System;
using System.Xml;
using ILOG.Rules.Dtx;

namespace ILOG.Rules.Compilers.Dtx
{
	/// <summary>
	/// Validates a decision table: its expressions, and its gaps and overlaps when the table asks
	/// for those checks; each fault found is raised as a validation event.
	/// </summary>
	public class DtxValidator : IValidator
	{
		public event EventHandler<ValidationEventArgs> ValidationEvent;

		public void Validate(CompilerEnvironment env, XmlElement input)
		{
			DTDocument document = DtxRuleSetGenerator.LoadDocument(env, input);
			try
			{
				// No list at all means the table has no error.
				foreach (DTError error in document.ValidateDocument() ?? new DTError[0])
				{
					if (ValidationEvent != null)
					{
						ValidationEvent(this, new ValidationEventArgs(error));
					}
				}
			}
			finally
			{
				document.Dispose();
			}
		}
	}
}
