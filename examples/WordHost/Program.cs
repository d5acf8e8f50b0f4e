using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using ILOG.Rules.Office.Word;
using Word = Microsoft.Office.Interop.Word;

/// <summary>Word's part: creates the application, starts the add-in's startup class, opens a document, stops.</summary>
internal static class Program
{
	[STAThread]
	private static int Main()
	{
		// The person at the screen: reads each message box the add-in opens and clicks its first button.
		Timer user = new Timer { Interval = 100 };
		// Tick runs on the UI thread whenever a message loop pumps, including a modal box's own
		// loop. Setting DialogResult on a modal form closes it.
		user.Tick += delegate
		{
			// The list is copied first because closing a box changes OpenForms during the loop.
			foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
			{
				Console.WriteLine("Message box '" + box.Text + "': " + Texts(box));
				box.DialogResult = DialogResult.OK;
			}
		};
		user.Start();

		Word.Application app = new Word.Application();
		ServiceContainer services = new ServiceContainer();
		services.AddService(typeof(Word.Application), app);
		VstoAddIn addIn = new VstoAddIn(new Microsoft.Office.Tools.HostFactory(), services);
		addIn.Start("Microsoft.Word.Document");
		Console.WriteLine("Ribbon loaded: " + (addIn.Ribbon != null));

		object missing = Type.Missing;
		Word.Document document = app.Documents.Add(ref missing, ref missing, ref missing, ref missing);
		Console.WriteLine("Opened " + document.Name + "; documents open: " + app.Documents.Count);
		bool enabled = Globals.VstoAddIn.WordAddIn.Enabled;
		Console.WriteLine("Add-in " + (enabled ? "enabled" : "disabled (licence refused)") + "; rule document manager: " + (Globals.VstoAddIn.WordAddIn.ActiveDocumentManager != null));

		addIn.Stop();
		user.Dispose();
		Console.WriteLine("Stopped.");
		// The exit code is 1 when the add-in is enabled and 0 when it is disabled.
		return enabled ? 1 : 0;
	}

	private static string Texts(Control control)
	{
		// Label and text box texts are taken directly, other controls are searched recursively,
		// and empty texts are dropped.
		return string.Join(" ", control.Controls.Cast<Control>().Select(c => c is Label || c is TextBoxBase ? c.Text : Texts(c)).Where(t => t.Length > 0));
	}
}
