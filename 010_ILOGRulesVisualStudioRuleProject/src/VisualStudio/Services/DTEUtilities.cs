using System;
using System.Drawing;
using EnvDTE;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// Helpers over the IDE's automation model.
	/// </summary>
	public static class DTEUtilities
	{
		/// <summary>
		/// The font the IDE uses for dialogs and tool windows; the dialog font when none is set.
		/// </summary>
		public static Font GetDialogsAndToolWindowsFont(_DTE dte)
		{
			try
			{
				Properties props = dte.get_Properties("FontsAndColors", "Dialogs and Tool Windows");
				string name = (string)props.Item("FontFamily").Value;
				float size = Convert.ToSingle(props.Item("FontSize").Value);
				return new Font(name, size);
			}
			catch (Exception)
			{
				return SystemFonts.DialogFont;
			}
		}

		public static Font GetDialogsAndToolWindowsFont(DTE dte)
		{
			return GetDialogsAndToolWindowsFont((_DTE)dte);
		}

		public static OutputWindowPane GetGeneralOutputWindowPane(DTE dte)
		{
			return GetGeneralOutputWindowPane((_DTE)dte);
		}

		/// <summary>
		/// The "General" pane of the output window, created when missing.
		/// </summary>
		public static OutputWindowPane GetGeneralOutputWindowPane(_DTE dte)
		{
			const string generalPane = "General";
			OutputWindow output = (OutputWindow)dte.Windows.Item(Constants.vsWindowKindOutput).Object;
			foreach (OutputWindowPane pane in output.OutputWindowPanes)
			{
				if (pane.Name == generalPane)
				{
					return pane;
				}
			}
			return output.OutputWindowPanes.Add(generalPane);
		}
	}
}
