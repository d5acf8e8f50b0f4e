using System.Reflection;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Value.Descriptor
{
	/// <summary>
	/// Creates the value descriptor of a concept from its <c>valueDescriptor</c> property. The
	/// factory in use can be replaced (<see cref="SetFactory"/>) by one that handles more
	/// descriptors and falls back on the one it replaces.
	/// </summary>
	public class IlrValueDescriptorFactory
	{
		private const string DecoratedTag = "#Decorated(";

		private static IlrValueDescriptorFactory _factory = new IlrValueDescriptorFactory();

		public static IlrValueDescriptorFactory GetFactory()
		{
			return _factory;
		}

		public static void SetFactory(IlrValueDescriptorFactory factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// The descriptor for a concept and its descriptor text, or null when the concept's
		/// values have no literal form. <c>X#Decorated(Y)</c> writes the values as those of
		/// concept Y between the concept's <c>DecoratedValueDescriptor.prefix</c> and
		/// <c>.suffix</c> properties; other texts (or none) give the literal descriptor of the
		/// concept's kind.
		/// </summary>
		public virtual IlrValueDescriptor CreateValueDescriptor(IlrConcept concept, string valueDescriptor, Assembly assembly)
		{
			if (valueDescriptor != null)
			{
				int index = valueDescriptor.IndexOf(DecoratedTag);
				if (index >= 0 && valueDescriptor.EndsWith(")"))
				{
					int start = index + DecoratedTag.Length;
					string referenceId = valueDescriptor.Substring(start, valueDescriptor.Length - start - 1);
					IlrConcept reference = concept.GetVocabulary() == null ? null : concept.GetVocabulary().GetConcept(referenceId);
					IlrValueDescriptor referenceDescriptor = reference == null ? null : CreateValueDescriptor(reference, null, assembly);
					if (referenceDescriptor != null)
						return new IlrDecoratedValueDescriptor(concept, referenceDescriptor,
							concept.GetProperty("DecoratedValueDescriptor.prefix") as string,
							concept.GetProperty("DecoratedValueDescriptor.suffix") as string);
				}
			}
			IlrValueDescriptorHelper.LiteralKind kind = IlrValueDescriptorHelper.GetLiteralKind(concept);
			if (kind == IlrValueDescriptorHelper.LiteralKind.None && valueDescriptor != null)
			{
				if (valueDescriptor.EndsWith("IlrNumberifiedValueDescriptor"))
					kind = IlrValueDescriptorHelper.LiteralKind.Number;
				else if (valueDescriptor.EndsWith("IlrStringifiedValueDescriptor"))
					kind = IlrValueDescriptorHelper.LiteralKind.String;
			}
			return kind == IlrValueDescriptorHelper.LiteralKind.None ? null : new IlrLiteralValueDescriptor(concept, kind);
		}
	}
}
