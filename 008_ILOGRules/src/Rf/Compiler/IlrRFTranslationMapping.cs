using System.Collections.Generic;
using ILOG.Rules.Rf.Model;

namespace ILOG.Rules.Rf.Compiler
{
	/// <summary>
	/// Where the compiler put each model element: the label or task name it was given in the
	/// printed flow. A printer that returns one from GetTranslationMapping gets it filled.
	/// </summary>
	public class IlrRFTranslationMapping
	{
		private readonly Dictionary<string, IlrRFModelElement> _elements = new Dictionary<string, IlrRFModelElement>();

		public void Map(string name, IlrRFModelElement element)
		{
			_elements[name] = element;
		}

		/// <summary>
		/// The element printed under that label or task name; null if none.
		/// </summary>
		public IlrRFModelElement GetElement(string name)
		{
			IlrRFModelElement element;
			return _elements.TryGetValue(name, out element) ? element : null;
		}
	}
}
