/*
 * Converts literal values between text and objects for one business concept, using a
 * TypeConverter. For each rule-language definition, a ValueRepresentation is built on first use
 * and cached; it supplies the parse pattern, the default value, and the decoration, meaning
 * prefix, suffix and quotes. The locale-aware GetValue strips the decoration before converting
 * with the definition's locale. GetLocalizedText converts with that locale and then adds the
 * decoration. The persistent form (GetPersistentText and the one-argument GetValue) uses invariant
 * conversion and involves no representation at all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Value.Descriptor;
using Brldf = ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.BusinessModel;

namespace ILOG.Rules.BusinessModel.Value
{
	class BomValueDescriptor : IlrAbstractValueDescriptor
	{
		private readonly TypeConverter _valueConverter;
		private readonly IValueDescription _valueDescription;
		/// <summary>
		/// One representation per definition, built on first request and never removed.
		/// </summary>
		private readonly Dictionary<Brldf.IlrBRLDefinition, ValueRepresentation> _valueRepresentations;

		public BomValueDescriptor(IlrConcept concept, TypeConverter valueConverter, IValueDescription valueDescription)
			: base(concept)
		{
			_valueConverter = valueConverter;
			_valueDescription = valueDescription;
			_valueRepresentations = new Dictionary<Brldf.IlrBRLDefinition, ValueRepresentation>();
		}
		
		public TypeConverter ValueConverter
		{
			get { return _valueConverter; }
		}
		
		public IValueDescription ValueDescription
		{
			get { return _valueDescription; }
		}
		
		internal IValueDescription GetValueDescription(Brldf.IlrBRLDefinition definition)
		{
			return GetValueRepresentation(definition).ValueDescription;
		}
		
		private ValueRepresentation GetValueRepresentation(Brldf.IlrBRLDefinition definition)
		{
			ValueRepresentation valueRepresentation;
			if (!_valueRepresentations.TryGetValue(definition, out valueRepresentation))
			{
				valueRepresentation = new ValueRepresentation(this, definition);
				_valueRepresentations.Add(definition, valueRepresentation);
			}
			return valueRepresentation;
		}
		
		public override string GetParsableRepresentation(Brldf.IlrBRLDefinition definition)
		{
			ValueRepresentation valueRepresentation = GetValueRepresentation(definition);
			return valueRepresentation.ParsableRepresentation;
		}
		
		public override string GetDefaultValue(Brldf.IlrBRLDefinition definition)
		{
			ValueRepresentation valueRepresentation = GetValueRepresentation(definition);
			return valueRepresentation.DefaultValue;
		}
		
		public override object GetValue(string text, Brldf.IlrBRLDefinition definition)
		{
			// Null or empty text skips stripping and goes straight to the converter.
			if (!string.IsNullOrEmpty(text))
			{
				ValueRepresentation valueRepresentation = GetValueRepresentation(definition);
				
				text = valueRepresentation.ToConvertibleText(text);
			}
			
			// The context hands the concept's vocabulary to the converter.
			ITypeDescriptorContext context = new BomTypeDescriptorContext(GetConcept().GetVocabulary());
			return _valueConverter.ConvertFromString(context, definition.GetLocale(), text);
		}
		
		public override object GetValue(string text)
		{
			ITypeDescriptorContext context = new BomTypeDescriptorContext(GetConcept().GetVocabulary());
			return _valueConverter.ConvertFromInvariantString(context, text);
		}
		
		public override bool CheckValue(IlrSyntaxTree.Node node, object value)
		{
			// Accepts any value for any node.
			return true;
		}
		
		public override string GetPersistentText(object value)
		{
			ITypeDescriptorContext context = new BomTypeDescriptorContext(GetConcept().GetVocabulary());
			return _valueConverter.ConvertToInvariantString(context, value);
		}
		
		public override string GetLocalizedText(object value, Brldf.IlrBRLDefinition definition)
		{
			ITypeDescriptorContext context = new BomTypeDescriptorContext(GetConcept().GetVocabulary());
			string text = _valueConverter.ConvertToString(context, definition.GetLocale(), value);
			// A null result becomes empty text, so that ToParsableText can read its length.
			if (text == null)
				text = string.Empty;
			ValueRepresentation valueRepresentation = GetValueRepresentation(definition);
			// Example: with prefix "$", no suffix and category Number, "12" becomes "$ 12". With
			// category String and no prefix or suffix, abc becomes "abc" in double quotes.
			text = valueRepresentation.ToParsableText(text);
			return text;
		}
		
		class ValueRepresentation
		{
			private string _parsableRepresentation;
			private string _defaultValue;
			private string _prefix;
			private string _suffix;
			private bool _isDecorated;
			private LiteralValueCategory _valueCategory;
			private IValueDescription _valueDescription;
			
			public ValueRepresentation(BomValueDescriptor owner, Brldf.IlrBRLDefinition definition)
			{
				Initialize(owner, definition);
			}
			
			/// <summary>
			/// Picks one of four cases. A custom category takes the description's own pattern. The
			/// special marker in both prefix and suffix means automatic decoration. An empty prefix
			/// and suffix give an "@{...}" pattern. Otherwise the pattern is prefix, braces,
			/// suffix. With no description at all, the value is treated as a plain string.
			/// </summary>
			private void Initialize(BomValueDescriptor owner, Brldf.IlrBRLDefinition definition)
			{
				IValueDescription valueDescription = owner.ValueDescription;
				if (valueDescription != null)
				{
					_valueCategory = valueDescription.ValueCategory;
					_defaultValue = valueDescription.GetDefaultValue(definition.GetLocale());
					if (_valueCategory == LiteralValueCategory.Custom)
					{
						// In the custom case, the prefix and suffix stay null, so only the String
						// or Character category can still make the text decorated.
						_parsableRepresentation = valueDescription.GetCustomParsableRepresentation(definition.GetLocale());
					}
					else
					{
						_prefix = valueDescription.GetValuePrefix(definition.GetLocale());
						_suffix = valueDescription.GetValueSuffix(definition.GetLocale());
						// A special value is used for value descriptions that rely on auto prefix/suffix
						if (_prefix == "ILOG.AutoPrefixSuffix" && _suffix == "ILOG.AutoPrefixSuffix")
						{
							// The prefix becomes the helper's verbalization of the concept and the
							// suffix is dropped. The pattern is then that verbalization followed
							// by the braced concept, for example
							// "<verbalization>{ilog.rules.brl.Number}".
							_prefix = IlrValueDescriptorHelper.VerbalizeConcept(owner, definition);
							_suffix = null;
							_parsableRepresentation = _prefix + "{" + GetRepresentationConcept(_valueCategory) + "}";
						}
						else if (string.IsNullOrEmpty(_prefix) && string.IsNullOrEmpty(_suffix))
						{
							_parsableRepresentation = "@{" + GetRepresentationConcept(_valueCategory) + "}";
						}
						else
						{
							// Unescaping happens before the values enter the pattern and before
							// ToConvertibleText matches them against text.
							if (_prefix != null)
								_prefix = IlrVocabularyLexicalHelper.Unescape(_prefix);
							if (_suffix != null)
								_suffix = IlrVocabularyLexicalHelper.Unescape(_suffix);
							_parsableRepresentation = _prefix + "{" + GetRepresentationConcept(_valueCategory) + "}" + _suffix;
						}
					}
				}
				else
				{
					// The prefix, suffix and default value all stay null here.
					_valueCategory = LiteralValueCategory.String;
					_parsableRepresentation = "@{ilog.rules.brl.String}";
				}
				// The description is rebuilt from the resolved values, so in the automatic case
				// its prefix is the verbalization and its suffix is null.
				_valueDescription = new DefaultValueDescription(_valueCategory, _prefix, _suffix, _defaultValue);
				// Only a decorated representation changes text in ToParsableText or gets trimmed
				// and stripped in ToConvertibleText. Every String or Character representation
				// counts as decorated.
				_isDecorated = !string.IsNullOrEmpty(_prefix) || !string.IsNullOrEmpty(_suffix) || _valueCategory == LiteralValueCategory.String || _valueCategory == LiteralValueCategory.Character;
			}
			
			/// <summary>
			/// Any category not listed yields null, which concatenates as empty text between the
			/// braces.
			/// </summary>
			private static string GetRepresentationConcept(LiteralValueCategory category)
			{
				switch (category)
				{
					case LiteralValueCategory.String:
						return "ilog.rules.brl.String";
					case LiteralValueCategory.Number:
						return "ilog.rules.brl.Number";
					case LiteralValueCategory.Character:
						return "ilog.rules.brl.Character";
					case LiteralValueCategory.Date:
						return "ilog.rules.brl.SimpleDate";
				}
				return null;
			}
			
			public string ParsableRepresentation
			{
				get { return _parsableRepresentation; }
			}
			
			public string DefaultValue
			{
				get { return _defaultValue; }
			}
			
			public IValueDescription ValueDescription
			{
				get { return _valueDescription; }
			}
			
			public string ToParsableText(string text)
			{
				if (_isDecorated)
				{
					StringBuilder buffer = new StringBuilder(text.Length + 1048);
					if (!string.IsNullOrEmpty(_prefix))
					{
						buffer.Append(_prefix);
						// The space written here, and the one before the suffix, are removed again
						// by the Trim calls in ToConvertibleText.
						buffer.Append(" ");
					}
					if (_valueCategory == LiteralValueCategory.String)
						buffer.Append('"');
					else if (_valueCategory == LiteralValueCategory.Character)
						buffer.Append('\'');
					buffer.Append(text);
					if (_valueCategory == LiteralValueCategory.String)
						buffer.Append('"');
					else if (_valueCategory == LiteralValueCategory.Character)
						buffer.Append('\'');
					if (!string.IsNullOrEmpty(_suffix))
					{
						buffer.Append(" ");
						buffer.Append(_suffix);
					}
					return buffer.ToString();
				}
				else
					return text;
			}
			
			/// <summary>
			/// Undoes ToParsableText. The prefix and suffix are stripped only when they are
			/// actually present, then a string or character loses its first and last characters.
			/// Character text of two characters or fewer is left as is, so '' keeps its quotes; the
			/// two quotes of an empty string are stripped to empty text.
			/// </summary>
			public string ToConvertibleText(string text)
			{
				if (_isDecorated)
				{
					text = text.Trim();
					// The prefix and suffix are counted only when the text really starts or ends
					// with them.
					int prefixLength = !string.IsNullOrEmpty(_prefix) && text.StartsWith(_prefix) ? _prefix.Length : 0;
					int suffixLength = !string.IsNullOrEmpty(_suffix) && text.EndsWith(_suffix) ? _suffix.Length : 0;
					int innerLength = text.Length - prefixLength - suffixLength;
					// Example: "$ 12" with prefix "$" gives a prefix length of 1 and an inner
					// length of 3. Substring(1, 3) is " 12", which trims to "12". When nothing
					// matched, the text is left trimmed but otherwise whole.
					if (innerLength < text.Length)
						text = text.Substring(prefixLength, innerLength).Trim();
				}
				if (_valueCategory == LiteralValueCategory.String || _valueCategory == LiteralValueCategory.Character)
				{
					// The first and last characters are removed without checking what they are.
					// For example, "abc" in double quotes becomes abc, and 'x' becomes x.
					text = text.Length > 2 || (text.Length == 2 && _valueCategory == LiteralValueCategory.String) ? text.Substring(1, text.Length - 2) : text;
				}
				return text;
			}
		}
		
	}
}
