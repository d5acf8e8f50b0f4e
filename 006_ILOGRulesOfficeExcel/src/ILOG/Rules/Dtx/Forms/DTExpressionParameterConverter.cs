using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// Converts the text of an argument, offering the values the argument may take.
	/// </summary>
	public class DTExpressionParameterConverter : StringConverter
	{
		private readonly DTExpressionParameterInfo _info;

		public DTExpressionParameterConverter(DTExpressionParameterInfo info)
		{
			_info = info;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return _info.StandardValues != null;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ICollection values = _info.StandardValues;
			return values == null ? null : new StandardValuesCollection(values);
		}
	}
}
