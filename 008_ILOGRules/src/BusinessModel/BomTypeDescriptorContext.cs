using System;
using System.ComponentModel;
using ILOG.Rules.Model;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// The context given to the type converters of business values: it serves the business
	/// model, the rule model and the vocabulary it was made with, and the services registered on
	/// the vocabulary; its instance is the element being edited.
	/// </summary>
	public class BomTypeDescriptorContext : ITypeDescriptorContext
	{
		private readonly BomModel _model;
		private readonly RuleModel _ruleModel;
		private readonly IlrVocabulary _vocabulary;
		private readonly object _instance;

		public BomTypeDescriptorContext(IlrVocabulary vocabulary)
		{
			_vocabulary = vocabulary;
		}

		public BomTypeDescriptorContext(BomModel model, RuleModel ruleModel, object instance)
		{
			_model = model;
			_ruleModel = ruleModel;
			_instance = instance;
		}

		public IContainer Container
		{
			get { return null; }
		}

		public object Instance
		{
			get { return _instance; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return null; }
		}

		public bool OnComponentChanging()
		{
			return true;
		}

		public void OnComponentChanged()
		{
		}

		public object GetService(Type serviceType)
		{
			if (_model != null && serviceType.IsInstanceOfType(_model))
				return _model;
			if (_ruleModel != null && serviceType.IsInstanceOfType(_ruleModel))
				return _ruleModel;
			if (_vocabulary == null)
				return null;
			if (serviceType.IsInstanceOfType(_vocabulary))
				return _vocabulary;
			return _vocabulary.GetService(serviceType);
		}
	}
}
