using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;

namespace ILOG.Rules.Compilers
{
	/// <summary>
	/// The names the compilers give to rules, decision table rows, ruleflows, their tasks and
	/// variables, and the helpers that the compiled rules call at run time.
	/// </summary>
	public static class IrlUtilities
	{
		private const string TaskSeparator = "_task_";

		/// <summary>
		/// The name of the rule compiled from the rule artifact with that uuid.
		/// </summary>
		public static string GetRuleNameFromGuid(Guid uuid)
		{
			return "rule_" + uuid.ToString("N");
		}

		/// <summary>
		/// The name of the rule compiled from a row of a decision table.
		/// </summary>
		public static string GetDecisionTableRowNameFromGuid(Guid decisionTableUuid, Guid rowUuid)
		{
			return "dt_" + decisionTableUuid.ToString("N") + "_" + rowUuid.ToString("N");
		}

		/// <summary>
		/// The name of the flow task compiled from the ruleflow with that uuid.
		/// </summary>
		public static string GetRuleFlowNameFromGuid(Guid uuid)
		{
			return "ruleflow_" + uuid.ToString("N");
		}

		/// <summary>
		/// The name of a task of a ruleflow: the ruleflow's name and the task's identifier.
		/// </summary>
		public static string EncodeTaskName(Guid ruleflowUuid, string taskId)
		{
			return GetRuleFlowNameFromGuid(ruleflowUuid) + TaskSeparator + taskId;
		}

		/// <summary>
		/// The identifier of the task in a task name made by EncodeTaskName; null for any other
		/// name, such as the name of a ruleflow.
		/// </summary>
		public static string GetTaskNameFromTaskName(string name)
		{
			int index = name.IndexOf(TaskSeparator, StringComparison.Ordinal);
			return index < 0 ? null : name.Substring(index + TaskSeparator.Length);
		}

		/// <summary>
		/// A variable or parameter name as an identifier: each character that cannot be part of
		/// one becomes '_'; a leading '?' (the mark of a binding) is kept.
		/// </summary>
		public static string EncodeRuleSetParameterName(string name)
		{
			StringBuilder result = new StringBuilder(name.Length);
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				result.Append(char.IsLetterOrDigit(c) || c == '_' || (c == '?' && i == 0) ? c : '_');
			}
			return result.ToString();
		}

		/// <summary>
		/// The identifier of the variable named by the text of a variable element.
		/// </summary>
		public static string GetVariableIdentifier(XmlElement variable)
		{
			return EncodeRuleSetParameterName(variable.InnerText);
		}

		#region Run time

		/// <summary>
		/// The rule of the engine's ruleset with that name, with the identity of its artifact;
		/// null if none.
		/// </summary>
		public static Rule GetRule(string name, RuleEngineBase engine)
		{
			ILOG.Rules.RuleSet ruleSet = engine.GetRuleset() as ILOG.Rules.RuleSet;
			if (ruleSet == null)
			{
				return null;
			}
			RuleBase[] rules = ruleSet.GetAllRules();
			for (int i = 0; i < rules.Length; i++)
			{
				if (rules[i].Name == name)
				{
					return ruleSet.Rules[i];
				}
			}
			return null;
		}

		/// <summary>
		/// The value of a property of a rule, named by its tag ("namespace:name" or "name").
		/// </summary>
		public static object GetRulePropertyValue(Rule rule, string tag)
		{
			PropertyInfo property = typeof(Rule).GetProperty(tag.Substring(tag.LastIndexOf(':') + 1));
			return property == null ? null : property.GetValue(rule, null);
		}

		/// <summary>
		/// The rules of both arrays, those of the first first, each once.
		/// </summary>
		public static RuleBase[] MergeArrays(RuleBase[] first, RuleBase[] second)
		{
			ArrayList result = new ArrayList(first);
			foreach (RuleBase rule in second)
			{
				if (!result.Contains(rule))
				{
					result.Add(rule);
				}
			}
			return (RuleBase[])result.ToArray(typeof(RuleBase));
		}

		/// <summary>
		/// The elements of the first collection that the second holds too.
		/// </summary>
		public static ICollection Intersect(IEnumerable first, IEnumerable second)
		{
			ArrayList others = new ArrayList();
			foreach (object o in second)
			{
				others.Add(o);
			}
			ArrayList result = new ArrayList();
			foreach (object o in first)
			{
				if (others.Contains(o))
				{
					result.Add(o);
				}
			}
			return result;
		}

		/// <summary>
		/// min &lt;= value &lt;= max.
		/// </summary>
		public static bool IsBetween(IComparable value, IComparable min, IComparable max)
		{
			return Compare(value, min) >= 0 && Compare(value, max) <= 0;
		}

		/// <summary>
		/// min &lt; value &lt; max.
		/// </summary>
		public static bool IsBetweenEE(IComparable value, IComparable min, IComparable max)
		{
			return Compare(value, min) > 0 && Compare(value, max) < 0;
		}

		/// <summary>
		/// min &lt; value &lt;= max.
		/// </summary>
		public static bool IsBetweenEI(IComparable value, IComparable min, IComparable max)
		{
			return Compare(value, min) > 0 && Compare(value, max) <= 0;
		}

		/// <summary>
		/// min &lt;= value &lt; max.
		/// </summary>
		public static bool IsBetweenIE(IComparable value, IComparable min, IComparable max)
		{
			return Compare(value, min) >= 0 && Compare(value, max) < 0;
		}

		/// <summary>
		/// The value of a business rule written as text, in the type of that name that the engine finds:
		/// converted by the type's converter with the invariant culture.
		/// </summary>
		public static object ConvertFromString(string text, string typeName, RuleEngineBase context)
		{
			return TypeDescriptor.GetConverter(context.FindType(typeName)).ConvertFromString(null, CultureInfo.InvariantCulture, text);
		}

		/// <summary>
		/// Compares a value with a bound, the bound taken in the value's type (5 and 5.0 are equal).
		/// </summary>
		private static int Compare(IComparable value, IComparable bound)
		{
			return value.CompareTo(bound.GetType() == value.GetType() ? bound : Convert.ChangeType(bound, value.GetType()));
		}

		#endregion
	}
}
