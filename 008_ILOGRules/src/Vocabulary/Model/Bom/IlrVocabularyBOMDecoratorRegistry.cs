using System.Collections;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// The decorators that vocabulary generators apply to each element they make from an object
	/// model element. Installing a decorator twice has no effect.
	/// </summary>
	public class IlrVocabularyBOMDecoratorRegistry
	{
		private static readonly IlrVocabularyBOMDecoratorRegistry Default = new IlrVocabularyBOMDecoratorRegistry();

		private readonly ArrayList _decorators = new ArrayList();

		public static IlrVocabularyBOMDecoratorRegistry GetDefault()
		{
			return Default;
		}

		public void Install(IlrBOMPropertiesDecorator decorator)
		{
			lock (_decorators)
			{
				foreach (object d in _decorators)
				{
					if (d.GetType() == decorator.GetType())
						return;
				}
				_decorators.Add(decorator);
			}
		}

		public void Decorate(IlrVocabularyElement element, IlrModelElement modelElement)
		{
			foreach (IlrBOMPropertiesDecorator decorator in (ArrayList)_decorators.Clone())
				decorator.Decorate(element, modelElement);
		}
	}
}
