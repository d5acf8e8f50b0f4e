/*
 * Holds one runtime rule: its context class, packet name, short and package-qualified names,
 * properties, priority, conditions, actions, left-hand-side bindings and an optional else part.
 * Constructors create empty lists. AddCondition, AddAction, AddElseTest and AddElseAction append
 * to them in call order. MakeFactory later replays the data in that order through an
 * IlrFactoryMaker to rebuild an IlrRuleFactory. RemoveMetadata sets the lists to null; after that,
 * HasMetadata returns false, and the count, indexer and MakeFactory members that read those lists
 * throw NullReferenceException.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;

#pragma warning disable 1591

namespace ILOG.Rules
{

	/// <summary>
	/// Marked serializable, so every instance field is part of an instance's serialized form,
	/// including the lists, the else part and the package.
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RuleBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PropertyList properties;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflectClass contextClass;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string packetName;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string name;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string shortName;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string comments;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRtValue priority = null;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList conditions;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList actions;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList lhsBindings;
		
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object ruleNode = null;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrElseRule elsePart = null;
		
		/// <summary>
		/// Passes a null package, so name becomes ComputeFQName(definitionName, null) rather than a
		/// package-qualified name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleBase(IlrReflectClass contextClass_0, string packetName_1, string definitionName):this(contextClass_0, (IlrPackage) null, packetName_1, definitionName)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleBase(IlrReflectClass contextClass_0, IlrPackage pkg, string packetName_1, string definitionName)
		{
			// The capacities are only initial sizing hints; the lists grow as conditions, actions
			// and bindings are added.
			lhsBindings = new ArrayList(5);
			actions = new ArrayList(5);
			conditions = new ArrayList(4);
			properties = new PropertyList();
			contextClass = contextClass_0;
			// A null packet name leaves packetName null. IsInitiallyActivated then treats the rule
			// as active by default when no activation property is set.
			if (packetName_1 != null)
			{
				packetName = packetName_1;
			}
			shortName = definitionName;
			string pkgName = (pkg == null) ? null : pkg.name;
			// name carries the package qualification, while shortName keeps the unqualified form
			// that MakeFactory hands to the new IlrRuleFactory.
			name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
			definitionPackage = pkg;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleBase(IlrReflectClass contextClass_0, string name_1):this(contextClass_0, (IlrPackage) null, name_1)
		{
		}
		
		/// <summary>
		/// This overload takes no packet name, so packetName stays null for rules built through it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleBase(IlrReflectClass contextClass_0, IlrPackage pkg, string definitionName)
		{
			lhsBindings = new ArrayList(5);
			actions = new ArrayList(5);
			conditions = new ArrayList(4);
			properties = new PropertyList();
			contextClass = contextClass_0;
			name = shortName = definitionName;
			string pkgName = (pkg == null) ? null : pkg.name;
			name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
			definitionPackage = pkg;
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasMetadata()
		{
			// Presence of metadata is judged from the conditions list alone, which RemoveMetadata
			// nulls together with the other lists.
			return !(conditions == null);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveMetadata()
		{
			// Names, properties, context class, packet name and package survive this call; only
			// the rule body and priority are dropped.
			priority = null;
			conditions = null;
			actions = null;
			lhsBindings = null;
			elsePart = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetPacketName()
		{
			return packetName;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue GetPriority()
		{
			return priority;
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetName()
		{
			return name;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetShortName()
		{
			return shortName;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetFormalComment()
		{
			return comments;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PropertyList InternalGetProperties()
		{
			return properties;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetPropertyValue(string name_0)
		{
			return properties.Get(name_0, (object) null);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass GetContextClass()
		{
			return contextClass;
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsInitiallyActivated()
		{
			// An explicit activation property wins. Without one, a rule outside any packet starts
			// active and a rule in a packet starts inactive.
			PropertyListEntry entry = properties.Get("activation");
			if (entry == null)
			{
				return (packetName == null);
			}
			else
			{
				// Unboxing throws InvalidCastException if the stored activation value is not a
				// bool.
				return (System.Boolean) entry.Value;
			}
		}
		public string Name
		{
			get
			{
				return GetName();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRtClassCondition GetFirstCondition()
		{
			// Casts the first entry to a class condition. An empty list throws
			// ArgumentOutOfRangeException, and a different condition type throws
			// InvalidCastException.
			return (IlrRtClassCondition) conditions[0];
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetConditionCount()
		{
			return conditions.Count;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtCondition GetConditionAt(int index)
		{
			return (IlrRtCondition) conditions[index];
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddCondition(IlrRtCondition condition)
		{
			Collections.Add(conditions, condition);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetActionCount()
		{
			return actions.Count;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtStatement GetActionAt(int index)
		{
			return (IlrRtStatement) actions[index];
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrElseRule GetElsePart()
		{
			return elsePart;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddAction(IlrRtStatement action)
		{
			Collections.Add(actions, action);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddElseTest(IlrRtTest test)
		{
			if (elsePart == null)
			{
				// The else part is created lazily on first use, so a null elsePart means the rule
				// has no else branch; MakeFactory checks this before calling UseElse.
				elsePart = new IlrElseRule();
			}
			Collections.Add(elsePart.tests, test);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddElseAction(IlrRtStatement action)
		{
			if (elsePart == null)
			{
				elsePart = new IlrElseRule();
			}
			Collections.Add(elsePart.actions, action);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleFactory MakeFactory()
		{
			// Builds a fresh ruleset factory from the context class and targets its default
			// package, then delegates to the overload below.
			IlrRulesetFactory builder = new IlrRulesetFactory(contextClass);
			return MakeFactory(builder.GetDefaultPackage());
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleFactory MakeFactory(IlrPackageFactory pkgF)
		{
			IlrReflect reflect = pkgF.GetReflect();
			IlrRuleFactory rf = new IlrRuleFactory(reflect, pkgF, shortName);
			// The maker translates each runtime condition, value and statement into its factory
			// counterpart for this rule.
			IlrFactoryMaker maker = new IlrFactoryMaker(this, rf, pkgF);
			
			// Full properties copy.
			rf.GetProperties().PutAll(properties);
			// Properties, packet name and comment are copied before any condition or statement is
			// converted.
			rf.packetName = packetName;
			rf.formalComment = comments;

			// Conditions.
			int size = conditions.Count;
			IlrRtCondition condition;
			// Conditions are added in list order, so the rebuilt rule tests them in the same
			// sequence as the original.
			for (int i = 0; i < size; i++)
			{
				condition = (IlrRtCondition) conditions[i];
				rf.AddCondition(maker.MakeCondition(condition));
			}
			
			// Priority.
			if (priority != null)
			{
				// A null priority leaves the factory's own priority untouched.
				rf.priority = maker.MakeValue(priority);
			}
			
			// Actions.
			size = actions.Count;
			IlrRtStatement action;
			for (int i = 0; i < size; i++)
			{
				action = (IlrRtStatement) actions[i];
				rf.AddStatement(maker.MakeStatement(action));
			}
			
			// TimeCondition
			size = conditions.Count;
			// This second pass over the conditions appends timeout blocks after all regular
			// actions. For example, two actions and one time condition with actions yield the
			// statement order action1, action2, then the timeout block.
			for (int i = 0; i < size; i++)
			{
				condition = (IlrRtCondition) conditions[i];
				if (condition is IlrRtTimeCondition)
				{
					IlrRtTimeCondition tc = (IlrRtTimeCondition) condition;
					// A time condition without actions was still added as a condition in the first
					// loop, but it contributes no statement here.
					if (tc.actions != null)
					{
						// The timer id is taken from the time condition's name, which links the
						// timeout block to that condition.
						string timerId = tc.name;
						IlrStatement[] statements = maker.MakeStatements(tc.actions);
						rf.AddStatement(new IlrTimeOutBlock(timerId, statements));
					}
				}
			}
			
			// Else.
			if (elsePart != null)
			{
				// UseElse(true) is set even when the else action list is empty. Only
				// elsePart.actions are read here.
				rf.UseElse(true);
				ArrayList elseActions = elsePart.actions;
				size = elseActions.Count;
				for (int i = 0; i < size; i++)
				{
					action = (IlrRtStatement) elseActions[i];
					rf.AddElseStatement(maker.MakeStatement(action));
				}
			}
			
			return rf;
		}
		
  		//-----------------------------------------------------------------------
		// Rule package.
		//-----------------------------------------------------------------------
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackage definitionPackage;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPackage GetPackage()
		{
			return definitionPackage;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetPackage(IlrPackage pkg)
		{
			// Replacing the package does not recompute name, which keeps the qualification chosen
			// at construction.
			definitionPackage = pkg;
		}
		
		public PropertyList Properties
		{
			get
			{
				return InternalGetProperties();
			}
			
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string PacketName
		{
			get
			{
				return GetPacketName();
			}
			
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetLhsBindingCount()
		{
			return lhsBindings.Count;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrVariableBinding GetLhsBindingAt(int index)
		{
			// Throws InvalidCastException if a stored binding is not an IlrVariableBinding, and
			// ArgumentOutOfRangeException for an index outside zero to GetLhsBindingCount() minus
			// one.
			return (IlrVariableBinding) lhsBindings[index];
		}
	}
}
