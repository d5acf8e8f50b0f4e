using System;
using System.Globalization;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Dt;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Dtx
{
    /// <summary>
	/// Provides context for processing <see cref="IlrDTRuleElement"/>.
	/// </summary>
	public class DTEnvironment : IlrDTEnvironment, ILoaderEnvironment
    {
        /// <summary>
        /// Notify that the environment parameter has changed.
        /// </summary>
        public event System.EventHandler EnvironmentChanged;

		/// <summary>
		/// Every member delegates to this wrapped environment; this class adds only the change
		/// event and the parser shortcuts.
		/// </summary>
		private readonly ILoaderEnvironment _environment;

		/// <summary>
		/// Constructs a <see cref="DTEnvironment"/> from an existing environment.
		/// </summary>
		/// <param name="environment">
		/// An environment for <see cref="IlrDTRuleElement"/>.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <code>null</code> environment.
		/// </exception>
		public DTEnvironment(ILoaderEnvironment environment)
        {
			if (environment == null)
			{
				throw new System.ArgumentNullException("environment");
			}
			_environment = environment;
        }

        /// <summary>
        /// Constructs a <see cref="DTEnvironment"/> from a pair of BOM and rule model.
        /// </summary>
        /// <param name="bomModel">
        /// A business object model for decision tables objects.
        /// </param>
        /// <param name="ruleModel">
        /// A rule model.
        /// </param>
        public DTEnvironment(BomModel bomModel, RuleModel ruleModel)
			: this(new LoaderEnvironment(bomModel, ruleModel)) { }

        /// <summary>
        /// Constructs a <see cref="DTEnvironment"/> from a bom, rule model and culture.
        /// </summary>
        /// <param name="bomModel">
        /// A business object model for decision tables objects.
        /// </param>
        /// <param name="ruleModel">
        /// A rule model.
        /// </param>
        /// <param name="culture">
        /// The culture used to determine the vocabulary.
        /// </param>
        public DTEnvironment(BomModel bomModel, RuleModel ruleModel, CultureInfo culture)
			: this(new LoaderEnvironment(bomModel, ruleModel, culture)) { }

        /// <summary>
        /// Invalidates this context.
        /// </summary>
		public void Invalidate()
        {
            OnEnvironmentChanged();
        }

		/// <summary>
		/// Returns the current culture.
		/// </summary>
		public CultureInfo CurrentCulture
		{
			get
			{
				return _environment.CurrentCulture;
			}
		}

		/// <summary>
		/// Returns the rule model.
		/// </summary>
		public RuleModel RuleModel
		{
			get
			{
				return _environment.RuleModel;
			}
		}

		/// <summary>
		/// Called when the context is invalidated.
		/// </summary>
		protected virtual void OnEnvironmentChanged()
        {
            // The field is copied into no local first, so a handler removed on another thread
            // between the check and the call can raise a NullReferenceException.
            if (EnvironmentChanged != null) EnvironmentChanged(this, EventArgs.Empty);
        }

        #region ILoaderEnvironment Membres

        /// <summary>
        /// Gets the BOM Model.
        /// </summary>
		public BomModel BusinessObjectModel
		{
			get
			{
				return _environment.BusinessObjectModel;
			}
		}

		/// <summary>
		/// Create a parser.
		/// </summary>
		public RuleParser GetRuleParser(CultureInfo culture, string definition)
		{
			return ((ILoaderEnvironment)_environment).GetRuleParser(culture, definition);
		}

		/// <summary>
		/// Create a BAL parser to parse a DT element.
		/// </summary>
		public RuleParser GetRuleParser(CultureInfo culture)
		{
			// Fixed definition name that selects the BAL language for DT elements.
			return this.GetRuleParser(culture, "ILOG/Rules/Brl/Bal60/bal");
		}

		/// <summary>
		/// Retrieves the vocabulary model corresponding to the specified culture.
		/// </summary>
		/// <param name="culture">
		/// The culture.
		/// </param>
		/// <returns>
		/// The corresponding vocabulary model.
		/// </returns>
		IlrVocabulary IlrDTEnvironment.GetVocabulary(CultureInfo culture)
		{
			RuleParser parser = GetRuleParser(culture);
			// A culture with no parser yields a null vocabulary rather than an exception.
			return parser == null ? null : parser.BrlParser.GetVocabulary();
		}

        /// <summary>
        /// Retrieves the variable provider.
        /// </summary>
        IlrBRLVariableProvider IlrDTEnvironment.GetVariableProvider()
        {
            // Unlike the other parser lookups this does not check for a null parser and throws if
            // none is found.
            return this.GetRuleParser(CurrentCulture).VariableProvider;
        }

        /// <summary>
        /// Retrieves a BAL parser for the specified DT element.
        /// </summary>
        /// <param name="dt">
        /// The DT element.
        /// </param>
        /// <returns>
        /// A BAL parser object.
        /// </returns>
        IlrBRLEarleyParser IlrDTEnvironment.GetBALParser(IlrDTRuleElement dt)
        {
            RuleParser parser = GetRuleParser(dt.GetLocale());
            return parser == null ? null : parser.BrlParser;
        }

        /// <summary>
        /// Retrieves the BRL parser for the specified DT element.
        /// </summary>
        /// <param name="dt">
        /// The DT element.
        /// </param>
        /// <returns>
        /// A BRL parser object.
        /// </returns>
        IlrBRLParser IlrDTEnvironment.GetParser(IlrDTRuleElement dt)
        {
            // The BAL parser is returned as the general BRL parser, so both lookups give the same
            // object for a DT element.
            return ((IlrDTEnvironment) this).GetBALParser(dt);
        }

        object IlrDTEnvironment.GetLock()
        {
			// A null lock means callers get no object to synchronise on.
			return null;
        }
        #endregion
	}
}
