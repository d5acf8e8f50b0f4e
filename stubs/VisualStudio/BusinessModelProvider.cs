// Stands in for the business model package: the business object model of one rule project.
using System;
using System.Globalization;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.VisualStudio.Services;

namespace VisualStudioHost
{
	/// <summary>
	/// The business object model of one project.
	/// </summary>
	public class BusinessModelProvider : IBusinessModelProvider
	{
		private BomModel _model;

		public BusinessModelProvider(BomModel model)
		{
			_model = model;
		}

		public BomModel Model
		{
			get { return _model; }
		}

		/// <summary>The model carries its verbalizations for every culture, so it is the same model.</summary>
		public BomModel GetLocalizedModel(CultureInfo culture)
		{
			return _model;
		}

		public event EventHandler<BusinessModelChangedEventArgs> ModelChanged;

		/// <summary>Replaces the model and tells the listeners.</summary>
		public void ChangeModel(BomModel model, BusinessModelChangedReason reason, BusinessModelChanges changes)
		{
			_model = model;
			if (ModelChanged != null)
			{
				ModelChanged(this, new BusinessModelChangedEventArgs(reason, changes));
			}
		}
	}
}
