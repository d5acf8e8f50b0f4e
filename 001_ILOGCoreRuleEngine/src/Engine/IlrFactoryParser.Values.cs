/*
 * Turns factory-side test and value nodes into runtime objects: each Explore method converts its
 * children first through MakeValue, MakeTest or MakeValues, then wraps them in the matching
 * runtime type. A null from any conversion means failure and is passed upward as null, sometimes
 * with an added message through AddError. Several methods read or change shared parser state:
 * ruleset, reflect, objectValue, instanceValue, the cached scopeValue, result.newPackages and the
 * runtime-value table filled by AddRuntimeValue. Collect-in-source exploration changes objectValue
 * and opens nested blocks with EnterBlock and ExitBlock, which must stay balanced.
 */
using System;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;


using System.Collections;



using ILOG.CoreRuleEngine.Factory;

using ILOG.CoreRuleEngine.Engine.Base;


using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Engine
{

	public partial class IlrFactoryParser : IlrFactoryExplorer
	{
		#region IlrFactoryParser

		#region ExploreTest

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrUnknownTest test)
		{
			// The wrapped value is converted first; a null result ends the method with null and no
			// message is added here.
			IlrRtValue rtValue = MakeValue(test.GetValue());
			if (rtValue == null)
			{
				return null;
			}
			// Only a runtime field value can be tested for unknown. Any other value is rejected,
			// and the unknown flag picks the message: true gives Expr.14 and false gives Expr.15.
			if (!(rtValue is IlrRtFieldValue))
			{
				System.String message;
				if (test.GetUnknown())
				{
					message = IlrMessages.GetMessage("messages.Expr.14");
				}
				else
				{
					message = IlrMessages.GetMessage("messages.Expr.15");
				}
				AddError(message);
				return null;
			}
			// The unknown flag is passed through, so one runtime class covers both polarities. The
			// source zone is copied from the factory test onto the new runtime test.
			IlrRtTest result_Renamed = new IlrRtUnknownTest(rtValue, test.GetUnknown());
            result_Renamed.SetSourceZone(test.GetSourceZone());
			return result_Renamed;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrNotTest factory)
		{
			// The argument is converted before negation; a failed conversion returns null without
			// wrapping.
			IlrRtTest argument = MakeTest(factory.GetArgument());
			if (argument == null)
			{
				return null;
			}
			IlrRtTest result_Renamed = new IlrNegatedTest(argument);
			result_Renamed.SetSourceZone(factory.GetSourceZone());
			return result_Renamed;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrNaryTest test)
		{
			// The extended value is never checked for null, so whatever MakeExtendedValue returns
			// is attached to the result. Only a failed test list stops the method.
			IlrRtExtendedValue extendedValue = MakeExtendedValue(test.GetExtendedValue());
			IlrRtTest[] tests = MakeTests(test.GetTests());
			if (tests == null)
			{
				return null;
			}
			// Kind 0 builds a conjunction and any other kind builds a disjunction. For example,
			// kind 1 gives an IlrOrTest over the same converted tests.
			if (test.GetKind() == 0)
			{
				IlrAndTest result_Renamed = new IlrAndTest(tests);
				result_Renamed.SetExtendedValue(extendedValue);
				result_Renamed.SetSourceZone(test.GetSourceZone());
				return result_Renamed;
			}
			IlrOrTest result_Renamed2 = new IlrOrTest(tests);
			result_Renamed2.SetExtendedValue(extendedValue);
			result_Renamed2.SetSourceZone(test.GetSourceZone());
			return result_Renamed2;
		}

		#endregion

		#region ExploreValue

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrContextValue factory)
		{
			// Returns the ruleset's shared context value, so every context reference resolves to
			// the same object.
			return ruleset.contextValue;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrInstanceValue factory)
		{
			// Builds a new instance value on each call instead of reusing the instanceValue field.
			return new IlrRtInstanceValue(reflect);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrScopeValue factory)
		{
			// The scope value is built once and cached. The task's package is found in
			// result.newPackages by name, then the task by its short name. Later calls return the
			// cached value whatever factory is passed.
			if (scopeValue == null)
			{
				IlrRuleTaskFactory task = factory.GetTask();
				IlrPackageFactory pkg = task.GetPackage();
                IlrPackage p = (IlrPackage)Collections.Get(this.result.newPackages, pkg.name);
                IlrRuleTask t = (IlrRuleTask)p.GetTask(task.GetShortName());
				scopeValue = new IlrRtScopeValue(reflect, factory.GetReflectType(), t);
			}
			return scopeValue;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrClassTypeValue factory)
		{
			// Class type values have no runtime form here; null is returned and no error is
			// reported.
			return null;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrCastValue factory)
		{
			// A cast whose operand cannot be converted reports Expr.13 and yields null.
			IlrRtValue value_Renamed = MakeValue(factory.GetValue());
			if (value_Renamed == null)
			{
				var message = IlrMessages.GetMessage("messages.Expr.13");
				AddError(message);
				return null;
			}
			IlrUnaryOperator op;
			// A tautological cast needs no conversion unless a custom operator is supplied. With
			// no custom operator, the operand is returned unchanged. A non-tautological cast
			// always takes the factory's standard operator.
			if (factory.IsTautology())
			{
				op = factory.GetCustomOperator();
				if (op == null)
				{
					return value_Renamed;
				}
			}
			else
			{
				op = factory.GetOperator();
			}
			// Only a non-tautological cast can reach this check with a null operator; it reports
			// the same Expr.13 message as a failed operand.
			if (op == null)
			{
				var message = IlrMessages.GetMessage("messages.Expr.13");
				AddError(message);
				return null;
			}
			// The target type goes through Map before it is combined with the converted operand
			// and the chosen operator.
			return new IlrRtCastValue(Map(factory.GetReflectType()), value_Renamed, op);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrAsValue factory)
		{
			// Same shape as the cast case, except that a tautology returns the operand directly
			// and never looks for a custom operator.
			IlrRtValue value_Renamed = MakeValue(factory.GetValue());
			if (value_Renamed == null)
			{
				var message = IlrMessages.GetMessage("messages.Expr.13");
				AddError(message);
				return null;
			}
			if (factory.IsTautology())
			{
				return value_Renamed;
			}
			IlrUnaryOperator op = factory.GetOperator();
			if (op == null)
			{
				var message = IlrMessages.GetMessage("messages.Expr.13");
				AddError(message);
				return null;
			}
			return new IlrRtAsValue(Map(factory.GetReflectType()), value_Renamed, op);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrConstantValue value_Renamed)
		{
			// The constant's type goes through Map, while the constant itself is passed on as the
			// factory holds it.
			IlrReflectClass reflectType = Map(value_Renamed.GetReflectType());
			return new IlrRtConstantValue(reflect, reflectType, value_Renamed.GetValue());
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrObjectValue factory)
		{
			// An object value is looked up in the runtime-value table, keyed by its condition when
			// it has one and otherwise by the factory node itself. Entries come from
			// AddRuntimeValue, as in the collect-in-source case below.
			if (factory.GetCondition() != null)
			{
				return GetRuntimeValue(factory.GetCondition());
			}
			return GetRuntimeValue(factory);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrEventTimeValue value_Renamed)
		{
			// A missing event reports Typing.40. A failed conversion returns null with no message
			// here. Both cases leave rtEvent null and end in the same return.
			IlrRtValue rtEvent = null;
			IlrValue event_Renamed = value_Renamed.GetEvent();
			if (event_Renamed == null)
			{
				AddError(IlrMessages.GetMessage("messages.Typing.40"));
			}
			else
			{
				rtEvent = MakeValue(event_Renamed);
			}
			if (rtEvent == null)
			{
				return null;
			}
			return new IlrRtEventTimeValue(rtEvent);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrVariable factory)
		{
			// The name is resolved in a fixed order. A non-ruleset variable is looked up among
			// local bindings and a ruleset variable among ruleset bindings. Only when that finds
			// nothing are the reserved names checked. For example, a local binding named this wins
			// over objectValue.
			System.String name = factory.GetShortName();
			IlrRtValue value_Renamed;
			if (!factory.IsRulesetVariable())
			{
				value_Renamed = GetLocalBinding(name);
			}
			else
			{
				value_Renamed = FindRulesetBinding(factory);
				// While a ruleset variable is being explored, each ruleset binding it reaches is
				// recorded in rulesetBindingDependents.
				if (exploringRulesetVariable && value_Renamed != null)
				{
					Collections.Add(rulesetBindingDependents, value_Renamed);
				}
			}
			if (value_Renamed != null)
			{
				return value_Renamed;
			}
			if (name.Equals("context"))
			{
				return ruleset.contextValue;
			}
			if (name.Equals("this"))
			{
				return objectValue;
			}
			if (name.Equals("instance"))
			{
				return instanceValue;
			}
			// The name time only resolves when the current object's condition is an event class
			// condition. Otherwise it falls past the scope check and ends in the Variable.0 error.
			// The cast assumes objectValue is an IlrRtObjectValue.
			if (name.Equals("time") && objectValue != null)
			{
				IlrRtCondition cond = ((IlrRtObjectValue)objectValue).condition;
				if (cond != null && cond is IlrRtClassCondition && ((IlrRtClassCondition)cond).eventCondition)
				{
					return new IlrRtEventTimeValue(objectValue);
				}
			}
			if (name.Equals("scope"))
			{
				// Returns the cached scope value as it stands. This is null until ExploreValue for
				// a scope value has run, and then null is returned without an error.
				return scopeValue;
			}
			// Any name that is neither bound nor reserved reports Variable.0 with the name.
			AddError(IlrMessages.Format("messages.Variable.0", name));
			return null;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrCollectInSourceValue arg)
		{
			// The container is converted and registered before the collected-object and
			// container-object runtime values are created and registered. Later object-value
			// lookups for those factory nodes during binding and test exploration then find these
			// runtime objects.
			IlrRtValue container = MakeValue(arg.GetContainer());
			if (container == null)
			{
				return null;
			}
			AddRuntimeValue(arg.GetContainer(), container);
			IlrRtObjectValue collectedObject = new IlrRtObjectValue(arg.GetCollectedType());
			AddRuntimeValue(arg.GetCollectedObject(), collectedObject);
			IlrRtObjectValue containerObject = new IlrRtObjectValue(arg.GetContainer().GetReflectType());
			AddRuntimeValue(arg.GetContainerObject(), containerObject);
			containerObject.global = true;
			// The source is converted after the registrations. A failure returns null but leaves
			// the registered entries in the table.
			IlrRtValue collectionProvider = MakeValue(arg.GetSource());
			if (collectionProvider == null)
			{
				return null;
			}
			System.String clause = arg.GetClause();
			IlrReflectClass collectType = arg.GetCollectedType();
			IlrReflectClass_Constants.Applicable applicable;
			// The clause in uses the in-enumerator check and any other clause uses the
			// from-enumerator check. Only APPLICABLE passes; anything else reports Typing.51 with
			// the clause text.
			if ("in".Equals(clause))
			{
				applicable = reflect.IsInEnumerator(collectType, collectionProvider.type);
			}
			else
			{
				applicable = reflect.IsFromEnumerator(collectType, collectionProvider.type);
			}
			if (applicable != IlrReflectClass_Constants.Applicable.APPLICABLE)
			{
				System.String message = IlrMessages.Format("messages.Typing.51", clause);
				AddError(message);
				return null;
			}
			IlrRtCollectInSourceValue result = 
				new IlrRtCollectInSourceValue(reflect, collectType, container, collectedObject, containerObject, clause, 
				collectionProvider, arg.GetDefaultContainer());
			// Object bindings and tests are explored with objectObjectExploration set to true and
			// objectValue set to the collected element, so this refers to each collected object.
			// Collection bindings and tests run afterwards with the flag false and objectValue set
			// to the container object.
			result.objectExploration = true;
			objectValue = collectedObject;
			EnterBlock();
			bool ok = ExploreBindingsTests(arg.EnumerateObjectBindings(), arg.GetObjectTests(), result);
			ExitBlock();
			// The return comes after ExitBlock, so block depth stays balanced even on failure.
			if (!ok)
			{
				return null;
			}
			result.objectExploration = false;
			// The collection phase is nested two blocks deep. objectValue is switched between the
			// two EnterBlock calls, and both blocks are closed before ok is checked.
			EnterBlock();
			objectValue = containerObject;
			EnterBlock();
			ok = ExploreBindingsTests(arg.EnumerateCollectionBindings(), arg.GetCollectionTests(), result);
			ExitBlock();
			ExitBlock();
			if (!ok)
			{
				return null;
			}
			return result;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool ExploreBindingsTests(IIterator bindings, IlrTest[] tests, IlrRtCollectInSourceValue value_Renamed)
		{
			// Bindings are converted in iteration order, and each one is flagged as belonging to a
			// collect value. The first failed binding returns false before SetBindings, so none of
			// this call's bindings reach the value. Empty inputs set empty lists and return true.
			ArrayList resultBindings = new ArrayList();
			while (bindings.HasNext())
			{
				IlrVariable var = (IlrVariable)bindings.Next();
				IlrVariableBinding binding = ExploreBinding(var);
				if (binding != null)
				{
					Collections.Add(resultBindings, binding);
					binding.inCollectValue = true;
				}
				else
				{
					return false;
				}
			}
			value_Renamed.SetBindings(resultBindings);
			// Tests are all or nothing. The first test that fails to convert returns false, and
			// SetTests is then never called for this phase.
			System.Int32 over = tests.Length;
			ArrayList testsList = new ArrayList();
			for (System.Int32 i = 0; i < over; i++)
			{
				IlrRtTest rtTest = MakeTest(tests[i]);
				if (rtTest != null)
				{
					Collections.Add(testsList, rtTest);
				}
				else
				{
					return false;
				}
			}
			value_Renamed.SetTests(testsList);
			return true;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrPropertyAccessValue arg)
		{
			// Unlike the field and method cases, the converted object is not checked, so the
			// runtime property access is built even when it is null.
			IlrRtValue value_Renamed = MakeValue(arg.GetObject());
			return new IlrRtPropertyAccessValue(reflect, value_Renamed, arg.GetProperty(), arg.GetReflectType());
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrUnaryValue arg)
		{
			// A failed operand returns null silently. A missing unary operator reports Expr.10.
			IlrRtValue value_Renamed = MakeValue(arg.GetArgument());
			if (value_Renamed == null)
			{
				return null;
			}
			IlrUnaryOperator op = arg.GetOperator();
			if (op != null)
			{
				return new IlrRtUnaryValue(value_Renamed, op);
			}
			System.String message = IlrMessages.GetMessage("messages.Expr.10");
			AddError(message);
			return null;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrBinaryValue arg)
		{
			// Both sides are converted before either is checked, so the second conversion still
			// runs when the first has failed.
			IlrRtValue firstArgument = MakeValue(arg.GetFirstArgument());
			IlrRtValue secondArgument = MakeValue(arg.GetSecondArgument());
			if (firstArgument == null || secondArgument == null)
			{
				return null;
			}
			// A missing binary operator reports Expr.20; failed operands return null with no
			// message here.
			IlrBinaryOperator op = arg.GetOperator();
			if (op != null)
			{
				return new IlrRtBinaryValue(firstArgument, secondArgument, op);
			}
			System.String message = IlrMessages.GetMessage("messages.Expr.20");
			AddError(message);
			return null;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrArrayElement arg)
		{
			IlrRtValue array_Renamed = MakeValue(arg.GetArray());
			if (array_Renamed == null)
			{
				return null;
			}
			// The array expression must have a component class, or Typing.20 is reported.
			if (array_Renamed.type.GetComponentClass() == null)
			{
				System.String message = IlrMessages.GetMessage("messages.Typing.20");
				AddError(message);
				return null;
			}
			// One runtime index is built per factory index, so a[i][j] gives a dimension of 2.
			// Each index must convert and have exactly reflect.IntType(); any other type, such as
			// a long, reports Typing.22 and stops at that index.
			System.Int32 dimension = arg.GetIndexes().Length;
			IlrRtValue[] indexes = new IlrRtValue[dimension];
			for (System.Int32 i = 0; i < dimension; i++)
			{
				indexes[i] = MakeValue(arg.GetIndexes()[i]);
				if (indexes[i] == null)
				{
					return null;
				}
				if (indexes[i].type != reflect.IntType())
				{
					System.String message = IlrMessages.GetMessage("messages.Typing.22");
					AddError(message);
					return null;
				}
			}
			return new IlrRtArrayElement(array_Renamed, indexes);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrArrayLength arg)
		{
			IlrRtValue array_Renamed = MakeValue(arg.GetArray());
			if (array_Renamed == null)
			{
				return null;
			}
			// Length follows the same component-class rule as element access and reports Typing.20
			// on failure.
			if (array_Renamed.type.GetComponentClass() == null)
			{
				System.String message = IlrMessages.GetMessage("messages.Typing.20");
				AddError(message);
				return null;
			}
			return new IlrRtArrayLength(array_Renamed);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrStaticFieldValue factory)
		{
			// The field goes through Map and then CheckPublic. The owner object is optional. A
			// final field becomes a constant value and a non-final field becomes a static field
			// value.
			IlrReflectField field = Map(factory.GetReflectField());
			CheckPublic(field);
			IlrRtValue obj = null;
			if (factory.GetObject() != null)
			{
				obj = MakeValue(factory.GetObject());
			}
			if (!factory.IsFinal())
			{
				return new IlrRtStaticFieldValue(field, obj);
			}
			return new IlrRtConstantValue(field, obj);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrFieldValue factory)
		{
			// An instance field needs its object; a failed object conversion returns null after
			// the public check has run.
			IlrReflectField field = Map(factory.GetReflectField());
			CheckPublic(field);
			IlrRtValue obj = MakeValue(factory.GetObject());
			if (obj == null)
			{
				return null;
			}
			return new IlrRtFieldValue(obj, field);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrTestValue value_Renamed)
		{
			// The test is explored by dispatching ExploreTest on the test itself, not through
			// MakeTest, and the result is cast to a runtime test.
			IlrRtTest test = (IlrRtTest)value_Renamed.GetTest().ExploreTest(this);
			return new IlrRtTestValue(reflect, Map(value_Renamed.GetReflectType()), test);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrFunctionInvocation factory)
		{
			// Arguments are converted first, because they are needed to pick among functions with
			// the same name.
			IlrRtValue[] arguments = MakeValues(factory.GetArguments());
			if (arguments == null)
			{
				return null;
			}
			IlrFunctionFactory function = factory.GetFunction();
			// A function element factory is unwrapped to its element. If the element is not a
			// function factory, null is returned with no error.
			if (function is IlrFunctionElementFactory)
			{
				IlrFunctionElementFactory feFactory = (IlrFunctionElementFactory)function;
                IlrFunctionElement element = feFactory.GetElement();

                if (!(element is IlrFunctionFactory))
                {
                    return null;
                }

                function = (IlrFunctionFactory)element;
            }
            // The function is looked up first in the packages built during this parse
            // (result.newPackages), then in the ruleset's own packages. Only when both give no
            // match is Names.80 reported.
            System.String name = function.GetPackage().name;
            IlrPackage xPkg = (IlrPackage)Collections.Get(this.result.newPackages, name);
            IlrFunction f = null;
            if (xPkg != null)
            {
                f = GetMatchingFunction(xPkg, function.GetName(), arguments);
            }

            if (f == null)
            {
                IlrPackage pkg = this.ruleset.GetPackage(name);
                if (pkg != null)
                {
                    f = GetMatchingFunction(pkg, function.GetName(), arguments);
                }
            }
            if (f == null)
			{
				System.String message = IlrMessages.Format("messages.Names.80", factory.GetName());
				AddError(message);
				return null;
			}
            // The function's return type goes through Map to give the runtime value's type.
            IlrReflectClass reflectType = this.Map(f.GetReflectReturnType());
			return new IlrFunctionValue(f, reflectType, arguments);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrStaticMethodInvocation factory)
		{
			// The method goes through Map and CheckPublic before any argument is converted. The
			// owner object is optional, and the varargs flag is copied onto the result.
			IlrReflectMethod method = Map(factory.GetReflectMethod());
			CheckPublic(method);
			IlrRtValue[] arguments = MakeValues(factory.GetArguments());
			if (arguments == null)
			{
				return null;
			}
			IlrRtValue object_Renamed = null;
			if (factory.GetObject() != null)
			{
				object_Renamed = MakeValue(factory.GetObject());
			}
			IlrStaticMethodValue result = new IlrStaticMethodValue(method, arguments, object_Renamed);
			result.useVarArgs = factory.IsUsingVarArgs();
			return result;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrMethodInvocation factory)
		{
			// An instance method needs its target object converted before the arguments; either
			// failure returns null.
			IlrReflectMethod method = Map(factory.GetReflectMethod());
			CheckPublic(method);
			IlrRtValue object_Renamed = MakeValue(factory.GetObject());
			if (object_Renamed == null)
			{
				return null;
			}
			IlrRtValue[] arguments = MakeValues(factory.GetArguments());
			if (arguments == null)
			{
				return null;
			}
			IlrMethodValue result = new IlrMethodValue(object_Renamed, method, arguments);
			result.useVarArgs = factory.IsUsingVarArgs();
			return result;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrNewInstanceValue factory)
		{
			// The constructor goes through Map and CheckPublic before its arguments are converted;
			// the varargs flag is carried over.
			IlrReflectConstructor constructor = Map(factory.GetReflectConstructor());
			CheckPublic(constructor);
			IlrRtValue[] arguments = MakeValues(factory.GetArguments());
			if (arguments == null)
			{
				return null;
			}
			IlrRtNewInstanceValue result = new IlrRtNewInstanceValue(constructor, arguments);
			result.useVarArgs = factory.IsUsingVarArgs();
			return result;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrNewArrayInstanceValue factory)
		{
			IlrReflectClass reflectType = Map(factory.GetReflectType());
			IlrRtNewArrayInstanceValue _array;
			IList initValues = factory.GetInitValues();
			// Without initializer values, the array is sized from converted arguments and the
			// dimension. With them, nested initializer lists and lengths are converted, and the
			// factory's real array is attached.
			if (initValues == null)
			{
				IlrRtValue[] arguments = MakeValues(factory.GetArguments());
				if (arguments == null)
				{
					return null;
				}
				_array = new IlrRtNewArrayInstanceValue(reflectType, factory.GetComponentType(), arguments, factory.GetDimension());
			}
			else
			{
				IList init = MakeInitValues(initValues);
				IList lengths = factory.GetLengths();
				IList mappedLengths = MakeLengths(lengths);
				// Only a null lengths list counts as failure here; the converted initializer list
				// is not checked.
				if (mappedLengths == null)
				{
					return null;
				}
				_array = new IlrRtNewArrayInstanceValue(reflectType, factory.GetComponentType(), factory.GetDimension(), mappedLengths, init);
				_array.SetRealArray(factory.GetRealArray());
			}
			_array.SetArrayType(factory.GetArrayType());
			return _array;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList MakeInitValues(IList values)
		{
			// Nested lists are rebuilt recursively with the same shape. For example, {{a,b},{c}}
			// becomes [[rtA,rtB],[rtC]]. A leaf that fails to convert makes that level return
			// null.
			System.Int32 size = values.Count;
			ArrayList res = new ArrayList();
			for (System.Int32 i = 0; i < size; i++)
			{
				System.Object val_Renamed = values[i];
				if (val_Renamed is IList)
				{
                    IList cval = MakeInitValues((IList)val_Renamed);
                    res.Add(cval);
				}
				else
				{
                    IlrValue value_Renamed = (IlrValue)val_Renamed;				
                    IlrRtValue cval = MakeValue(value_Renamed);
					if (cval == null)
					{
						return null;
					}
					res.Add(cval);
				}
			}
			return res;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IList MakeLengths(IList lengths)
		{
			// A null lengths list returns null, which the caller treats as failure. Null entries
			// are kept as null placeholders, and nested lists recurse. For example, [n, null]
			// becomes [rtN, null]. Any failed conversion discards the whole result.
			if (lengths == null)
			{
				return null;
			}
			IList cl = new ArrayList();
			System.Int32 size = lengths.Count;
            System.Int32 i = 0;
			for (;i < size; i++)
			{
              System.Object clength = lengths[i];
				if (clength is IList)
				{
					IList l = MakeLengths((IList)clength);
					if (l != null)
					{
						Collections.Add(cl, l);
					}
					else
					{
						return null;
					}
				}
				else if (clength == null)
				{
					Collections.Add(cl, null);
				}
				else
				{
					IlrRtValue val_Renamed = MakeValue((IlrValue)clength);
					if (val_Renamed != null)
					{
						Collections.Add(cl, val_Renamed);
					}
					else
					{
						return null;
					}
				}
			}
			return cl;
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreValue(IlrIntervalValue value_Renamed)
		{
			// The left bound is converted first, and a failure there stops before the right bound
			// is touched. Reflect, type and open flags are taken from the factory unmapped.
			IlrRtValue leftValue = MakeValue(value_Renamed.GetLeftValue());
			if (leftValue == null)
			{
				return null;
			}
			IlrRtValue rightValue = MakeValue(value_Renamed.GetRightValue());
			if (rightValue == null)
			{
				return null;
			}
			return new IlrRtIntervalValue(value_Renamed.GetReflect(), value_Renamed.GetReflectType(), leftValue, rightValue, value_Renamed.GetLeftOpen(), value_Renamed.GetRightOpen());
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrComponentPropertyValue factory)
		{
			// When mappingRequired is set, the property is swapped for its XOM counterpart before
			// the public check. A static property gets a null object.
			IlrReflectComponentProperty cp = factory.GetReflectProperty();
			if (mappingRequired)
			{
				cp = (IlrReflectComponentProperty)cp.GetXOMComponentProperty();
			}
			CheckPublic(cp);
			if (!factory.IsStatic())
			{
				IlrRtValue object_Renamed = MakeValue(factory.GetObject());
				if (object_Renamed == null)
				{
					return null;
				}
                return new IlrRtComponentPropertyValue(object_Renamed, cp);
			}
			return new IlrRtComponentPropertyValue(null, cp);
		}

		/// @undoc 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrIndexedComponentPropertyValue factory)
		{
			// Unlike the plain component property, the indexed property is used without any
			// mapping step. Its object is converted only when it is not static, and then the
			// arguments are converted.
			IlrReflectIndexedComponentProperty indexedProperty = factory.GetIndex();
			CheckPublic(indexedProperty);
			IlrRtValue object_Renamed = null;
			if (!factory.IsStatic())
			{
				object_Renamed = MakeValue(factory.GetObject());
				if (object_Renamed == null)
				{
					return null;
				}
			}
			IlrRtValue[] arguments = MakeValues(factory.GetArguments());
			if (arguments == null)
			{
				return null;
			}
			return new IlrRtIndexedComponentPropertyValue(object_Renamed, indexedProperty, arguments);
		}

		#endregion

		#region Other checks

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool CheckFinal(IlrStaticFieldValue value_Renamed)
		{
			// Returns true when the field is final, after reporting Assign.2 with the field name;
			// callers must read true as a rejected assignment.
			if (value_Renamed.IsFinal())
			{
				System.String name = value_Renamed.GetName();
				System.String message = IlrMessages.Format("messages.Assign.2", name);
				AddError(message);
				return true;
			}
			return false;
		}

		#endregion

		#endregion
	}
}
