using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Brldf
{
	/// <summary>
	/// What a value of a text is: its concept, the value descriptor that reads and writes it, and
	/// the value editor the concept names (its <c>valueEditor</c> property).
	/// </summary>
	public class IlrBRLValueContext
	{
		private readonly IlrConcept _concept;
		private readonly IlrValueDescriptor _valueDescriptor;

		public IlrBRLValueContext(IlrConcept concept, IlrValueDescriptor valueDescriptor)
		{
			_concept = concept;
			_valueDescriptor = valueDescriptor;
		}

		public IlrConcept GetConcept()
		{
			return _concept;
		}

		public IlrValueDescriptor GetValueDescriptor()
		{
			return _valueDescriptor;
		}

		/// <summary>The type name of the concept's value editor, or null.</summary>
		public string GetValueEditor()
		{
			return _concept == null ? null : _concept.GetProperty("valueEditor") as string;
		}
	}
}
