/*
 * Walks a rule engine's factory structures (conditions, tests, values, statements, tasks and flow
 * graphs) and gathers the reflect classes they reference into the classes list, in first-seen
 * order. Traversal is double dispatch: the private Make helpers null-check an element and call its
 * Explore method with this collector, which calls back into the matching public Explore overload
 * here. Those overloads hand child elements back to the Make helpers, and hand class references to
 * DoClass, either directly or through the Do helpers that take a member's declaring class. The
 * public Explore overloads all return null, so the result is only the side effect on classes.
 * visitedClasses keeps that list free of duplicates, visitedNodes stops flow-graph nodes from
 * being walked twice, and nothing here clears either set or the list, so one instance accumulates
 * results across everything passed to it.
 */
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory
{
	using System;
	using System.Collections;
	using System.ComponentModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
	sealed class IlrClassCollector : IlrFactoryExplorer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.IList classes;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ISet visitedClasses;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ISet visitedNodes;

		/// <summary>
		/// All three collections start empty; nothing in this class resets them, so an independent
		/// result needs a fresh collector.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassCollector()
		{
			visitedNodes = new HashedSet();
			visitedClasses = new HashedSet();
			classes = new ArrayList();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DoClass(IlrReflectClass clazz)
		{
			// Null and primitive classes are never recorded; for example the int component reached
			// through ExploreValue(IlrArrayLength) for an int[] is dropped here.
			if (clazz == null || clazz.IsPrimitive())
			{
				return;
			}
			// Check-then-add keeps classes duplicate-free while preserving first-seen order:
			// reaching Customer, Order, then Customer again leaves classes as [Customer, Order].
			if (!Collections.Contains(clazz, visitedClasses))
			{
				Collections.Add(visitedClasses, clazz);
				Collections.Add(classes, clazz);
			}
		}

		/// <summary>
		/// Member references record the class that declares the member, not the member's own type;
		/// a null member is ignored. The other Do helpers below follow the same rule.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void DoField(IlrReflectField field)
		{
			if (field != null)
			{
				DoClass(field.GetDeclaringReflectClass());
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void DoMethod(IlrReflectMethod method)
		{
			if (method != null)
			{
				DoClass(method.GetDeclaringReflectClass());
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void DoConstructor(IlrReflectConstructor cons)
		{
			if (cons != null)
			{
				DoClass(cons.GetDeclaringReflectClass());
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void DoProperty(IlrReflectComponentProperty property)
		{
			if (property != null)
			{
				DoClass(property.GetDeclaringReflectClass());
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void DoIndex(IlrReflectIndexedComponentProperty index)
		{
			if (index != null)
			{
				DoClass(index.GetDeclaringReflectClass());
			}
		}

		/// <summary>
		/// Records nothing, so a function invocation contributes classes only through its argument
		/// values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void DoFunction(IlrFunctionFactory function)
		{
		}

		/// <summary>
		/// Entry point for any value. The value's extended value is walked first, and then the
		/// value dispatches itself to the ExploreValue overload for its concrete type, so classes
		/// reached through the extended value land earlier in classes than those of the value
		/// itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeValue(IlrValue value_ren)
		{
			if (value_ren != null)
			{
				MakeExtendedValue(value_ren.GetExtendedValue());
				value_ren.ExploreValue(this);
			}
		}

		/// <summary>
		/// Walks four optional parts in a fixed order: variables, tests, values, statements. Each
		/// list reference serves only as a null guard; items are read through the count and index
		/// accessors, and a part whose list is null is skipped entirely.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeExtendedValue(IlrExtendedValue extvalue)
		{
			if (extvalue != null)
			{
				ArrayList variables = extvalue.GetVariables();
				if (variables != null)
				{
					int numberOfVariables = extvalue.GetNumberOfVariables();
					for (int i = 0; i < numberOfVariables; i++)
					{
						// A variable goes through MakeValue, which reaches
						// ExploreValue(IlrVariable) and records the variable's declared type.
						IlrVariable ilrvar = extvalue.GetVariableAtIndex(i);
						MakeValue(ilrvar);
					}
				}
				ArrayList tests = extvalue.GetTests();
				if (tests != null)
				{
					int numberOfTests = extvalue.GetNumberOfTests();
					for (int j = 0; j < numberOfTests; j++)
					{
						IlrTest ilrtest = extvalue.GetTestAtIndex(j);
						MakeTest(ilrtest);
					}
				}
				ArrayList values_0 = extvalue.GetValues();
				if (values_0 != null)
				{
					int numberOfValues = extvalue.GetNumberOfValues();
					for (int k = 0; k < numberOfValues; k++)
					{
						IlrValue ilrvalue = extvalue.GetValueAtIndex(k);
						MakeValue(ilrvalue);
					}
				}
				ArrayList statements = extvalue.GetStatements();
				if (statements != null)
				{
					int numberOfStatements = extvalue.GetNumberOfStatements();
					for (int l = 0; l < numberOfStatements; l++)
					{
						IlrStatement ilrstatement = extvalue.GetStatementAtIndex(l);
						MakeStatement(ilrstatement);
					}
				}
			}
		}

		/// <summary>
		/// Tolerates a null iterator. Each element is cast to IlrValue, so an iterator yielding any
		/// other type throws InvalidCastException, while null elements are skipped by MakeValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeValues(IIterator enumeration)
		{
			if (enumeration == null)
			{
				return;
			}
			while (enumeration.HasNext())
			{
				MakeValue((IlrValue) enumeration.Next());
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeTest(IlrTest test)
		{
			if (test != null)
			{
				test.ExploreTest(this);
			}
		}

		/// <summary>
		/// Unlike MakeValues there is no null guard here, so the iterator must be non-null; null
		/// elements are skipped by MakeTest.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeTests(IIterator enumeration)
		{
			while (enumeration.HasNext())
			{
				MakeTest((IlrTest) enumeration.Next());
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeAssignable(IlrAssignable assignable)
		{
			if (assignable != null)
			{
				assignable.ExploreAssignable(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeStatement(IlrStatement statement)
		{
			if (statement != null)
			{
				statement.ExploreStatement(this);
			}
		}

		/// <summary>
		/// The iterator must be non-null; elements are cast to IlrStatement and null ones are
		/// skipped by MakeStatement.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeStatements(IIterator enumeration)
		{
			while (enumeration.HasNext())
			{
				MakeStatement((IlrStatement) enumeration.Next());
			}
		}

		/// <summary>
		/// An evaluate condition has no matched object here, so only its bindings and tests are
		/// walked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreCondition(IlrEvaluateCondition cond)
		{
			MakeValues(cond.EnumerateBindings());
			MakeTests(cond.EnumerateTests());
			return null;
		}

		/// <summary>
		/// Order: matched object, bindings, tests, then the enumerator value; any missing piece is
		/// a no-op because MakeValue ignores null. The not and exists overloads below take the same
		/// four steps.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreCondition(IlrSimpleCondition cond)
		{
			MakeValue(cond.GetObject());
			MakeValues(cond.EnumerateBindings());
			MakeTests(cond.EnumerateTests());
			MakeValue(cond.GetEnumerator());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreCondition(IlrNotCondition cond)
		{
			MakeValue(cond.GetObject());
			MakeValues(cond.EnumerateBindings());
			MakeTests(cond.EnumerateTests());
			MakeValue(cond.GetEnumerator());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreCondition(IlrExistsCondition cond)
		{
			MakeValue(cond.GetObject());
			MakeValues(cond.EnumerateBindings());
			MakeTests(cond.EnumerateTests());
			MakeValue(cond.GetEnumerator());
			return null;
		}

		/// <summary>
		/// The collect element is explored first with the same steps as a simple condition, then
		/// the collect condition's own object, bindings and tests; the condition's own enumerator
		/// is not walked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreCondition(IlrCollectCondition cond)
		{
			IlrCollectElement ilrcollectelement = cond.GetCollectElement();
			MakeValue(ilrcollectelement.GetObject());
			MakeValues(ilrcollectelement.EnumerateBindings());
			MakeTests(ilrcollectelement.EnumerateTests());
			MakeValue(ilrcollectelement.GetEnumerator());
			MakeValue(cond.GetObject());
			MakeValues(cond.EnumerateBindings());
			MakeTests(cond.EnumerateTests());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreCondition(IlrTimeCondition cond)
		{
			IlrValue ilrvalue = cond.GetTime();
			if (ilrvalue != null)
			{
				MakeValue(ilrvalue);
			}
			// EnumerateConditions must return an iterator. Each nested condition calls back into
			// the ExploreCondition overload for its concrete type, while the time value above is
			// optional.
			IIterator enumeration = cond.EnumerateConditions();
			while (enumeration.HasNext())
			{
				((IlrClassCondition) enumeration.Next()).ExploreCondition(this);
			}
			return null;
		}

		/// <summary>
		/// Tests walk their extended value before their operands, matching the ordering in
		/// MakeValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrUnaryTest test)
		{
			MakeExtendedValue(test.GetExtendedValue());
			MakeValue(test.GetArgument());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrBinaryTest test)
		{
			MakeExtendedValue(test.GetExtendedValue());
			MakeValue(test.GetFirstArgument());
			MakeValue(test.GetSecondArgument());
			return null;
		}

		/// <summary>
		/// The event and both bounds go through MakeValue, so an absent bound is skipped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrOccursinTest test)
		{
			MakeValue(test.GetEvent());
			MakeValue(test.GetLowerBound());
			MakeValue(test.GetUpperBound());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrBeforeTest test)
		{
			MakeValue(test.GetLeftEvent());
			MakeValue(test.GetLowerBound());
			MakeValue(test.GetUpperBound());
			MakeValue(test.GetRightEvent());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrAfterTest test)
		{
			MakeValue(test.GetLeftEvent());
			MakeValue(test.GetLowerBound());
			MakeValue(test.GetUpperBound());
			MakeValue(test.GetRightEvent());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrInstanceOfTest test)
		{
			MakeValue(test.GetValue());
			MakeValue(test.GetType());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrUnknownTest test)
		{
			MakeValue(test.GetValue());
			return null;
		}

		/// <summary>
		/// Only the negated test is walked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrNotTest test)
		{
			MakeTest(test.GetArgument());
			return null;
		}

		/// <summary>
		/// The extended value comes first, then each sub-test in iterator order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrNaryTest test)
		{
			MakeExtendedValue(test.GetExtendedValue());
			MakeTests(test.EnumerateTests());
			return null;
		}

		/// <summary>
		/// A value that wraps a test routes back into test exploration, so tests and values can
		/// nest inside each other in either direction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrTestValue value_ren)
		{
			MakeTest(value_ren.GetTest());
			return null;
		}

		/// <summary>
		/// A constant contributes its type; DoClass records nothing for a primitive-typed constant.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrConstantValue value_ren)
		{
			DoClass(value_ren.GetReflectType());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrClassTypeValue value_ren)
		{
			DoClass(value_ren.GetReflectValue());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrCastValue value_ren)
		{
			DoClass(value_ren.GetReflectType());
			MakeValue(value_ren.GetValue());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrAsValue value_ren)
		{
			DoClass(value_ren.GetReflectType());
			MakeValue(value_ren.GetValue());
			return null;
		}

		/// <summary>
		/// The cast to IlrVariableElement supplies the declared type, so a variable that is not
		/// also an IlrVariableElement makes the cast throw. The bound value is walked after the
		/// type is recorded.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrVariable value_ren)
		{
			DoClass(((IlrVariableElement) value_ren).GetReflectType());
			MakeValue(value_ren.GetValue());
			return null;
		}

		/// <summary>
		/// Context, instance and scope values contribute nothing here and end the walk on this
		/// branch.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrContextValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrInstanceValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrScopeValue value_ren)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrObjectValue value_ren)
		{
			DoClass(value_ren.GetReflectType());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrEventTimeValue value_ren)
		{
			DoClass(value_ren.GetReflectType());
			return null;
		}

		/// <summary>
		/// Records the element's type, then walks each index expression; GetIndexes is called again
		/// on every iteration and must return a non-null array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrArrayElement value_ren)
		{
			DoClass(value_ren.GetReflectType());
			int num = value_ren.GetIndexes().Length;
			for (int i = 0; i < num; i++)
			{
				MakeValue(value_ren.GetIndexes()[i]);
			}
			return null;
		}

		/// <summary>
		/// Records the array type's component class rather than the array type itself, and does not
		/// walk the array expression. For an Order[] this records Order; for an int[] the primitive
		/// int is dropped by DoClass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrArrayLength value_ren)
		{
			DoClass(value_ren.GetArray().GetReflectType().GetComponentClass());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrStaticFieldValue value_ren)
		{
			DoField(value_ren.GetReflectField());
			return null;
		}

		/// <summary>
		/// The target object is walked first, then the field's declaring class is recorded; the
		/// static variant above records only the field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrFieldValue value_ren)
		{
			MakeValue(value_ren.GetObject());
			DoField(value_ren.GetReflectField());
			return null;
		}

		/// <summary>
		/// A static property has no target object, so the object is walked only for instance
		/// properties. The property's declaring class is recorded in both cases.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrComponentPropertyValue value_ren)
		{
			if (!value_ren.IsStatic())
			{
				MakeValue(value_ren.GetObject());
			}
			DoProperty(value_ren.GetReflectProperty());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrIndexedComponentPropertyValue value_ren)
		{
			MakeValue(value_ren.GetObject());
			DoIndex(value_ren.GetIndex());
			MakeValues(value_ren.EnumerateArguments());
			return null;
		}

		/// <summary>
		/// Target object, the method's declaring class, then the argument values in order. The
		/// static form still walks GetObject; MakeValue skips it when it is null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrStaticMethodInvocation value_ren)
		{
			MakeValue(value_ren.GetObject());
			DoMethod(value_ren.GetReflectMethod());
			MakeValues(value_ren.EnumerateArguments());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrMethodInvocation value_ren)
		{
			MakeValue(value_ren.GetObject());
			DoMethod(value_ren.GetReflectMethod());
			MakeValues(value_ren.EnumerateArguments());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrFunctionInvocation value_ren)
		{
			DoFunction(value_ren.GetFunction());
			MakeValues(value_ren.EnumerateArguments());
			return null;
		}

		/// <summary>
		/// Records the instantiated type and, through DoConstructor, the constructor's declaring
		/// class; if both name the same class, DoClass keeps one entry.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrNewInstanceValue value_ren)
		{
			DoClass(value_ren.GetReflectType());
			DoConstructor(value_ren.GetReflectConstructor());
			MakeValues(value_ren.EnumerateArguments());
			return null;
		}

		/// <summary>
		/// Records the component type, walks the argument values, then walks the initializer, which
		/// may hold nested lists.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrNewArrayInstanceValue value_ren)
		{
			DoClass(value_ren.GetComponentType());
			MakeValues(value_ren.EnumerateArguments());
			MakeInitValues(value_ren.GetInitValues());
			return null;
		}

		/// <summary>
		/// List items recurse and anything else is cast to IlrValue. For {{a, b}, {c}} the outer
		/// loop recurses twice, and MakeValue runs on a, b and c in that order. A null list returns
		/// at once, and a null item is skipped by MakeValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeInitValues(IList initValues)
		{
			if (initValues == null)
			{
				return;
			}
			int num = initValues.Count;
			for (int i = 0; i < num; i++)
			{
				object obj = initValues[i];
				if (obj is IList)
				{
					MakeInitValues((IList) obj);
				}
				else
				{
					MakeValue((IlrValue) obj);
				}
			}
		}

		/// <summary>
		/// Only the target object is walked; no class is recorded for the accessed property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrPropertyAccessValue arg)
		{
			MakeValue(arg.GetObject());
			return null;
		}

		/// <summary>
		/// Container, source, collected type, then the object tests and the collection tests; both
		/// test iterators must be non-null, since MakeTests has no guard.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrCollectInSourceValue arg)
		{
			MakeValue(arg.GetContainer());
			MakeValue(arg.GetSource());
			DoClass(arg.GetCollectedType());
			MakeTests(arg.EnumerateObjectTests());
			MakeTests(arg.EnumerateCollectionTests());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrUnaryValue arg)
		{
			MakeValue(arg.GetArgument());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrBinaryValue value_ren)
		{
			MakeValue(value_ren.GetFirstArgument());
			MakeValue(value_ren.GetSecondArgument());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrIntervalValue value_ren)
		{
			MakeValue(value_ren.GetLeftValue());
			MakeValue(value_ren.GetRightValue());
			return null;
		}

		/// <summary>
		/// An assignment target is explored as an ordinary value, so MakeValue sends it to the
		/// ExploreValue overload of the same type; the overloads below do the same.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrVariable assignable)
		{
			MakeValue(assignable);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrArrayElement assignable)
		{
			MakeValue(assignable);
			return null;
		}

		/// <summary>
		/// ExploreValue(IlrStaticFieldValue) only records the field, so any object attached to the
		/// target is walked here first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrStaticFieldValue assignable)
		{
			if (assignable.GetObject() != null)
			{
				MakeValue(assignable.GetObject());
			}
			MakeValue(assignable);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrFieldValue assignable)
		{
			MakeValue(assignable);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrComponentPropertyValue assignable)
		{
			MakeValue(assignable);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrIndexedComponentPropertyValue assignable)
		{
			MakeValue(assignable);
			return null;
		}

		/// <summary>
		/// The declared type is recorded only for a strongly typed binding; the bound value is
		/// walked either way.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrBindStatement statement)
		{
			if (statement.GetStrongTyping())
			{
				DoClass(statement.GetType());
			}
			MakeValue(statement.GetValue());
			return null;
		}

		/// <summary>
		/// Element type, then the collection expression, then the loop body.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrForeachStatement statement)
		{
			DoClass(statement.GetType());
			MakeValue(statement.GetCollection());
			MakeStatements(statement.EnumerateStatements());
			return null;
		}

		/// <summary>
		/// Init block, continue test, step block, then body; GetInitBlock and GetStepBlock must
		/// return non-null blocks.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrForStatement statement)
		{
			MakeStatements(statement.GetInitBlock().EnumerateStatements());
			MakeTest(statement.GetContinueTest());
			MakeStatements(statement.GetStepBlock().EnumerateStatements());
			MakeStatements(statement.EnumerateStatements());
			return null;
		}

		/// <summary>
		/// A unary value used as a statement is routed to MakeValue, which walks its extended value
		/// and then its ExploreValue overload. Method and function invocations below are handled
		/// the same way.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrUnaryValue statement)
		{
			MakeValue(statement);
			return null;
		}

		/// <summary>
		/// The target is walked first through its ExploreAssignable overload, then the assigned
		/// value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrAssignment statement)
		{
			MakeAssignable(statement.GetAssignable());
			MakeValue(statement.GetValue());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrStaticMethodInvocation statement)
		{
			MakeValue(statement);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrFunctionInvocation statement)
		{
			MakeValue(statement);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrReturnStatement statement)
		{
			MakeValue(statement.GetValue());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrThrowStatement statement)
		{
			MakeValue(statement.GetValue());
			return null;
		}

		/// <summary>
		/// Break and continue carry nothing to explore and end the walk.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrBreakStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrContinueStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrMethodInvocation statement)
		{
			MakeValue(statement);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrExecuteStatement action)
		{
			MakeStatements(action.EnumerateStatements());
			return null;
		}

		/// <summary>
		/// Test, then the then-branch; the else block is optional and skipped when null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrIfStatement action)
		{
			MakeTest(action.GetTest());
			MakeStatements(action.EnumerateStatements());
			IlrIfStatement.ElseBlock elseBlock = action.GetElseBlock();
			if (elseBlock != null)
			{
				MakeStatements(elseBlock.EnumerateStatements());
			}
			return null;
		}

		/// <summary>
		/// The try body comes first. For each catch clause, the caught variable's declared type is
		/// recorded before the clause body is walked, and a null clause is skipped. The loop count
		/// comes from GetCatchBlocks while entries come from GetCatchBlockAt, so both must describe
		/// the same clauses. The finally body follows last.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrTryCatchFinallyStatement action)
		{
			MakeStatements(action.EnumerateStatements());
			if (action.HasCatchClause())
			{
				IList catchBlocks = action.GetCatchBlocks();
				for (int i = 0; i < catchBlocks.Count; i++)
				{
					IlrTryCatchFinallyStatement.CatchBlock ca = action.GetCatchBlockAt(i);
					if (ca != null)
					{
						IlrVariable variable = ca.GetVariable();
						DoClass(((IlrVariableElement) variable).GetReflectType());
						MakeStatements(ca.EnumerateStatements());
					}
				}
			}
			if (action.HasFinallyClause())
			{
				MakeStatements(action.GetFinallyBlock().EnumerateStatements());
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrWhileStatement action)
		{
			MakeTest(action.GetTest());
			MakeStatements(action.EnumerateStatements());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrTimeOutBlock action)
		{
			MakeStatements(action.EnumerateStatements());
			return null;
		}

		/// <summary>
		/// Extended value, time expression, asserted object, then the attached statements. Retract
		/// and update walk no statements; apply and modify do.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrAssertAction action)
		{
			MakeExtendedValue(action.GetExtendedValue());
			MakeValue(action.GetTimeExpression());
			MakeValue(action.GetObject());
			MakeStatements(action.EnumerateStatements());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRetractAction action)
		{
			MakeExtendedValue(action.GetExtendedValue());
			MakeValue(action.GetObject());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrApplyAction action)
		{
			MakeExtendedValue(action.GetExtendedValue());
			MakeValue(action.GetObject());
			MakeStatements(action.EnumerateStatements());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrModifyAction action)
		{
			MakeExtendedValue(action.GetExtendedValue());
			MakeValue(action.GetObject());
			MakeStatements(action.EnumerateStatements());
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrUpdateAction action)
		{
			MakeExtendedValue(action.GetExtendedValue());
			MakeValue(action.GetObject());
			return null;
		}

		/// <summary>
		/// Shared by all three ExploreTask overloads: completion flag value, initial actions, then
		/// final actions, each only when present.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ExploreCommonTaskSettings(IlrTaskFactory task)
		{
			if (task.completionFlagValue != null)
			{
				MakeValue(task.completionFlagValue);
			}
			if (task.initialActions != null)
			{
				MakeStatements(task.initialActions.EnumerateStatements());
			}
			if (task.finalActions != null)
			{
				MakeStatements(task.finalActions.EnumerateStatements());
			}
		}

		/// <summary>
		/// An agenda filter is either a value or a function, and only one is walked, with the value
		/// checked first. For a filter function the first argument's declared type is recorded, so
		/// that function must have at least one argument. A rule selector is walked only when it
		/// has arguments. The domain, iterator and match-on values follow, each optional.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTask(IlrRuleTaskFactory task)
		{
			ExploreCommonTaskSettings(task);
			if (task.GetAgendaFilter() != null)
			{
				MakeValue(task.GetAgendaFilter());
			}
			else if (task.GetAgendaFilterFunction() != null)
			{
				IlrFunctionFactory agendaFunction = task.GetAgendaFilterFunction();
				IlrVariable ilrvar = (IlrVariable) agendaFunction.arguments[0];
				DoClass(((IlrVariableElement) ilrvar).GetReflectType());
				MakeStatements(agendaFunction.EnumerateStatements());
			}
			if (task.GetRuleSelector() != null)
			{
				IlrFunctionFactory selFunction = task.GetRuleSelector();
				int argsNum = selFunction.GetArgumentCount();
				if (argsNum > 0)
				{
					IlrVariable ilrvar = (IlrVariable) selFunction.arguments[0];
					DoClass(((IlrVariableElement) ilrvar).GetReflectType());
					MakeStatements(selFunction.EnumerateStatements());
				}
			}
			if (task.GetDomainValue() != null)
			{
				MakeValue(task.GetDomainValue());
			}
			if (task.GetIterator() != null)
			{
				MakeValue(task.GetIterator());
			}
			if (task.GetMatchOnValue() != null)
			{
				MakeValue(task.GetMatchOnValue());
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTask(IlrFunctionTaskFactory task)
		{
			ExploreCommonTaskSettings(task);
			if (task.GetFunction() != null)
			{
				MakeStatements(task.GetFunction().EnumerateStatements());
			}
			return null;
		}

		/// <summary>
		/// Starts at the flow's root; GetFlow must be non-null, and a null root is handled by
		/// MakeStatement. The nodes reached from the root are explored through the task-node
		/// overloads below.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTask(IlrFlowTaskFactory task)
		{
			ExploreCommonTaskSettings(task);
			IlrFlowNodeStatement node = task.GetFlow().GetRoot();
			MakeStatement(node);
			return null;
		}

		/// <summary>
		/// This overload is chosen for IlrFlowNodeStatement arguments and returns the node's
		/// exploration result instead of discarding it; the task-node overloads here all return
		/// null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private object MakeStatement(IlrFlowNodeStatement node)
		{
			if (node == null)
			{
				return null;
			}
			return node.ExploreStatement(this);
		}

		/// <summary>
		/// Each task-node overload marks its node before following outputs, so a path that loops
		/// back reaches a marked node and stops instead of recursing without end. An instance node
		/// has a single outputNode; a null one ends the path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrTaskInstanceStatement node)
		{
			if (Collections.Contains(node, visitedNodes))
			{
				return null;
			}
			Collections.Add(visitedNodes, node);
			MakeStatement(node.outputNode);
			return null;
		}

		/// <summary>
		/// The test is walked, then each output branch; the output array must be non-null, though
		/// null entries are skipped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrTaskIfNodeStatement node)
		{
			if (Collections.Contains(node, visitedNodes))
			{
				return null;
			}
			Collections.Add(visitedNodes, node);
			MakeTest(node.GetTest());
			IlrFlowNodeStatement[] output = node.GetOutputNodes();
			for (int i = 0; i < output.Length; i++)
			{
				MakeStatement(output[i]);
			}
			return null;
		}

		/// <summary>
		/// The switch value is walked instead of a test, then each output branch.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrTaskSwitchNodeStatement node)
		{
			if (Collections.Contains(node, visitedNodes))
			{
				return null;
			}
			Collections.Add(visitedNodes, node);
			MakeValue(node.GetValue());
			IlrFlowNodeStatement[] output = node.GetOutputNodes();
			for (int i = 0; i < output.Length; i++)
			{
				MakeStatement(output[i]);
			}
			return null;
		}

		/// <summary>
		/// Every output is followed; a node reached from more than one of them is explored only
		/// once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrTaskForkNodeStatement node)
		{
			if (Collections.Contains(node, visitedNodes))
			{
				return null;
			}
			Collections.Add(visitedNodes, node);
			IlrFlowNodeStatement[] output = node.GetOutputNodes();
			for (int i = 0; i < output.Length; i++)
			{
				MakeStatement(output[i]);
			}
			return null;
		}

		/// <summary>
		/// Like the instance node, a goto node has one outputNode; the mark set above is what stops
		/// a goto that leads back into visited nodes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrTaskGotoNodeStatement node)
		{
			if (Collections.Contains(node, visitedNodes))
			{
				return null;
			}
			Collections.Add(visitedNodes, node);
			MakeStatement(node.outputNode);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrTaskJoinNodeStatement node)
		{
			if (Collections.Contains(node, visitedNodes))
			{
				return null;
			}
			Collections.Add(visitedNodes, node);
			MakeStatement(node.outputNode);
			return null;
		}

		/// <summary>
		/// Same shape as the if node: test, then outputs. Because marking comes first, any edge
		/// leading back to this node returns at once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrTaskWhileNodeStatement node)
		{
			if (Collections.Contains(node, visitedNodes))
			{
				return null;
			}
			Collections.Add(visitedNodes, node);
			MakeTest(node.GetTest());
			IlrFlowNodeStatement[] output = node.GetOutputNodes();
			for (int i = 0; i < output.Length; i++)
			{
				MakeStatement(output[i]);
			}
			return null;
		}
	}
}
