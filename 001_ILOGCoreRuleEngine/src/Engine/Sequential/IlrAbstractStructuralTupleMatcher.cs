using System;
using System.ComponentModel;
using System.Collections;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine.Sequential{
	/// <summary> 		/// This class provides a starting point for implementing a structural tuple matcher. 		/// <br></br>
	/// <br></br>
	/// <h4>What is a Structural Tuple Matcher?</h4>
	/// <br></br>
	/// A structural tuple matcher is a matcher that is specialized for use with rulesets that can be treated as structural; this is a subset of all possible 		/// rulesets. 		/// <br></br>
	/// <br></br>
	/// <h4>Implementing a Structural Tuple Matcher</h4>
	/// <br></br>
	/// As with all tuple matchers, you can implement this class yourself, or you can use the tuple matcher code generation mechanism to produce one automatically. 		/// You also have the option to hand modify re-generate code. 		/// <br></br>
	/// <br></br>
	/// If you create code manually, you must implement all abstract methods in this class; the following ones are only called in these cases: 		/// <li>{@link #GetTestValue} (called if your rule set contains a test in which the Boolean type's isEqual() method is called) 		/// </li>
	/// <li>{@link #getLongValue} (you only need to implement this if your rule set contains a test in which the long type's isGreaterOrEqual() method is called) 		/// </li>
	/// <li>{@link #getIntValue} (you only need to implement this if your rule set contains a test in which the int type's isGreater() method is called) 		/// </li>
	/// <li>{@link #getDoubleValue} (you only need to implement this if your rule set contains a test in which the double type's isGreaterOrEqual() method is called) 		/// </li>
	/// <li>{@link #getObjectValue} (you only need to implement this if your rule set contains a test in which the String or Object 		/// types' isEqual() method is called) 		/// </li>
	/// <li>{@link #getFloatValue} (you only need to implement this if your rule set contains a float, java.lang.Float, short, or java.lang.Short action) 		/// </li>
	/// <li>{@link #runAction(int, boolean, ILOG.Rules.RuleInstance)} (you only need to implement this if your rule set contains an action) 		/// </li>
	/// <li>{@link #getTypeTestValue} (you only need to implement this if your rule set contains a test with a type test) 		/// </li>
	/// <br></br>
	/// <br></br>
	/// <h4>Rulesets That Cannot Be Compiled Into a Structural Tuple Matcher</h4>
	/// <br></br>
	/// Any ruleset that cannot be analyzed based on the above conditions is handled as a generic ruleset, namely with the generic tuple matcher. 		/// <br></br>
	/// <br></br>
	/// <h4>See Also</h4>
	/// <br></br>
	/// {@link ILOG.CoreRuleEngine.Compiler.IlrGenericTupleMatcher}<p>
	/// {@link ILOG.CoreRuleEngine.Compiler.IlrTupleMatcherGenerator}<p>
	/// {@link ILOG.CoreRuleEngine.Jitter.IlrStructuralTupleMatcher}<p> 		</p></p></p>
	/// </summary>
	/// <since>2.0</since>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrAbstractStructuralTupleMatcher : IlrAbstractTupleMatcher, IlrDynamicTupleMatcher, IlrTupleMatcher, IlrActionRunner, IlrSEQRTDriver
	{
		/// <summary> 		/// The virtual machine driving rule execution. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQRTMachine machine;

		/// <summary> 		/// A map between rule names and rule indices. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable ruleNameIndexMap;

		/// <summary> 		/// A map between rule indices and rules. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable ruleIndexNameMap;

		/// <summary> 		/// The set of activated rules: the bit at a rule index is true 		/// when that rule is activated. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private BitArray activatedRuleSet;

		/// <summary> 		/// A copy of the rule set as an array. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private RuleBase[] domainRules;

		/// <summary> 		/// If a match is done on a 1 to 1 structure (a tuple link having only one tuple): then 		/// the value of this field is the index value of the rule that uses this tuple. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ruleIdentifier;

		/// <summary> 		/// Gets the double value with the specified identifier. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract double GetDoubleValue(int value_id);

		/// <summary> 		/// Gets the float value with the specified identifier. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract float GetFloatValue(int value_id);

		/// <summary> 		/// Gets the int value with the specified identifier. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract int GetIntValue(int value_id);

		/// <summary> 		/// Gets the long value with the specified identifier. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract long GetLongValue(int value_id);

		/// <summary> 		/// Gets the object value with the specified identifier. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract Object GetObjectValue(int value_id);

		/// <summary> 		/// Gets the result of the test with the specified identifier. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool GetTestValue(int test_id);

		/// <summary> 		/// Gets the result of the type test with the specified identifier. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool GetTypeTestValue(int type_id);

		/// <summary> 		/// Runs the action with the specified identifier for the specified rule instance. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void RunAction(int action_id, bool delayed, RuleInstance instance);

		/// <summary> 		/// Creates an instance of an abstract structural tuple matcher. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractStructuralTupleMatcher() : base()
		{
			machine = new IlrSEQRTMachine(this);
			ruleNameIndexMap = new Hashtable();
			ruleIndexNameMap = new Hashtable();
			// Stays null until ActivateAllRules runs, so the activation methods cannot be used
			// before then.
			activatedRuleSet = null;
			domainRules = null;
			// -1 means no rule has fired yet in the current single-rule run.
			ruleIdentifier = -1;
		}

		/// <summary> 		/// Creates an instance of an abstract structural tuple matcher, without a jitter class driver. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractStructuralTupleMatcher(RuleEngineBase context):this(context, null)
		{}

		/// <summary> 		/// Creates an instance of an abstract structural tuple matcher, with a jitter class driver. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractStructuralTupleMatcher(RuleEngineBase context, IlrJitterClassDriver classDriver) : base(context, classDriver)
		{
			// This does the same setup as the parameterless constructor; changes to the initial
			// state must be made in both.
			machine = new IlrSEQRTMachine(this);
			ruleNameIndexMap = new Hashtable();
			ruleIndexNameMap = new Hashtable();
			activatedRuleSet = null;
			domainRules = null;
			ruleIdentifier = -1;
		}

		/// <summary> 		/// Determines whether this matcher is a structural tuple matcher. 		/// </summary>
		/// <returns> 	true or false. Returns true in this implementation, which is a structural tuple matcher. 		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsStructural()
		{
			// Always true for this class, because the type itself marks the matcher as structural.
			return true;
		}

		/// <summary> 		/// Adds a rule instance. Used only by subclasses implementing this matcher. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddRuleInstance(int rule_index, int priority, int arity, int action_id)
		{
			RuleEngineBase context = GetBaseContext();
			String ruleName = GetRuleName(rule_index);
			// Arity tells how many of the machine's current tuple objects become the instance
			// arguments, so it has to match the rule's tuple size.
			Object[] args = machine.GetTupleObjects(arity);
			RuleInstance instance = new RuleInstance(context, ruleName, args, priority);
			// The instance is queued rather than run now; its action runs later with action_id.
			machine.AddDelayedAction(instance, rule_index, action_id);
		}

		/// <summary> 		/// Gets a rule instance for the specified name with the specified priority and arity. Used only by subclasses implementing this matcher. 		/// </summary>
		/// <param name="ruleName">The name of the rule.</param>
		/// <param name="priority">The priority.</param>
		/// <param name="arity">The arity.</param>
		/// <returns> 	The specified rule instance. 		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal RuleInstance GetRuleInstance(String ruleName, int priority, int arity)
		{
			RuleEngineBase context = GetBaseContext();
			Object[] args = machine.GetTupleObjects(arity);
			RuleInstance ruleInstance = new RuleInstance(context, ruleName, args, priority);
			return ruleInstance;
		}

		/// <summary> 		/// Gets the rule instance for the specified index, priority, and arity. Used only by subclasses implementing this matcher. 		/// </summary>
		/// <param name="rule_index">The index of the rule.</param>
		/// <param name="priority">The priority.</param>
		/// <param name="arity">The arity.</param>
		/// <returns> 	The specified rule instance. 		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal RuleInstance GetRuleInstance(int rule_index, int priority, int arity)
		{
			String ruleName = GetRuleName(rule_index);
			return GetRuleInstance(ruleName, priority, arity);
		}

		/// <summary> 		/// Gets the rule index for the specified rule. 		/// </summary>
		/// <param name="rule">The rule.</param>
		/// <returns> 	The index of the rule. 		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int GetRuleIndex(RuleBase rule)
		{
			String ruleName = rule.GetName();
			return GetRuleIndex(ruleName);
		}

		/// <summary> 		/// Gets the index of the rule that is associated with the specified name. 		/// </summary>
		/// <param name="name">The name of the rule.</param>
		/// <returns> 	The index of the rule. 		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int GetRuleIndex(String name)
		{
			// The cast from int? to int throws when the name has no entry, so callers must pass
			// only names registered through AddRule.
			int? index = (int?) ILOG.J2CsMapping.Collections.Collections.Get(ruleNameIndexMap, name);
			return (int) index;
		}

		/// <summary> 		/// Gets the name of the rule with the specified index. 		/// </summary>
		/// <param name="index">The index of the rule.</param>
		/// <returns> 	The name of the rule. 		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal String GetRuleName(int index)
		{
			int? key = (int?) index;
			// Returns null for an index that was never added; no exception is raised here.
			String name = (String) ILOG.J2CsMapping.Collections.Collections.Get(ruleIndexNameMap, key);
			return name;
		}

		/// <summary> 		/// Adds a rule to this matcher. 		/// </summary>
		/// <param name="name">The name of the rule.</param>
		/// <param name="index">The index of the rule.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddRule(String name, int index)
		{
			int? value = index;
			// Both maps are written together so they stay inverse to each other. Re-adding a name
			// with a new index overwrites its forward entry but leaves the old index mapped to it
			// in the reverse map.
			ILOG.J2CsMapping.Collections.Collections.Put(ruleNameIndexMap, name, value);
			ILOG.J2CsMapping.Collections.Collections.Put(ruleIndexNameMap, value, name);
		}

		/// <summary> 		/// Determines whether the rule at the specified index has been activated. 		/// </summary>
		/// <param name="index">The index to check.</param>
		/// <returns> true if the rule has been activated, otherwise false</returns>
		/// <since>6.6.0</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool IsRuleActivated(int index)
		{
			return activatedRuleSet.Get(index);
		}

		/// <summary> 		/// Sets the program to execute in this machine. 		/// </summary>
		/// <param name="program">The program to execute.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetProgram(IlrSEQRTProgram program)
		{
			// The rule count comes from the distinct names added so far, so all AddRule calls must
			// come before SetProgram.
			int ruleCount = ruleNameIndexMap.Count;
			machine.SetProgram(program, ruleCount);
		}

		/// <summary> 		/// Activates the rules in a collection. 		/// </summary>
		/// <param name="rules">The rules to activate.</param>
		/// <since>6.6.0</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ActivateRules(ICollection rules)
		{
			IIterator ruleIt = new IteratorAdapter(rules.GetEnumerator());
			// Activation replaces rather than extends: every rule not named in the argument ends
			// up deactivated. An empty collection turns all rules off.
			activatedRuleSet.Clear();
			while (ruleIt.HasNext())
			{
				RuleBase rule = (RuleBase) ruleIt.Next();
				// Looks the rule up by its name. An unknown name finds no map entry, so the cast
				// to int fails instead of being skipped.
				int rule_id = GetRuleIndex(rule);
				activatedRuleSet.Set(rule_id, true);
			}
		}

		/// <summary> 		/// Activates the rules in an array. 		/// </summary>
		/// <param name="rules">The array of rules.</param>
		/// <since>6.6.0</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ActivateRules(RuleBase[] rules)
		{
			int length = rules.Length;
			activatedRuleSet.Clear();
			for (int i = 0; i < length; ++i)
			{
				RuleBase rule = rules[i];
				int rule_id = GetRuleIndex(rule);
				activatedRuleSet.Set(rule_id, true);
			}
		}

		/// <summary> 		/// Activates rules by specifying their names in a collection. 		/// </summary>
		/// <param name="names"> The names of the rules to activate.</param>
		/// <since>6.6.0</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ActivateNamedRules(ICollection names)
		{
			IIterator ruleIt = new IteratorAdapter(names.GetEnumerator());
			activatedRuleSet.Clear();
			while (ruleIt.HasNext())
			{
				String name = (String) ruleIt.Next();
				int rule_id = GetRuleIndex(name);
				activatedRuleSet.Set(rule_id, true);
			}
		}

		/// <summary> 		/// Activates rules by specifying their names in an array. 		/// </summary>
		/// <param name="names">The names of the rules to activate.</param>
		/// <since>6.6.0</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ActivateNamedRules(String[] names)
		{
			int length = names.Length;
			activatedRuleSet.Clear();
			for (int i = 0; i < length; ++i)
			{
				String name = names[i];
				int rule_id = GetRuleIndex(name);
				activatedRuleSet.Set(rule_id, true);
			}
		}

		/// <summary> 		/// Activates all the rules in this matcher. This is the default. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ActivateAllRules()
		{
			// The bit array is only created here, sized from the number of rules added so far.
			// IsRuleActivated, the Activate methods and DeactivateAllRules dereference
			// activatedRuleSet, so this method must run first. Rules added later get indices
			// outside the bits sized here.
			if (activatedRuleSet == null)
			{
				int size = ruleNameIndexMap.Count;
				activatedRuleSet = new BitArray(size);
			}
			activatedRuleSet.Fill();
		}

		/// <summary> 		/// Deactivates all the rules in this matcher. 		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DeactivateAllRules()
		{
			activatedRuleSet.Clear();
		}

		/// <summary> 		/// Gets all the rules in this matcher, regardless of whether they have been activated or not. 		/// </summary>
		/// <returns> 	The list of rules. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override RuleBase[] GetDomainRules()
		{
			// The array is built once and cached. Rules added after the first call are not
			// reflected, and every caller shares the same array instance.
			if (domainRules == null)
			{
				// Ordered by the key order of the hash table, not by rule index, so rules[i] need
				// not be the rule with index i.
				ISet keySet = new ListSet(ruleNameIndexMap.Keys);
				int size = ((ICollection) keySet).Count;
				IIterator nameIt = new IteratorAdapter(((IEnumerable) keySet).GetEnumerator());
				RuleBase[] rules = new RuleBase[size];
				RuleSetBase ruleSet = base.baseContext.GetRuleset();
				int j = 0;
				while (nameIt.HasNext())
				{
					String name = (String) nameIt.Next();
					// A name the ruleset does not know can leave a null entry in the array, since
					// the result is stored without a check.
					RuleBase rule = ruleSet.GetRule(name);
					rules[j++] = rule;
				}
				domainRules = rules;
			}
			return domainRules;
		}

		/// <summary> 		/// Matches the specified objects. 		/// </summary>
		/// <param name="objects">The objects to match.</param>
		/// <returns> 	The firing count. 		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override int MatchObjects(Object[] objects)
		{
			// Reset before each run so CheckRuleFiring starts fresh and records the first rule
			// that fires in this run.
			ruleIdentifier = -1;
			firingCount = 0;
			try
			{
				machine.SetTupleObjects(objects);
				// Single mode is set together with the passed objects. MatchWorkingMemory leaves
				// the mode as it is.
				machine.SetSingleMode(true);
				machine.Run(0);
			}
			catch (IlrFiringLimitReachedException)
			{ }
			catch (System.Exception exc)
			{
				UserRuntimeException re = new UserRuntimeException(exc);
				// Any other failure clears the machine state before rethrowing, so the next match
				// does not resume a broken run. The original exception is kept as the inner cause.
				machine.Clear();
				throw re;
			}
			finally
			{
				// Runs on every exit path, so no rule instance outlives a match.
				ruleInstance = null;
			}
			return firingCount;
		}

		/// <summary> 		/// Matches the working memory. 		/// </summary>
		/// <returns> 	The firing count. 		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MatchWorkingMemory()
		{
			ruleIdentifier = -1;
			firingCount = 0;
			try
			{
				// Runs on the tuple objects already in the machine, without setting new ones
				// first.
				machine.Run(0);
			}
			catch (IlrFiringLimitReachedException)
			{ }
			catch (System.Exception exc)
			{
				UserRuntimeException re = new UserRuntimeException(exc);
				machine.Clear();
				throw re;
			}
			finally
			{
				ruleInstance = null;
			}
			return firingCount;
		}

		/// <summary> 		/// Unless all rules are matched, stops matching when a rule other than the first matched one is reached. 		/// </summary>
		/// <param name="rule_id">The index of the rule.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void CheckRuleFiring(int rule_id)
		{
			// When not matching all rules, only one rule may fire per run. The first rule id seen
			// is remembered, and the first different id stops the run through the exception that
			// the Match methods catch. Repeated firings of that same rule are still allowed.
			if (!matchingAll)
			{
				if (ruleIdentifier == -1)
				{
					ruleIdentifier = rule_id;
				}
				else if (ruleIdentifier != rule_id)
				{
					throw new IlrFiringLimitReachedException();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual uint GetUIntValue(int value_id)
		{
			// These typed getters throw unless a subclass overrides the ones its ruleset uses.
			throw new RuntimeException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ulong GetULongValue(int value_id)
		{
			throw new RuntimeException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual decimal GetDecimalValue(int value_id)
		{
			throw new RuntimeException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual DateTime GetDateValue(int value_id)
		{
			throw new RuntimeException();
		}

		/// <summary> 		/// The sheet of bits that can be set to true or false. 		/// </summary>
		/// <since>7.0</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class BitArray
		{
			/// <summary> 		/// The array of ints (32 bits) with the true or false values set bit by bit. 		/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			int[] ints;

			/// <summary> 		/// The size of the sheet of bits. 		/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			int bitSize;

			/// <summary> 		/// Creates an instance of the bit sheet. 		/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public BitArray():this(0)
			{}

			/// <summary> 		/// Creates an instance of the bit sheet. 		/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public BitArray(int size)
			{
				// One word more than needed when size is a multiple of 32: for size 64,
				// GetIntIndex gives 2, so 3 ints are allocated. For size 0 the array still holds
				// one int.
				ints = new int[GetIntIndex(size) + 1];
				bitSize = size;
			}

			/// <summary> 		/// Returns the size of the bit sheet. 		/// </summary>
			/// <returns> 	An int specifying the size. 		/// </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int Size()
			{
				return bitSize;
			}

			/// <summary> 		/// Sets all bits in this bit sheet to false. 		/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Clear()
			{
				Arrays.Fill(ints, 0);
			}

			/// <summary> 		/// Sets all bits in this bit sheet to true. 		/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Fill()
			{
				// Sets every bit of every word, including the unused high bits of the last word
				// past bitSize. Get only stays correct because callers never ask for an index at
				// or beyond the size the array was built with.
				Arrays.Fill(ints, unchecked((int) (0xFFFFFFFF)));
			}

			/// <summary> 		/// Gets the value of the bit at the specified index. 		/// </summary>
			/// <param name="index">The index of the bit.</param>
			/// <returns> 	The value of the bit, true or false. 		/// </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public bool Get(int index)
			{
				int intIndex = GetIntIndex(index);
				int bitIndex = GetBitIndex(index, intIndex);
				// A negative index gives a negative intIndex and makes the array access throw. No
				// range check against bitSize is made here.
				return (ints[intIndex] & (0x1 << bitIndex)) != 0;
			}

			/// <summary> 		/// Sets the bit at the specified index to the specified value. 		/// </summary>
			/// <param name="index">The index of the bit.</param>
			/// <param name="bit">The value of the bit.</param>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Set(int index, bool bit)
			{
				int intIndex = GetIntIndex(index);
				int bitIndex = GetBitIndex(index, intIndex);
				if (bit)
				{
					// OR sets just this bit and leaves the other 31 bits of the word unchanged.
					ints[intIndex] |= (1 << bitIndex);
				}
				else
				{
					// AND with the inverted mask clears just this bit.
					ints[intIndex] &= (~ (1 << bitIndex));
				}
			}

			/// <summary> 		/// Gets the integer array index containing the specified bit index. 		/// </summary>
			/// <param name="index">The bit index.</param>
			/// <returns> 	The index of the array containing the bit representation of 		/// the specified index. 		/// </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public static int GetIntIndex(int index)
			{
				// Each int holds 32 bits, so shifting right by 5 divides by 32. Bit index 70 lies
				// in int 2.
				return index >> 5;
			}

			/// <summary> 		/// Gets the index of the bit representation of the specified index within the specified 		/// integer index. 		/// </summary>
			/// <param name="index">The bit index.</param>
			/// <param name="intIndex">The integer array index.</param>
			/// <returns> 	The bit index. 		/// </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public static int GetBitIndex(int index, int intIndex)
			{
				// The remainder of index divided by 32. For index 70 and intIndex 2 this gives 70
				// - 64 = 6.
				return index - (intIndex << 5);
			}
		}
	}
}
