/*
 * Walks a tree of runtime tests and values to decide whether it depends on the rule context. Each
 * Explore overload returns a boxed bool and recurses into the sub-values or sub-tests of its node.
 * It stops at the first boxed true. A node counts as context-dependent when it is an
 * IlrRtContextValue, or an object or static member whose class derives from the base context
 * class. A variable binding also counts when the lowest bit of its modifier is set. Constants,
 * instance values and scope values count as independent. The public DependsOnContext methods are
 * the entry points and unbox the result.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System.ComponentModel;
using System.Collections;
using ILOG.CoreRuleEngine;
using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Engine.Base {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRtContextValueExplorer : IlrTestExplorer, IlrValueExplorer {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtContextValueExplorer() {
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsContextClass(IlrReflectClass clazz) {
			if(clazz == null) {
				return false;
			}
			return ((IlrType) clazz.GetReflect().BaseContextClass()).IsAssignableFrom(clazz);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsTrue(object obj0) {
			return obj0.Equals(true);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object ExploreValues(IlrRtValue[] values) {
			for(int i = 0, length = values.Length; i < length; i++) {
				if(IsTrue(values[i].ExploreValue(this))) {
					return true;
				}
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object ExploreTests(IlrRtTest[] tests) {
			for(int i = 0, length = tests.Length; i < length; i++) {
				if(IsTrue(tests[i].ExploreTest(this))) {
					return true;
				}
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DependsOnContext(ArrayList tests) {
			if(tests != null) {
				for(int i = 0; i < tests.Count; i++) {
					IlrRtTest test = (IlrRtTest) tests[i];
					if(IsTrue(test.ExploreTest(this))) {
						return true;
					}
				}
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DependsOnContext(IlrRtValue value_ren) {
			if(value_ren == null) {
				return false;
			}
			// Comparing against true unboxes the explorer's object result; any other result,
			// including false, gives false.
			return true.Equals(value_ren.ExploreValue(this));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtConstantValue value_ren) {
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtContextValue value_ren) {
			return true;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtInstanceValue value_ren) {
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtScopeValue value_ren) {
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrVariableBinding value_ren) {
			// A binding with the lowest modifier bit set is treated as context-dependent without
			// looking at its bound value; otherwise the bound value decides.
			if((value_ren.modifier & 1) != 0) {
				return true;
			}
			return value_ren.value_ren.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtCastValue value_ren) {
			return value_ren.value_ren.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtAsValue value_ren) {
			return value_ren.value_ren.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtUnaryValue value_ren) {
			return value_ren.value_ren.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtBinaryValue value_ren) {
			// The first operand is checked first; the second is explored only when the first gives
			// false, and its result is returned as is.
			if(IsTrue(value_ren.first.ExploreValue(this))) {
				return true;
			}
			return value_ren.second.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtArrayLength value_ren) {
			return value_ren.array.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtArrayElement value_ren) {
			// The array expression and then each index expression are checked, stopping at the
			// first that depends on the context.
			if(IsTrue(value_ren.array.ExploreValue(this))) {
				return true;
			}
			for(int i = value_ren.indexes.Length, j = 0; j < i; j++) {
				if(IsTrue(value_ren.indexes[j].ExploreValue(this))) {
					return true;
				}
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtObjectValue value_ren) {
			// The class comes from the bound condition when there is one, otherwise from the
			// value's own declared type.
			IlrReflectClass clazz = (value_ren.condition != null) ? value_ren.condition.clazz : value_ren.type;
			if(IsContextClass(clazz)) {
				return true;
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtEventTimeValue value_ren) {
			return value_ren.evt0.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtStaticFieldValue value_ren) {
			// The object value is optional here; after it, the field's declaring class is tested,
			// so any field declared on a context class counts, whatever its target.
			if(value_ren.objectValue != null && IsTrue(value_ren.objectValue.ExploreValue(this))) {
				return true;
			}
			if(IsContextClass(value_ren.field.GetDeclaringReflectClass())) {
				return true;
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtFieldValue value_ren) {
			return value_ren.objectValue.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtTestValue value_ren) {
			return value_ren.GetTest().ExploreTest(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrStaticMethodValue value_ren) {
			// Same order as for static fields: the target object, then the declaring class, then
			// the call arguments.
			if(value_ren.objectValue != null && IsTrue(value_ren.objectValue.ExploreValue(this))) {
				return true;
			}
			if(IsContextClass(value_ren.method.GetDeclaringReflectClass())) {
				return true;
			}
			return ExploreValues(value_ren.arguments);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrMethodValue value_ren) {
			// Unlike the static case, objectValue is read without a null check, so an instance
			// call must have a target.
			if(IsTrue(value_ren.objectValue.ExploreValue(this))) {
				return true;
			}
			return ExploreValues(value_ren.arguments);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrFunctionValue value_ren) {
			return ExploreValues(value_ren.arguments);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtNewInstanceValue value_ren) {
			return ExploreValues(value_ren.arguments);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtNewArrayInstanceValue value_ren) {
			// Starts as boxed false so that a null argument array still takes part in the or
			// below.
			object test0 = false;
			if(value_ren.arguments != null) {
				test0 = ExploreValues(value_ren.arguments);
			}

			// Initial values are always explored, even when the size arguments already gave true.
			object test1 = ExploreInitValues(value_ren.GetInitValuesAsVector());
			bool temp = (bool)test0 || (bool)test1;
			if(temp) {
				return true;
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private object ExploreInitValues(IList initValues) {
			bool result = false;
			if(initValues == null) {
				return false;
			}
			int size = initValues.Count;
			for(int idx = 0; idx < size; idx++) {
				object value_ren = initValues[idx];
				if(value_ren is IList) {
					object temp = ExploreInitValues((IList)value_ren);
					result = result || (bool)temp;
				}
				else {
					IlrRtValue val = (IlrRtValue) value_ren;
					object temp = val.ExploreValue(this);
					result = result || (bool)temp;
				}
			}
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtIntervalValue value_ren) {
			// Both bounds are explored before the or, so each must return a boxed bool.
			object lft = value_ren.leftValue.ExploreValue(this);
			object rgt = value_ren.rightValue.ExploreValue(this);
			return (bool)lft || (bool)rgt;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrTrueTest arg) {
			return arg.value_ren.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTest arg) {
			if(IsTrue(arg.first.ExploreValue(this))) {
				return true;
			}
			return arg.second.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtInstanceOfTest arg) {
			return arg.value_ren.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnknownTest arg) {
			return arg.value_ren.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnaryTemporalTest arg) {
			// A unary temporal test depends on the context only through its event value.
			if(IsTrue(arg.evt0.ExploreValue(this))) {
				return true;
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTemporalTest arg) {
			if(IsTrue(arg.firstEvent.ExploreValue(this))) {
				return true;
			}
			if(IsTrue(arg.secondEvent.ExploreValue(this))) {
				return true;
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrNegatedTest arg) {
			// Negation does not change what an expression reads, so the inner test's answer is
			// returned unchanged.
			return arg.test.ExploreTest(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrAndTest arg) {
			return ExploreTests(arg.tests);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrOrTest arg) {
			return ExploreTests(arg.tests);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtComponentPropertyValue value_ren) {
			// A static property is judged only by its declaring class. An instance property is
			// judged only by its target object; its declaring class is not checked.
			if(value_ren.IsStatic()) {
				if(IsContextClass(value_ren.property.GetDeclaringReflectClass())) {
					return true;
				}
				return false;
			}
			return value_ren.objectValue.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren) {
			// The target is checked only for instance properties. Unlike static component
			// properties, the declaring class is not tested, so a static indexed property depends
			// on the context only through its arguments.
			if(!value_ren.IsStatic()) {
				if(IsTrue(value_ren.objectValue.ExploreValue(this))) {
					return true;
				}
			}
			return ExploreValues(value_ren.arguments);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtCollectInSourceValue value_ren) {
			// Parts are checked in a fixed order: container, source, collected object, object
			// tests and then collection tests. The first true is returned. The two test arrays
			// must not be null, because ExploreTests reads their Length.
			IlrRtValue container = value_ren.container;
			object test = container.ExploreValue(this);
			if(test.Equals(true)) {
				return test;
			}

			IlrRtValue source = value_ren.source;
			test = source.ExploreValue(this);
			if(test.Equals(true)) {
				return test;
			}

			IlrRtObjectValue content = value_ren.collectedObject;
			test = content.ExploreValue(this);
			if(test.Equals(true)) {
				return test;
			}

			IlrRtTest[] tests = value_ren.GetObjectTests();
			test = ExploreTests(tests);
			if(test.Equals(true)) {
				return test;
			}

			IlrRtTest[] collectionTests = value_ren.GetCollectionTests();
			test = ExploreTests(collectionTests);
			return test;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtPropertyAccessValue value_ren) {
			// A property access depends on the context only through the object it reads from.
			return value_ren.obj0.ExploreValue(this);
		}

	}
}
