using ILOG.Rules.Parser;
using ILOG.Rules.Brl;

namespace ILOG.Rules.Office.Word
{
	/// <summary>
	/// An error raised by a free text that was never filled.
	/// </summary>
	internal class RulePlaceHolderError : RuleParsingError
	{
		private RulePlaceHolder _placeHolder;
		private string _message;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="placeHolder">Associated rule place holder.</param>
		/// <param name="ruleText">rule text</param>
		public RulePlaceHolderError(RulePlaceHolder placeHolder, string ruleText) 
			: base(placeHolder.Offset, placeHolder.Length)
		{
			_placeHolder = placeHolder;
			// ruleText must contain the placeholder's span, or Substring throws.
			_message = WordAddInMessages.GetString("PlaceHolderNotFilled.Message",
				ruleText.Substring(placeHolder.Offset, placeHolder.Length));
		}

		/// <summary>
		/// Return the associated rule place holder.
		/// </summary>
		public RulePlaceHolder PlaceHolder
		{
			get { return _placeHolder; }
		}

		/// <summary>
		/// Returns null: no BRL marker is associated with this error.
		/// </summary>
		public override ILOG.Rules.Brl.IlrBRLMarker Marker
		{
			// There is no BRL marker, so consumers must locate the error through its offset and
			// length.
			get { return null; }
		}

		/// <summary>
		/// Returns the message to display on behalf of this error.
		/// </summary>
		public override string Message
		{
			get
			{
				return _message;
			}
		}

		/// <summary>
		/// Returns error level: Error.
		/// </summary>
		public override RuleParsingErrorLevel ErrorLevel
		{
			get { return RuleParsingErrorLevel.Error; }
		}
	}
}
