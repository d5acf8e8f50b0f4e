using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Value.Descriptor
{
	/// <summary>
	/// Helpers on the value concepts of a vocabulary.
	/// </summary>
	public static class IlrValueDescriptorHelper
	{
		/// <summary>The kinds of literal a concept's values are written as.</summary>
		public enum LiteralKind
		{
			None,
			Number,
			String,
			Boolean,
			Character,
			Date
		}

		private static readonly string[] NumberNames = {
			"Number", "Integer", "Int", "Int16", "Int32", "Int64", "UInt16", "UInt32", "UInt64", "Byte", "SByte",
			"Short", "Long", "Float", "Single", "Double", "Decimal"
		};

		/// <summary>The verbalization of the descriptor's concept in a definition: its label.</summary>
		public static string VerbalizeConcept(IlrValueDescriptor descriptor, IlrBRLDefinition definition)
		{
			IlrConcept concept = descriptor.GetConcept();
			string label = concept.GetLabel();
			return string.IsNullOrEmpty(label) ? concept.GetName() : label;
		}

		/// <summary>
		/// The literal kind of a concept, found from the last part of its identifier or of one of
		/// its ancestors' (for example <c>ilog.rules.brl.Integer</c> or <c>System.Int32</c> are
		/// numbers).
		/// </summary>
		public static LiteralKind GetLiteralKind(IlrConcept concept)
		{
			HashSet<IlrConcept> visited = new HashSet<IlrConcept>();
			Queue<IlrConcept> queue = new Queue<IlrConcept>();
			queue.Enqueue(concept);
			while (queue.Count > 0)
			{
				IlrConcept c = queue.Dequeue();
				if (c == null || !visited.Add(c))
					continue;
				LiteralKind kind = GetOwnLiteralKind(c.GetIdentifier());
				if (kind != LiteralKind.None)
					return kind;
				IlrVocabulary vocabulary = c.GetVocabulary();
				IList parents = vocabulary == null ? null : vocabulary.GetParentConcepts(c);
				if (parents != null)
					foreach (IlrConcept parent in parents)
						queue.Enqueue(parent);
			}
			return LiteralKind.None;
		}

		private static LiteralKind GetOwnLiteralKind(string identifier)
		{
			if (identifier == null)
				return LiteralKind.None;
			string name = identifier.Substring(identifier.LastIndexOf('.') + 1);
			if (name.EndsWith("?"))
				name = name.Substring(0, name.Length - 1);
			if (Array.IndexOf(NumberNames, name) >= 0 || string.Equals(name, "int", StringComparison.Ordinal))
				return LiteralKind.Number;
			switch (name)
			{
				case "String":
					return LiteralKind.String;
				case "Boolean":
				case "bool":
					return LiteralKind.Boolean;
				case "Character":
				case "Char":
					return LiteralKind.Character;
				case "SimpleDate":
				case "Date":
				case "DateTime":
					return LiteralKind.Date;
			}
			return LiteralKind.None;
		}
	}
}
