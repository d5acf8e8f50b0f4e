using System.Collections.Generic;
using ILOG.Rules.Dtx.Forms;

namespace ILOG.Rules.Dtx.Commands
{
	/// <summary>
	/// Sets the expression of a column.
	/// </summary>
	public class DTSetDefinitionExpressionCommand : DTCommand
	{
		private readonly DTDefinition _definition;
		private readonly string _text;
		private readonly IList<string> _defaultValues;

		public DTSetDefinitionExpressionCommand(IDTable table, DTDefinition definition, string text, IList<string> defaultValues)
		{
			_definition = definition;
			_text = text;
			_defaultValues = defaultValues;
		}

		public DTDefinition Definition
		{
			get { return _definition; }
		}

		/// <summary>
		/// The document is always the definition's own.
		/// </summary>
		protected override DTDocument Document
		{
			get { return _definition.DTDocument; }
		}

		protected override void ExecuteCore()
		{
			// The default values go along with the text, unchanged.
			_definition.SetExpressionText(_text, _defaultValues);
		}
	}
}
