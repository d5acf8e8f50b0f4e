using System.Collections;
using System.Globalization;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Cells to paste, as a tree: the children of null are the cells of the first column, the
	/// children of a cell those of the next column on its rows.
	/// </summary>
	public interface IDTPasteDataProvider
	{
		ICollection GetChildren(object obj);

		DTDefinition GetDefinition(object obj);

		int GetParameterCount(object obj);

		string GetParameterText(object obj, int index);

		bool IsElseCondition(object obj);

		bool IsEmpty(object obj);

		string GetLocalExpressionText(object obj);

		IDictionary CopyResources(object srcObj, object destObj, CultureInfo culture);

		IDictionary GetResources(object obj, CultureInfo culture);
	}
}
