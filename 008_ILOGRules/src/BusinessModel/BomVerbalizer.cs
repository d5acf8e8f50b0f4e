using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Gives the verbalization (display texts) of the members of a model.
	/// </summary>
	public class BomVerbalizer
	{
		private readonly BomModel _model;

		public BomVerbalizer(BomModel model)
		{
			_model = model;
		}

		public BomModel Model
		{
			get { return _model; }
		}
	}
}
