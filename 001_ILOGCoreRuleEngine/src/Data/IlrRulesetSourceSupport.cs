/*
 * Indexes the source positions of a ruleset's rules, functions and tasks so that an action key or
 * a character offset can be traced back to a source zone. IlrRulesetSourceSupport keeps three
 * separate lists. AddSupport flattens package supports recursively and unpacks taskset supports
 * into their tasks, so that path fills the lists with rule, function and task supports only.
 * Lookups by IlrActionKey choose a list, compare key.sourceIdentifier with each entry in insertion
 * order and return the first match. Lookups by offset try tasks, then rules, then functions. The
 * rule, function, task, taskset and package classes below all derive from IlrBlockSourceSupport
 * and hand their keyword zone, identifier and action or body zone to its constructor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
#region ILOG.CoreRuleEngine.Data.IlrRulesetSourceSupport
namespace ILOG.CoreRuleEngine.Data
{
	#region IlrRulesetSourceSupport
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRulesetSourceSupport {
		/// <summary>
		/// Each list keeps entries in the order they were added. That order decides which entry
		/// wins when two share an identifier or both claim an offset, since duplicates are never
		/// rejected.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList functions;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList rules;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList tasks;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetSourceSupport() {
			// All three lists are created up front, so on an empty set every lookup returns null
			// and ToString returns "".
			this.tasks = new ArrayList();
			this.rules = new ArrayList();
			this.functions = new ArrayList();
		}

		/// <summary>
		/// The three typed adders store the argument exactly as given, with no null check and no
		/// duplicate check.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddFunctionSupport(IlrFunctionSourceSupport support) {
			this.functions.Add(support);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddRuleSupport(IlrRuleSourceSupport support) {
			this.rules.Add(support);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddTaskSupport(IlrTaskSourceSupport support) {
			this.tasks.Add(support);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddSupport(IlrBlockSourceSupport support) {
			// A package is expanded rather than stored: each child goes back through AddSupport,
			// so packages nested inside packages are flattened too. For example, a package holding
			// one rule and a taskset of two tasks adds one entry to rules and two to tasks. A
			// subtype matching none of the branches, such as a bare task support, is not stored
			// here; AddTaskSupport adds tasks directly.
			if (support is IlrPackageSourceSupport) {
				IlrPackageSourceSupport psup = (IlrPackageSourceSupport)support;
				IList list = psup.GetSupports();
				int size = list.Count;
				for (int i = 0; i < size; i++) {
					IlrBlockSourceSupport isup = (IlrBlockSourceSupport)list[i];
					this.AddSupport(isup);
				}
			}
			else if (support is IlrRuleSourceSupport)
				this.rules.Add(support);
			else if (support is IlrFunctionSourceSupport)
				this.functions.Add(support);
			else if (support is IlrTasksetSourceSupport) {
				// Only the taskset's task supports are kept; the taskset support itself is not put
				// in any list.
				IlrTasksetSourceSupport tsup = (IlrTasksetSourceSupport)support;
				ArrayList list = tsup.GetTaskSupports();
				int size = list.Count;
				for (int i = 0; i < size; i++) {
					this.tasks.Add((IlrTaskSourceSupport)list[i]);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleSourceSupport[] GetRules() {
			// Builds a fresh array from the list, so callers can change the array without
			// affecting what is stored; an empty list gives a zero-length array. GetFunctions and
			// GetTasks work the same way.
			IlrRuleSourceSupport[] array = new IlrRuleSourceSupport[this.rules.Count];
			this.rules.CopyTo(array);
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrBlockSourceSupport GetRule(IlrActionKey key) {
			// Matches on sourceIdentifier alone, without consulting key.type, and returns null
			// when no rule matches. GetFunction below behaves the same way.
			int size = this.rules.Count;
			for (int i = 0; i < size; i++) {
				IlrBlockSourceSupport result = (IlrBlockSourceSupport) this.rules[i];
				if (result.IsSameSourceIdentifier(key.sourceIdentifier))
					return result;
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionSourceSupport[] GetFunctions() {
			IlrFunctionSourceSupport[] array = new IlrFunctionSourceSupport[this.functions.Count];
			this.functions.CopyTo(array);
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionSourceSupport GetFunction(IlrActionKey key) {
			int size = this.functions.Count;
			for (int i = 0; i < size; i++) {
				IlrFunctionSourceSupport result = (IlrFunctionSourceSupport) this.functions[i];
				if (result.IsSameSourceIdentifier(key.sourceIdentifier))
					return result;
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskSourceSupport[] GetTasks() {
			IlrTaskSourceSupport[] array = new IlrTaskSourceSupport[this.tasks.Count];
			this.tasks.CopyTo(array);
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskSourceSupport GetTask(IlrActionKey key) {
			// Only keys of type Task are searched; a key of any other type gets null even if a
			// task has the same identifier.
			if (key.type == IlrActionKey.Task) {
				int size = this.tasks.Count;
				for (int i = 0; i < size; i++) {
					IlrTaskSourceSupport result = (IlrTaskSourceSupport) this.tasks[i];
					if (result.IsSameSourceIdentifier(key.sourceIdentifier))
						return result;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSourceZone GetActionZone(IlrActionKey key) {
			// Dispatches on key.type to a single list. The first support in that list whose
			// identifier matches answers through its own GetActionZone(key). Example: for a Rule
			// key with identifier "r2" and rules [r1, r2], the result comes from
			// r2.GetActionZone(key). An unmatched identifier or an unknown key type yields null.
			int size = 0;

			if (key.type == IlrActionKey.Task) {
				size = this.tasks.Count;
				for (int i = 0; i < size; i++) {
					IlrTaskSourceSupport result = (IlrTaskSourceSupport) this.tasks[i];
					if (result.IsSameSourceIdentifier(key.sourceIdentifier))
						return result.GetActionZone(key);
				}
				return null;
			}

			if (key.type == IlrActionKey.Rule) {
				size = this.rules.Count;
				for (int i = 0; i < size; i++) {
					IlrBlockSourceSupport rSupport =
						(IlrBlockSourceSupport) this.rules[i];
					if (rSupport.IsSameSourceIdentifier(key.sourceIdentifier))
						return rSupport.GetActionZone(key);
				}
				return null;
			}


			if (key.type == IlrActionKey.Function) {
				size = this.functions.Count;
				for (int i = 0; i < size; i++) {
					IlrBlockSourceSupport rSupport =
						(IlrBlockSourceSupport) this.functions[i];
					if (rSupport.IsSameSourceIdentifier(key.sourceIdentifier))
						return rSupport.GetActionZone(key);
				}
				return null;
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrActionKey GetActionKey(int offset) {
			IlrActionKey key;

			// The search order is fixed: tasks, then rules, then functions. The first support
			// whose GetActionKey(offset) is non-null wins, so where zones overlap a task hides a
			// rule and a rule hides a function. If nothing claims the offset, the result is null.
			int size = this.tasks.Count;
			for (int i = 0; i < size; i++) {
				IlrTaskSourceSupport tSupport = (IlrTaskSourceSupport) this.tasks[i];
				key = tSupport.GetActionKey(offset);
				if (key != null)
					return key;
			}

			size = this.rules.Count;
			for (int i = 0; i < size; i++) {
				IlrBlockSourceSupport rSupport = (IlrBlockSourceSupport) this.rules[i];
				key = rSupport.GetActionKey(offset);
				if (key != null)
					return key;
			}

			size = this.functions.Count;
			for (int i = 0; i < size; i++) {
				IlrBlockSourceSupport iSupport = (IlrBlockSourceSupport) this.functions[i];
				key = iSupport.GetActionKey(offset);
				if (key != null)
					return key;
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString() {
			// Concatenates rules, then functions, then tasks. A newline is appended after every
			// entry except index 0 of each list. For example, rules r0 and r1 produce r0's text,
			// then r1's text, then "\n".
			string result = "";
			int size = this.rules.Count;
			for(int i = 0; i < size; i++) {
				IlrBlockSourceSupport rSupport = (IlrBlockSourceSupport) this.rules[i];
				result += rSupport.ToString();
				if (i > 0)
					result += "\n";
			}
			size = this.functions.Count;
			for(int i = 0; i < size; i++) {
				IlrBlockSourceSupport iSupport = (IlrBlockSourceSupport) this.functions[i];
				result += iSupport.ToString();
				if (i > 0)
					result += "\n";
			}
			size = this.tasks.Count;
			for(int i = 0; i < size; i++) {
				IlrBlockSourceSupport tSupport = (IlrBlockSourceSupport) this.tasks[i];
				result += tSupport.ToString();
				if (i > 0)
					result += "\n";
			}
			return result;
		}
	}
	#endregion
}
#endregion
#region ILOG.CoreRuleEngine.Data.IlrRuleSourceSupport
namespace ILOG.CoreRuleEngine.Data
{
	/// <summary>
	/// Holds the source code positions for the rule keyword, the condition
	/// part, and the action part.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRuleSourceSupport : IlrBlockSourceSupport {
		/// <summary>
		/// Zones of the condition and else keywords; the action-part zone is passed to and held by
		/// the base class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrSourceZone conditionKeyword, elseKeyword;
		/// <summary>
		/// Creates an IlrRuleSourceSupport object.
		/// <param name="keyword">"rule."</param>
		/// <param name="keywordZone">The rule keyword position.</param>
		/// <param name="ruleName">The rule name.</param>
		/// <param name="conditionKeyword">The beginning of the condition part.</param>
		/// <param name="actionKeyword">The beginning of the action part.</param>
		/// <param name="elseKeyword">The beginning of the else part.</param>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleSourceSupport(string keyword, IlrSourceZone keywordZone,
			String ruleName, IlrSourceZone conditionKeyword,
			IlrSourceZone actionKeyword, IlrSourceZone elseKeyword) :
			base(keyword, keywordZone, ruleName, ruleName, actionKeyword) {
			// ruleName is passed to the base twice, in the identifier and signature positions. As
			// a result, GetRuleName, which reads the base identifier, returns this name.
			this.conditionKeyword = conditionKeyword;
			this.elseKeyword = elseKeyword;
		}

		/// <summary>
		/// Retrieves the rule name.
		/// </summary>
		/// <returns>The rule name.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public String GetRuleName() {
			return GetSourceIdentifier();
		}

		/// <summary>
		/// Retrieves the beginning of the condition part.
		/// </summary>
		/// <returns>The beginning of the condition part.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSourceZone GetConditionKeyword() {
			return this.conditionKeyword;
		}

		#region Package methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal int GetType() {
			// Reports the Rule kind, the same constant that IlrRulesetSourceSupport compares
			// key.type against.
			return IlrActionKey.Rule;
		}
		#endregion

		#region Object overrides      
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString() {
			// Appends the condition line after the base text. conditionKeyword is dereferenced
			// without a null check, so this needs a non-null zone from the constructor.
			string result = "Condition starts at: " + this.conditionKeyword.ToString() + "\n";
			string res = base.ToString();
			res = res + result;

			return res;
		}
		#endregion
	}
}
#endregion
#region ILOG.CoreRuleEngine.Data.IlrFunctionSourceSupport
namespace ILOG.CoreRuleEngine.Data
{
	/// <summary>
	/// Holds the position of a function keyword and the position of the
	/// function body.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrFunctionSourceSupport : IlrBlockSourceSupport {
		#region Fields
		[EditorBrowsable(EditorBrowsableState.Never)]
		private String functionName;
		#endregion

		#region Constructor
		/// <summary>
		/// functionIdentifier, not functionName, becomes the base identifier used by identifier
		/// matching. functionSignature fills the signature slot, and the plain name is kept
		/// separately for GetFunctionName and ToString.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionSourceSupport(string keyword, IlrSourceZone keywordZone,
						String functionName, String functionIdentifier,
				String functionSignature, IlrSourceZone actionKeyword) : 
				base(keyword, keywordZone, functionIdentifier, functionSignature,
				actionKeyword) {
			this.functionName = functionName;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Retrieves the function name.
		/// </summary>
		/// <returns>The function name.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public String GetFunctionName() {
			return this.functionName;
		}
		#endregion

		#region Object overrided methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString() {
			string result = base.ToString();
			// Puts the function name and a colon line in front of the base text.
			return this.functionName + ":\n" + result;
		}
		#endregion

		#region Package methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal int GetType() {
			// Reports the Function kind that the ruleset lookups compare key.type against.
			return IlrActionKey.Function;
		}
		#endregion
	}
}
#endregion
#region ILOG.CoreRuleEngine.Data.IlrTaskSourceSupport
namespace ILOG.CoreRuleEngine.Data
{
	#region IlrTaskSourceSupport
	/// <summary>
	/// Holds the source code positions for the task keyword and the body
	/// part.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrTaskSourceSupport : IlrBlockSourceSupport {
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSourceZone bodyKeyword;

		/// <summary>
		/// Creates an IlrTaskSourceSupport object.
		/// <param name="keyword">"task."</param>
		/// <param name="keywordZone">The task keyword position within the ruleset.</param>
		/// <param name="taskName">The task name.</param>
		/// <param name="bodyKeyword">The start of the body.</param>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskSourceSupport(string keyword, IlrSourceZone keywordZone,
			String taskName, IlrSourceZone bodyKeyword) :
			base(keyword, keywordZone, taskName, taskName, bodyKeyword) {
			// The body zone is passed to the base as the action zone and also kept here for
			// GetBodyKeywordZone and ToString.
			this.bodyKeyword = bodyKeyword;
		}
		#region Public methods
		/// <summary>
		/// Retrieves the task name.
		/// </summary>
		/// <returns>The task name.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public String GetTaskName() {
			return this.GetSourceIdentifier();
		}
		#endregion

		#region Object overriden methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString() {
			String body = "";
			String result = base.ToString();
			// The body line is added only when bodyKeyword is non-null; otherwise just the base
			// text is returned.
			if (this.bodyKeyword != null)
				body = "Body starts at: " + this.bodyKeyword.ToString() + "\n";

			return result + body;
		}
		#endregion

		#region Package methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSourceZone GetBodyKeywordZone() {
			return this.bodyKeyword;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal int GetType() {
			// Reports the Task kind, which GetTask and GetActionZone in IlrRulesetSourceSupport
			// require on the key.
			return IlrActionKey.Task;
		}
		#endregion
	}
	#endregion
}
#endregion
#region ILOG.CoreRuleEngine.Data.IlrTasksetSourceSupport
namespace ILOG.CoreRuleEngine.Data
{
	
	/// <summary>
	/// Holds the position of a taskset keyword and task supports.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTasksetSourceSupport : IlrBlockSourceSupport {
		#region Fields
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList taskSupports;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates an IlrTasksetSourceSupport object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTasksetSourceSupport () : base(null, null, 
				"", "", null) {
			// The base receives null keyword, null zones and empty identifier and signature, so a
			// taskset has no source position of its own. IlrRulesetSourceSupport.AddSupport keeps
			// only its tasks.
			taskSupports = new ArrayList();
		}
		#endregion
		#region Public methods

		/// <summary>
		/// Adds a taskset task support.
		/// </summary>
		/// <param name="support">An IlrTaskSourceSupport.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddTaskSupport(IlrTaskSourceSupport support) {
			// A null argument is ignored; duplicates are kept in insertion order.
			if (support != null)
				taskSupports.Add(support);
		}
		/// <summary>
		/// Retrieves the task supports array.
		/// </summary>
		/// <returns>The task supports array.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetTaskSupports() {
			// Returns the live list, not a copy; IlrRulesetSourceSupport.AddSupport reads it
			// directly, and adding to the returned list changes this taskset.
			return taskSupports;
		}
		#endregion

		#region Package methods
		/// <summary>
		/// Retrieves the zone for a specified action key.
		/// </summary>
		/// <param name="actionKey">The action key.</param>
		/// <returns>The correspondant zone.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		override public IlrSourceZone GetActionZone(IlrActionKey actionKey) {
			IIterator iter = new IteratorAdapter(taskSupports.GetEnumerator());
			while (iter.HasNext()) {
				IlrTaskSourceSupport ret = (IlrTaskSourceSupport)iter.Next();
				// Compares the task name with the key identifier using string value equality,
				// without checking key.type, and delegates to the first task that matches.
				if (ret.GetTaskName().Equals(actionKey.sourceIdentifier))
					return ret.GetActionZone(actionKey);
			}
			return null;
		}

		/// <summary>
		/// Retrieves the action key for a specified offset
		/// </summary>
		/// <param name="offset">The specified offset.</param>
		/// <returns>The action key, or null if the offset has no
		/// corresponding key.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		override public IlrActionKey GetActionKey(int offset) {
			if (taskSupports != null && taskSupports.Count > 1) {
				IIterator iter = new IteratorAdapter(taskSupports.GetEnumerator());
				while (iter.HasNext()) {
					IlrTaskSourceSupport ret = (IlrTaskSourceSupport)iter.Next();
					// Asks each task in insertion order and returns the first non-null key.
					IlrActionKey retVal = ret.GetActionKey(offset);
					if  (retVal != null)
						return retVal;
				}
			}
			return null;
		}
		#endregion
	}
}
#endregion
#region ILOG.CoreRuleEngine.Data.IlrPackageSourceSupport
namespace ILOG.CoreRuleEngine.Data
{
	/// <summary>
	/// Holds the position of a top-level package keyword and a list of
	/// defintion supports.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrPackageSourceSupport : IlrBlockSourceSupport {
		#region Fields 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IList defSupports;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates an IlrPackageSourceSupport object.
		/// <param name="keywordZone">The package name zone.</param>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPackageSourceSupport(string name, IlrSourceZone keywordZone) :
										base(name, keywordZone, "", "", null) {
			// The list may hold any block support, including nested packages, which
			// IlrRulesetSourceSupport.AddSupport flattens recursively.
			this.defSupports = new ArrayList();
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Adds a source support to the package.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddSupport(IlrBlockSourceSupport support) {
			// A null argument is ignored; order of addition is preserved.
			if (support != null)
				this.defSupports.Add(support);
		}

		/// <summary>
		/// Retrieves the package definition supports array.
		/// </summary>
		/// <returns>The IList.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList GetSupports() {
			return this.defSupports;
		}
		#endregion

		#region Package methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		override public IlrSourceZone GetActionZone(IlrActionKey actionKey) {
			IIterator iter = new IteratorAdapter(this.defSupports.GetEnumerator());

			while (iter.HasNext()) {
				IlrBlockSourceSupport bss = (IlrBlockSourceSupport)iter.Next();
				// Only direct children are compared with the key identifier, and the first match
				// answers through its own GetActionZone(key).
				if (bss.GetSourceIdentifier().Equals(actionKey.sourceIdentifier)) {
					return bss.GetActionZone(actionKey);
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		override public IlrActionKey GetActionKey(int offset) {
			if (this.defSupports != null && this.defSupports.Count > 1) {
				IIterator iter = new IteratorAdapter(this.defSupports.GetEnumerator());

				while (iter.HasNext()) {
					IlrBlockSourceSupport bss = (IlrBlockSourceSupport) iter.Next();
					// Children are asked in insertion order and the first non-null key is
					// returned; a nested package searches its own children through this same
					// override.
					IlrActionKey key = bss.GetActionKey(offset);
					if (key != null)
						return key;
				}
			}
			return null;
		}
		#endregion
	}
}
#endregion
