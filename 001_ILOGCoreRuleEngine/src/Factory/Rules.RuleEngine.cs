/*
 * Declares the contracts of the rule engine's factory layer. They cover operator testers and
 * evaluators, and class drivers and access strategies that read, write, invoke and construct
 * objects through Bom attributes, methods and constructors. They also cover class lookup through
 * imported packages and classes, and explorers and printers over rule nodes. Only interfaces and
 * delegates are defined here, so every behavior comes from the implementing types. Each interface
 * and each interface member is marked EditorBrowsable(Never), which hides it from IntelliSense
 * completion but still lets code compile against it. The three delegates at the end carry no such
 * attribute.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using Type = ILOG.CoreRuleEngine.Bom.IlrType;
    /// <summary>
    /// Pairs a two-operand predicate with metadata about it: an integer kind, an operator method
    /// from GetCustomOperator, and a reflect class from GetReflectType.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrBinaryTester {
        [EditorBrowsable(EditorBrowsableState.Never)]
        int GetKind();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetCustomOperator();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetReflectType();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool Evaluate(object arg1, object arg2);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrBindingObject {
        [EditorBrowsable(EditorBrowsableState.Never)]
        ILOG.CoreRuleEngine.Bom.IlrClass GetXOMClass();
        /// <summary>
        /// Same query as the parameterless overload, but the caller passes the IlrObjectModel
        /// explicitly instead of leaving the model unstated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ILOG.CoreRuleEngine.Bom.IlrClass GetXOMClass(ILOG.CoreRuleEngine.Bom.IlrObjectModel 
            model
            );
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetXOMClassName();
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrClassDriver {
        [EditorBrowsable(EditorBrowsableState.Never)]
        System.Type GetRootClass();
        /// <summary>
        /// Maps a runtime object to its Bom class. IlrDataAccessStrategy and IlrBindingObject offer
        /// the same kind of query from their own side.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ILOG.CoreRuleEngine.Bom.IlrClass GetXOMClass(object 
            obj0);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.ClassTester GetTester(ILOG.CoreRuleEngine.Bom.IlrClass 
            aclass);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Reader GetReader(ILOG.CoreRuleEngine.Bom.IlrAttribute 
            attribute);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Writer GetWriter(ILOG.CoreRuleEngine.Bom.IlrAttribute 
            attribute);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.UnknownChecker GetUnknownChecker(ILOG.CoreRuleEngine.Bom.IlrAttribute 
            attribute);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Invoker GetInvoker(ILOG.CoreRuleEngine.Bom.IlrMethod 
            method);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Constructor GetConstructor(ILOG.CoreRuleEngine.Bom.IlrConstructor 
            constructor);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrClassFinder {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Reset();
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddImportedPackage(string packageName);
        /// <summary>
        /// Answers a yes/no question about a class name. It returns a bool rather than a class, so
        /// it can be asked without performing a lookup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool MatchPackage(string className);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddImportedClass(IlrReflectClass importedClass);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void RemoveImportedClass(IlrReflectClass importedClass);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass FindUsingFullName(string name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass FindUsingFullName(string name, ILOG.CoreRuleEngine.Bom.IlrType[] 
            typeParameters);
        /// <summary>
        /// Base-name lookups also take an IlrReflectClass array named other, which the full-name
        /// lookups do not.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass FindUsingBaseName(string name, IlrReflectClass[] other);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass FindUsingBaseName(string name, IlrReflectClass[] other, ILOG.CoreRuleEngine.Bom.IlrType[] 
            typeParameters);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrClassFinderFactory {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassFinder Create(IlrReflect 
            reflect, string pkgName);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrDataAccessStrategy {
        /// <summary>
        /// Takes the Bom class first and the object second, the reverse of the order used by Get,
        /// Set and Invoke.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsInstance(ILOG.CoreRuleEngine.Bom.IlrClass clazz, object obj0);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object Get(object obj0, ILOG.CoreRuleEngine.Bom.IlrAttribute attribute);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Set(object obj0, ILOG.CoreRuleEngine.Bom.IlrAttribute attribute, object value_ren);
        /// <summary>
        /// Since arguments is a params array, callers can list arguments one by one or pass an
        /// array. Passing a single literal null as the last argument hands the implementation a
        /// null array, not an array holding null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object Invoke(object obj0, ILOG.CoreRuleEngine.Bom.IlrMethod meth, params object[] arguments);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object NewInstance(ILOG.CoreRuleEngine.Bom.IlrClass c);
        /// <summary>
        /// Constructor arguments use the same params convention as Invoke, including the null-array
        /// case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object NewInstance(ILOG.CoreRuleEngine.Bom.IlrConstructor cons, params object[] args);
        /// <summary>
        /// componentType is an IlrType because of the alias, not a System.Type; this overload takes
        /// a single length.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object NewArrayInstance(Type componentType, int length);
        /// <summary>
        /// Takes an int array named dimensions instead of the single length of the overload above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object NewArrayInstance(Type componentType, int[] dimensions);
        [EditorBrowsable(EditorBrowsableState.Never)]
        ILOG.CoreRuleEngine.Bom.IlrClass GetXOMClass(object obj0);
        /// <summary>
        /// Like the one-argument GetXOMClass, but with an IlrClass passed in as superClass
        /// alongside the object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ILOG.CoreRuleEngine.Bom.IlrClass GetXOMClass(ILOG.CoreRuleEngine.Bom.IlrClass superClass, 
            object obj0);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrExtendedPrintable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PrintValue(IlrRuleWriter writer, IlrValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PrintStatement(IlrRuleWriter writer, IlrApplyAction action);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PrintStatement(IlrRuleWriter writer, IlrAssertAction action);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PrintStatement(IlrRuleWriter writer, IlrRetractAction action);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PrintStatement(IlrRuleWriter writer, IlrModifyAction action);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PrintStatement(IlrRuleWriter writer, IlrUpdateAction action);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PrintTest(IlrRuleWriter writer, IlrBinaryTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PrintTest(IlrRuleWriter writer, IlrUnaryTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void PrintTest(IlrRuleWriter writer, IlrNaryTest test);
    }
    /// <summary>
    /// Has one Explore overload per node type, grouped by method name into conditions, tests,
    /// values, assignables, statements and tasks. Overloads are chosen at compile time from the
    /// argument's declared type, so a caller holding only a general node reference must pick the
    /// right overload itself. Every method returns object, so what a result means is left entirely
    /// to the implementation.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrFactoryExplorer {
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreCondition(IlrEvaluateCondition cond);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreCondition(IlrSimpleCondition cond);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreCondition(IlrNotCondition cond);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreCondition(IlrExistsCondition cond);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreCondition(IlrCollectCondition cond);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreCondition(IlrTimeCondition cond);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTest(IlrUnaryTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTest(IlrBinaryTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTest(IlrOccursinTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTest(IlrBeforeTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTest(IlrAfterTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTest(IlrInstanceOfTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTest(IlrUnknownTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTest(IlrNotTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTest(IlrNaryTest test);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrConstantValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrClassTypeValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrCastValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrAsValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrVariable value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrContextValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrInstanceValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrScopeValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrObjectValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrEventTimeValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrArrayLength value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrArrayElement value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrStaticFieldValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrFieldValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrStaticMethodInvocation value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrFunctionInvocation value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrMethodInvocation value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrNewInstanceValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrNewArrayInstanceValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrUnaryValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrBinaryValue value_ren);
        /// <summary>
        /// IlrVariable, IlrArrayElement, IlrStaticFieldValue and IlrFieldValue also appear under
        /// ExploreValue. Here the method name, not the parameter type, tells the implementation the
        /// node is being visited as an assignment target.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreAssignable(IlrVariable assignable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreAssignable(IlrArrayElement assignable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreAssignable(IlrStaticFieldValue assignable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreAssignable(IlrFieldValue assignable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrTestValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrIntervalValue value_ren);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrBindStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrAssignment statement);
        /// <summary>
        /// The three invocation types also have ExploreValue overloads. The caller decides which of
        /// the two methods a given invocation goes to.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrStaticMethodInvocation statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrFunctionInvocation statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrReturnStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrThrowStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrBreakStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrContinueStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrMethodInvocation statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrExecuteStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrIfStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrTryCatchFinallyStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrWhileStatement statement);
        /// <summary>
        /// IlrUnaryValue is also accepted by ExploreValue. This overload is the statement-role
        /// entry point for the same node type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrUnaryValue statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrForStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrForeachStatement statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrTimeOutBlock statement);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrAssertAction action);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrRetractAction action);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrModifyAction action);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrUpdateAction action);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrApplyAction action);
        /// <summary>
        /// Tasks are visited through their factory types, one overload each for rule, function and
        /// flow task factories.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTask(IlrRuleTaskFactory task);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTask(IlrFunctionTaskFactory task);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreTask(IlrFlowTaskFactory task);
        /// <summary>
        /// The task node statements, from instance through while, are visited as statements under
        /// the same ExploreStatement name as ordinary statements.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrTaskInstanceStatement node);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrTaskIfNodeStatement node);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrTaskSwitchNodeStatement node);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrTaskForkNodeStatement node);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrTaskGotoNodeStatement node);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrTaskJoinNodeStatement node);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrTaskWhileNodeStatement node);
        /// <summary>
        /// Component property values come in value and assignable pairs, following the same role
        /// split as fields and variables above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrComponentPropertyValue arg);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreAssignable(IlrComponentPropertyValue arg);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrIndexedComponentPropertyValue arg);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreAssignable(IlrIndexedComponentPropertyValue arg);
        /// <summary>
        /// IlrCollectInSourceValue and IlrPropertyAccessValue have only value-role overloads, with
        /// no assignable counterpart.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrCollectInSourceValue arg);
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreValue(IlrPropertyAccessValue arg);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrFactoryHelper {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrValue GetUnaryValue(int kind, IlrValue arg);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrValue GetBinaryValue(int kind, IlrValue arg1, IlrValue arg2);
        /// <summary>
        /// Takes the same kind and operands as GetBinaryValue but returns an IlrTest. The caller
        /// therefore decides whether a binary operation becomes a value or a test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrTest GetBinaryTest(int kind, IlrValue arg1, IlrValue arg2);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrFunctionElement : IlrRulesetElement {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetReflectReturnType();
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetName();
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetSignature();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass[] GetArgumentTypes();
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetIdentifier();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrVariableElement[] GetFunctionArguments();
        /// <summary>
        /// Checks the function against the types at a call site, which are given as Bom IlrType
        /// values. GetArgumentTypes, by contrast, returns IlrReflectClass values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool Match(ILOG.CoreRuleEngine.Bom.IlrType
            [] callTypes);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectArgument GetArgument();
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrHierarchicalPropertyElement : IlrRulesetElement {
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsValueDefined(string value_ren);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrPackageElement : IlrRulesetElement {
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetName();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrRuleElement GetRuleElement(string ruleName);
        /// <summary>
        /// Rules come back as an IList, while GetVariables below returns an ArrayList. Callers
        /// should not assume both results have the same concrete type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        System.Collections.IList GetRuleElements();
        [EditorBrowsable(EditorBrowsableState.Never)]
        ArrayList GetVariables();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrVariableElement GetVariableElement(string name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrTaskElement GetTaskElement(string name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        ArrayList GetMatchingFunctions(string name, IlrReflectClass[] args);
        /// <summary>
        /// Adds an IlrReflectArgument.MatchKind to choose how argument types are compared; the
        /// shorter overload takes no such parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ArrayList GetMatchingFunctions(string name, IlrReflectClass[] args, IlrReflectArgument.MatchKind matchKind);
        /// <summary>
        /// Returns a single IlrFunctionElement, where GetMatchingFunctions returns an ArrayList of
        /// matches for the same name and arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrFunctionElement GetMatchingFunctionElement(string name, IlrReflectClass[] args);
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsDefaultPackage();
    }
    /// <summary>
    /// Returns object, so the result type of a predefined binary operation is left open. Any method
    /// or lambda with two object parameters and an object result converts to this delegate.
    /// </summary>
    public delegate object IlrPredefinedBinaryEvaluator(object ob1, object ob2);
    /// <summary>
    /// Unlike IlrBinaryTester.Evaluate, this tester also receives the IlrReflect in use and returns
    /// bool.
    /// </summary>
    public delegate bool IlrPredefinedBinaryTester(object ob1, object ob2, IlrReflect reflect);
    /// <summary>
    /// Single-operand counterpart of the binary evaluator, again returning object.
    /// </summary>
    public delegate object IlrPredefinedUnaryEvaluator(object ob1);
}
