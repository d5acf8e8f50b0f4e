using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// Copies the properties of an object model element (categories, value descriptors, styles,
	/// ...) onto the vocabulary element that verbalizes it.
	/// </summary>
	public class IlrBOMPropertiesDecorator
	{
		public virtual void Decorate(IlrVocabularyElement element, IlrModelElement modelElement)
		{
			IIterator names = modelElement.PropertyNames();
			while (names.HasNext())
			{
				string name = (string)names.Next();
				if (!element.HasProperty(name))
					element.SetProperty(name, modelElement.GetPropertyValue(name));
			}
		}
	}
}
