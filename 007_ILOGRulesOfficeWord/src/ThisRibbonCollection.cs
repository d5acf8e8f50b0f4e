namespace ILOG.Rules.Office.Word
{
	using Microsoft.Office.Tools.Ribbon;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal sealed class ThisRibbonCollection:Microsoft.Office.Tools.Ribbon.RibbonReadOnlyCollection
	{
		internal ThisRibbonCollection(RibbonFactory factory) : base(factory)
		{
		}
	}
}
