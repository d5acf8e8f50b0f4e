namespace ILOG.Rules.Dtx.Commands
{
	/// <summary>
	/// Sets the preconditions of a decision table.
	/// </summary>
	public class DTSetPreconditionsCommand : DTCommand
	{
		private readonly DTDocument _document;
		private readonly string _text;

		public DTSetPreconditionsCommand(DTDocument document, string text)
		{
			_document = document;
			_text = text;
		}

		protected override DTDocument Document
		{
			get { return _document; }
		}

		protected override void ExecuteCore()
		{
			// The text is passed as given; null is not replaced by an empty string.
			_document.SetPreconditionsText(_text);
		}
	}
}
