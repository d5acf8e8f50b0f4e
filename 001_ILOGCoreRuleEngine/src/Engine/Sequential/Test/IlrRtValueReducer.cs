/*
 * Simplifies runtime value trees by folding constants, and leaves any part that cannot be
 * simplified as it was. Each value calls back into the matching ExploreValue overload here through
 * Reduce. Children are reduced first. A node whose operands all become constants is evaluated into
 * an IlrRtConstantValue. Any other node is rebuilt only when a child's reference changed, so
 * returning the very same instance means "nothing changed" to every caller. Reducing tests is left
 * to subclasses, and a stack of hashtable scopes maps original variable bindings to their reduced
 * copies while the tests of a collect clause are processed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
	

/// <summary>
/// Subclasses supply how a test is reduced and how a reduced test's constant is exposed; everything
/// else is shared.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public abstract class IlrRtValueReducer : IlrValueExplorer
{
	/// <summary>
	/// Used to type folded constants (operator result types, IntType, BooleanType); it stays null
	/// when the parameterless constructor is used.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal IlrReflect reflect;
	/// <summary>
	/// Stack of Hashtables whose last element is the innermost scope; it is null with the
	/// parameterless constructor, so the scope methods need the IlrReflect constructor.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private ArrayList localBindingScopes;

	/// <summary>
	/// Called by ReduceTests and ExploreValue(IlrRtTestValue), which compare the result to the
	/// input by reference, so returning the input keeps the enclosing node unchanged.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract IlrRtTest Reduce(IlrRtTest test);
	/// <summary>
	/// A non-null result is taken as the fixed outcome of a reduced test and is wrapped as a
	/// BooleanType constant by ExploreValue(IlrRtTestValue).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract System.Object GetConstantWrapper(IlrRtTest test);

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal IlrRtValueReducer()
	{
		reflect = null;
		localBindingScopes = null;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal IlrRtValueReducer(IlrReflect reflect_0)
	{
		this.reflect = reflect_0;
		this.localBindingScopes = new ArrayList();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrReflect GetReflect()
	{
		return reflect;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void PushLocalBindingScope()
	{
		Hashtable map = new Hashtable();
		localBindingScopes.Add(map);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void PushLocalBinding(IlrVariableBinding initial, IlrVariableBinding reduced)
	{
		// Writes into the innermost scope only, so PushLocalBindingScope must have been called
		// first; with no scope the index is -1 and the ArrayList indexer throws.
		int index = localBindingScopes.Count;
		Hashtable map = (Hashtable)localBindingScopes[index - 1];
		map[initial] = reduced;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrVariableBinding GetLocalBinding(IlrVariableBinding initial)
	{
		// Searches from the innermost scope outward, so an inner mapping shadows an outer one for
		// the same original binding; null means no scope maps it.
		int size = localBindingScopes.Count;
		for (int index = size - 1; index >= 0; index--)
		{
			Hashtable map = (Hashtable)localBindingScopes[index];
			IlrVariableBinding reduced = (IlrVariableBinding)map[initial];
			if (reduced != null)
				return reduced;
		}
		return null;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void PopLocalBindingScope()
	{
		// Drops the innermost scope together with all its mappings; calling it with no scope
		// pushed throws.
		int size = localBindingScopes.Count;
		localBindingScopes.RemoveAt(size - 1);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrRtValue Reduce(IlrRtValue value_ren)
	{
		// Double dispatch: the value picks the ExploreValue overload for its own type, and the
		// cast relies on each overload returning an IlrRtValue.
		return (IlrRtValue)value_ren.ExploreValue(this);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object GetConstantWrapper(IlrRtValue value_ren)
	{
		// Only constant nodes yield a wrapper, and a constant holding null also yields null, so
		// folding code treats such a constant like a non-constant operand.
		if (value_ren is IlrRtConstantValue)
		{
			IlrRtConstantValue constantValue = (IlrRtConstantValue)value_ren;
			object wrapper = constantValue.GetValue();
			return wrapper;
		}
		return null;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrRtValue[] Reduce(IlrRtValue[] values)
	{
		int size = values.Length;
		IlrRtValue[] exploded = new IlrRtValue[size];
		for (int index = 0; index < size; index++)
		{
			IlrRtValue value_ren = values[index];
			IlrRtValue reduced = Reduce(value_ren);
			exploded[index] = reduced;
		}
		return exploded;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	private ICollection ReduceInitValues(ICollection values)
	{
		ICollection reduced = NewInitValues(values);
		ILOG.J2CsMapping.Collections.IIterator it = new ILOG.J2CsMapping.Collections.IteratorAdapter(values.GetEnumerator());
		while (it.HasNext())
		{
			object item = it.Next();
			if (item == null)
			{
				Collections.Add(reduced, null);
			} else if (item is IlrRtValue) {
				IlrRtValue valueRen = (IlrRtValue)item;
				IlrRtValue reducedValue = Reduce(valueRen);
				Collections.Add(reduced, reducedValue);
			} else if (item is IlrRtValue[]) {
				IlrRtValue[] arrayValues = (IlrRtValue[])item;
				IlrRtValue[] reducedValues = Reduce(arrayValues);
				Collections.Add(reduced, reducedValues);
			} else if (item is ICollection) {
				ICollection collectionValues = (ICollection)item;
				ICollection reducedValues = ReduceInitValues(collectionValues);
				Collections.Add(reduced, reducedValues);
			} else {
				throw new ILOG.J2CsMapping.RuntimeException();
			}
		}
		return reduced;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	private ICollection NewInitValues(ICollection collection)
	{
		// Only ArrayList and LinkedList containers are accepted; the top-level result is cast to
		// ArrayList by ExploreValue(IlrRtNewArrayInstanceValue).
		if (collection is ArrayList)
			return new ArrayList();
		else if (collection is LinkedList)
			return new LinkedList();
		else
			throw new ILOG.J2CsMapping.RuntimeException();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public ArrayList ReduceTests(ArrayList tests)
	{
		int size = tests.Count;
		ArrayList variableTests = new ArrayList(size);
		for (int index = 0; index < size; index++)
		{
			IlrRtTest test = (IlrRtTest)tests[index];
			IlrRtTest reduced = Reduce(test);
			Collections.Add(variableTests, reduced);
		}
		return variableTests;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool AreIdentical(object[] first, object[] second)
	{
		if (Object.ReferenceEquals(first, second))
			return true;
		int size0 = first.Length;
		int size1 = second.Length;
		if (size0 != size1)
			return false;
		for (int index = 0; index < size0; index++)
		{
			Object object0 = first[index];
			Object object1 = second[index];
			if (!Object.ReferenceEquals(object0, object1))
				return false;
		}
		return true;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool AreIdentical(IList first, IList second)
	{
		if (Object.ReferenceEquals(first, second))
			return true;
		int size0 = first.Count;
		int size1 = second.Count;
		if (size0 != size1)
			return false;
		for (int index = 0; index < size0; index++)
		{
			Object object0 = first[index];
			Object object1 = second[index];
			if (!Object.ReferenceEquals(object0, object1))
				return false;
		}
		return true;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtConstantValue value_ren)
	{
		return value_ren;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtContextValue value_ren)
	{
		return value_ren;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtInstanceValue value_ren)
	{
		return value_ren;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrVariableBinding value_ren)
	{
		// A binding with bit 1 of its modifier set is kept as is and never substituted.
		if ((value_ren.modifier & 1) != 0)
			return value_ren;
		// Prefers the reduced copy recorded by ReduceLocalBindings; bindings that were never
		// mapped are used directly.
		IlrVariableBinding bindingWrapper = GetLocalBinding(value_ren);
		if (bindingWrapper == null)
			bindingWrapper = value_ren;
		IlrRtValue boundValue = bindingWrapper.value_ren;
		// The bound value is not reduced again here; if it is a constant it replaces the variable.
		// For example, x bound to the constant 5 becomes that constant, so an enclosing x + 1 then
		// folds to 6.
		object constantWrapper = GetConstantWrapper(boundValue);
		if (constantWrapper != null)
			return boundValue;
		return bindingWrapper;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtCastValue value_ren)
	{
		// If the operand reduces to a constant, the cast is evaluated now; the folded constant
		// takes the operator's result type, while a rebuilt node keeps the node's own type.
		IlrRtValue reducedTarget = Reduce(value_ren.value_ren);
		object target = GetConstantWrapper(reducedTarget);
		if (target != null)
		{
			IlrUnaryOperator operat0 = value_ren.operat;
			IlrReflectClass type0 = operat0.GetResultType(reflect);
			Object valueResult = operat0.Evaluate(target);
			return new IlrRtConstantValue(reflect, type0, valueResult);
		}
		// Nothing changed below, so the original instance is returned and enclosing nodes stay
		// unchanged too.
		if (Object.ReferenceEquals(reducedTarget, value_ren.value_ren))
			return value_ren;
		IlrUnaryOperator operat1 = value_ren.operat;
		IlrReflectClass type1 = value_ren.type;
		return new IlrRtCastValue(type1, reducedTarget, operat1);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtAsValue value_ren)
	{
		// Same folding as for casts: a constant operand is evaluated at once, otherwise the node
		// is rebuilt only when its operand changed.
		IlrRtValue reducedTarget = Reduce(value_ren.value_ren);
		object target = GetConstantWrapper(reducedTarget);
		if (target != null)
		{
			IlrUnaryOperator operat0 = value_ren.operat;
			IlrReflectClass type0 = operat0.GetResultType(reflect);
			Object valueResult = operat0.Evaluate(target);
			return new IlrRtConstantValue(reflect, type0, valueResult);
		}
		if (Object.ReferenceEquals(reducedTarget, value_ren.value_ren))
			return value_ren;
		IlrUnaryOperator operat1 = value_ren.operat;
		IlrReflectClass type1 = value_ren.type;
		return new IlrRtAsValue(type1, reducedTarget, operat1);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtUnaryValue value_ren)
	{
		// A constant operand is evaluated with the node's operator and typed by that operator's
		// result type.
		IlrRtValue reducedTarget = Reduce(value_ren.value_ren);
		object target = GetConstantWrapper(reducedTarget);
		if (target != null)
		{
			IlrUnaryOperator operat0 = value_ren.operat;
			IlrReflectClass type0 = operat0.GetResultType(reflect);
			Object valueResult = operat0.Evaluate(target);
			return new IlrRtConstantValue(reflect, type0, valueResult);
		}
		if (Object.ReferenceEquals(reducedTarget, value_ren.value_ren))
			return value_ren;
		IlrUnaryOperator operat1 = value_ren.operat;
		return new IlrRtUnaryValue(reducedTarget, operat1);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtBinaryValue value_ren)
	{
		// Both sides are always reduced, even when the first is not constant, so partial
		// simplification still happens. For example, 2 + 3 becomes the constant 5, and x + (2 + 3)
		// becomes a new binary x + 5.
		IlrRtValue reducedFirst = Reduce(value_ren.first);
		IlrRtValue reducedSecond = Reduce(value_ren.second);
		object constantFirst = GetConstantWrapper(reducedFirst);
		object constantSecond = GetConstantWrapper(reducedSecond);
		if (constantFirst != null && constantSecond != null)
		{
			IlrBinaryOperator operat0 = value_ren.operat;
			IlrReflectClass type0 = operat0.GetResultType(reflect);
			Object valueResult = operat0.Evaluate(constantFirst, constantSecond);
			return new IlrRtConstantValue(reflect, type0, valueResult);
		}
		if (Object.ReferenceEquals(reducedFirst, value_ren.first) && Object.ReferenceEquals(reducedSecond, value_ren.second))
			return value_ren;
		IlrBinaryOperator operat1 = value_ren.operat;
		return new IlrRtBinaryValue(reducedFirst, reducedSecond, operat1);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtArrayLength value_ren)
	{
		IlrRtValue reducedArray = Reduce(value_ren.array);
		object constantArray = GetConstantWrapper(reducedArray);
		// The constant array's element count becomes an int constant; a constant array of 3
		// elements folds to 3.
		if (constantArray != null)
		{
			object[] array0 = (object[])constantArray;
			int length = array0.Length;
			IlrReflectClass type0 = reflect.IntType();
			Object valueResult = length;
			return new IlrRtConstantValue(reflect, type0, valueResult);
		}
		if (Object.ReferenceEquals(reducedArray, value_ren.array))
			return value_ren;
		return new IlrRtArrayLength(reducedArray);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtArrayElement value_ren)
	{
		// Array elements are never folded to a constant; the node is only rebuilt when the array
		// or an index changed.
		IlrRtValue reducedArray = Reduce(value_ren.array);
		IlrRtValue[] reducedIndexes = Reduce(value_ren.indexes);
		if (Object.ReferenceEquals(reducedArray, value_ren.array) && AreIdentical((Object[])reducedIndexes, (Object[])value_ren.indexes))
			return value_ren;
		return new IlrRtArrayElement(reducedArray, reducedIndexes);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtObjectValue value_ren)
	{
		return value_ren;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtEventTimeValue value_ren)
	{
		// Only the event expression is reduced; the node is rebuilt around it when it changed.
		IlrRtValue reducedEvent = Reduce(value_ren.evt0);
		if (Object.ReferenceEquals(reducedEvent, value_ren.evt0))
			return value_ren;
		return new IlrRtEventTimeValue(reducedEvent);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtStaticFieldValue value_ren)
	{
		// Without an object expression there is nothing to reduce, so the node is returned
		// unchanged.
		if (value_ren.objectValue == null)
			return value_ren;
		IlrRtValue reducedObject = Reduce(value_ren.objectValue);
		if (Object.ReferenceEquals(reducedObject, value_ren.objectValue))
			return value_ren;
		IlrReflectField field0 = value_ren.field;
		return new IlrRtStaticFieldValue(field0, reducedObject);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtFieldValue value_ren)
	{
		// The object expression is reduced unconditionally here, unlike the static field case.
		IlrRtValue reducedObject = Reduce(value_ren.objectValue);
		if (Object.ReferenceEquals(reducedObject, value_ren.objectValue))
			return value_ren;
		IlrReflectField field0 = value_ren.field;
		return new IlrRtFieldValue(reducedObject, field0);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtComponentPropertyValue value_ren)
	{
		// Without an object expression the property node is returned unchanged.
		if (value_ren.objectValue == null)
			return value_ren;
		IlrRtValue reducedObject = Reduce(value_ren.objectValue);
		if (Object.ReferenceEquals(reducedObject, value_ren.objectValue))
			return value_ren;
		IlrReflectComponentProperty property0 = value_ren.property;
		return new IlrRtComponentPropertyValue(reducedObject, property0);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
	{
		// Arguments are reduced before the object expression; when there is no object, only the
		// arguments decide whether a new node is built.
		IlrRtValue[] reducedExpressions = Reduce(value_ren.arguments);
		if (value_ren.objectValue == null)
		{
			if (AreIdentical((Object[])reducedExpressions, (Object[])value_ren.arguments))
				return value_ren;
			IlrReflectIndexedComponentProperty index0 = value_ren.index;
			return new IlrRtIndexedComponentPropertyValue(null, index0, reducedExpressions);
		}
		IlrRtValue reducedObject = Reduce(value_ren.objectValue);
		if (Object.ReferenceEquals(reducedObject, value_ren.objectValue) && AreIdentical((Object[])reducedExpressions, (Object[])value_ren.arguments))
			return value_ren;
		IlrReflectIndexedComponentProperty index1 = value_ren.index;
		return new IlrRtIndexedComponentPropertyValue(reducedObject, index1, reducedExpressions);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtTestValue value_ren)
	{
		// When the reduced test has a fixed outcome, the result is a BooleanType constant,
		// whatever the node's declared type; otherwise a changed test is rebuilt with the original
		// type.
		IlrRtTest test = value_ren.GetTest();
		IlrRtTest reducedTest = Reduce(test);
		object constantTest = GetConstantWrapper(reducedTest);
		if (constantTest != null)
		{
			IlrReflectClass booleanType0 = reflect.BooleanType();
			return new IlrRtConstantValue(reflect, booleanType0, constantTest);
		}
		if (Object.ReferenceEquals(reducedTest, test))
			return value_ren;
		IlrReflectClass type0 = value_ren.type;
		return new IlrRtTestValue(reflect, type0, reducedTest);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrStaticMethodValue value_ren)
	{
		// The constructor takes the arguments before the object, and null is passed when there is
		// no object expression.
		IlrRtValue[] reducedExpressions = Reduce(value_ren.arguments);
		if (value_ren.objectValue == null)
		{
			if (AreIdentical((Object[])reducedExpressions, (Object[])value_ren.arguments))
				return value_ren;
			IlrReflectMethod method0 = value_ren.method;
			return new IlrStaticMethodValue(method0, reducedExpressions, null);
		}
		IlrRtValue reducedObject = Reduce(value_ren.objectValue);
		if (Object.ReferenceEquals(reducedObject, value_ren.objectValue) && AreIdentical((Object[])reducedExpressions, (Object[])value_ren.arguments))
			return value_ren;
		IlrReflectMethod method1 = value_ren.method;
		return new IlrStaticMethodValue(method1, reducedExpressions, reducedObject);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrMethodValue value_ren)
	{
		// The method is never invoked during reduction, even with constant arguments; only its
		// target and arguments are reduced.
		IlrRtValue reducedTarget = Reduce(value_ren.objectValue);
		IlrRtValue[] reducedExpressions = Reduce(value_ren.arguments);
		if (Object.ReferenceEquals(reducedTarget, value_ren.objectValue) && AreIdentical((Object[])reducedExpressions, (Object[])value_ren.arguments))
			return value_ren;
		IlrReflectMethod method0 = value_ren.method;
		return new IlrMethodValue(reducedTarget, method0, reducedExpressions);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrFunctionValue value_ren)
	{
		// Functions are not evaluated; only their arguments are reduced.
		IlrRtValue[] reducedExpressions = Reduce(value_ren.arguments);
		if (AreIdentical((Object[])reducedExpressions, (Object[])value_ren.arguments))
			return value_ren;
		IlrFunction fun0 = value_ren.function;
		IlrReflectClass type0 = value_ren.type;
		return new IlrFunctionValue(fun0, type0, reducedExpressions);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtNewInstanceValue value_ren)
	{
		// The constructor is not invoked; only its arguments are reduced.
		IlrRtValue[] reducedExpressions = Reduce(value_ren.arguments);
		if (AreIdentical((Object[])reducedExpressions, (Object[])value_ren.arguments))
			return value_ren;
		IlrReflectConstructor constructor0 = value_ren.constructor;
		return new IlrRtNewInstanceValue(constructor0, reducedExpressions);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
	{
		// Without an initialiser list only the arguments are reduced, and the original node is
		// kept when they are unchanged; real-array status and dimension are copied onto any new
		// node.
		IList values = value_ren.GetInitValuesAsVector();
		if (values == null)
		{
			IlrRtValue[] reducedInitValues = Reduce(value_ren.arguments);
			if (AreIdentical((Object[])reducedInitValues, (Object[])value_ren.arguments))
				return value_ren;
			IlrReflectClass type0 = value_ren.type;
			IlrReflectClass componentType0 = value_ren.componentType;
			bool realArray0 = value_ren.GetRealArray();
			int dimension0 = value_ren.GetDimension();
			IlrRtNewArrayInstanceValue newResult0 = new IlrRtNewArrayInstanceValue(type0, componentType0, reducedInitValues, dimension0);
			newResult0.SetRealArray(realArray0);
			return newResult0;
		}
		// With an initialiser list the node is rebuilt every time, even when nothing changed, with
		// the lengths list passed on as is.
		ArrayList reducedInitValueList = (ArrayList)ReduceInitValues(values);
		IlrReflectClass type1 = value_ren.type;
		IlrReflectClass componentType1 = value_ren.componentType;
		bool realArray1 = value_ren.GetRealArray();
		int dimension1 = value_ren.GetDimension();
		IList lengths = value_ren.GetLengths();
		IlrRtNewArrayInstanceValue newResult1 = new IlrRtNewArrayInstanceValue(type1, componentType1, dimension1, lengths, reducedInitValueList);
		newResult1.SetRealArray(realArray1);
		return newResult1;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtIntervalValue value_ren)
	{
		IlrRtValue leftValue = value_ren.GetLeftValue();
		IlrRtValue rightValue = value_ren.GetRightValue();
		// Both bounds are reduced, and a new interval is built with the node's own reflect, type
		// and open flags when either bound changed.
		IlrRtValue reducedLeftValue = Reduce(leftValue);
		IlrRtValue reducedRightValue = Reduce(rightValue);
		if (Object.ReferenceEquals(reducedLeftValue, leftValue) && Object.ReferenceEquals(reducedRightValue, rightValue))
			return value_ren;
		bool leftOpen = value_ren.GetLeftOpen();
		bool rightOpen = value_ren.GetRightOpen();
		IlrRtIntervalValue intervalResult = new IlrRtIntervalValue(value_ren.reflect, value_ren.type, reducedLeftValue, reducedRightValue, leftOpen, rightOpen);
		return intervalResult;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtPropertyAccessValue value_ren)
	{
		// Only the target object is reduced, and property and type are carried over to a rebuilt
		// node.
		IlrRtValue reducedTarget = Reduce(value_ren.obj0);
		if (Object.ReferenceEquals(reducedTarget, value_ren.obj0))
			return value_ren;
		IlrRtPropertyAccessValue newPropertyValue = new IlrRtPropertyAccessValue(value_ren.reflect, reducedTarget, value_ren.property, value_ren.type);
		return newPropertyValue;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtCollectInSourceValue value_ren)
	{
		// Container and source are reduced in the enclosing scope, before any local scope is
		// pushed.
		IlrRtValue reducedObject = Reduce(value_ren.container);
		IlrRtValue reducedSource = Reduce(value_ren.source);
		ArrayList reducedObjectBindings = null;
		ArrayList reducedCollectionBindings = null;
		ArrayList reducedObjectTests = null;
		ArrayList reducedCollectionTests = null;
		// The object bindings and tests get their own scope, so the tests see the reduced object
		// bindings, and the scope is discarded before the collection part starts.
		this.PushLocalBindingScope();
		try
		{
			reducedObjectBindings = ReduceLocalBindings(value_ren.objectBindings);
			reducedObjectTests = ReduceTests(value_ren.objectTests);
		}
		finally
		{
			// The finally block keeps the scope stack balanced even when a reduction throws.
			this.PopLocalBindingScope();
		}
		// A separate fresh scope means the collection tests see only the collection bindings, not
		// the object ones.
		this.PushLocalBindingScope();
		try
		{
			reducedCollectionBindings = ReduceLocalBindings(value_ren.collectionBindings);
			reducedCollectionTests = ReduceTests(value_ren.collectionTests);
		}
		finally
		{
			this.PopLocalBindingScope();
		}
		// All six parts must be unchanged by reference for the original node to be returned.
		if (Object.ReferenceEquals(reducedObject, value_ren.container) && Object.ReferenceEquals(reducedSource, value_ren.source) && AreIdentical((IList)reducedObjectBindings, (IList)value_ren.objectBindings) && AreIdentical((IList)reducedCollectionBindings, (IList)value_ren.collectionBindings) && AreIdentical((IList)reducedObjectTests, (IList)value_ren.objectTests) && AreIdentical((IList)reducedCollectionTests, (IList)value_ren.collectionTests))
			return value_ren;
		IlrRtCollectInSourceValue newCollectionValue = new IlrRtCollectInSourceValue(value_ren.reflect, value_ren.type, reducedObject, value_ren.collectedObject, value_ren.containerObject, value_ren.clause, reducedSource, value_ren.defaultContainer);
		// The same SetBindings and SetTests calls receive the object lists while the flag is true
		// and the collection lists while it is false, so the flag assignments must stay before
		// each pair.
		newCollectionValue.objectExploration = true;
		newCollectionValue.SetBindings(reducedObjectBindings);
		newCollectionValue.SetTests(reducedObjectTests);
		newCollectionValue.objectExploration = false;
		newCollectionValue.SetBindings(reducedCollectionBindings);
		newCollectionValue.SetTests(reducedCollectionTests);
		return newCollectionValue;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	private ArrayList ReduceLocalBindings(ArrayList bindings)
	{
		// Each binding is registered in the current scope as soon as it is reduced, so later
		// tests, and later binding values looked up through GetLocalBinding, resolve to the
		// reduced binding; a scope must already be pushed.
		int size = bindings.Count;
		ArrayList variableBindings = new ArrayList(size);
		for (int index = 0; index < size; index++)
		{
			IlrVariableBinding binding = (IlrVariableBinding)bindings[index];
			IlrRtValue boundValue = binding.value_ren;
			IlrRtValue reducedValue = Reduce(boundValue);
			// An unchanged value keeps the original binding and maps it to itself; a changed value
			// gets a new binding with the same name, modifier and inDependent flag, and the
			// original maps to that copy.
			if (Object.ReferenceEquals(reducedValue, boundValue))
			{
				PushLocalBinding(binding, binding);
				Collections.Add(variableBindings, binding);
			} else {
				String newName = binding.name;
				int newModifier = binding.modifier;
				bool newInDependent = binding.inDependent;
				IlrVariableBinding bindingWrapper = new IlrVariableBinding(newName, reducedValue);
				bindingWrapper.modifier = newModifier;
				bindingWrapper.inDependent = newInDependent;
				PushLocalBinding(binding, bindingWrapper);
				Collections.Add(variableBindings, bindingWrapper);
			}
		}
		return variableBindings;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public object ExploreValue(IlrRtScopeValue value_ren)
	{
		// Scope values are returned unchanged.
		return value_ren;
	}
}
}
