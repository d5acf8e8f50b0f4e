using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// A value given by a static member of a model, such as an enum constant.
	/// </summary>
	public class BomStaticReference
	{
		private readonly BomModel _model;
		private readonly string _uniqueName;

		public BomStaticReference(BomModel model, string uniqueName)
		{
			_model = model;
			_uniqueName = uniqueName;
		}

		public BomModel Model
		{
			get { return _model; }
		}

		public string UniqueName
		{
			get { return _uniqueName; }
		}

		/// <summary>
		/// The referenced member, or null if the model lacks it.
		/// </summary>
		public BomRuntimeMember Member
		{
			get { return _model.FindRuntimeMember(_uniqueName); }
		}

		public override bool Equals(object obj)
		{
			BomStaticReference other = obj as BomStaticReference;
			return other != null && other._uniqueName == _uniqueName && other._model == _model;
		}

		public override int GetHashCode()
		{
			return _uniqueName.GetHashCode();
		}

		/// <summary>
		/// The member's name, such as "Red" for "Ns.Color.Red".
		/// </summary>
		public override string ToString()
		{
			return _uniqueName.Substring(_uniqueName.LastIndexOf('.') + 1);
		}
	}
}
