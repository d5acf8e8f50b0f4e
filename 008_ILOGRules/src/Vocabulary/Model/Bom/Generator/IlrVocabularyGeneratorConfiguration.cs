using ILOG.CoreRuleEngine.Bom;

namespace ILOG.Rules.Vocabulary.Model.Bom.Generator
{
	/// <summary>
	/// What a vocabulary generator verbalizes: the classes, and of their members the getters
	/// (value sentences), the setters (action sentences), the instances (static fields of a
	/// class's own type, enumerated values) and the others (methods, other static fields).
	/// Nothing is selected at first.
	/// </summary>
	public class IlrVocabularyGeneratorConfiguration
	{
		private bool _allClasses;
		private bool _getter;
		private bool _setter;
		private bool _instances;
		private bool _others;

		public void SelectAllClasses(bool select)
		{
			_allClasses = select;
		}

		public void SelectGetter(bool select)
		{
			_getter = select;
		}

		public void SelectSetter(bool select)
		{
			_setter = select;
		}

		public void SelectInstances(bool select)
		{
			_instances = select;
		}

		public void SelectOthers(bool select)
		{
			_others = select;
		}

		public bool IsGetterSelected()
		{
			return _getter;
		}

		public bool IsSetterSelected()
		{
			return _setter;
		}

		public bool IsInstancesSelected()
		{
			return _instances;
		}

		public bool IsOthersSelected()
		{
			return _others;
		}

		/// <summary>Whether the class gets a concept: all classes selected and the class visible.</summary>
		public virtual bool VerbalizeClass(IlrClass cl)
		{
			return _allClasses && cl.IsVisible();
		}
	}
}
