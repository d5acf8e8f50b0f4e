using System.ComponentModel;
using ILOG.Rules.Brl.Value.Info;

namespace ILOG.Rules.BusinessModel.Value
{
	/// <summary>
	/// Accepts the values that the type converter of a business type can convert.
	/// </summary>
	internal class BomValueChecker : IlrValueChecker
	{
		private readonly TypeConverter _converter;

		public BomValueChecker(TypeConverter converter)
		{
			_converter = converter;
		}

		public bool CheckValue(object value)
		{
			return value == null || _converter.IsValid(value);
		}
	}
}
