using System;
using System.Xml;
using ILOG.Rules.Commands;
using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Edits a decision table through its grid (<see cref="DTMatrix"/>). Changes of the document
	/// mark the grid as modified; <see cref="Refresh"/> lays it out again.
	/// </summary>
	public class DTEdit
	{
		private DTDocument _document;
		private DTMatrix _matrix;
		private bool _modified;
		private readonly CommandManager _commandManager = new CommandManager();

		public DTDocument Document
		{
			get { return _document; }
			set
			{
				Clear();
				_document = value;
			}
		}

		/// <summary>
		/// Follows the changes of the document and lays out its grid.
		/// </summary>
		public void Bind()
		{
			if (_document != null)
			{
				_document.NodeInserted += OnDocumentChanged;
				_document.NodeRemoved += OnDocumentChanged;
				_document.NodeChanged += OnDocumentChanged;
			}
			Refresh();
		}

		/// <summary>
		/// Stops following the document.
		/// </summary>
		public void Clear()
		{
			if (_document != null)
			{
				_document.NodeInserted -= OnDocumentChanged;
				_document.NodeRemoved -= OnDocumentChanged;
				_document.NodeChanged -= OnDocumentChanged;
			}
			_matrix = null;
		}

		private void OnDocumentChanged(object sender, XmlNodeChangedEventArgs e)
		{
			_modified = true;
		}

		public bool IsModified
		{
			get { return _modified; }
		}

		public void Refresh()
		{
			_matrix = new DTMatrix(_document);
			_modified = false;
		}

		/// <summary>
		/// The grid as last laid out.
		/// </summary>
		public DTMatrix Matrix
		{
			get
			{
				if (_matrix == null)
				{
					Refresh();
				}
				return _matrix;
			}
		}

		public int HeaderRowSpan
		{
			get { return Matrix.HeaderRowSpan; }
		}

		/// <summary>
		/// The number of rows of the body.
		/// </summary>
		public int DataSourceCount
		{
			get { return Matrix.RowCount; }
		}

		/// <summary>
		/// The number of columns (definitions).
		/// </summary>
		public int ColumnCount
		{
			get { return Matrix.ColumnCount; }
		}

		/// <summary>
		/// The number of sheet columns, one per argument.
		/// </summary>
		public int ColumnsCount
		{
			get { return Matrix.GetSheetColumnCount(Matrix.ColumnCount - 1); }
		}

		public int ConditionCount
		{
			get { return Matrix.ConditionCount; }
		}

		/// <summary>
		/// The number of sheet columns of the conditions.
		/// </summary>
		public int ConditionColumnsCount
		{
			get { return Matrix.GetSheetColumnCount(Matrix.ConditionCount - 1); }
		}

		/// <summary>
		/// The number of sheet columns of the columns 0 to the given one; 0 below column 0.
		/// </summary>
		public int GetColumnsCount(int column)
		{
			return Matrix.GetSheetColumnCount(column);
		}

		public DTDefinition GetDefinition(DTGridDescriptor descriptor)
		{
			return descriptor == null ? null : Matrix.GetDefinition(descriptor.GetTableColumn(ConditionCount));
		}

		/// <summary>
		/// The condition at a body place; null for an action or a header.
		/// </summary>
		public DTCondition GetCondition(DTGridDescriptor descriptor)
		{
			if (descriptor is DTColumnDescriptor)
			{
				return null;
			}
			DTMatrix.Cell cell = Matrix.GetCell(descriptor);
			return cell == null ? null : cell.Element as DTCondition;
		}

		public DTActionSet GetActionSet(int row)
		{
			return Matrix.GetActionSet(row);
		}

		public DTExpressionInstance GetExpressionInstance(DTGridDescriptor descriptor)
		{
			return Matrix.GetExpressionInstance(descriptor);
		}

		public static DTExpressionInstance GetExpressionInstance(DTMatrix matrix, DTArgumentDescriptor descriptor)
		{
			return matrix.GetExpressionInstance(descriptor);
		}

		/// <summary>
		/// The expression of a header (the column's) or of a body cell; null if none.
		/// </summary>
		public IlrDTExpressionText GetExpressionText(DTGridDescriptor descriptor)
		{
			if (descriptor is DTColumnDescriptor)
			{
				DTDefinition definition = GetDefinition(descriptor);
				return definition == null || definition.ExpressionDefinition == null ? null : definition.ExpressionDefinition.BrlExpressionDefinition;
			}
			DTExpressionInstance expression = GetExpressionInstance(descriptor);
			return expression == null ? null : expression.BrlExpressionInstance as IlrDTExpressionText;
		}

		/// <summary>
		/// Runs a command on the table, undoably; false if it fails, the table being unchanged.
		/// </summary>
		public bool Execute(Command command)
		{
			command.Edit = this;
			try
			{
				_commandManager.Execute(command);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
