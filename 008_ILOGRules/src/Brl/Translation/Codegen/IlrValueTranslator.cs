namespace ILOG.Rules.Brl.Translation.Codegen
{
	/// <summary>
	/// Translates the values of a concept into the code a rule is compiled to.
	/// </summary>
	public interface IlrValueTranslator
	{
	}
}
