using System.Globalization;
using ILOG.Rules.Brl.Translation.Codegen;

namespace ILOG.Rules.Brl.Value.Info
{
	/// <summary>
	/// What a vocabulary knows about the values of a concept: the values it offers, how they are
	/// checked and translated.
	/// </summary>
	public interface IlrValueInfo
	{
		string GetDisplayName(CultureInfo locale);

		/// <summary>The text of the value descriptor the values are written with.</summary>
		string GetValueDescriptor();

		string GetValueEditor();

		/// <summary>The values offered, or null.</summary>
		IlrValueProvider GetValueProvider();

		IlrValueChecker GetValueChecker();

		IlrValueTranslator GetValueTranslator(string str);
	}
}
