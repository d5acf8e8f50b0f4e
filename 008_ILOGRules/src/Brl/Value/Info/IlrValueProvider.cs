using System.Globalization;
using ILOG.Rules.Brl.SyntaxTree;

namespace ILOG.Rules.Brl.Value.Info
{
	/// <summary>
	/// Offers the values a node of a rule text can take, as a list or a tree.
	/// </summary>
	public interface IlrValueProvider
	{
		/// <summary>Prepares the provider for the node whose values are asked.</summary>
		void Prepare(IlrSyntaxTree.Node node);

		object[] GetValues();

		object[] GetChildren(object obj);

		object GetParent(object obj);

		bool HasChildren(object obj);

		string GetDisplayText(object value, CultureInfo locale);

		/// <summary>The rule text of a value.</summary>
		string GetText(object value, CultureInfo locale);

		void Dispose();

		/// <summary>True when only the offered values are allowed.</summary>
		bool IsExclusive();
	}
}
