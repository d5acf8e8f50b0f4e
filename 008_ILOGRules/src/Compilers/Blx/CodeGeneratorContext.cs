/*
 * Collects, for code generation, the conditions and the then/else actions of a rule as small
 * records that point at XML elements. It also keeps tables that map XML elements to variable
 * names. The Add methods append, prepend at index 0, or insert before an anchor action, so list
 * order depends on the call order and those flags. The query methods scan the lists linearly. The
 * priority variable name starts as a default and is changed only by one AddPriorityCondition
 * overload.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using ILOG.Rules;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;

namespace ILOG.Rules.Compilers.Blx
{

	public class CodeGeneratorContext
	{
		public enum ConditionType
		{
			Simple,
			Collect,
			Exists,
			Not,
			ExpressionBinding,
			PriorityBinding
		}

		public enum ActionType
		{
			Path,
			Setter,
			UpdateObject,
			UpdateContext,
			Variable,
			StartForeach,
			EndForeach
		}

		/// <summary>
		/// Which fields are filled depends on the type. A simple condition sets testNode with
		/// either inNode or fromNode, and a collect condition adds whereNode. An expression binding
		/// keeps its value in testNode. A priority binding sets either property or testNode.
		/// </summary>
		public class Condition
		{
			public ConditionType type;
			public string		identifier;
			public BomType		patternType;
			public XmlElement	testNode;	// tests node
			public XmlElement	whereNode;	// where inside collect
			public XmlElement	fromNode;	// from node for expression binding
			public XmlElement	inNode;
			public string		property;   // priority variable '?'

			public Condition(ConditionType t, string id, BomType pattern)
			{
				type = t;
				identifier = id;
				patternType = pattern;
			}
		}

		/// <summary>
		/// Which fields are filled depends on the type: Path sets actionPath, Setter sets setter,
		/// and Variable sets variableNode. StartForeach sets variableNode, patternType, inNode and
		/// variableAlias.
		/// </summary>
		public class Action
		{
			public ActionType	type;
			public string		variable;    // for variables, foreach...
			public XmlElement	actionPath;  // xml representation of actions
			public XmlElement	miscellaneous;
			public XmlElement	setter;      // For Setters
			public XmlElement	variableNode;// For Variables

			public int			statements;  // For Foreach.

			// For path action
			public XmlElement inNode;
			public BomType patternType;

			public string variableAlias;

			public Action(ActionType t, string var)
			{
				type = t;
				variable = var;
			}
		}

		/// <summary>
		/// Typed wrapper over the untyped List of CollectionBase. The copy constructors add the
		/// same Condition references rather than copies.
		/// </summary>
		public class ConditionCollection : System.Collections.CollectionBase
		{
			public ConditionCollection()
			{
			}

			public ConditionCollection(CodeGeneratorContext.ConditionCollection value)
			{
				this.AddRange(value);
			}

			public ConditionCollection(CodeGeneratorContext.Condition[] value)
			{
				this.AddRange(value);
			}

			public CodeGeneratorContext.Condition this[int index]
			{
				get
				{
					return ((CodeGeneratorContext.Condition)(this.List[index]));
				}
				set
				{
					this.List[index] = value;
				}
			}

			public int Add(CodeGeneratorContext.Condition value)
			{
				return this.List.Add(value);
			}

			public void AddRange(CodeGeneratorContext.Condition[] value)
			{
				if ((value == null))
				{
					throw new System.ArgumentNullException("value");
				}
				for (int i = 0; (i < value.Length); i = (i + 1))
				{
					this.Add(value[i]);
				}
			}

			public void AddRange(CodeGeneratorContext.ConditionCollection value)
			{
				if ((value == null))
				{
					throw new System.ArgumentNullException("value");
				}
				// The count is read once, so passing this collection to itself doubles it (3 items
				// become 6) instead of looping forever.
				int count = value.Count;
				for (int i = 0; (i < count); i = (i + 1))
				{
					this.Add(value[i]);
				}
			}

			public bool Contains(CodeGeneratorContext.Condition value)
			{
				return this.List.Contains(value);
			}

			public void CopyTo(CodeGeneratorContext.Condition[] array, int index)
			{
				this.List.CopyTo(array, index);
			}

			public int IndexOf(CodeGeneratorContext.Condition value)
			{
				return this.List.IndexOf(value);
			}

			public void Insert(int index, CodeGeneratorContext.Condition value)
			{
				this.List.Insert(index, value);
			}

			/// <summary>
			/// Removes the first entry equal to the value; for Condition, which does not override
			/// Equals, that means the same reference.
			/// </summary>
			public void Remove(CodeGeneratorContext.Condition value)
			{
				this.List.Remove(value);
			}
		}

		/// <summary>
		/// Same shape as ConditionCollection, but for actions.
		/// </summary>
		public class ActionCollection : System.Collections.CollectionBase
		{
			public ActionCollection()
			{
			}

			public ActionCollection(ActionCollection value)
			{
				this.AddRange(value);
			}

			public ActionCollection(CodeGeneratorContext.Action[] value)
			{
				this.AddRange(value);
			}

			public CodeGeneratorContext.Action this[int index]
			{
				get
				{
					return ((CodeGeneratorContext.Action)(this.List[index]));
				}
				set
				{
					this.List[index] = value;
				}
			}

			public int Add(CodeGeneratorContext.Action value)
			{
				return this.List.Add(value);
			}

			public void AddRange(CodeGeneratorContext.Action[] value)
			{
				if ((value == null))
				{
					throw new System.ArgumentNullException("value");
				}
				for (int i = 0; (i < value.Length); i = (i + 1))
				{
					this.Add(value[i]);
				}
			}

			public void AddRange(CodeGeneratorContext.ActionCollection value)
			{
				if ((value == null))
				{
					throw new System.ArgumentNullException("value");
				}
				// As in ConditionCollection, reading the count first makes self-append safe.
				int count = value.Count;
				for (int i = 0; (i < count); i = (i + 1))
				{
					this.Add(value[i]);
				}
			}

			public bool Contains(CodeGeneratorContext.Action value)
			{
				return this.List.Contains(value);
			}

			public void CopyTo(CodeGeneratorContext.Action[] array, int index)
			{
				this.List.CopyTo(array, index);
			}

			public int IndexOf(CodeGeneratorContext.Action value)
			{
				return this.List.IndexOf(value);
			}

			public void Insert(int index, CodeGeneratorContext.Action value)
			{
				this.List.Insert(index, value);
			}

			public void Remove(CodeGeneratorContext.Action value)
			{
				this.List.Remove(value);
			}
		}

		private ConditionCollection conditions = new ConditionCollection();
		/// <summary>
		/// Each element is mapped to itself, so the table acts as a set.
		/// </summary>
		private System.Collections.Hashtable inEvaluateConditions = new System.Collections.Hashtable();
		private ActionCollection actions = new ActionCollection();
		private ActionCollection elseActions = new ActionCollection();

		// some methods need to know the variables names
		private System.Collections.Hashtable variablesNodes = new System.Collections.Hashtable();
		// local variables of container actions
		private System.Collections.Hashtable localNodes = new System.Collections.Hashtable();

		/// <summary>
		/// Replaced only by the XmlElement overload of AddPriorityCondition.
		/// </summary>
		private string priorityName = "?var_Priority";

		public CodeGeneratorContext()
		{
		}

		public ConditionCollection Conditions
		{
			get
			{
				return conditions;
			}
		}

		public ActionCollection Actions
		{
			get
			{
				return actions;
			}
		}

		public ActionCollection ElseActions
		{
			get
			{
				return elseActions;
			}
		}


		public System.Collections.Hashtable InEvaluateConditions
		{
			get
			{
				return inEvaluateConditions;
			}
		}

		public System.Collections.Hashtable VariablesNodes
		{
			get
			{
				return variablesNodes;
			}
		}

		public System.Collections.Hashtable LocalNodes
		{
			get
			{
				return localNodes;
			}
		}

		// default var name
		public string PriorityName
		{
			get
			{
				return priorityName;
			}
		}

		/// <summary>
		/// Only the identifiers of simple and collect conditions count; names bound by expression
		/// or priority conditions are not found.
		/// </summary>
		public bool ContainsBinding(string name)
		{
			for (int i = 0; i < conditions.Count; ++i)
			{
				Condition c = conditions[i];
				if ((c.type == ConditionType.Simple) || (c.type == ConditionType.Collect))
				{
					if (name == c.identifier)
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool ContainsPriorityBinding()
		{
			for (int i = 0; i < conditions.Count; ++i)
			{
				Condition c = conditions[i];
				if (c.type == ConditionType.PriorityBinding)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first simple condition in list order whose pattern type compares equal with
		/// ==, so a prepended condition wins over earlier ones.
		/// </summary>
		public Condition GetSimpleBinding(BomType type)
		{
			foreach (Condition c in conditions)
			{
				if ((c.type == ConditionType.Simple)
					&& (type == c.patternType))
					return c;
			}
			return null;
		}

		/// <summary>
		/// The flag chooses which list is searched; an update in the other list is not seen.
		/// </summary>
		public bool ContainsUpdateAction(string name, bool elseAction)
		{
			IEnumerator e = elseAction ? this.ElseActions.GetEnumerator() : this.Actions.GetEnumerator();
			while (e.MoveNext())
			{
				Action a = (Action)e.Current;
				if (a.type == ActionType.UpdateObject)
				{
					if (name == a.variable)
						return true;
				}
			}
			return false;
		}


		/**** Adding Conditions ****/

		public void AddSimpleCondition(string identifier, BomType type, XmlElement tests, XmlElement inElt, bool prepend)
		{
			// Prepending puts the condition ahead of all earlier ones, so successive prepends end
			// up in reverse call order; for example, prepending A and then B gives [B, A].
			Condition c = new Condition(ConditionType.Simple, identifier, type);
			c.testNode = tests;
			c.inNode = inElt;
			if (prepend)
				conditions.Insert(0, c);
			else
				conditions.Add(c);
		}

		public void AddObjectCondition(string identifier, BomType type, XmlElement tests, XmlElement target, bool prepend)
		{
			// This is still typed Simple, so ContainsBinding and GetSimpleBinding see it, but it
			// records a fromNode instead of an inNode.
			Condition c = new Condition(ConditionType.Simple, identifier, type);
			c.testNode = tests;
			c.fromNode = target;
			if (prepend)
				conditions.Insert(0, c);
			else
				conditions.Add(c);
		}

		public void AddNotCondition(BomType type, XmlElement tests, XmlElement inElt, bool prepend)
		{
			// With no identifier, a not condition is never matched by ContainsBinding.
			Condition c = new Condition(ConditionType.Not, null, type);
			c.testNode = tests;
			c.inNode = inElt;
			if (prepend)
				conditions.Insert(0, c);
			else
				conditions.Add(c);
		}

		public void AddExistsCondition(BomType type, XmlElement tests, XmlElement inElt, bool prepend)
		{
			Condition c = new Condition(ConditionType.Exists, null, type);
			c.testNode = tests;
			c.inNode = inElt;
			if (prepend)
				conditions.Insert(0, c);
			else
				conditions.Add(c);
		}

		public void AddCollectCondition(string identifier, BomType type, XmlElement tests, XmlElement collElt, XmlElement where, XmlElement inElt, bool prepend)
		{
			Condition c = new Condition(ConditionType.Collect, identifier, type);
			c.testNode = tests;
			c.inNode = inElt;
			c.whereNode = where;
			if (prepend)
				conditions.Insert(0, c);
			else
				conditions.Add(c);

			// A later collect condition with the same element overwrites the name.
			if (collElt != null)
				variablesNodes[collElt] = identifier;
		}

		public void AddExpressionCondition(string identifier, XmlElement value)
		{
			// Expression bindings are always appended.
			Condition c = new Condition(ConditionType.ExpressionBinding, identifier, null);
			c.testNode = value;
			conditions.Add(c);
		}

		public void AddPriorityCondition(string name, string value)
		{
			// This overload keeps the value as text and leaves PriorityName unchanged.
			Condition c = new Condition(ConditionType.PriorityBinding, name, null);
			c.property = value;
			conditions.Add(c);
		}

		public void AddPriorityCondition(string name, XmlElement value)
		{
			Condition c = new Condition(ConditionType.PriorityBinding, name, null);
			// From here on, PriorityName returns this name.
			priorityName = name;
			c.testNode = value;
			conditions.Add(c);
		}

		public void AddInEvaluateCondition(XmlElement cond)
		{
			inEvaluateConditions[cond] = cond;
		}

		/**** Adding Actions ****/

		public Action AddActionPath(XmlElement action, bool elseAction)
		{
			// The returned action can serve as the anchor for AddVariableAction.
			Action a = new Action(ActionType.Path, null);
			a.actionPath = action;
			if (elseAction)
				this.ElseActions.Add(a);
			else
				this.Actions.Add(a);
			return a;
		}


		public void AddUpdateObjectAction(string varname, bool elseAction)
		{
			Action a = new Action(ActionType.UpdateObject, varname);
			if (elseAction)
				this.ElseActions.Add(a);
			else
				this.Actions.Add(a);
		}

		public void AddUpdateContextAction(bool elseAction)
		{
			Action a = new Action(ActionType.UpdateContext, null);
			if (elseAction)
				this.ElseActions.Add(a);
			else
				this.Actions.Add(a);
		}

		public void AddVariableAction(string varname, XmlElement obj, Action act, bool elseAction)
		{
			// The variable is inserted just before the anchor in the chosen list; for example, [P,
			// S] with anchor S becomes [P, V, S]. If the anchor is not in that list, IndexOf gives
			// -1 and the insert throws ArgumentOutOfRangeException.
			Action a = new Action(ActionType.Variable, varname);
			a.variableNode = obj;
			if (elseAction)
				this.ElseActions.Insert(this.ElseActions.IndexOf(act), a);
			else
				this.Actions.Insert(this.Actions.IndexOf(act), a);
			localNodes[obj] = varname;
		}

		public Action AddActionSetter(XmlElement elt, bool elseAction)
		{
			Action a = new Action(ActionType.Setter, null);
			a.setter = elt;
			if (elseAction)
				this.ElseActions.Add(a);
			else
				this.Actions.Add(a);
			return a;
		}

		public void AddStartForeach(string varname, string varalias, XmlElement elt, BomType pattern, XmlElement inNode, bool elseAction)
		{
			// The matching end is a separate EndForeach action with no link to this one, so
			// pairing rests on the order of calls.
			Action a = new Action(ActionType.StartForeach, varname);
			a.variableNode = elt;
			a.patternType = pattern;
			a.inNode = inNode;
			a.variableAlias = varalias;
			if (elseAction)
				this.ElseActions.Add(a);
			else
				this.Actions.Add(a);
		}

		public void AddEndForeach(bool elseAction)
		{
			Action a = new Action(ActionType.EndForeach, null);
			if (elseAction)
				this.ElseActions.Add(a);
			else
				this.Actions.Add(a);
		}

	}

}
