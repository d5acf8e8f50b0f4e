using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Brl.Value.Info;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.BusinessModel.Value
{
    using System;

    /// <summary>
    /// The bom value provider.
    /// </summary>
    internal class BomValueProvider : IlrValueProvider
    {
        /// <summary>
        /// The _converter.
        /// </summary>
        private readonly System.ComponentModel.TypeConverter _converter;

        /// <summary>
        /// The _descriptor.
        /// </summary>
        private readonly IlrValueDescriptor _descriptor;

        /// <summary>
        /// The _definition.
        /// </summary>
        private IlrBRLDefinition _definition;

        /// <summary>
        /// Initializes a new instance of the <see cref="BomValueProvider"/> class.
        /// </summary>
        /// <param name="concept">
        /// The concept.
        /// </param>
        /// <param name="converter">
        /// The converter.
        /// </param>
        public BomValueProvider(IlrConcept concept, TypeConverter converter)
        {
            _converter = converter;
            // The value descriptor is resolved once from the concept, with no assembly, against
            // the concept's own vocabulary.
            _descriptor = IlrBRLDefinitionHelper.GetValueDescriptor(concept, (Assembly)null, concept.GetVocabulary());
        }

        /// <summary>
        /// Prepares this instance.
        /// </summary>
        public void Prepare(IlrSyntaxTree.Node node)
        {
            // GetText needs the definition stored here. Call Prepare first, or GetText receives a
            // null definition.
            _definition = node.GetBRLDefinitionHelper().GetDefinition();
        }

        /// <summary>
        /// Gets all values.
        /// </summary>
        /// <returns>
        /// the list of available values.
        /// </returns>
        public object[] GetValues()
        {
            // A new context is built on each call from the concept's vocabulary, so the converter
            // always sees the current vocabulary.
            ITypeDescriptorContext context = new BomTypeDescriptorContext(_descriptor.GetConcept().GetVocabulary());
            ICollection collection = _converter.GetStandardValues(context);
            var values = new object[collection.Count];
            // Copies the converter's standard values into an array sized to the collection's
            // count. If the converter gives no collection, this throws NullReferenceException.
            collection.CopyTo(values, 0);
            return values;
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// the list of children.
        /// </returns>
        public object[] GetChildren(object obj)
        {
            // The values are a flat list, so there are no children.
            return null;
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// the parent.
        /// </returns>
        public object GetParent(object obj)
        {
            // The values are a flat list, so there is never a parent.
            return null;
        }

        /// <summary>
        /// Determines whether has children.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// indicator if this value has children.
        /// </returns>
        public bool HasChildren(object obj)
        {
            return false;
        }

        /// <summary>
        /// Gets the display text.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="locale">
        /// The locale.
        /// </param>
        /// <returns>
        /// the display text.
        /// </returns>
        public string GetDisplayText(object value, CultureInfo locale)
        {
            ITypeDescriptorContext context = new BomTypeDescriptorContext(_descriptor.GetConcept().GetVocabulary());
            // Display text comes from the type converter with the given locale. GetText instead
            // uses the descriptor's localized text.
            return _converter.ConvertToString(context, locale, value);
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="locale">
        /// The locale.
        /// </param>
        /// <returns>
        /// the text.
        /// </returns>
        public string GetText(object value, CultureInfo locale)
        {
            // The locale argument is not used. The text comes from the definition set by Prepare.
            return _descriptor.GetLocalizedText(value, _definition);
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Determines whether is exclusive.
        /// </summary>
        /// <returns>
        /// true if exclusive.
        /// </returns>
        public bool IsExclusive()
        {
            ITypeDescriptorContext context = new BomTypeDescriptorContext(_descriptor.GetConcept().GetVocabulary());
            // True means only the standard values from GetValues are allowed.
            return _converter.GetStandardValuesExclusive(context);
        }
    }
}
