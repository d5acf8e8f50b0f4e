using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Value.Descriptor
{
	/// <summary>
	/// Writes the values of a concept as the values of a reference concept between a prefix and
	/// a suffix (for example <c>EUR 12</c>).
	/// </summary>
	public class IlrDecoratedValueDescriptor : IlrAbstractValueDescriptor
	{
		private readonly IlrValueDescriptor _reference;
		private readonly string _prefix;
		private readonly string _suffix;

		public IlrDecoratedValueDescriptor(IlrConcept concept, IlrValueDescriptor reference, string prefix, string suffix)
			: base(concept)
		{
			_reference = reference;
			_prefix = prefix;
			_suffix = suffix;
		}

		public IlrValueDescriptor GetReferenceDescriptor()
		{
			return _reference;
		}

		public string GetPrefix()
		{
			return _prefix;
		}

		public string GetSuffix()
		{
			return _suffix;
		}

		public override string GetParsableRepresentation(IlrBRLDefinition definition)
		{
			// The placeholder names the reference concept, not this one, inside the same prefix
			// and suffix.
			return Decorate("{" + _reference.GetConcept().GetIdentifier() + "}");
		}

		public override string GetDefaultValue(IlrBRLDefinition definition)
		{
			string value = _reference.GetDefaultValue(definition);
			// A missing default stays null rather than becoming the bare prefix and suffix.
			return value == null ? null : Decorate(value);
		}

		public override object GetValue(string text, IlrBRLDefinition definition)
		{
			return _reference.GetValue(Undecorate(text), definition);
		}

		public override object GetValue(string text)
		{
			// Persistent text carries no prefix or suffix, since GetPersistentText adds none, so
			// it goes to the reference unchanged.
			return _reference.GetValue(text);
		}

		public override bool CheckValue(IlrSyntaxTree.Node node, object value)
		{
			return _reference.CheckValue(node, value);
		}

		public override string GetPersistentText(object value)
		{
			return _reference.GetPersistentText(value);
		}

		public override string GetLocalizedText(object value, IlrBRLDefinition definition)
		{
			return Decorate(_reference.GetLocalizedText(value, definition));
		}

		/// <summary>
		/// Each non-empty part is joined with one space: prefix "EUR", no suffix and text "12" give
		/// "EUR 12".
		/// </summary>
		private string Decorate(string text)
		{
			if (!string.IsNullOrEmpty(_prefix))
				text = _prefix + " " + text;
			if (!string.IsNullOrEmpty(_suffix))
				text = text + " " + _suffix;
			return text;
		}

		/// <summary>
		/// Trims, then strips the prefix and suffix only where present, so undecorated text passes
		/// through. For example, " EUR 12 " gives "12".
		/// </summary>
		private string Undecorate(string text)
		{
			text = text.Trim();
			if (!string.IsNullOrEmpty(_prefix) && text.StartsWith(_prefix))
				text = text.Substring(_prefix.Length).Trim();
			if (!string.IsNullOrEmpty(_suffix) && text.EndsWith(_suffix))
				text = text.Substring(0, text.Length - _suffix.Length).Trim();
			return text;
		}
	}
}
