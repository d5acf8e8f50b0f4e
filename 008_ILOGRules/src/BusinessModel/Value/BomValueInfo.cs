namespace ILOG.Rules.BusinessModel.Value
{
    using System.Globalization;

    using ILOG.Rules.Brl.Translation.Codegen;
    using ILOG.Rules.Brl.Value.Info;
    using ILOG.Rules.Vocabulary.Model;

    /// <summary>
    /// BomValueInfo
    /// </summary>
    internal class BomValueInfo : IlrValueInfo
    {
        #region Fields

        /// <summary>
        /// The _value descriptor identifier
        /// </summary>
        private readonly string _valueDescriptorIdentifier;

        /// <summary>
        /// The _provider
        /// </summary>
        private readonly BomValueProvider _provider;

        /// <summary>
        /// The _checker
        /// </summary>
        private readonly BomValueChecker _checker;
        #endregion

        #region Constructors and Destructors

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BomValueInfo"/> class.
        /// </summary>
        /// <param name="concept">
        /// The concept.
        /// </param>
        /// <param name="valueDescriptorIdentifier">
        /// The value descriptor identifier.
        /// </param>
        /// <param name="valueDescriptor">
        /// The value descriptor.
        /// </param>
        public BomValueInfo(IlrConcept concept, string valueDescriptorIdentifier, BomValueDescriptor valueDescriptor)
        {
            this._valueDescriptorIdentifier = valueDescriptorIdentifier;
            // A provider is made only when the converter supports standard values, so
            // GetValueProvider returns null otherwise.
            if (valueDescriptor.ValueConverter.GetStandardValuesSupported())
            {
                this._provider = new BomValueProvider(concept, valueDescriptor.ValueConverter);
            }

            // A checker is always made from the same converter, so GetValueChecker never returns
            // null.
            this._checker = new BomValueChecker(valueDescriptor.ValueConverter);
        }

        #endregion
        #endregion // Constructors and Destructors

        #region Public Methods
        /// <summary>
        /// Get the localized display name corresponding to the value model descriptor.	
        /// </summary>
        /// <param name="locale">
        /// The locale.
        /// </param>
        /// <returns>
        /// display name
        /// </returns>
        public string GetDisplayName(CultureInfo locale)
        {
            // The display name is always empty, whatever the locale.
            return string.Empty;
        }

        /// <summary>
        /// Return a UTF-8 encoded valueDescriptor canonical representation	
        /// </summary>
        /// <returns>
        /// UTF-8 encoded valueDescriptor canonical representation	
        /// </returns>
        public string GetValueDescriptor()
        {
            // The identifier given to the constructor is returned as it is.
            return this._valueDescriptorIdentifier;
        }

        /// <summary>
        /// Get the value editor corresponding to the value model descriptor.	
        /// </summary>
        /// <returns>
        /// the value editor descriptor
        /// </returns>
        public string GetValueEditor()
        {
            // No value editor is given, so null is always returned.
            return null;
        }

        /// <summary>
        /// Gets the value provider.
        /// </summary>
        /// <returns>
        /// the vocabulary value provider
        /// </returns>
        public IlrValueProvider GetValueProvider()
        {
            return this._provider;
        }

        /// <summary>
        /// Gets the value checker.
        /// </summary>
        /// <returns>
        /// the vocabulary value checker
        /// </returns>
        public IlrValueChecker GetValueChecker()
        {
            return this._checker;
        }

        /// <summary>
        /// Gets the value translator.
        /// </summary>
        /// <param name="str">
        /// valueDescriptor
        /// </param>
        /// <returns>the vocabulary value translator </returns>
        public IlrValueTranslator GetValueTranslator(string str)
        {
            // No translator is given for any value descriptor, so null is always returned.
            return null;
        }
        #endregion // Public Methods

    }
}
