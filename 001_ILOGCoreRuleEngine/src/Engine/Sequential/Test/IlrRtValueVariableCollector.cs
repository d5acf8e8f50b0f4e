/*
 * Walks a tree of runtime rule values and gathers into a value set the sub-values that the tree
 * depends on: object values, variable bindings and, when enabled, whole field, element or
 * method-call nodes. Collect or GetVariables starts a walk by placing the target set in the
 * variables field. CollectQuick then hands each node to its ExploreValue, which calls back the
 * matching ExploreValue overload here. Each overload either adds its node through Add or recurses
 * into its children, steered by the stop flags and by an object reference tester. A stack of local
 * scopes, pushed and popped around collect-in-source values, keeps variables bound inside such
 * expressions out of the result, while tests go to the abstract CollectQuick(IlrRtTest) that
 * subclasses supply.
 */
using System.ComponentModel;
using System.Collections;


namespace  ILOG.CoreRuleEngine.Engine.Sequential.Test
{

	[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public abstract class IlrRtValueVariableCollector : ILOG.CoreRuleEngine.Engine.Base.IlrValueExplorer
	{
		/// <summary>
		/// Target set that Add writes to. It is set only while Collect runs, which swaps it in and
		/// restores the previous set afterwards.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal IlrRtValueSet variables;

		/// <summary>
		/// When true, field, static field, property, array length and array element nodes are added
		/// whole instead of walked into, if the tester reports that their object, array, indexes or
		/// arguments contain an object.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal bool stopOnElement;

		/// <summary>
		/// When true, method calls whose target or arguments the tester flags are added whole; for
		/// static method values this check runs only when the target is non-null.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal bool stopOnMethod;

		/// <summary>
		/// When true, non-local bindings without the lowest modifier bit are added themselves; when
		/// false, the walk looks through them to their bound value.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal bool stopOnVariable;

		/// <summary>
		/// Governs bindings with the lowest modifier bit set: they are added when true, and ignored
		/// entirely, value included, when false.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal bool stopOnRulesetVariable;

		/// <summary>
		/// Read only when stopOnVariable adds a binding; the binding's bound value is then walked
		/// as well, so both the binding and what it depends on reach the set.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal bool collectVariableValue;

		/// <summary>
		/// Decides, for the stop flags, whether a subexpression contains an object; both
		/// ContainsObject overloads forward to it.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal IlrRtValueObjectReferenceTester valueObjectReferenceTester;

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal IlrRtValueVariableIdentifier valueVariableIdentifier;

		/// <summary>
		/// Stack of scopes, each an ArrayList of values that count as local; the last entry is the
		/// innermost scope.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private System.Collections.ArrayList localVariableScopes;

		/// <summary>
		/// Shared empty result, so GetBindings returns a non-null array without allocating when it
		/// has nothing to return.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private static readonly ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding[] NO_OBJECT_BINDINGS = new ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding[0];

		/// <summary>
		/// Tests are not values, so each subclass decides how to walk one;
		/// ExploreValue(IlrRtTestValue) and CollectTestsQuick route here.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal abstract void CollectQuick(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test);

		/// <summary>
		/// Leaves the tester, the identifier and the scope stack null, and turns every flag off.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal IlrRtValueVariableCollector()
		{
			variables = null;
			stopOnElement = false;
			stopOnMethod = false;
			stopOnVariable = false;
			stopOnRulesetVariable = false;
			collectVariableValue = false;
			valueObjectReferenceTester = null;
			valueVariableIdentifier = null;
			localVariableScopes = null;
		}

		/// <summary>
		/// Sets defaults: bindings of both kinds are added as units, element and method stops are
		/// off, and a fresh identifier and an empty scope stack are created.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal IlrRtValueVariableCollector(IlrRtValueObjectReferenceTester tester)
		{
			variables = null;
			stopOnElement = false;
			stopOnMethod = false;
			stopOnVariable = true;
			stopOnRulesetVariable = true;
			collectVariableValue = false;
			valueObjectReferenceTester = tester;
			valueVariableIdentifier = new IlrRtValueVariableIdentifier();
			localVariableScopes = new System.Collections.ArrayList();
		}

		/// <summary>
		/// The identifier passed to every set that GetVariables creates.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IlrRtValueVariableIdentifier GetVariableIdentifier()
		{
			return valueVariableIdentifier;
		}

		/// <summary>
		/// These accessors read and write the flags directly; a change applies to the nodes
		/// explored after it.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool GetStopOnVariable()
		{
			return stopOnVariable;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetStopOnVariable(bool value)
		{
			stopOnVariable = value;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool GetStopOnRulesetVariable()
		{
			return stopOnRulesetVariable;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetStopOnRulesetVariable(bool value)
		{
			stopOnRulesetVariable = value;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool GetCollectVariableValue()
		{
			return collectVariableValue;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetCollectVariableValue(bool value)
		{
			collectVariableValue = value;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool GetStopOnElement()
		{
			return stopOnElement;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetStopOnElement(bool value)
		{
			stopOnElement = value;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool GetStopOnMethod()
		{
			return stopOnMethod;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetStopOnMethod(bool value)
		{
			stopOnMethod = value;
		}

		/// <summary>
		/// Opens a new innermost scope. It must be balanced by PopLocalVariableScope, as the
		/// collect-in-source overload does with try/finally.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void PushLocalVariableScope()
		{
			System.Collections.ArrayList scope = new System.Collections.ArrayList();
			J2CsMapping.Collections.Collections.Add(this.localVariableScopes, scope);
		}

		/// <summary>
		/// Adds to the innermost scope only, so the variable stops being local once that scope is
		/// popped. A scope must have been pushed first, since with an empty stack the index size -
		/// 1 is -1.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void PushLocalVariable(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue variable)
		{
			int size = localVariableScopes.Count;
			System.Collections.ArrayList scope= (System.Collections.ArrayList)localVariableScopes[size - 1];
			J2CsMapping.Collections.Collections.Add(scope, variable);
		}

		/// <summary>
		/// Searches from the innermost scope to the outermost and stops at the first hit;
		/// ArrayList.Contains compares with Equals. With scopes [[a], [b, c]], c is found on the
		/// first scan and a on the second; any other value gives false.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool IsLocalVariable(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value)
		{
			int s = localVariableScopes.Count;
			for (int i = s - 1; i >= 0; i--) {
				ArrayList scope = (ArrayList)localVariableScopes[i];
				if(scope.Contains(value)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Drops the innermost scope together with every variable pushed into it.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void PopLocalVariableScope()
		{
			int size = localVariableScopes.Count;
			J2CsMapping.Collections.Collections.RemoveAt(localVariableScopes, size - 1);
		}

		/// <summary>
		/// Returns the bindings of the object's condition whose bound value is that very object.
		/// Only test conditions and collect class conditions carry bindings here; any other
		/// condition, a null list or an empty list yields the shared empty array.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding[] GetBindings(ILOG.CoreRuleEngine.Engine.Base.IlrRtObjectValue obj0)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtCondition condition= obj0.condition;
			System.Collections.ArrayList bindings = null;
			if (condition is ILOG.CoreRuleEngine.Engine.Base.IlrRtTestCondition)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTestCondition tcondition= (ILOG.CoreRuleEngine.Engine.Base.IlrRtTestCondition)condition;
				bindings = tcondition.bindings;
			}
			else if (condition is ILOG.CoreRuleEngine.Engine.Base.IlrCollectClassCondition)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrCollectClassCondition ccondition= (ILOG.CoreRuleEngine.Engine.Base.IlrCollectClassCondition)condition;
				bindings = ccondition.collectBindings;
			}
			if (bindings == null)
				return NO_OBJECT_BINDINGS;
			int size = bindings.Count;
			if (size == 0)
				return NO_OBJECT_BINDINGS;
			System.Collections.ArrayList objectBindings = new System.Collections.ArrayList();
			for (int i = 0; i < size; i++)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding binding= (ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding)bindings[i];
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren= binding.value_ren;
				// Casting to object compares references, so a different value that is merely equal
				// does not match. With bindings a->obj, b->other and c->obj, the result is [a, c].
				if ((object)value_ren == (object)obj0)
					J2CsMapping.Collections.Collections.Add(objectBindings, binding);
			}
			int s = objectBindings.Count;
			ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding[] result = new ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding[s];
			// ToArray fills the array pre-sized to the match count, which may be zero.
			return (ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding[])J2CsMapping.Collections.Collections.ToArray(objectBindings, (object[])result);
		}

		/// <summary>
		/// Walks value and adds what it finds to the given set.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Collect(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value, IlrRtValueSet variables)
		{
			// Saving the old set and restoring it in finally lets Collect be called again from
			// inside a walk. It also puts the previous set back when the walk throws.
			IlrRtValueSet oldVariables= this.variables;
			try
			{
				this.variables = variables;
				CollectQuick(value);
			}
			finally
			{
				this.variables = oldVariables;
			}
		}

		/// <summary>
		/// Walks value into a new set built with this collector's identifier and returns that set.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IlrRtValueSet GetVariables(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value)
		{
			IlrRtValueSet variables = new IlrRtValueSet(valueVariableIdentifier);
			Collect(value, variables);
			return variables;
		}

		/// <summary>
		/// Double dispatch: the value calls back the ExploreValue overload for its own type, and
		/// that overload chooses whether to add or recurse. Overloads with optional children check
		/// for null before calling here.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal void CollectQuick(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value)
		{
			value.ExploreValue(this);
		}

		/// <summary>
		/// Walks each element in array order.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal void CollectQuick(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] values)
		{
			int size = values.Length;
			for (int i = 0; i < size; i++)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value= values[i];
				CollectQuick(value);
			}
		}

		/// <summary>
		/// Walks the initial values of a new array, which may nest. A value is walked directly, a
		/// value array is walked element by element, and a nested collection is handled by
		/// recursion, so lists of any depth are covered. Null entries are skipped, and any other
		/// element type raises RuntimeException.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		void CollectInitValuesQuick(System.Collections.ICollection values)
		{
			ILOG.J2CsMapping.Collections.IIterator it = new ILOG.J2CsMapping.Collections.IteratorAdapter(values.GetEnumerator());
			while (it.HasNext())
			{
				object obj= it.Next();
				if (obj != null)
				{
					if (obj is ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)
					{
						ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value= (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)obj;
						CollectQuick(value);
					}
					else if (obj is ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[])
					{
						ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] valueArray = (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[])obj;
						CollectQuick(valueArray);
					}
					else if (obj is System.Collections.ICollection)
					{
						System.Collections.ICollection collection = (System.Collections.ICollection)obj;
						CollectInitValuesQuick(collection);
					}
					else
					{
						throw new J2CsMapping.RuntimeException();
					}
				}
			}
		}

		/// <summary>
		/// Casts each entry to IlrRtTest and hands it to the subclass's test walk, in list order.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal void CollectTestsQuick(System.Collections.ArrayList tests)
		{
			int size = tests.Count;
			for (int i = 0; i < size; i++)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test= (ILOG.CoreRuleEngine.Engine.Base.IlrRtTest)tests[i];
				CollectQuick(test);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool ContainsObject(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value)
		{
			return valueObjectReferenceTester.ContainsObject(value);
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool ContainsObject(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] values)
		{
			return valueObjectReferenceTester.ContainsObject(values);
		}

		/// <summary>
		/// Needs a walk in progress, since variables is only set by Collect.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Add(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue variable)
		{
			variables.Add(variable);
		}

		/// <summary>
		/// Constants, context values and instance values have no children here and add nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtConstantValue value)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtContextValue value)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceValue value)
		{
			return null;
		}

		/// <summary>
		/// Bindings found in any local scope are skipped outright. For the others, the lowest
		/// modifier bit chooses which flag applies. With the constructor defaults, a binding with
		/// modifier 0 is added and its value is not walked; with stopOnVariable off, its value is
		/// walked instead and the binding is not added.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding value)
		{
			if (!IsLocalVariable(value))
			{
				if ((value.modifier & 1) != 0)
				{
					if (stopOnRulesetVariable)
					{
						Add(value);
					}
				}
				else if (stopOnVariable)
				{
					// The bound value is walked only on request; the binding is added either way.
					if (this.collectVariableValue)
					{
						ILOG.CoreRuleEngine.Engine.Base.IlrRtValue vv = value.value_ren;
						if (vv != null)
						{
							CollectQuick(vv);
						}
					}
					Add(value);
				}
				else
				{
					// Looking through the binding: the variables of its bound value stand in for
					// it, and a binding with no value contributes nothing.
					ILOG.CoreRuleEngine.Engine.Base.IlrRtValue vv = value.value_ren;
					if (vv != null)
					{
						CollectQuick(vv);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Cast, as and unary values are transparent; only their single operand is walked.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtCastValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue operand= value.value_ren;
			CollectQuick(operand);
			return null;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtAsValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue operand= value.value_ren;
			CollectQuick(operand);
			return null;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue operand= value.value_ren;
			CollectQuick(operand);
			return null;
		}

		/// <summary>
		/// Both operands are walked, first then second.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue first= value.first;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue second= value.second;
			CollectQuick(first);
			CollectQuick(second);
			return null;
		}

		/// <summary>
		/// Adds the length node as one unit when element stops are on and the tester flags the
		/// array; otherwise the array expression is walked.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayLength value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue array= value.array;
			if (stopOnElement && ContainsObject(array))
			{
				Add(value);
			}
			else
			{
				CollectQuick(array);
			}
			return null;
		}

		/// <summary>
		/// The node is added whole if the array or any index is flagged, and its children are then
		/// not walked; otherwise the array and then the indexes are walked.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayElement value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue array= value.array;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] indexes= value.indexes;
			if (stopOnElement)
			{
				if (ContainsObject(array) || ContainsObject(indexes))
				{
					Add(value);
					return null;
				}
			}
			CollectQuick(array);
			CollectQuick(indexes);
			return null;
		}

		/// <summary>
		/// Object values are leaves. They are added unless they sit in a local scope, as the
		/// collected and container objects of a collect-in-source value do while its tests run.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtObjectValue value)
		{
			if (!IsLocalVariable(value))
			{
				Add(value);
			}
			return null;
		}

		/// <summary>
		/// Walks value.evt0; the node itself adds nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtEventTimeValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue evt= value.evt0;
			CollectQuick(evt);
			return null;
		}

		/// <summary>
		/// A null objectValue leaves nothing to walk or add.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtStaticFieldValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue objectValue= value.objectValue;
			if (objectValue != null)
			{
				if (stopOnElement && ContainsObject(objectValue))
				{
					Add(value);
				}
				else
				{
					CollectQuick(objectValue);
				}
			}
			return null;
		}

		/// <summary>
		/// objectValue is used without a null check here, unlike in the static-field and property
		/// overloads.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtFieldValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue objectValue= value.objectValue;
			if (stopOnElement && ContainsObject(objectValue))
			{
				Add(value);
			}
			else
			{
				CollectQuick(objectValue);
			}
			return null;
		}

		/// <summary>
		/// Same rule as for fields, but a null object is skipped both in the stop check and in the
		/// walk.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtComponentPropertyValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue objectValue= value.objectValue;
			if (stopOnElement && objectValue != null && ContainsObject(objectValue))
			{
				Add(value);
			}
			else if (objectValue != null)
			{
				CollectQuick(objectValue);
			}
			return null;
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so the arguments are checked even when objectValue is
		/// null. With objectValue null and a flagged argument, the node is still added whole.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtIndexedComponentPropertyValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue objectValue= value.objectValue;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] arguments= value.arguments;
			if (stopOnElement)
			{
				if (objectValue != null && ContainsObject(objectValue) || ContainsObject(arguments))
				{
					Add(value);
					return null;
				}
			}
			if (objectValue != null)
			{
				CollectQuick(objectValue);
			}
			CollectQuick(arguments);
			return null;
		}

		/// <summary>
		/// Tests go to the subclass's abstract CollectQuick overload.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtTestValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test= value.GetTest();
			CollectQuick(test);
			return null;
		}

		/// <summary>
		/// The method stop is checked only when there is a target object. With a null target the
		/// arguments are always walked, even when stopOnMethod is on and the tester would flag
		/// them.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrStaticMethodValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue objectValue= value.objectValue;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] arguments= value.arguments;
			if (objectValue != null)
			{
				if (stopOnMethod)
				{
					if (ContainsObject(objectValue) || ContainsObject(arguments))
					{
						Add(value);
						return null;
					}
				}
				CollectQuick(objectValue);
				CollectQuick(arguments);
			}
			else
			{
				CollectQuick(arguments);
			}
			return null;
		}

		/// <summary>
		/// Unlike the static method overload, this one uses objectValue without a null check.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrMethodValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue objectValue= value.objectValue;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] arguments= value.arguments;
			if (stopOnMethod)
			{
				if (ContainsObject(objectValue) || ContainsObject(arguments))
				{
					Add(value);
					return null;
				}
			}
			CollectQuick(objectValue);
			CollectQuick(arguments);
			return null;
		}

		/// <summary>
		/// Function calls and constructors have only arguments to walk.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrFunctionValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] arguments= value.arguments;
			CollectQuick(arguments);
			return null;
		}

		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtNewInstanceValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] arguments= value.arguments;
			CollectQuick(arguments);
			return null;
		}

		/// <summary>
		/// The size arguments and the initial values are both optional, and each is walked only
		/// when present.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtNewArrayInstanceValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] arguments= value.arguments;
			System.Collections.IList initValues= value.GetInitValuesAsVector();
			if (arguments != null)
			{
				CollectQuick(arguments);
			}
			if (initValues != null)
			{
				CollectInitValuesQuick(initValues);
			}
			return null;
		}

		/// <summary>
		/// Walks the left bound, then the right.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtIntervalValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue leftValue= value.GetLeftValue();
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue rightValue= value.GetRightValue();
			CollectQuick(leftValue);
			CollectQuick(rightValue);
			return null;
		}

		/// <summary>
		/// Walks the accessed object; the access itself adds nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtPropertyAccessValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue obj= value.obj0;
			CollectQuick(obj);
			return null;
		}

		/// <summary>
		/// The container and source are walked in the enclosing scope, so their variables are
		/// collected as usual. The object part and the collection part are then walked in two
		/// separate scopes, each seeded with its own object. That makes those objects, and the
		/// bindings declared in each part, local, which keeps them out of the result.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtCollectInSourceValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue container= value.container;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue source= value.source;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtObjectValue collectedObject= value.collectedObject;
			ILOG.CoreRuleEngine.Engine.Base.IlrRtObjectValue containerObject= value.containerObject;
			System.Collections.ArrayList objectBindings= value.objectBindings;
			System.Collections.ArrayList objectTests= value.objectTests;
			System.Collections.ArrayList collectionBindings= value.collectionBindings;
			System.Collections.ArrayList collectionTests= value.collectionTests;
			CollectQuick(container);
			CollectQuick(source);
			PushLocalVariableScope();
			try
			{
				PushLocalVariable(collectedObject);
				CollectLocalBindingsQuick(objectBindings);
				CollectTestsQuick(objectTests);
			}
			finally
			{
				// Popping in finally keeps the scope stack balanced if the walk throws.
				PopLocalVariableScope();
			}
			// The collection part gets a fresh scope, so bindings of the object part are no longer
			// local here.
			PushLocalVariableScope();
			try
			{
				PushLocalVariable(containerObject);
				CollectLocalBindingsQuick(collectionBindings);
				CollectTestsQuick(collectionTests);
			}
			finally
			{
				PopLocalVariableScope();
			}
			return null;
		}

		/// <summary>
		/// Each binding's value is walked before the binding becomes local, so references to
		/// earlier bindings in the list count as local. With [x = v, y = x + 1], v is walked while
		/// x is not yet pushed; then, inside y's value, x is local and skipped.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		void CollectLocalBindingsQuick(System.Collections.ArrayList bindings)
		{
			int size = bindings.Count;
			for (int i = 0; i < size; i++)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding binding= (ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding)bindings[i];
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value= binding.value_ren;
				if (value != null)
				{
					CollectQuick(value);
				}
				// Pushed into the innermost scope, which the caller opened and will pop.
				PushLocalVariable(binding);
			}
		}

		/// <summary>
		/// Scope values are not explored and add nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtScopeValue value)
		{
			return null;
		}
	}
}
