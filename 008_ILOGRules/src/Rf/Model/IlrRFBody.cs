namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// The text of a body of a ruleflow element (actions, transition conditions or a select), with
	/// its kind.
	/// </summary>
	public class IlrRFBody
	{
		private readonly IlrRFBodyKind _kind;
		private readonly string _text;

		public IlrRFBody(IlrRFBodyKind kind, string text)
		{
			_kind = kind;
			_text = text;
		}

		public IlrRFBodyKind GetKind()
		{
			return _kind;
		}

		public string GetText()
		{
			return _text;
		}
	}
}
