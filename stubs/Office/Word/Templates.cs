// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The templates loaded by the host: the Normal template and those the host example adds.</summary>
	public class Templates : IEnumerable
	{
		private readonly List<Template> _templates = new List<Template>();

		internal Templates()
		{
			Normal = Add("Normal.dotm", WdTemplateType.wdNormalTemplate);
		}

		internal Template Normal { get; private set; }

		public int Count
		{
			get { return _templates.Count; }
		}

		public Template this[object Index]
		{
			get { return Index is string ? _templates.Find(t => t.Name == (string)Index) : _templates[System.Convert.ToInt32(Index) - 1]; }
		}

		public Template Add(string name, WdTemplateType type)
		{
			Template template = new Template(name, type);
			_templates.Add(template);
			return template;
		}

		/// <summary>Loads the building blocks of the templates: they are held in memory, so they are loaded already.</summary>
		public void LoadBuildingBlocks()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return _templates.GetEnumerator();
		}
	}
}
