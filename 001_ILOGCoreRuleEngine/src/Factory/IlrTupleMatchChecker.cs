namespace ILOG.CoreRuleEngine.Factory {
using System.Collections;

using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Util.Prefs;

/// <summary>Configurable sanity checker for rule and function factories.
/// <para>This class inherits from <see cref="IlrFactoryExplorer" />. Its purpose is to parse all factory trees
/// and generate a list of specified reasons why the factories are in some way invalid: These errors are created as
/// internationalized strings or as message keys so that they can be printed by applications.</para>
/// <para>A tuple match semantic checker configured by its strict mode and error code flags.</para>
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrTupleMatchChecker : IlrFactoryExplorer 
{
    /// <summary>Clear any errors recorded. </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void  ClearErrors()
    {
        // Errors accumulate across every Check and CheckRules call until this is called. A checker
        // reused for several packages reports all of their errors together unless it is cleared in
        // between.
        errors.Clear();
    }
    /// <summary>Returns the number of errors in this list. </summary>
    /// <returns>The number of recorded errors. </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public int GetErrorCount()
    {
        return errors.Count;
    }
    /// <summary>Returns the i-th error in this list. </summary>
    /// <param name="index">The index
    /// of the error to check.</param>
    /// <returns>The requested error.</returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public string GetErrorAt(int index)
    {
        // Only strings are ever added to the list, so the cast cannot fail. An index outside 0 to
        // GetErrorCount() - 1 makes the ArrayList throw.
        return (string)errors[index];
    }
    /// <summary>Record a new error with the specified description.
    /// <para>This method knows about the current rule or user function being checked if any.
    /// </para>
    /// </summary>
    /// <param name="key">The message key building the error.
    /// </param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  AddError(string key)
    {
        // The message keys are stored raw when error codes are requested; otherwise each key is
        // resolved to a localized pattern and formatted with the name of the rule or function
        // being checked.
        if (useErrorCodes)
        {
            errors.Add(key);
        }
        else
        {
            string pattern = IlrMessages.GetMessage(key);
            // The function name is checked before the rule name, so it wins if both are set. Each
            // public Check resets its own name in a finally block, so normally only one of them is
            // set at a time.
            if (functionName != null)
            {
                // The pattern gets a ready-made fragment, not the bare name. For a function named
                // "f" the argument is `, "f"`, and the message reads as if the name were appended
                // to its lead-in.
                string subString = ", \"" + functionName + '"';
                string error = IlrMessages.Format(pattern, subString);
                errors.Add(error);
            }
            else if (ruleName != null)
            {
                string subString = ", \"" + ruleName + '"';
                string error = IlrMessages.Format(pattern, subString);
                errors.Add(error);
            }
            else
            {
                // When no rule or function is being checked, the same pattern is formatted with an
                // empty fragment, so the text simply has no name part.
                string subString = "";
                string error = IlrMessages.Format(pattern, subString);
                errors.Add(error);
            }
        }
    }
    /// <summary>
    /// Get the list of errors reported
    /// by <code>AddError</code>.
    /// </summary>
    /// <returns>the list of errors reported,
    /// or null if there is none.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public string[] GetErrors()
    {
        // Callers get null rather than an empty array when nothing was recorded, so they must test
        // for null before iterating.
        int n = errors.Count;
        if (n != 0)
            return (string[])ILOG.J2CsMapping.Collections.Collections.ToArray(errors, new string[n]);
        else return null;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void  Check(IlrFunctionFactory function) 
    {
        // A null function is ignored and records nothing.
        if (function != null) 
        {
            // The name is held only while the statements are walked, so that errors raised deep in
            // the tree carry the function name.
            functionName = function.GetName();
            try {
                Check(function.GetStatements());
            }
            finally {
                // The reset is in a finally block so that an exception thrown during the walk does
                // not leave a stale name that would be attached to later errors.
                functionName = null;
            }
        }
    }  

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void  Check(IlrRuleFactory rule) 
    {
        // A null rule is ignored and records nothing.
        if (rule != null) 
        {
            ruleName = rule.name;
            try {
                // Conditions are walked first, then the action statements, then the else
                // statements. Errors therefore appear in that order for a given rule.
                Check(rule.GetConditions());
                Check(rule.GetStatements());
                Check(rule.GetElseStatements());
            }
            finally {
                // The reset is in a finally block so that a failed walk does not leave this rule's
                // name on errors from later rules.
                ruleName = null;
            }
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void  CheckRules(IlrPackageFactory pkg) 
    {
        // Rules are checked in array order, and their errors are appended to whatever is already
        // recorded.
        IlrRuleFactory[] rules = pkg.GetRules();
        for (int i = rules.Length, j = 0; j < i; j++) 
        {
            Check(rules[j]);
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  Check(IlrCondition[] conditions) 
    {
        // A null array is treated like an empty one. The single-element Check overloads below
        // likewise skip null elements, so sparse arrays are tolerated at every level.
        if (conditions != null) 
        {
            int count = conditions.Length;
            for (int i2 = 0; i2 < count; i2++) 
            {
                IlrCondition cond = conditions[i2];
                Check(cond);
            }
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  Check(IlrCondition condition) 
    {
        if (condition != null) 
        {
            // Double dispatch: the condition calls back into the ExploreCondition overload that
            // matches its concrete type.
            condition.ExploreCondition(this);
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  Check(IlrTest[] tests) 
    {
        if (tests != null) 
        {
            int count = tests.Length;
            for (int i = 0; i < count; i++) 
            {
                IlrTest test = tests[i];
                Check(test);
            }
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  Check(IlrTest test) 
    {
        if (test != null) 
        {
            test.ExploreTest(this);
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  Check(IlrValue[] values) 
    {
        if (values != null) 
        {
            int count = values.Length;
            for (int i = 0; i < count; i++) 
            {
                IlrValue value_Renamed = values[i];
                Check(value_Renamed);
            }
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  Check(IlrValue value_Renamed) 
    {
        if (value_Renamed != null) 
        {
            value_Renamed.ExploreValue(this);
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  Check(IlrAssignable assignable) 
    {
        if (assignable != null) 
        {
            assignable.ExploreAssignable(this);
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  Check(IlrStatement[] statements) 
    {
        if (statements != null) 
        {
            int count = statements.Length;
            for (int i = 0; i < count; i++) 
            {
                // The cast is redundant for an IlrStatement array and has no effect on behaviour.
                IlrStatement stat = (IlrStatement)statements[i];
                Check(stat);
            }
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  Check(IlrStatement statement) 
    {
        if (statement != null) 
        {
            statement.ExploreStatement(this);
        }
    }

    /// <summary>Returns the value result by explring the specified condition.
    /// </summary>
    /// <param name="condition">A condition.
    /// </param>
    /// <returns>The value of exploring the condition.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreCondition(IlrEvaluateCondition condition) 
    {
        IlrTest[] tests = condition.GetTests();
        Check(tests);
        return null;
    }

    /// <summary>Returns the value result by explring the specified condition.
    /// </summary>
    /// <param name="condition">A condition.
    /// </param>
    /// <returns>The value of exploring the condition.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreCondition(IlrSimpleCondition condition) 
    {
        // Event conditions are reported for every condition kind that can carry them: simple, not,
        // exists and collect.
        bool isEventCondition = condition.IsEventCondition();
        if (isEventCondition)
        {
            AddError("messages.SequentialMode.1");
        }
        // A simple condition with no enumerator clause is reported only in strict mode. The not
        // and exists conditions below report a missing clause regardless of the mode.
        if (strictMode) 
        {
            if (condition.GetEnumeratorClause() == null)
            {
                AddError("messages.SequentialMode.0");
            }
        }
        // The tests are still walked after a condition has been reported, so one condition can
        // yield several errors.
        Check(condition.GetTests());
        return null;
    }

    /// <summary>Returns the value result by explring the specified condition.
    /// </summary>
    /// <param name="condition">A condition.
    /// </param>
    /// <returns>The value of exploring the condition.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreCondition(IlrNotCondition condition) 
    {
        bool isEventCondition = condition.IsEventCondition();
        if (isEventCondition)
        {
            AddError("messages.SequentialMode.1");
        }
        // Unlike the simple condition, this check ignores strictMode.
        if (condition.GetEnumeratorClause() == null)
        {
            AddError("messages.SequentialMode.2");
        }
        Check(condition.GetTests());
        return null;
    }

    /// <summary>Returns the value result by explring the specified condition.
    /// </summary>
    /// <param name="condition">A condition.
    /// </param>
    /// <returns>The value of exploring the condition.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreCondition(IlrExistsCondition condition) 
    {
        bool isEventCondition = condition.IsEventCondition();
        if (isEventCondition)
        {
            AddError("messages.SequentialMode.1");
        }
        // The same message key is used for exists and collect conditions that have no enumerator
        // clause.
        if (condition.GetEnumeratorClause() == null)
        {
            AddError("messages.SequentialMode.3");
        }
        Check(condition.GetTests());
        return null;
    }

    /// <summary>Returns the value result by explring the specified condition.
    /// </summary>
    /// <param name="condition">A condition.
    /// </param>
    /// <returns>The value of exploring the condition.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreCondition(IlrCollectCondition condition) 
    {
        // For a collect condition the enumerator clause and the first set of tests come from the
        // collect element, not from the condition itself.
        IlrCollectElement collectElement = condition.GetCollectElement();
        bool isEventCondition = condition.IsEventCondition();
        if (isEventCondition)
        {
            AddError("messages.SequentialMode.1");
        }
        if (collectElement.GetEnumeratorClause() == null)
        {
            AddError("messages.SequentialMode.3");
        }
        // The collect element's tests are walked before the condition's own tests, which fixes the
        // order of any errors raised inside them.
        Check(collectElement.GetTests());
        Check(condition.GetTests());
        return null;
    }

    /// <summary>Returns the value result by explring the specified condition.
    /// </summary>
    /// <param name="condition">A condition.
    /// </param>
    /// <returns>The value of exploring the condition.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreCondition(IlrTimeCondition condition) 
    {
        // The condition is reported as a whole and its contents are not walked, so problems nested
        // inside it produce no further errors.
        AddError("messages.SequentialMode.5");
        return null;
    }

    /// <summary>Returns the value result by explring the specified test.
    /// </summary>
    /// <param name="test">A test.
    /// </param>
    /// <returns>The value of exploring the test.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTest(IlrUnaryTest test) 
    {
        IlrValue value_Renamed = test.GetArgument();
        Check(value_Renamed);
        return null;
    }

    /// <summary>Returns the value result by explring the specified test.
    /// </summary>
    /// <param name="test">A test.
    /// </param>
    /// <returns>The value of exploring the test.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTest(IlrBinaryTest test) 
    {
        IlrValue firstArg = test.GetFirstArgument();
        Check(firstArg);
        IlrValue secondArg = test.GetSecondArgument();
        Check(secondArg);
        return null;
    }

    /// <summary>Returns the value result by explring the specified test.
    /// </summary>
    /// <param name="test">A test.
    /// </param>
    /// <returns>The value of exploring the test.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTest(IlrOccursinTest test) 
    {
        // This test is reported without walking its operands, so values nested in it add no
        // further errors.
        AddError("messages.SequentialMode.6");
        return null;
    }

    /// <summary>Returns the value result by explring the specified test.
    /// </summary>
    /// <param name="test">A test.
    /// </param>
    /// <returns>The value of exploring the test.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTest(IlrBeforeTest test) 
    {
        // As with the occurs-in test, the operands are not walked.
        AddError("messages.SequentialMode.7");
        return null;
    }

    /// <summary>Returns the value result by explring the specified test.
    /// </summary>
    /// <param name="test">A test.
    /// </param>
    /// <returns>The value of exploring the test.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTest(IlrAfterTest test) 
    {
        // As with the occurs-in test, the operands are not walked.
        AddError("messages.SequentialMode.8");
        return null;
    }

    /// <summary>Returns the value result by explring the specified test.
    /// </summary>
    /// <param name="test">A test.
    /// </param>
    /// <returns>The value of exploring the test.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTest(IlrInstanceOfTest test) 
    {
        IlrValue value_Renamed = test.GetValue();
        Check(value_Renamed);
        return null;
    }

    /// <summary>Returns the value result by explring the specified test.
    /// </summary>
    /// <param name="test">A test.
    /// </param>
    /// <returns>The value of exploring the test.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTest(IlrUnknownTest test) 
    {
        IlrValue value_Renamed = test.GetValue();
        Check(value_Renamed);
        return null;
    }

    /// <summary>Returns the value result by explring the specified test.
    /// </summary>
    /// <param name="test">A test.
    /// </param>
    /// <returns>The value of exploring the test.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTest(IlrNotTest test) 
    {
        IlrTest arg = test.GetArgument();
        Check(arg);
        return null;
    }

    /// <summary>Returns the value result by explring the specified test.
    /// </summary>
    /// <param name="test">A test.
    /// </param>
    /// <returns>The value of exploring the test.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTest(IlrNaryTest test) 
    {
        IlrTest[] tests = test.GetTests();
        Check(tests);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrConstantValue value_Renamed) 
    {
        // A constant has no sub-values, so there is nothing to walk and no error to report.
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrClassTypeValue value_Renamed) 
    {
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrCastValue value_Renamed) 
    {
        IlrValue arg = value_Renamed.GetValue();
        Check(arg);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrAsValue value_Renamed) 
    {
        IlrValue arg = value_Renamed.GetValue();
        Check(arg);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrVariable value_Renamed) 
    {
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrContextValue value_Renamed) 
    {
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrInstanceValue value_Renamed) 
    {
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual object ExploreValue(IlrScopeValue value_Renamed) 
    {
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrObjectValue value_Renamed) 
    {
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrEventTimeValue value_Renamed) 
    {
        // Any event-time value is reported, wherever it appears: in a test, an argument or a
        // statement.
        AddError("messages.SequentialMode.10");
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrArrayLength value_Renamed) 
    {
        IlrValue array = value_Renamed.GetArray();
        Check(array);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrArrayElement value_Renamed) 
    {
        IlrValue array = value_Renamed.GetArray();
        Check(array);
        IlrValue[] indexes = value_Renamed.GetIndexes();
        // The indexes array is read without a null check, unlike the Check(IlrValue[]) overload.
        // Only individual null indexes are skipped, by Check(IlrValue).
        int length = indexes.Length;
        for (int i = 0; i < length; i++) 
        {
            IlrValue index = indexes[i];
            Check(index);
        }
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrStaticFieldValue value_Renamed) 
    {
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrFieldValue value_Renamed) 
    {
        IlrValue obj = value_Renamed.GetObject();
        Check(obj);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual object ExploreValue(IlrTestValue value_Renamed) 
    {
        Check(value_Renamed.GetTest());
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrStaticMethodInvocation value_Renamed) 
    {
        IlrValue[] args = value_Renamed.GetArguments();
        Check(args);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrFunctionInvocation value_Renamed) 
    {
        IlrValue[] arguments = value_Renamed.GetArguments();
        Check(arguments);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrMethodInvocation value_Renamed) 
    {
        IlrValue obj = value_Renamed.GetObject();
        Check(obj);
        IlrValue[] arguments = value_Renamed.GetArguments();
        Check(arguments);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrNewInstanceValue value_Renamed) 
    {
        IlrValue[] arguments = value_Renamed.GetArguments();
        Check(arguments);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrNewArrayInstanceValue value_Renamed) 
    {
        IlrValue[] arguments = value_Renamed.GetArguments();
        Check(arguments);
        // Any array creation with more than one argument is reported. The arguments are walked
        // first, so errors nested in them come before this one.
        if (arguments.Length > 1)
        {
            AddError("messages.SequentialMode.11");
        }
        IList initValues = value_Renamed.GetInitValues();
        // The initial values may be nested lists and are walked recursively.
        CheckInitValues(initValues);
        return null;
    }

    /// <summary>Checks the specified initial values, nested lists included.
    /// </summary>
    /// <param name="initValues">The initial values.
    /// </param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  CheckInitValues(IList initValues) 
    {
        // A null list means there are no initial values and records nothing.
        if (initValues == null) return ;
        int count = initValues.Count;
        for (int i = 0; i < count; i++) 
        {
            System.Object o = initValues[i];
            // A nested IList is walked recursively. Any other element is cast to IlrValue, so an
            // element of another type makes the cast throw. Null elements pass the cast and are
            // skipped by Check.
            if (o is IList) 
            {
                CheckInitValues((IList)o);
            }
            else 
            {
                Check((IlrValue)o);
            }
        }
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrCollectInSourceValue value_Renamed) 
    {
        Check(value_Renamed.GetContainer());
        Check(value_Renamed.GetSource());
        // Object bindings and tests are walked before collection bindings and tests. Within each
        // pair, bindings come before tests.
        ExploreBindingsAndTests(value_Renamed.EnumerateObjectBindings(), value_Renamed.EnumerateObjectTests());
        ExploreBindingsAndTests(value_Renamed.EnumerateCollectionBindings(), value_Renamed.EnumerateCollectionTests());
        return null;
    }

    /// <summary>Explores the specified bindings, then checks the specified tests.
    /// </summary>
    /// <param name="bindings">The bindings.
    /// </param>
    /// <param name="tests">The tests.
    /// </param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  ExploreBindingsAndTests(IIterator bindings, IIterator tests) 
    {
        while (bindings.HasNext()) 
        {
            IlrVariable binding = (IlrVariable)bindings.Next();
            // A binding is dispatched directly rather than through Check, so a null element from
            // the iterator would throw here instead of being skipped.
            binding.ExploreValue(this);
        }
        while (tests.HasNext()) 
        {
            IlrTest test = (IlrTest)tests.Next();
            Check(test);
        }
    }

    /// <summary>Returns the value result by explring the specified Arg.
    /// </summary>
    /// <param name="arg">The arg to explore.
    /// </param>
    /// <returns>The value of exploring the arg.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual object ExploreValue(IlrPropertyAccessValue arg) 
    {
        IlrValue obj = arg.GetObject();
        Check(obj);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrUnaryValue value_Renamed) 
    {
        IlrValue arg = value_Renamed.GetArgument();
        Check(arg);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreValue(IlrBinaryValue value_Renamed) 
    {
        IlrValue firstArg = value_Renamed.GetFirstArgument();
        Check(firstArg);
        IlrValue secondArg = value_Renamed.GetSecondArgument();
        Check(secondArg);
        return null;
    }

    /// <summary>Returns the value result by explring the specified value.
    /// </summary>
    /// <param name="value_Renamed">A value.
    /// </param>
    /// <returns>The value of exploring the value.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual object ExploreValue(IlrIntervalValue value_Renamed) 
    {
        IlrValue leftValue = value_Renamed.GetLeftValue();
        Check(leftValue);
        IlrValue rightValue = value_Renamed.GetRightValue();
        Check(rightValue);
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual object ExploreValue(IlrComponentPropertyValue value_Renamed) 
    {
        // A static property has no target object, so only instance properties walk their object
        // expression.
        if (!(value_Renamed.IsStatic())) 
        {
            IlrValue objectVar = value_Renamed.GetObject();
            Check(objectVar);
        }
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual object ExploreValue(IlrIndexedComponentPropertyValue value_Renamed) 
    {
        IlrValue obj = value_Renamed.GetObject();
        IlrValue[] args = value_Renamed.GetArguments();
        // The object is walked before the arguments. Each of the two Check calls ignores null.
        Check(obj);
        Check(args);
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual object ExploreAssignable(IlrComponentPropertyValue assignable) 
    {
        // An assignable is checked exactly as the same node used as a value, so an assignment
        // target is subject to the same rules as an expression.
        ExploreValue(assignable);
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual object ExploreAssignable(IlrIndexedComponentPropertyValue assignable) 
    {
        ExploreValue(assignable);
        return null;
    }

    /// <summary>Returns the value result by explring the specified assignable.
    /// </summary>
    /// <param name="assignable">An assignable.
    /// </param>
    /// <returns>The value of exploring the assignable.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreAssignable(IlrVariable assignable) 
    {
        ExploreValue(assignable);
        return null;
    }

    /// <summary>Returns the value result by explring the specified assignable.
    /// </summary>
    /// <param name="assignable">An assignable.
    /// </param>
    /// <returns>The value of exploring the assignable.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreAssignable(IlrArrayElement assignable) 
    {
        ExploreValue(assignable);
        return null;
    }

    /// <summary>Returns the value result by explring the specified assignable.
    /// </summary>
    /// <param name="assignable">An assignable.
    /// </param>
    /// <returns>The value of exploring the assignable.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreAssignable(IlrStaticFieldValue assignable) 
    {
        ExploreValue(assignable);
        return null;
    }

    /// <summary>Returns the value result by explring the specified assignable.
    /// </summary>
    /// <param name="assignable">An assignable.
    /// </param>
    /// <returns>The value of exploring the assignable.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreAssignable(IlrFieldValue assignable) 
    {
        ExploreValue(assignable);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrBindStatement statement) 
    {
        IlrValue value_Renamed = statement.GetValue();
        Check(value_Renamed);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrAssignment statement) 
    {
        IlrAssignable assignable = statement.GetAssignable();
        // The target is walked before the assigned value, so errors in the target are listed
        // first.
        Check(assignable);
        IlrValue value_Renamed = statement.GetValue();
        Check(value_Renamed);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrStaticMethodInvocation statement) 
    {
        ExploreValue(statement);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrFunctionInvocation statement) 
    {
        ExploreValue(statement);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrReturnStatement statement) 
    {
        IlrValue value_Renamed = statement.GetValue();
        Check(value_Renamed);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrThrowStatement statement) 
    {
        IlrValue value_Renamed = statement.GetValue();
        Check(value_Renamed);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrBreakStatement statement) 
    {
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrContinueStatement statement) 
    {
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrMethodInvocation statement) 
    {
        ExploreValue(statement);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrExecuteStatement statement) 
    {
        IlrStatement[] statements = statement.GetStatements();
        Check(statements);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrIfStatement statement) 
    {
        IlrTest test = statement.GetTest();
        Check(test);
        IlrStatement[] statements = statement.GetStatements();
        Check(statements);
        IlrIfStatement.ElseBlock elseBlock = statement.GetElseBlock();
        // A missing else block is passed on as a null statement array, which Check ignores.
        IlrStatement[] elseStatements = (elseBlock == null ? null : elseBlock.GetStatements());
        Check(elseStatements);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrTryCatchFinallyStatement statement) 
    {
        IlrStatement[] statements = statement.GetStatements();
        Check(statements);
        ArrayList catchBlocks = statement.GetCatchBlocks();
        // The catch-block list itself is not null-checked, but null entries within it are skipped.
        int nbBlocks = catchBlocks.Count;
        for (int i = 0; i < nbBlocks; i++) 
        {
            IlrTryCatchFinallyStatement.CatchBlock block = ((IlrTryCatchFinallyStatement.CatchBlock) catchBlocks[i]);
            if (block != null) 
            {
                IlrVariable variable = block.GetVariable();
                // The catch variable is dispatched directly, which has no effect for an
                // IlrVariable because that overload records nothing.
                ExploreValue(variable);
                IlrStatement[] blockStatements = block.GetStatements();
                Check(blockStatements);
            }
        }
        IlrTryCatchFinallyStatement.FinallyBlock finallyBlock = statement.GetFinallyBlock();
        // A missing finally block becomes a null array and is ignored.
        IlrStatement[] finallyStatements = finallyBlock == null ? null : finallyBlock.GetStatements();
        Check(finallyStatements);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrWhileStatement statement) 
    {
        IlrTest test = statement.GetTest();
        Check(test);
        IlrStatement[] statements = statement.GetStatements();
        Check(statements);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrUnaryValue statement) 
    {
        ExploreValue(statement);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual object ExploreStatement(IlrForeachStatement statement) 
    {
        IlrValue collection = statement.GetCollection();
        Check(collection);
        IlrStatement[] statements = statement.GetStatements();
        Check(statements);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrForStatement statement) 
    {
        // The parts are walked in this order: init, continue test, step, then body. Any part may
        // be missing.
        IlrForStatement.ForBlock initBlock = statement.GetInitBlock();
        IlrStatement[] initStatements = (initBlock == null ? null : initBlock.GetStatements());
        Check(initStatements);
        IlrTest continueTest = statement.GetContinueTest();
        Check(continueTest);
        IlrForStatement.ForBlock stepBlock = statement.GetStepBlock();
        IlrStatement[] stepStatements = (stepBlock == null ? null : stepBlock.GetStatements());
        Check(stepStatements);
        IlrStatement[] statements = statement.GetStatements();
        Check(statements);
        return null;
    }

    /// <summary>Returns the value result by explring the specified statement.
    /// </summary>
    /// <param name="statement">A statement.
    /// </param>
    /// <returns>The value of exploring the statement.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrTimeOutBlock statement) 
    {
        // The timeout block is reported and its contents are not walked.
        AddError("messages.SequentialMode.12");
        return null;
    }

    /// <summary>Returns the value result by explring the specified action.
    /// </summary>
    /// <param name="action">An action.
    /// </param>
    /// <returns>The value of exploring the action.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrAssertAction action) 
    {
        // The asserted object is walked first. After that, the logical, event and time-expression
        // checks are independent, so a single assert can add up to three errors of its own before
        // its statements are walked.
        IlrValue objectVar = action.GetObject();
        Check(objectVar);
        bool isLogical = action.IsLogical();
        if (isLogical)
        {
            AddError("messages.SequentialMode.13");
        }
        bool isAssertEvent = action.IsAssertEvent();
        if (isAssertEvent)
        {
            AddError("messages.SequentialMode.14");
        }
        IlrValue et = action.GetTimeExpression();
        // Any time expression is reported. The expression itself is not walked, so errors nested
        // inside it are not recorded.
        if (et != null)
        {
            AddError("messages.SequentialMode.15");
        }
        IlrStatement[] statements = action.GetStatements();
        Check(statements);
        return null;
    }

    /// <summary>Returns the value result by explring the specified action.
    /// </summary>
    /// <param name="action">An action.
    /// </param>
    /// <returns>The value of exploring the action.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrRetractAction action) 
    {
        IlrValue objectVar = action.GetObject();
        Check(objectVar);
        return null;
    }

    /// <summary>Returns the value result by explring the specified action.
    /// </summary>
    /// <param name="action">An action.
    /// </param>
    /// <returns>The value of exploring the action.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrModifyAction action) 
    {
        IlrValue objectVar = action.GetObject();
        Check(objectVar);
        IlrStatement[] statements = action.GetStatements();
        Check(statements);
        return null;
    }

    /// <summary>Returns the value result by explring the specified action.
    /// </summary>
    /// <param name="action">An action.
    /// </param>
    /// <returns>The value of exploring the action.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrUpdateAction action) 
    {
        IlrValue objectVar = action.GetObject();
        Check(objectVar);
        return null;
    }

    /// <summary>Returns the value result by explring the specified action.
    /// </summary>
    /// <param name="action">An action.
    /// </param>
    /// <returns>The value of exploring the action.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrApplyAction action) 
    {
        IlrValue objectVar = action.GetObject();
        Check(objectVar);
        IlrStatement[] statements = action.GetStatements();
        Check(statements);
        return null;
    }

    /// <summary>Returns the value result by explring the specified task.
    /// </summary>
    /// <param name="task">A rule task factory.
    /// </param>
    /// <returns>The value of exploring the task.
    /// </returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTask(IlrRuleTaskFactory task) 
    {
        // Task factories are not traversed by this checker, and nothing inside them is reported.
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTask(IlrFunctionTaskFactory task) 
    {
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreTask(IlrFlowTaskFactory task) 
    {
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrTaskInstanceStatement node) 
    {
        // Flow-task node statements are accepted without inspection.
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrTaskIfNodeStatement node) 
    {
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrTaskSwitchNodeStatement node) 
    {
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrTaskForkNodeStatement node) 
    {
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrTaskGotoNodeStatement node) 
    {
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrTaskJoinNodeStatement node) 
    {
        return null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public object ExploreStatement(IlrTaskWhileNodeStatement node) 
    {
        return null;
    }

    /// <summary>Create a <code>IlrTupleMatchChecker</code>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrTupleMatchChecker() : this(false) 
    {
    }

    /// <summary>Create a <code>IlrTupleMatchChecker</code>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrTupleMatchChecker(bool strictModeFlag) 
    {
        strictMode = strictModeFlag;
        // The error list starts empty, and no rule or function is current until a Check call sets
        // one.
        errors = new ArrayList();
        ruleName = null;
        functionName = null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool GetUseErrorCodes() {
        return useErrorCodes;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void SetUseErrorCodes(bool flag) 
    {
        // This flag only affects errors recorded after it is set. Errors already in the list keep
        // the form they were recorded in.
        useErrorCodes = flag;
    }

    // the messages registered via calls to AddError
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private ArrayList errors;
    
    // the name of the rule currently being checked, or null if there is none
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private string ruleName;
    // the name of the function currently being checked, or null if there is none
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private string functionName;

    /// <summary><code>true</code> to check tuple flow semantic
    /// strictly. </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private bool strictMode;
    // Use error codes instead of English messages
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private bool useErrorCodes;
} /* IlrTupleMatchChecker */
}
