// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The variables of a document, by name; an unknown name fails as in the host.</summary>
	public class Variables : IEnumerable
	{
		private readonly List<Variable> _variables = new List<Variable>();

		public int Count
		{
			get { return _variables.Count; }
		}

		public Variable this[object Index]
		{
			get
			{
				string name = Index as string;
				Variable variable = name != null ? _variables.Find(v => v.Name == name) : _variables[System.Convert.ToInt32(Index) - 1];
				if (variable == null)
				{
					throw new System.Runtime.InteropServices.COMException("No variable named '" + name + "'.");
				}
				return variable;
			}
		}

		public Variable Add(string Name, ref object Value)
		{
			Variable variable = new Variable(this, Name, System.Convert.ToString(Value));
			_variables.Add(variable);
			return variable;
		}

		internal void Remove(Variable variable)
		{
			_variables.Remove(variable);
		}

		public IEnumerator GetEnumerator()
		{
			return _variables.GetEnumerator();
		}
	}
}
