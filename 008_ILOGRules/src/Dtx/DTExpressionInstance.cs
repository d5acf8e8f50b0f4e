using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Dt;
using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Expression;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Dtx
{
	/// <summary>
	/// Represents a BRL expression in a <see cref="DTAction"/> or a <see cref="DTCondition"/>
	/// of the decision table.
	/// </summary>
	public class DTExpressionInstance : DTElement
	{
		/// <summary>
		/// No place holder.
		/// </summary>
		static readonly IlrDTExpressionPlaceHolder[] NoPlaceHolder = new IlrDTExpressionPlaceHolder[0];
		/// <summary>
		/// No argument
		/// </summary>
		protected static readonly Object[] NoArgs = new Object[0];
		/// <summary>
		/// No parameter
		/// </summary>
		protected static readonly IlrDTExpressionParameter[] NoParameter = new IlrDTExpressionParameter[0];

		private static readonly int ParamsInitializedFlag;
		private static readonly int IsExpressionMeaningfulFlag;
		private static readonly int IsExpressionCompleteFlag;

		private IlrDTExpressionInstance _brlExpressionInstance;
		private DTElementList<DTExpressionParameter> _parameters;

		static DTExpressionInstance()
		{
			// Each mask takes the bit after the previous one, so these three flags sit above every
			// flag the base class reserves up to LastUsedFlag.
			ParamsInitializedFlag = BitVector32.CreateMask(LastUsedFlag);
			IsExpressionMeaningfulFlag = BitVector32.CreateMask(ParamsInitializedFlag);
			IsExpressionCompleteFlag = BitVector32.CreateMask(IsExpressionMeaningfulFlag);
			// Publishing the last mask lets a further subclass allocate its own bits after these
			// without overlapping them.
			LastUsedFlag = IsExpressionCompleteFlag;
		}

		/// <summary>
		/// Constructs an instance in a DTDocument.
		/// </summary>
		/// <param name="dtDocument">
		/// The DTDocument in which this element is an instance.
		/// </param>
		public DTExpressionInstance(DTDocument dtDocument)
			: base(null, "Expression",
					 "http://schemas.ilog.com/Rules/7.0/DecisionTable",
					 dtDocument) { }

		/// <summary>
		/// Gets the action or condition node that owns this <see cref="DTExpressionInstance"/>.
		/// </summary>
		public DTExpressionInstanceHolder Holder {
			// The cast throws if the element was attached under a node that is not a
			// DTExpressionInstanceHolder; it returns null when there is no parent.
			get { return (DTExpressionInstanceHolder) ParentNode; }
		}

		/// <summary>
		/// Gets the <see cref="DTExpressionDefinition"/> that defines this
		/// <see cref="DTExpressionInstance"/>.
		/// </summary>
		public DTExpressionDefinition ExpressionDefinition {
			// Returns null when the parent is neither an action nor a condition, including when
			// there is no parent at all.
			get
			{
				DTAction dtAction = ParentNode as DTAction;

				if (dtAction != null)
				{
					return dtAction.Definition.ExpressionDefinition;
				}

				DTCondition dtCondition = ParentNode as DTCondition;

				if (dtCondition == null) return null;

				return dtCondition.Definition.ExpressionDefinition;
			}
		}

		/// <summary>
		/// Gets the IlrDTExpression instance corresponding to this
		/// DTExpressionInstance instance.
		/// </summary>
		public IlrDTExpressionInstance BrlExpressionInstance
		{
			// Reading this rebuilds the BRL instance first if the element is invalid, so the field
			// is never returned stale.
			get
			{
				this.Validate();
				return _brlExpressionInstance;
			}
		}
		
		IlrDTExpressionDefinition BrlExpressionDefinition {
			get { return BrlExpressionInstance.GetDefinition(); }
		}

		/// <summary>
		/// Gets a value that indicates whether this instance belongs to a condition
		/// or has no parent.
		/// </summary>
		public bool IsConditionExpression {
			// A detached instance counts as a condition expression, so ExpressionText can be set
			// on it before it is attached.
			get { return ParentNode == null || ParentNode is DTCondition; }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether this instance is an
		/// "Otherwise" predicate.
		/// </summary>
		public bool IsOtherwisePredicate
		{
			get { return this.Element("Otherwise") != null; }
			set {
				XmlElement element = this.Element("Otherwise");
				// Nothing to do when the element's presence already matches the requested value.
				if (element != null == value) return;
				if (value) {
					// An Otherwise predicate replaces the expression, so the overriding text and
					// all parameter elements are dropped first.
					ClearExpression();
					this.AppendElement("Otherwise").IsEmpty = true;
				} else {
					element.Remove();
				}
			}
		}
		/// <summary>
		/// Gets a value that indicates whether a BRL expression has been
		/// specified in this instance.
		/// </summary>
		public bool IsExpressionMeaningful
		{
			get
			{
				this.Validate();
				return this.GetFlag(IsExpressionMeaningfulFlag);
			}
		}
		/// <summary>
		/// Gets a value that indicates whether the BRL expression specified in
		/// this instance is complete.
		/// </summary>
		public bool IsExpressionComplete
		{
			get
			{
				this.Validate();
				return this.GetFlag(IsExpressionCompleteFlag);
			}
		}

        /// <summary>
        /// Gets the place holders defined in the BRL sentence.
        /// </summary>
		public IList<IlrDTExpressionPlaceHolder> PlaceHolders {
			get
			{
				DTExpressionDefinition dtExpressionDefinition = ExpressionDefinition;
				if (dtExpressionDefinition == null || string.IsNullOrEmpty(dtExpressionDefinition.ExpressionText))
				{
					return NoPlaceHolder;
				}
				IlrDTExpressionDefinition def = BrlExpressionDefinition;
				if (def == null)
				{
					return NoPlaceHolder;
				}
				return def.GetPlaceHolders();
			}
		}
		/// <summary>
		/// Gets the parameters of this expression.
		/// </summary>
		public DTElementList<DTExpressionParameter> Parameters {
			get
			{
				// The list wrapper is rebuilt lazily after InvalidateParameters clears the flag,
				// so the Param children are re-read once the DOM has changed.
				if (!this.GetFlag(DTExpressionInstance.ParamsInitializedFlag))
				{
					this._parameters = new DTElementList<DTExpressionParameter>(this, "Param");

					this.SetFlag(DTExpressionInstance.ParamsInitializedFlag, true);
				}
				return this._parameters;
			}
		}
		/// <summary>
		/// Gets the first parameter in the list of parameters. Null if list is empty.
		/// </summary>
		public DTExpressionParameter FirstParameter {
			get { return (DTExpressionParameter)this.GetChildElement("Param"); }
		}
		/// <summary>
		/// Gets the last parameter in the list of parameters. Null if list is empty.
		/// </summary>
		public DTExpressionParameter LastParameter {
			get { return this.GetLastChildElement() as DTExpressionParameter; }
		}

        /// <summary>
        /// Gets a value that describes whether all parameters associated
        /// with this <see cref="DTExpressionInstance"/> are valid.
        /// </summary>
		public bool IsValid
		{
			get
			{
				this.Validate();
				return this.GetFlag(DTElement.IsValidFlag);
			}
		}

        /// <summary>
        /// Gets a value that describes whether the expression has been overriden.
        /// </summary>
		public bool OverridesExpression
		{
            get { return ExpressionText != null; }
		}

        /// <summary>
        /// Gets or sets the string representation of the BRL expression.
        /// </summary>
        public string ExpressionText {
            get {
                return DTUtilities.GetExpressionText(this);
            }
            set {
                // Only a condition expression may carry its own text; clearing it on an action is
                // a no-op, but setting non-null text throws.
                if (!IsConditionExpression) {
                    if (value == null) return;
                    throw new InvalidOperationException();
                }
                DTUtilities.SetExpressionText(this, value, false);
            }
        }

        /// <summary>
        /// Sets the expression text with the specified value.
        /// </summary>
        /// <param name="text">
        /// The new expression text.
        /// </param>
        /// <param name="checkParameters">
        /// If the expression signature is the same, the expression parameter texts are preserved.
        /// </param>
        public void SetExpressionText(String text, bool checkParameters) {
            if (!checkParameters) {
                ExpressionText = text;
            } else {
                // The first parameter is read before the text changes, because the new text may
                // define a different placeholder list.
                int placeholderSize = PlaceHolders.Count;
                bool wasCollectionPattern =
                    placeholderSize == 1 &&
                    PlaceHolders[0].GetCardinality() == IlrCardinality.MULTIPLE_LITERAL;
                String paramValue = placeholderSize > 0 ? GetParameterText(0, true) : null;                
                ExpressionText = text;
                placeholderSize = PlaceHolders.Count;
                bool isCollectionPattern =
                    placeholderSize == 1 &&
                    PlaceHolders[0].GetCardinality() == IlrCardinality.MULTIPLE_LITERAL;
                // When the single placeholder switches between collection and non-collection, the
                // old value is rewritten with the new decorations, so for example a value typed as
                // a list keeps its display text.
                if (isCollectionPattern != wasCollectionPattern && placeholderSize > 0) {
                    SetParameterText(0, paramValue, true);
                }
            }        
        }
		/// <summary>
		/// Invalidates this instance and its parameters.
		/// </summary>
		protected override void InvalidateCore()
		{
			base.InvalidateCore();
			InvalidateParameters();
			// The parameters are re-read after the flag is cleared, so each Param element
			// currently in the DOM is invalidated.
			foreach (DTExpressionParameter param in this.Parameters)
			{
				param.Invalidate();
			}
		}

		/// <summary>
		/// Rebuilds the BRL expression instance and recomputes the state flags.
		/// </summary>
		protected override void ValidateCore()
		{
			base.ValidateCore();

			// The BRL instance must be rebuilt before the flags are computed, because each
			// computation reads it through BrlExpressionInstance.
			_brlExpressionInstance = CreateBrlExpressionInstance();
			
			SetFlag(IsExpressionMeaningfulFlag, ComputeIsExpressionMeaningFul());
			SetFlag(IsExpressionCompleteFlag, ComputeIsExpressionComplete());
			
			// Validity is computed last because it depends on the meaningful and complete flags
			// set just above.
			SetFlag(IsValidFlag, ComputeIsValid());
		}

		bool ComputeIsExpressionMeaningFul() {
			if (IsOtherwisePredicate) {
				return true;
			}
			// This throws if there is no ExpressionDefinition, because the element has no action
			// or condition parent.
			if (!ExpressionDefinition.IsSpecified) {
				return false;
			}
			IList<IlrDTExpressionPlaceHolder> placeHolders = PlaceHolders;
            int size = placeHolders.Count;
			if (size == 0) {
				return true;
			}
            IList<IlrDTExpressionParameter> parameters = BrlExpressionInstance.GetParameters();
			for (int i = 0; i < size; i++)
			{
				// One supplied text or default value for any placeholder is enough to make the
				// expression meaningful.
				if (parameters[i].GetText() != null ||
						placeHolders[i].GetDefaultValue() != null)
				{
					return true;
				}
			}
			return false;
		}
		bool ComputeIsExpressionComplete()
		{
			if (ExpressionDefinition.IsComplete) {
				return true;
			}
			IList<IlrDTExpressionPlaceHolder> placeHolders = PlaceHolders;
            IList<IlrDTExpressionParameter> parameters = BrlExpressionInstance.GetParameters();
			for (int i = 0; i < placeHolders.Count; i++) 
			{
				// A placeholder with neither its own text nor a default value leaves the
				// expression incomplete.
				if (parameters[i].GetText() == null && placeHolders[i].GetDefaultValue() == null) {
					return false;
				}
			}
			return true;
		}
		bool ComputeIsValid()
		{
			// An empty cell or an Otherwise cell is never reported as invalid.
			if (!IsExpressionMeaningful || IsOtherwisePredicate)
			{
				return true;
			}
			if (!IsExpressionComplete) {
				return false;
			}
			// The cast requires the manager to return an ExpressionInstance; any exception thrown
			// while parsing counts as invalid.
			ExpressionInstance instance = (ExpressionInstance)BrlExpressionInstance;
			try
			{
				IlrSyntaxTree astTree = instance.GetSyntaxTree();
				return astTree != null
						&& !astTree.HasErrorRecovery()
						&& instance.GetErrorManager().IsEmpty();
			}
			catch
			{
				// Potential internal error, as a result we should consider it an error.
				return false;
			}
		}

		IlrDTExpressionInstance CreateBrlExpressionInstance()
		{
			if (IsOtherwisePredicate) {
                return ExpressionManager.GetOtherwiseExpression();
            }
			DTExpressionDefinition expressionDefition = ExpressionDefinition;
			if (expressionDefition == null || expressionDefition.BrlExpressionDefinition == null)
			{
				return null;
			}

			string text = ExpressionText;

            if (text != null) {
				// Overridden text is honoured only for conditions; an action with stored text gets
				// no BRL instance.
				if (IsConditionExpression) {
					IlrDTExpressionInstance result = ExpressionManager.NewExpressionInstance(
						text, true, null, expressionDefition.BrlExpressionDefinition
					);
					int i = 0;
					// The placeholders are taken from the instance parsed from the overriding
					// text, not from the shared definition.
					foreach(string parameter in ComputeParameterTexts(result.GetDefinition().GetPlaceHolders())) {
						result.SetParameterText(i, parameter);
						i++;
					}
                    return result;
				}
				return null;
            } else {
				IList<IlrDTExpressionPlaceHolder> placeHolders =
						expressionDefition.BrlExpressionDefinition.GetPlaceHolders();
				int size = placeHolders.Count;
				List<string> parameters = new List<string>(size);
				foreach (string parameter in ComputeParameterTexts(placeHolders)) {
					parameters.Add(parameter);
				}
				// The list is padded with nulls up to the placeholder count so the manager
				// receives exactly one entry per placeholder.
				while (parameters.Count != size) {
					parameters.Add(null);
				}
				IlrDTExpressionInstance result = ExpressionManager.NewExpressionInstance(
											expressionDefition.BrlExpressionDefinition, parameters);
				return result;
			}
		}

		/// <summary>
		/// Yields exactly one text per placeholder: stored Param texts first, surplus Params
		/// ignored, and defaults for the rest; for example 1 Param and 3 placeholders gives [param,
		/// default1, default2].
		/// </summary>
		IEnumerable<string> ComputeParameterTexts(IList<IlrDTExpressionPlaceHolder> placeHolders) {
			int index = 0;
			foreach (DTExpressionParameter parameter in Parameters) {
				if(index >= placeHolders.Count)
					break;

				// An empty Param falls back to the placeholder's default value.
				string text = parameter.ParameterText ?? placeHolders[index].GetDefaultValue();
				yield return text;
				index++;
			}
			while(index < placeHolders.Count) {
				yield return placeHolders[index].GetDefaultValue();
				index++;
			}
		}

		void UpdateParameters(IList<string> parameterTexts) {
			int parameterSize = Parameters.Count;
			// Trailing Param elements beyond the new count are removed from the end.
			if (parameterSize > parameterTexts.Count) {
				for (; parameterSize > parameterTexts.Count; parameterSize--) {
					RemoveChild(LastParameter);
				}
			}
			int placeHolderCount = Math.Min(PlaceHolders.Count, parameterTexts.Count);
			int index = 0;
			for (; index < placeHolderCount; index++) {
				string oldValue = GetParameterText(index);
				string newValue = parameterTexts[index];
				if (oldValue != newValue) {
					SetParameterText(index, newValue);
				}
			}
			// Entries beyond the placeholder count are written only when non-null, so no empty
			// trailing Param elements are created.
			for (; index < parameterTexts.Count; index++) {
				string newValue = parameterTexts[index];
				if (newValue != null) {
					SetParameterText(index, newValue);
				}
			}
		}

		void InvalidateParameters() {
			this.SetFlag(ParamsInitializedFlag, false);
		}

		internal void OnExpressionDefinitionChanging(
								IlrDTExpressionDefinition newExprDefinition,
								IlrDTExpressionDefinition oldExprDefinition) {
			if (IsOtherwisePredicate) {
				return;
			}
			// Migration is skipped when either definition fails to parse, leaving the cell
			// untouched.
			if (!oldExprDefinition.IsExpressionValid()) {
				return;
			}
			if (!newExprDefinition.IsExpressionValid()) {
				return;
			}

			IlrDTExpressionInstance oldInstance = BrlExpressionInstance;
			IlrDTExpressionInstance newInstance =
											ExpressionHelper.MigrateExpression(
												oldInstance,
												oldExprDefinition,
												newExprDefinition);
			// When migration lands on a definition other than the new shared one, its text is
			// stored as an override; when it lands on the new shared definition, any override is
			// removed.
			if (newInstance.GetDefinition() != newExprDefinition) {
				if (newInstance.GetDefinition() != oldInstance.GetDefinition()) {
					ExpressionText = newInstance.GetDefinition().GetExpressionText();
				}
			}
			else {
				if (ExpressionText != null) {
					ExpressionText = null;
				}
			}
			string[] parameterTexts = new string[newInstance.GetParameters().Count];
			for (int i = 0; i < parameterTexts.Length; i++) {
				// Parameters that were empty stay empty rather than taking the migrated default
				// text.
				parameterTexts[i] = IsParameterEmpty(i) ?
 									null : newInstance.GetParameter(i).GetText();
			}
			UpdateParameters(parameterTexts);
		}

		/// <summary>
		/// Clears the content of this instance.
		///</summary>
		public virtual void Clear()
		{
			if (IsOtherwisePredicate) {
				IsOtherwisePredicate = false;
			} else {
				ClearExpression();
			}
		}
		void ClearExpression()
		{
            ExpressionText = null;
			// The parameters are invalidated after deletion so the next read does not reuse the
			// cached list.
			DeleteParameterElements();
			InvalidateParameters();
		}

        /// <summary>
        /// Clears the parameter at the specified index.
        /// </summary>
        /// <param name="argIndex">
        /// The index of the parameter.
        /// </param>
		public void ClearParameter(int argIndex)
		{
			// The index must lie within the existing Param elements.
			DTExpressionParameter param = Parameters[argIndex];
			if (param != null)
			{
				param.IsEmpty = true;
			}
		}

		void DeleteParameterElements()
		{
			for (XmlElement child = LastParameter; child != null; child = LastParameter) 
			{
				this.RemoveChild(child);
			}
		}

		/// <summary>
		/// Gets the String representation of the parameter at the specified index.
		/// </summary>
		/// <param name="index">
		/// The index of the parameter.
		/// </param>
		/// <returns>A String representation of the parameter.</returns>
		public string GetArgumentAsString(int index)
		{
			XmlElement paramElement = Parameters[index];
			if (paramElement == null)
			{
				return null;
			}
			return paramElement.InnerText;
		}
		/// <summary>
		/// Gets the value of the parameter at the specified index.
		/// </summary>
		/// <param name="index">
		/// The index of the parameter.
		/// </param>
		/// <returns>The value of the parameter, or null.</returns>
		public Object GetParameterValue(int index)
		{
			if (IsOtherwisePredicate) {
				return null;
			}
			IlrDTExpressionInstance instance = BrlExpressionInstance;
			if (instance != null) {
				try {
					return instance.GetParameter(index).GetValue();
				} catch {
					// error recovery
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the text of the parameter at the specified index.
		/// If the parameter is empty, the result is the default value.
		/// </summary>
		/// <param name="index">
		/// The index of the parameter.
		/// </param>
		/// <returns>The text of the parameter.</returns>
		public string GetParameterText(int index)
		{
			return GetParameterText(index, false);
		}
		/// <summary>
		/// Gets the text of the parameter at the specified index.
		/// </summary>
		/// <param name="index">
		/// The index of the parameter.
		/// </param>
		/// <param name="removeDecorations">
		/// If <code>true</code> the parameter text decorations are removed.
		/// </param>
		/// <returns>The text of the parameter.</returns>
		public string GetParameterText(int index, bool removeDecorations)
		{
			XmlElement parameter = Parameters[index];
			IlrDTExpressionPlaceHolder placeHolder = null;
			string text;
			// A missing or empty Param falls back to the placeholder's default; this needs the
			// index to be within PlaceHolders.
			if (parameter == null || parameter.IsEmpty) {
				placeHolder = PlaceHolders[index];
				text = placeHolder.GetDefaultValue();
			} else {
				text = parameter.InnerText;
			}
			if (text != null) {
				if (removeDecorations) {
					if (placeHolder == null) {
						placeHolder = PlaceHolders[index];
					}
					IlrConcept boundConcept = placeHolder.GetConcept();

					bool collection = (placeHolder.GetCardinality() == IlrCardinality.MULTIPLE_LITERAL);
					text = DTExpressionUtilities.ToDisplayText(
							DTDocument, text, boundConcept, collection);
				}
			}
			return text;
		}
		/// <summary>
		/// Sets the text of the parameter at the specified index.
		/// The parameter is created if does not exist.
		/// </summary>
		/// <param name="index">
		/// The index of the parameter.
		/// </param>
		/// <param name="text">
		/// The text of the parameter.
		/// </param>
		public void SetParameterText(int index, string text)
		{
			SetParameterText(index, text, false);
		}
		/// <summary>
		/// Sets the text of the parameter at the specified index.
		/// The parameter is created if does not exist.
		/// </summary>
		/// <param name="index">
		/// The index of the parameter.
		/// </param>
		/// <param name="text">
		/// The text of the parameter.
		/// </param>
		/// <param name="addDecoration">
		/// If <code>true</code> appropriate decorations are added to the parameter text.
		/// </param>
		public void SetParameterText(int index, string text, bool addDecoration)
		{
			int parameterSize = Parameters.Count;
			DTExpressionParameter parameter;
			bool newParam = index >= parameterSize;
			if (newParam) {
				// The batch is marked as an internal change, so creating the padding Params is
				// reported as one update.
				try {
					DTDocument.BeginUpdate(DTDocumentAction.InternalChange, true);
					do {
						parameter = new DTExpressionParameter(DTDocument);
						// Only the padding Params before the index are appended now; the target
						// Param is appended at the end, after its text is set.
						if (parameterSize < index) {
							this.AppendChild(parameter);
						}
						parameterSize++;
					}
					while (index >= parameterSize);
				} finally {
					DTDocument.EndUpdate();
				}
				InvalidateParameters();
			} else {
				parameter = Parameters[index];
			}
			if (text != null) {
				if (addDecoration) {
					IlrDTExpressionPlaceHolder placeHolder = PlaceHolders[index];
					IlrConcept boundConcept = placeHolder.GetConcept();
					bool collection = (placeHolder.GetCardinality() == IlrCardinality.MULTIPLE_LITERAL);
					text = DTExpressionUtilities.ToParamText(
							DTDocument, text, boundConcept, collection);
				}
			}
            // A null text marks the Param as empty.
            parameter.SetParameterText(text, true);
            if (newParam) {
                this.AppendChild(parameter);
            }
		}

		/// <summary>
		/// Gets a value that indicates if the specified parameter
		/// is valid, which means that it has no BRL errors.
		/// </summary>
		/// <param name="paramIndex">
		/// The index of the parameter.
		/// </param>
		/// <returns>
		/// <code>true</code> if the parameter is valid.
		/// </returns>
		public bool IsParameterValid(int paramIndex)
		{
			if (IsOtherwisePredicate) {
				return true;
			}
			// An index past the stored Params but within the placeholders uses the default value,
			// which is treated as valid.
			if (Parameters.Count - 1 < paramIndex && paramIndex < PlaceHolders.Count) {
				// This is a default value.
				return true;
			}
			IlrDTExpressionParameter parameter = BrlExpressionInstance.GetParameter(paramIndex);
			return parameter != null
					&& parameter.IsValid()
					&& parameter.GetErrorManager().GetErrors().Count == 0;
		}
		/// <summary>
		/// Gets a value that indicates if the specified parameter is Literal.
		/// </summary>
		/// <param name="paramIndex">
		/// The index of the parameter.
		/// </param>
		/// <returns>
		/// <code>true</code> if the parameter is literal.
		/// </returns>
		public bool IsParameterLiteral(int paramIndex)
		{
			return !IsOtherwisePredicate && GetParameterValue(paramIndex) != null;
		}
		/// <summary>
		/// Gets a value that indicates if the specified parameter is empty.
		/// </summary>
		/// <param name="paramIndex">
		/// The index of the parameter.
		/// </param>
		/// <returns>
		/// <code>true</code> if the parameter is empty.
		/// </returns>
		public bool IsParameterEmpty(int paramIndex)
		{
			DTElementList<DTExpressionParameter> parameters = Parameters;
			return paramIndex >= parameters.Count || parameters[paramIndex].IsEmpty;
		}

		/// <summary>
		/// Gets the syntax and verbalization errors raized when analyzing the BAL expression.
		/// </summary>
		public IEnumerable<IlrDTError> GetBrlErrors() {
			if (IsOtherwisePredicate) {
				return new IlrDTError[0];
			}
			IEnumerable<IlrDTError> result = ((IlrDTExpression)BrlExpressionInstance).GetErrorManager().GetErrors().Cast<IlrDTError>();
			if (IsValid) {
				// On a valid expression, severity-2 entries are filtered out of the reported
				// errors.
				result = result.Where(error => error.GetSeverity() != 2);
			}
			return result;
		}

		/// <summary>
		/// Does this expression have BRL errors.
		/// </summary>
		public bool HasBrlErrors {
			get { return !((IlrDTExpression)BrlExpressionInstance).GetErrorManager().IsEmpty(); }
		}

		/// <summary>
		/// Debug use only.
		/// </summary>
		/// <returns>
		/// String information about this expression.
		/// </returns>
		public override string ToString()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(128);
			buf.Append(GetType().Name);
			buf.Append(": ");
			if (!string.IsNullOrEmpty(ExpressionText)) {
				buf.Append('"');
				buf.Append(ExpressionText);
				buf.Append('"');
				buf.Append(": ");
			}
			DTElementList<DTExpressionParameter> paras = Parameters;
			if (paras.Count == 0)
			{
				// With no parameters this returns "<null>" and discards the type name and text
				// already appended.
				return "<null>";
			}
			bool first = false;
			foreach (DTExpressionParameter o in paras)
			{
				if (first)
				{
					buf.Append(", ");
				}
				else
				{
					first = true;
				}
				buf.Append(o.IsEmpty ? "-" : o.ParameterText);
			}
			return buf.ToString();
		}
	}
}
