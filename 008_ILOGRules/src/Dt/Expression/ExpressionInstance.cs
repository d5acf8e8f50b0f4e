using System.Collections.Generic;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dt.Expression
{
	/// <summary>
	/// A cell of a decision table: an expression definition with a text for each of its place
	/// holders. Its text is the definition's text with the place holders replaced.
	/// </summary>
	public class ExpressionInstance : IlrDTExpressionInstance, IlrDTExpressionText
	{
		private readonly IlrDTExpressionDefinition _definition;
		private readonly List<IlrDTExpressionParameter> _parameters = new List<IlrDTExpressionParameter>();
		private IlrDTErrorManagerImpl _errorManager;
		private IlrSyntaxTree _syntaxTree;

		/// <summary>An instance whose parameters are the default values of the definition.</summary>
		public ExpressionInstance(IlrDTExpressionDefinition definition)
			: this(definition, null)
		{
		}

		/// <summary>An instance with the given parameter texts; a missing or null text takes the default value.</summary>
		public ExpressionInstance(IlrDTExpressionDefinition definition, IList<string> parameters)
		{
			_definition = definition;
			IList<IlrDTExpressionPlaceHolder> placeHolders = definition.GetPlaceHolders();
			for (int i = 0; i < placeHolders.Count; i++)
			{
				string text = parameters != null && i < parameters.Count ? parameters[i] : null;
				_parameters.Add(new ExpressionParameter(this, i, text ?? placeHolders[i].GetDefaultValue()));
			}
		}

		internal IlrDTExpressionManager GetManager()
		{
			return ((ExpressionDefinition)_definition).GetManager();
		}

		public IlrDTExpressionDefinition GetDefinition()
		{
			return _definition;
		}

		public IlrDTExpressionParameter GetParameter(int index)
		{
			return index >= 0 && index < _parameters.Count ? _parameters[index] : null;
		}

		public IList<IlrDTExpressionParameter> GetParameters()
		{
			return _parameters;
		}

		public void SetParameterText(int index, string text)
		{
			_parameters[index] = new ExpressionParameter(this, index, text);
			_errorManager = null;
			_syntaxTree = null;
		}

		public string GetExpressionText()
		{
			List<string> texts = new List<string>();
			foreach (IlrDTExpressionParameter p in _parameters)
				texts.Add(p.GetText());
			return ((ExpressionDefinition)_definition).Substitute(texts);
		}

		public IlrSyntaxTree GetSyntaxTree()
		{
			if (_syntaxTree == null)
				_syntaxTree = GetManager().ParseSyntaxTree(((ExpressionDefinition)_definition).Complete(GetExpressionText()));
			return _syntaxTree;
		}

		public DTContext GetDTContext()
		{
			return _definition.GetDTContext();
		}

		/// <summary>The errors of the definition and of the parameters.</summary>
		public IlrDTErrorManager GetErrorManager()
		{
			if (_errorManager == null)
			{
				IlrDTErrorManagerImpl errors = new IlrDTErrorManagerImpl();
				foreach (IlrDTError error in _definition.GetErrorManager().GetErrors())
					errors.AddError(error);
				foreach (IlrDTExpressionParameter p in _parameters)
				{
					foreach (IlrDTError error in p.GetErrorManager().GetErrors())
						errors.AddError(error);
				}
				_errorManager = errors;
			}
			return _errorManager;
		}

		public override string ToString()
		{
			return GetExpressionText();
		}
	}
}
