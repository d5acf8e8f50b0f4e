// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A document variable: a named string kept with the document.</summary>
	public class Variable
	{
		private readonly Variables _variables;

		internal Variable(Variables variables, string name, string value)
		{
			_variables = variables;
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		public string Value { get; set; }

		public void Delete()
		{
			_variables.Remove(this);
		}
	}
}
