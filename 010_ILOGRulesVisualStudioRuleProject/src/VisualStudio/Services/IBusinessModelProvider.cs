using System;
using System.Globalization;
using ILOG.Rules.BusinessModel;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The business object model of a project.
	/// </summary>
	public interface IBusinessModelProvider
	{
		BomModel Model { get; }

		/// <summary>The model with its verbalization in the given culture.</summary>
		BomModel GetLocalizedModel(CultureInfo culture);

		event EventHandler<BusinessModelChangedEventArgs> ModelChanged;
	}
}
