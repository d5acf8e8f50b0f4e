/*
 * Declares lookups over a ruleset's contents: parameters, variables, functions, tasks, rules,
 * packages and hierarchical properties. Most lookups are keyed by a package name plus a member
 * name. Many return untyped IList, so the element type of each list is set by the implementation.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// The interface for a ruleset element container.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrRulesetElementContainer
    {
		/// <summary>
		/// Parameters are filtered by an int modifier rather than by name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IList GetRulesetParameters(int modifier);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IList GetVariablesFromPackage(string pkgName);

		/// <summary>
		/// Functions are selected by package, name and argument classes. The next overload adds a
		/// MatchKind for the strictness of argument matching.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IList GetMatchingFunctionsFromPackage(string pkgName, string name, IlrReflectClass[] args);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IList GetMatchingFunctionsFromPackage(string pkgName, string name, IlrReflectClass[] args, IlrReflectArgument.MatchKind matchKind);

		/// <summary>
		/// This lookup searches imported functions, and it has no MatchKind overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IList GetImportedMatchingFunctions(string pkgName,string name, IlrReflectClass[] args);

		/// <summary>
		/// GetTask returns one IlrTaskElement, while FindTasks returns an IList of possibly several
		/// tasks for the same package and name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrTaskElement GetTask(string pkgName, string name);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IList FindTasks(string pkgName, string name);

		/// <summary>
		/// Rules are looked up by group name alone, with no package argument.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IList GetRulesInGroup(string groupName);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrRuleElement GetRule(string pkgName, string name);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IList GetPackages();

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrPackageElement GetPackage(string pkgName);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrPackageElement GetDefaultPackage();

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrHierarchicalPropertyElement GetHierarchicalProperty(string name);
	
		/// <summary>
		/// Returns the type as an untyped object, so callers must cast it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object GetPropertyType(string name);
    }
}
