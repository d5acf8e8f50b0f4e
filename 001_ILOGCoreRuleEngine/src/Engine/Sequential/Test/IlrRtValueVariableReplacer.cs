/*
 * Rewrites a tree of runtime values by swapping variable bindings and object values for
 * replacements registered in two hashtables. Each ExploreValue overload visits one node kind,
 * rewrites its children through ReplaceVariables, and compares the results by reference. The
 * original node is returned when nothing changed, and a new node with the same non-child fields is
 * built otherwise. Unchanged subtrees are therefore shared, not copied. Register replacements
 * before exploring; tests are delegated to the abstract ReplaceVariables(IlrRtTest) that
 * subclasses supply.
 */
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
	internal abstract class IlrRtValueVariableReplacer : ILOG.CoreRuleEngine.Engine.Base.IlrValueExplorer
	{
		/// <summary>
		/// Holds the replacement for each variable binding; Hashtable compares keys with the keys'
		/// own Equals and GetHashCode. A later AddVariableReplacement for the same key overwrites
		/// the earlier one.
		/// </summary>
		private System.Collections.IDictionary localVariableBindingScopes;
		private System.Collections.IDictionary localObjectBindingScopes;
		internal abstract ILOG.CoreRuleEngine.Engine.Base.IlrRtTest ReplaceVariables(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest ilrrttest);
		internal IlrRtValueVariableReplacer()
		{
			this.localVariableBindingScopes = new System.Collections.Hashtable();
			this.localObjectBindingScopes = new System.Collections.Hashtable();
		}
		public void PushLocalBindingScope()
		{
		}
		public void AddVariableReplacement(ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding initial, ILOG.CoreRuleEngine.Engine.Base.IlrRtValue replacement)
		{
			// The indexer assigns rather than adds, so a duplicate key replaces the stored value
			// instead of throwing.
			this.localVariableBindingScopes[initial] = replacement;
		}
		public void AddObjectReplacement(ILOG.CoreRuleEngine.Engine.Base.IlrRtObjectValue initial, ILOG.CoreRuleEngine.Engine.Base.IlrRtValue replacement)
		{
			this.localObjectBindingScopes[initial] = replacement;
		}
		public void PushLocalBinding(ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding initial, ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding removed)
		{
		}
		public ILOG.CoreRuleEngine.Engine.Base.IlrRtValue GetLocalVariableBinding(ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding initial)
		{
			// Hashtable returns null for a missing key, and the ExploreValue overloads read null
			// as "no replacement".
			object obj = this.localVariableBindingScopes[initial];
			return (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)obj;
		}
		public ILOG.CoreRuleEngine.Engine.Base.IlrRtValue GetLocalObjectBinding(ILOG.CoreRuleEngine.Engine.Base.IlrRtObjectValue initial)
		{
			return (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)this.localObjectBindingScopes[initial];
		}
		public void PopLocalBindingScope()
		{
		}
		public ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ReplaceVariables(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value)
		{
			// Double dispatch: the node calls back the ExploreValue overload for its own kind.
			// value must be non-null because a method is called on it.
			return (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)value.ExploreValue(this);
		}
		public ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] ReplaceVariables(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] values)
		{
			int count = values.Length;
			// A new array is always returned, even when every element is unchanged; callers use
			// AreIdentical instead of comparing arrays by reference.
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] array = new ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[count];
			for (int i = 0; i < count; i++)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value = values[i];
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value);
				array[i] = ilrRtValue;
			}
			return array;
		}
		public System.Collections.ArrayList ReplaceValuesVariables(System.Collections.IList values)
		{
			int count = values.Count;
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList(count);
			for (int i = 0; i < count; i++)
			{
				// Each element must be an IlrRtValue, or the cast throws InvalidCastException.
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value = (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)values[i];
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value);
				arrayList.Add(ilrRtValue);
			}
			return arrayList;
		}
		public System.Collections.ArrayList ReplaceTestsVariables(System.Collections.IList tests)
		{
			int count = tests.Count;
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList(count);
			for (int i = 0; i < count; i++)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTest ilrrttest = (ILOG.CoreRuleEngine.Engine.Base.IlrRtTest)tests[i];
				ILOG.CoreRuleEngine.Engine.Base.IlrRtTest value = this.ReplaceVariables(ilrrttest);
				ILOG.J2CsMapping.Collections.Collections.Add(arrayList, value);
			}
			return arrayList;
		}
		/// <summary>
		/// Compares element by element with reference equality, because the parameters are typed
		/// object. So a fresh array holding the same references as the original counts as
		/// identical. For example, {a, b} against a new {a, b} is true, and {a, b} against {a, c}
		/// is false.
		/// </summary>
		internal bool AreIdentical(object[] first, object[] second)
		{
			if (first == second)
			{
				return true;
			}
			int firstLength = first.Length;
			int secondLength = second.Length;
			if (firstLength != secondLength)
			{
				return false;
			}
			for (int i = 0; i < firstLength; i++)
			{
				object firstElement = first[i];
				object secondElement = second[i];
				if (firstElement != secondElement)
				{
					return false;
				}
			}
			return true;
		}
		internal bool AreIdentical(System.Collections.IList first, System.Collections.IList second)
		{
			if (first == second)
			{
				return true;
			}
			int count = first.Count;
			int count2 = second.Count;
			if (count != count2)
			{
				return false;
			}
			for (int i = 0; i < count; i++)
			{
				object firstElement = first[i];
				object secondElement = second[i];
				if (firstElement != secondElement)
				{
					return false;
				}
			}
			return true;
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtConstantValue value)
		{
			return value;
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtContextValue value)
		{
			return value;
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceValue value)
		{
			return value;
		}
		/// <summary>
		/// A mapped replacement wins and is returned in place of the binding itself.
		/// </summary>
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue localVariableBinding = this.GetLocalVariableBinding(value);
			if (localVariableBinding != null)
			{
				return localVariableBinding;
			}
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ = value.value_ren;
			if (value_ == null)
			{
				return value;
			}
			this.ReplaceVariables(value_);
			return value;
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtCastValue value)
		{
			// The cast node is rebuilt only if its inner value changed; type and operator are
			// carried over unchanged.
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.value_ren);
			if (ilrRtValue == value.value_ren)
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectClass type = value.type;
			ILOG.CoreRuleEngine.Factory.IlrUnaryOperator operat = value.operat;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtCastValue(type, ilrRtValue, operat);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtAsValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.value_ren);
			if (ilrRtValue == value.value_ren)
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectClass type = value.type;
			ILOG.CoreRuleEngine.Factory.IlrUnaryOperator operat = value.operat;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtAsValue(type, ilrRtValue, operat);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.value_ren);
			if (ilrRtValue == value.value_ren)
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrUnaryOperator operat = value.operat;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryValue(ilrRtValue, operat);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.first);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue2 = this.ReplaceVariables(value.second);
			// Both operands are rewritten before the check, so a change on either side alone
			// yields a new binary node.
			if (ilrRtValue == value.first && ilrRtValue2 == value.second)
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrBinaryOperator operat = value.operat;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryValue(ilrRtValue, ilrRtValue2, operat);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayLength value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.array);
			if (ilrRtValue == value.array)
			{
				return value;
			}
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayLength(ilrRtValue);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayElement value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.array);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] array = this.ReplaceVariables(value.indexes);
			// Both the array expression and every index must be unchanged for the original node to
			// be kept.
			if (ilrRtValue == value.array && this.AreIdentical(array, value.indexes))
			{
				return value;
			}
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayElement(ilrRtValue, array);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtObjectValue value)
		{
			// Object values are leaves here; only a mapping in the object table can change them.
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue localObjectBinding = this.GetLocalObjectBinding(value);
			if (localObjectBinding != null)
			{
				return localObjectBinding;
			}
			return value;
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtEventTimeValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.evt0);
			if (ilrRtValue == value.evt0)
			{
				return value;
			}
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtEventTimeValue(ilrRtValue);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtStaticFieldValue value)
		{
			// A static field with no object expression has nothing to rewrite, and skipping it
			// avoids exploring null.
			if (value.objectValue == null)
			{
				return value;
			}
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.objectValue);
			if (ilrRtValue == value.objectValue)
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectField @field = value.field;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtStaticFieldValue(@field, ilrRtValue);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtFieldValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.objectValue);
			if (ilrRtValue == value.objectValue)
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectField @field = value.field;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtFieldValue(ilrRtValue, @field);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtComponentPropertyValue value)
		{
			// A null object expression maps to null, which equals the original null, so such a
			// node comes back unchanged without exploring anything.
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = ((value.objectValue == null) ? null : this.ReplaceVariables(value.objectValue));
			if (ilrRtValue == value.objectValue)
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectComponentProperty property = value.property;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtComponentPropertyValue(ilrRtValue, property);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtIndexedComponentPropertyValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = ((value.objectValue == null) ? null : this.ReplaceVariables(value.objectValue));
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] array = this.ReplaceVariables(value.arguments);
			if (ilrRtValue == value.objectValue && this.AreIdentical(array, value.arguments))
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectIndexedComponentProperty index = value.index;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtIndexedComponentPropertyValue(ilrRtValue, index, array);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtTestValue value)
		{
			// The nested test goes through the subclass's ReplaceVariables(IlrRtTest), and a new
			// test value is built only if that returns a different test.
			ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = value.GetTest();
			ILOG.CoreRuleEngine.Engine.Base.IlrRtTest ilrRtTest = this.ReplaceVariables(test);
			if (ilrRtTest == test)
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflect reflect = value.reflect;
			ILOG.CoreRuleEngine.Factory.IlrReflectClass type = value.type;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtTestValue(reflect, type, ilrRtTest);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrStaticMethodValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] array = this.ReplaceVariables(value.arguments);
			// Without an object expression only the arguments decide whether the node is rebuilt;
			// a rebuilt node passes null for the object again.
			if (value.objectValue == null)
			{
				if (this.AreIdentical(array, value.arguments))
				{
					return value;
				}
				ILOG.CoreRuleEngine.Factory.IlrReflectMethod method = value.method;
				return new ILOG.CoreRuleEngine.Engine.Base.IlrStaticMethodValue(method, array, null);
			}
			else
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.objectValue);
				if (ilrRtValue == value.objectValue && this.AreIdentical(array, value.arguments))
				{
					return value;
				}
				ILOG.CoreRuleEngine.Factory.IlrReflectMethod method2 = value.method;
				return new ILOG.CoreRuleEngine.Engine.Base.IlrStaticMethodValue(method2, array, ilrRtValue);
			}
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrMethodValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.objectValue);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] array = this.ReplaceVariables(value.arguments);
			if (ilrRtValue == value.objectValue && this.AreIdentical(array, value.arguments))
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectMethod method = value.method;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrMethodValue(ilrRtValue, method, array);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrFunctionValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] array = this.ReplaceVariables(value.arguments);
			if (this.AreIdentical(array, value.arguments))
			{
				return value;
			}
			IlrFunction function = value.function;
			ILOG.CoreRuleEngine.Factory.IlrReflectClass type = value.type;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrFunctionValue(function, type, array);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtNewInstanceValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] array = this.ReplaceVariables(value.arguments);
			if (this.AreIdentical(array, value.arguments))
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectConstructor constructor = value.constructor;
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtNewInstanceValue(constructor, array);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtNewArrayInstanceValue value)
		{
			// The node has two shapes. With no initializer list its arguments are rewritten. With
			// one, the initializer values are rewritten and the lengths are passed on as they are.
			System.Collections.IList initValuesAsVector = value.GetInitValuesAsVector();
			if (initValuesAsVector == null)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] array = this.ReplaceVariables(value.arguments);
				if (this.AreIdentical(array, value.arguments))
				{
					return value;
				}
				ILOG.CoreRuleEngine.Factory.IlrReflectClass type = value.type;
				ILOG.CoreRuleEngine.Factory.IlrReflectClass componentType = value.componentType;
				bool realArray = value.GetRealArray();
				int dimension = value.GetDimension();
				ILOG.CoreRuleEngine.Engine.Base.IlrRtNewArrayInstanceValue newArrayValue = new ILOG.CoreRuleEngine.Engine.Base.IlrRtNewArrayInstanceValue(type, componentType, array, dimension);
				// The constructor does not take the real-array flag, so it is copied onto the new
				// node afterwards; leaving this out would lose the flag on rebuilt arrays.
				newArrayValue.SetRealArray(realArray);
				return newArrayValue;
			}
			System.Collections.ArrayList arrayList = this.ReplaceValuesVariables(initValuesAsVector);
			// Reference comparison per element, as with arrays, since ReplaceValuesVariables
			// always returns a new list.
			if (this.AreIdentical(arrayList, initValuesAsVector))
			{
				return value;
			}
			ILOG.CoreRuleEngine.Factory.IlrReflectClass type2 = value.type;
			ILOG.CoreRuleEngine.Factory.IlrReflectClass componentType2 = value.componentType;
			bool realArray2 = value.GetRealArray();
			int dimension2 = value.GetDimension();
			System.Collections.IList lengths = value.GetLengths();
			ILOG.CoreRuleEngine.Engine.Base.IlrRtNewArrayInstanceValue initializedArrayValue = new ILOG.CoreRuleEngine.Engine.Base.IlrRtNewArrayInstanceValue(type2, componentType2, dimension2, lengths, arrayList);
			initializedArrayValue.SetRealArray(realArray2);
			return initializedArrayValue;
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtIntervalValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue leftValue = value.GetLeftValue();
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue rightValue = value.GetRightValue();
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(leftValue);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue2 = this.ReplaceVariables(rightValue);
			if (ilrRtValue == leftValue && ilrRtValue2 == rightValue)
			{
				return value;
			}
			bool leftOpen = value.GetLeftOpen();
			bool rightOpen = value.GetRightOpen();
			// The open flags of the two bounds are carried over unchanged; only the bound
			// expressions are rewritten.
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtIntervalValue(value.reflect, value.type, ilrRtValue, ilrRtValue2, leftOpen, rightOpen);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtPropertyAccessValue value)
		{
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue obj = this.ReplaceVariables(value.obj0);
			if (obj == value.obj0)
			{
				return value;
			}
			return new ILOG.CoreRuleEngine.Engine.Base.IlrRtPropertyAccessValue(value.reflect, obj, value.property, value.type);
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtCollectInSourceValue value)
		{
			// Container and source are rewritten outside either binding scope, so only the
			// top-level replacements apply to them.
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value.container);
			ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue2 = this.ReplaceVariables(value.source);
			System.Collections.ArrayList arrayList = null;
			System.Collections.ArrayList arrayList2 = null;
			System.Collections.ArrayList arrayList3 = null;
			System.Collections.ArrayList arrayList4 = null;
			this.PushLocalBindingScope();
			try
			{
				// Object-side bindings and tests are rewritten together within one scope, and the
				// collection side within a second, separate one.
				arrayList = this.ReplaceLocalBindingsVariables(value.objectBindings);
				arrayList3 = this.ReplaceTestsVariables(value.objectTests);
			}
			finally
			{
				this.PopLocalBindingScope();
			}
			this.PushLocalBindingScope();
			try
			{
				arrayList2 = this.ReplaceLocalBindingsVariables(value.collectionBindings);
				arrayList4 = this.ReplaceTestsVariables(value.collectionTests);
			}
			finally
			{
				this.PopLocalBindingScope();
			}
			// The node is kept only if all six rewritten parts are unchanged; any single change
			// rebuilds it.
			if (ilrRtValue == value.container && ilrRtValue2 == value.source && this.AreIdentical(arrayList, value.objectBindings) && this.AreIdentical(arrayList2, value.collectionBindings) && this.AreIdentical(arrayList3, value.objectTests) && this.AreIdentical(arrayList4, value.collectionTests))
			{
				return value;
			}
			ILOG.CoreRuleEngine.Engine.Base.IlrRtCollectInSourceValue collectValue = new ILOG.CoreRuleEngine.Engine.Base.IlrRtCollectInSourceValue(value.reflect, value.type, ilrRtValue, value.collectedObject, value.containerObject, value.clause, ilrRtValue2, value.defaultContainer);
			// SetBindings and SetTests are called twice: first with objectExploration true for the
			// object lists, then with it false for the collection lists. Keep this pairing and
			// order when changing it.
			collectValue.objectExploration = true;
			collectValue.SetBindings(arrayList);
			collectValue.SetTests(arrayList3);
			collectValue.objectExploration = false;
			collectValue.SetBindings(arrayList2);
			collectValue.SetTests(arrayList4);
			return collectValue;
		}
		private System.Collections.ArrayList ReplaceLocalBindingsVariables(System.Collections.ArrayList bindings)
		{
			// The result keeps the input order and length, one binding out for each binding in.
			int count = bindings.Count;
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList(count);
			for (int i = 0; i < count; i++)
			{
				ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding ilrVariableBinding = (ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding)bindings[i];
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ = ilrVariableBinding.value_ren;
				ILOG.CoreRuleEngine.Engine.Base.IlrRtValue ilrRtValue = this.ReplaceVariables(value_);
				// An unchanged value keeps the original binding object, so AreIdentical on the
				// resulting list can still report no change.
				if (ilrRtValue == value_)
				{
					this.PushLocalBinding(ilrVariableBinding, ilrVariableBinding);
					ILOG.J2CsMapping.Collections.Collections.Add(arrayList, ilrVariableBinding);
				}
				else
				{
					string name = ilrVariableBinding.name;
					int modifier = ilrVariableBinding.modifier;
					bool inDependent = ilrVariableBinding.inDependent;
					// A changed value gets a new binding with the same name, modifier and
					// inDependent flag; the constructor takes only name and value, so the other
					// two are set after it.
					ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding ilrVariableBinding2 = new ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding(name, ilrRtValue);
					ilrVariableBinding2.modifier = modifier;
					ilrVariableBinding2.inDependent = inDependent;
					this.PushLocalBinding(ilrVariableBinding, ilrVariableBinding2);
					ILOG.J2CsMapping.Collections.Collections.Add(arrayList, ilrVariableBinding2);
				}
			}
			return arrayList;
		}
		public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtScopeValue value)
		{
			return value;
		}
	}
}
