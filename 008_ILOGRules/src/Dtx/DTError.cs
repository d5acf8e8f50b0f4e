using System.Collections.Generic;

namespace ILOG.Rules.Dtx
{
	using DTCheckUtilities = ILOG.Rules.Dtx.Services.Check.DTCheckUtilities;

	using IlrDTError = ILOG.Rules.Dt.Error.IlrDTError;
    using ErrorMessage = ILOG.Rules.Utilities.ErrorMessage;
    using ErrorMessageSeverity = ILOG.Rules.Utilities.ErrorMessageSeverity;


	/// <summary>
	/// Provides explanations of errors that occur in a decision table.
	/// </summary>
	public class DTError : ErrorMessage
	{
        /// <summary>
        /// Separator used between parts of an origin string; nothing in this class uses it.
        /// </summary>
        public const string OriginSeparatorChar = ",";
		
		/// <summary>
		/// The DT element of the decision table the error applies to.
		/// </summary>
		private readonly DTElement _element;
		/// <summary>
		/// The cause of error.
		/// </summary>
		private readonly DTErrorCause _cause;

		/// <summary>
		/// Creates a decision table error, providing element, cause and message.
		/// </summary>
		/// <param name="element">The element concerned by the error.</param>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="cause">The cause of the error.</param>
		public DTError(DTElement element, string message, DTErrorCause cause)
		{
            // The element and cause must be set before Initialize runs, because severity, line,
            // column, origin and URL are all derived from them.
            _element = element;
            _cause = cause;
		    MessageText = message;
            Initialize(null);
		}

		/// <summary>
		/// Creates a decision table error, providing element, message and BRL error.
		/// </summary>
		/// <param name="element">The element concerned by the error.</param>
		/// <param name="error">The BRL error that caused the error in the decision table.</param>
		/// <param name="message">The message that describes the error.</param>
		public DTError(DTElement element, IlrDTError error, string message)
		{
		    _element = element;
		    _cause = DTErrorCause.Expression;
            // An explicit message takes priority. Otherwise the BRL error formats its own message
            // against the element's document, so element must not be null on this path.
            MessageText = message != null ? message : error.GetFormattedMessage((ILOG.Rules.Dt.Model.DTContext) element.DTDocument, false);
		    Initialize(error);
		}

		/// <returns> the DTElement
		///  </returns>
        public DTElement Element
        {
            get { return _element; }
        }

		/// <returns> the cause of error.
		/// 	</returns>
        public DTErrorCause Cause
        {
            get { return _cause; }
        }

		/// <summary>
		/// Determines the list of lines which correspond to the element on which the error applies.
		/// This scans the partition for which a <seealso cref="DTErrorCause.Overlap"/> or a
		/// <seealso cref="DTErrorCause.Gap"/> was detected, and searches all conditions for the lines
		/// where the overlap or gap begins.
		/// For errors which concern expression problems or the error element is not a <seealso cref="DTPartition"/>,
		/// the list only contains a single value, the result of <seealso cref="DTLine"/>.
		/// </summary>
		/// <returns> the list of lines concerned by the error. </returns>
		public List<int> DTLines
		{
			get
			{
				var result = new List<int>();
				// Only partitions can yield several lines. Every other element kind, including
				// null, gives the single value of DTLine, which may be -1.
				if (_element is DTPartition)
				{
					var p = (DTPartition) _element;
					// A gap is reported only while the partition still has one. Otherwise the list
					// stays empty.
					if (_cause == DTErrorCause.Gap)
					{
						if (p.HasGap)
						{
							foreach (DTCondition c in p.Conditions)
							{
								var actionSet = DTUtilities.GetFirstActionSet(c);
								if (actionSet != null)
								{
									// Action set indexes are zero-based and lines are one-based,
									// so index 0 is reported as line 1.
									result.Add(DTUtilities.GetIndexOfActionSet(actionSet)+1);
								}
							}
						}
					}
					else if (_cause == DTErrorCause.Overlap)
					{

						// For overlaps, only the conditions flagged as overlapped contribute a
						// line. Conditions with no action set are skipped silently.
						foreach (DTCondition c in p.Conditions)
						{
							if (DTCheckUtilities.IsOverlapped(c))
							{
								var actionSet = DTUtilities.GetFirstActionSet(c);
								if (actionSet != null)
								{
									result.Add(DTUtilities.GetIndexOfActionSet(actionSet)+1);
								}
							}
						}
					}
				}
				else
				{
					result.Add(DTLine);
				}
				return result;
			}
		}

