using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Checks the text of the controls given constraints (required, regular expression, minimum
	/// and maximum, a further <see cref="Validate"/> handler), shows the errors with
	/// <see cref="ErrorProvider"/> as the user leaves a control, and sums them up on demand.
	/// </summary>
	public class TextControlValidator : Component
	{
		private class Constraints
		{
			public DataTypeConstants DataType;
			public string DisplayName;
			public bool Required;
			public string RegularExpression;
			public string MinValue;
			public string MaxValue;
		}

		private readonly Dictionary<Control, Constraints> _constraints = new Dictionary<Control, Constraints>();

		public TextControlValidator()
		{
		}

		public TextControlValidator(IContainer container)
			: this()
		{
			container.Add(this);
		}

		public ErrorProvider ErrorProvider { get; set; }

		/// <summary>
		/// A further check run after the constraints.
		/// </summary>
		public TextControlValidateHandler Validate { get; set; }

		/// <summary>
		/// Gives the message for a text that does not match the control's regular expression;
		/// null for the standard message.
		/// </summary>
		public Func<TextControlValidator, Control, string, string, string> GetRegularExpressionMessage { get; set; }

		public void SetDataType(Control control, DataTypeConstants dataType)
		{
			Get(control).DataType = dataType;
		}

		public void SetDisplayName(Control control, string displayName)
		{
			Get(control).DisplayName = displayName;
		}

		public void SetRequired(Control control, bool required)
		{
			Get(control).Required = required;
		}

		public void SetRegularExpression(Control control, string regularExpression)
		{
			Get(control).RegularExpression = regularExpression;
		}

		public void SetMinValue(Control control, string minValue)
		{
			Get(control).MinValue = minValue;
		}

		public void SetMaxValue(Control control, string maxValue)
		{
			Get(control).MaxValue = maxValue;
		}

		/// <summary>
		/// The control is no longer checked.
		/// </summary>
		public void RemoveConstraints(Control control)
		{
			if (_constraints.Remove(control))
			{
				control.Validating -= OnValidating;
				if (ErrorProvider != null)
					ErrorProvider.SetError(control, string.Empty);
			}
		}

		/// <summary>
		/// The error of each control, one a line; empty when all are valid.
		/// </summary>
		public string GetValidationSummary()
		{
			StringBuilder summary = new StringBuilder();
			foreach (Control control in _constraints.Keys)
			{
				string error = ValidateControl(control);
				if (error != null)
					summary.AppendLine(error);
			}
			return summary.ToString();
		}

		private Constraints Get(Control control)
		{
			Constraints constraints;
			if (!_constraints.TryGetValue(control, out constraints))
			{
				constraints = new Constraints { DisplayName = control.Name };
				_constraints.Add(control, constraints);
				control.Validating += OnValidating;
			}
			return constraints;
		}

		private void OnValidating(object sender, CancelEventArgs e)
		{
			ValidateControl((Control)sender);
		}

		private string ValidateControl(Control control)
		{
			string error = GetError(control, _constraints[control]);
			if (ErrorProvider != null)
				ErrorProvider.SetError(control, error ?? string.Empty);
			return error;
		}

		private string GetError(Control control, Constraints constraints)
		{
			string text = control.Text ?? string.Empty;
			string name = string.IsNullOrEmpty(constraints.DisplayName) ? control.Name : constraints.DisplayName;
			if (text.Trim().Length == 0)
				return constraints.Required ? string.Format(CultureInfo.CurrentCulture, "{0}: a value is required.", name) : null;
			if (!string.IsNullOrEmpty(constraints.RegularExpression) && !Regex.IsMatch(text, constraints.RegularExpression))
			{
				string message = GetRegularExpressionMessage != null ? GetRegularExpressionMessage(this, control, text, constraints.RegularExpression) : null;
				return message ?? string.Format(CultureInfo.CurrentCulture, "{0}: the value is not in the expected format.", name);
			}
			// Equal bounds (the designer's "0" and "0") set no range.
			bool range = constraints.MinValue != constraints.MaxValue;
			if (range && !string.IsNullOrEmpty(constraints.MinValue) && Compare(text, constraints.MinValue) < 0)
				return string.Format(CultureInfo.CurrentCulture, "{0}: the value must be at least {1}.", name, constraints.MinValue);
			if (range && !string.IsNullOrEmpty(constraints.MaxValue) && Compare(text, constraints.MaxValue) > 0)
				return string.Format(CultureInfo.CurrentCulture, "{0}: the value must be at most {1}.", name, constraints.MaxValue);
			return Validate != null ? Validate(this, control, text) : null;
		}

		/// <summary>
		/// Compares as numbers when both are numbers, else as text.
		/// </summary>
		private static int Compare(string text, string bound)
		{
			decimal a, b;
			if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out a) &&
				decimal.TryParse(bound, NumberStyles.Number, CultureInfo.InvariantCulture, out b))
				return a.CompareTo(b);
			return string.CompareOrdinal(text, bound);
		}
	}
}
