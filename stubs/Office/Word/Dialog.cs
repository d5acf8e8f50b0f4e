// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// A built-in dialog. There is no user here: Show gives the answer the host example set (0,
	/// cancelled, by default). Execute applies the settings given: the AutoCorrect dialog's SentenceCaps.
	/// </summary>
	public class Dialog
	{
		private readonly Application _application;

		internal Dialog(Application application, WdWordDialog type)
		{
			_application = application;
			Type = type;
		}

		public WdWordDialog Type { get; private set; }

		public int Answer { get; set; }

		/// <summary>Set by late binding on the AutoCorrect dialog.</summary>
		public object SentenceCaps { get; set; }

		public int Show(ref object TimeOut)
		{
			if (Answer == -1)
			{
				Execute();
			}
			return Answer;
		}

		public void Execute()
		{
			if (Type == WdWordDialog.wdDialogToolsAutoCorrect && SentenceCaps != null)
			{
				_application.AutoCorrect.CorrectSentenceCaps = System.Convert.ToBoolean(SentenceCaps);
			}
		}
	}
}