        /// <summary>
        /// Computes the line corresponding to the element on which the error applies. For vertical tables, this corresponds to
        /// the <b>single</b> line index, because each DT element is associated with a <b>single</b> index
        /// (see <seealso cref="DTColumn"/>).
        /// return the DT line of the element, or -1 if undetermined.
        /// </summary>
		public int DTLine
		{
			get { return GetLine(_element); }
		}

		/// <returns> the DT column of the element, or -1 if undetermined. </returns>
        public int DTColumn
        {
            get { return GetColumn(_element); }
        }

		private void Initialize(IlrDTError error)
		{
			// Overlaps and gaps are always warnings. An expression error takes the BRL severity
			// when one is given, and every other cause is an error.
			switch (_cause)
			{
				case DTErrorCause.Overlap:
				case DTErrorCause.Gap:
					Severity = ErrorMessageSeverity.Warning;
					break;
				case DTErrorCause.Expression:
          Severity = error != null ? BrlToErrorMessageSeverity(error.GetSeverity()) : ErrorMessageSeverity.Error;
					break;
				default:
					Severity = ErrorMessageSeverity.Error;
					break;
			}
			// Line and column are stored as fixed values when the error is created, so later edits
			// to the table do not move them.
			Line = GetLine(_element);
			Column = GetColumn(_element);
			if (_element != null)
			{
				// The origin is an XPath from the document body to the element. With no element,
				// Origin is left unset.
				Origin = DTUtilities.CreateXPathExpression(_element.DTDocument.BodyElement, _element, null);
			}
			// A null element gives an empty URL rather than null.
			Url = _element != null ? _element.OwnerDocument.BaseURI : string.Empty ;
		}

		private static ErrorMessageSeverity BrlToErrorMessageSeverity(int severity)
		{
			switch (severity)
			{
				// BRL severities map as follows: 0 becomes fatal, 1 becomes a warning and 2
				// becomes an error. Any unknown value falls back to error.
				case 0:
					return ErrorMessageSeverity.Fatal;
				case 1:
					return ErrorMessageSeverity.Warning;
				case 2:
					return ErrorMessageSeverity.Error;
				default:
					return ErrorMessageSeverity.Error;
			}
		}

		private static int GetColumn(DTElement element)
		{
			var @out = -1;
			// Checks run from most to least specific. The action definition is tested before the
			// general definition, so it gets the action offset. Reordering these branches would
			// change the column.
			if (element is DTPartition)
			{
				@out = ((DTPartition) element).DefinitionIndex + 1;
			}
			else if (element is DTCondition)
			{
				@out = ((DTCondition) element).Definition.DefinitionIndex + 1;
			}
			else if (element is DTAction)
			{
				// Action columns follow all condition columns. With 3 condition definitions,
				// action definition index 0 gives column 4.
				@out = ((DTAction) element).DefinitionIndex + 1 + element.DTDocument.ConditionDefinitions.Count;
			}
			else if (element is DTActionDefinition)
			{
				@out = ((DTActionDefinition) element).DefinitionIndex + 1 + element.DTDocument.ConditionDefinitions.Count;
			}
			else if (element is DTDefinition)
			{
				@out = ((DTDefinition) element).DefinitionIndex + 1;
			}
			return @out;
		}

		/// <summary>
		/// Determines the line of a given decision table element.
		/// This is either its index for horizontal tables, or the index of the action set it belongs to,
		/// for vertical tables.
		/// </summary>
		/// <param name="element"> a decision table element </param>
		/// <returns> the line corresponding to the element in the table. </returns>
		private static int GetLine(DTElement element)
		{
			var @out = -1;
			if (element is DTPartition)
			{
				// A partition takes the line of its first condition.
				@out = GetLine(((DTPartition) element).FirstCondition);
			}
			else if (element is DTCondition)
			{
				var actionSet = DTUtilities.GetFirstActionSet((DTCondition) element);
				if (actionSet != null)
				{
					// A condition with no action set keeps the value -1.
					@out = DTUtilities.GetIndexOfActionSet(actionSet) + 1;
				}
			}
			else if (element is DTAction)
			{
				var actionSet = ((DTAction) element).ActionSet;
				if (actionSet != null)
				{
					@out = DTUtilities.GetIndexOfActionSet(actionSet) + 1;
				}
			}
			return @out;
		}
	}
}
