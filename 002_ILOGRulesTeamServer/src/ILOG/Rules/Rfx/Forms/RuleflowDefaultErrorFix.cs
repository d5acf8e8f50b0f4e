using System;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A fix that calls an action with its arguments.
	/// </summary>
	public class RuleflowDefaultErrorFix : RuleflowErrorFix
	{
		private readonly Action<RuleflowEditor, object[]> _fix;
		private readonly object[] _args;

		public RuleflowDefaultErrorFix(string message, Action<RuleflowEditor, object[]> fix, object[] args)
			: base(message, 0)
		{
			_fix = fix;
			_args = args;
		}

		public override bool ApplyFix(RuleflowEditor editor)
		{
			_fix(editor, _args);
			return true;
		}
	}
}
