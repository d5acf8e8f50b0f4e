using System;
using System.IO;
using Ilog.Rules.Tools;
using Xunit;

namespace ILOG.CoreRuleEngine.Tests {
	public class VersionToolTests {
		[Fact]
		public void MainPrintsTheVersionDescription() {
			// Console.Out is process-wide, so it is restored in finally even when Main throws.
			TextWriter saved = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try {
				IlrVersion.Main(new string[0]);
			}
			finally {
				Console.SetOut(saved);
			}
			string text = output.ToString();
			Assert.Contains(IlrVersion.NAME, text);
			Assert.Contains(" 7.0.0\n", text);
			// Cut at the first newline, so the build number and date cannot match inside the name
			// line.
			string buildLine = text.Substring(text.IndexOf('\n'));
			Assert.Contains(IlrVersion.BUILD_NUMBER.ToString(), buildLine);
			Assert.Contains(IlrVersion.DATE, buildLine);
			// No trial licence type is loadable here, so no trial note is printed.
			Assert.False(IlrVersion.IsTrial());
		}
	}
}
