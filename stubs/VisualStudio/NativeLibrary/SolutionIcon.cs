// Stands in for the type library of the rule project's native satellite (…RuleProject.NativeLibrary).
using System;
using System.Runtime.InteropServices;

namespace ILOG.Rules.VisualStudio.RuleProject.NativeLibrary
{
	/// <summary>
	/// An icon loaded by the satellite; fContext is its icon handle (HICON).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SolutionIcon
	{
		public IntPtr fContext;
	}
}
