/*
 * Builds a generated class that extends IlrAbstractBodyRunner from an IlrBodyRunnerDefinition,
 * using the inherited class and constructor factories. Translate runs a fixed sequence. It creates
 * the class, adds fields, a GetClass method and globals, and translates functions, initial and
 * final actions and the body. It then adds three constructors plus derived constructors and reads
 * back the current class. A deep clear in a finally block resets jitter state whether or not a
 * step throws. Instance, event-time, temporal, property-access and scope values are rejected with
 * an IlrJitterException.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;

using System.ComponentModel;

using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
namespace ILOG.CoreRuleEngine.Engine.Sequential {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrBodyRunnerJitter:IlrActionRunnerJitter {

	[EditorBrowsable(EditorBrowsableState.Never)]
	private IlrBodyRunnerJitter() {
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrBodyRunnerJitter(SolbevanJITReflect reflect) : base(reflect) {
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal override void Clear(bool deep) {
	    // This class keeps no state of its own, so clearing only forwards to the action-runner
	    // jitter.
	    ClearBodyRunnerJitter(deep);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal void ClearBodyRunnerJitter(bool deep) {
	    ClearActionRunnerJitter(deep);
	}

	// Entry point

	[EditorBrowsable(EditorBrowsableState.Never)]
	public SolbevanJITClassFactory Translate(IlrBodyRunnerDefinition definition) {
	    SolbevanJITClassFactory cl = null;
	    // The constructor steps read jitContextField for their parameter type and call
	    // GetInitialClass, so they come after SetInitialClass and the field-adding steps.
	    try {
		SetInitialClass(definition);
		AddDebuggerField(definition);
		AddClassDriverField(definition);
		AddGlobalDriverField(definition);
		AddGetClassMethod(definition);
		AddContextField(definition);
		AddGlobalVariables(definition);
		TranslateFunctions(definition);
		TranslateInitialActions(definition);
		TranslateFinalActions(definition);
		TranslateBody(definition);
		AddInitialDefaultConstructor(definition);
		AddInitialContextConstructor(definition);
		AddInitialContextClassDriverConstructor(definition);
		AddDerivedConstructors(definition);
		// The class must be read before the finally block clears the jitter state. If any step
		// throws, the exception propagates and nothing is returned.
		cl = GetCurrentClass();
	    } finally {
		Clear(true);
	    }
	    return cl;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public SolbevanJITClassFactory Translate(IlrBodyRunnerDefinition definition, IlrJitterClassDriver driver) 
	{
	    SolbevanJITClassFactory cl = null;
	    // The driver is set before translation runs. Commit is reached only when Translate returns
	    // without throwing.
	    SetClassDriver(driver);
	    cl = Translate(definition);
	    driver.Commit();
	    return cl;
	}

	// Initializing the class factory

	[EditorBrowsable(EditorBrowsableState.Never)]
	private void SetInitialClass(IlrBodyRunnerDefinition definition) {
	    // The generated class takes the definition's class modifiers and name, and its superclass
	    // is always IlrAbstractBodyRunner.
	    SolbevanJITClassFactory cl = new SolbevanJITClassFactory(jitReflect);
	    int modifiers = definition.GetClassModifiers();
	    string name = definition.GetClassName();
	    SolbevanJITType superClass = jitReflect.GetType(typeof(IlrAbstractBodyRunner));
	    cl.SetModifiers(modifiers);
	    cl.SetFullName(name);
	    cl.SetSuperClass(superClass);
	    SetInitialClass(cl);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	private void AddInitialDefaultConstructor(IlrBodyRunnerDefinition definition) {
	    SolbevanJITClassFactory cl = GetInitialClass();
	    cl.AddDefaultConstructor(4);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	private void AddInitialContextConstructor(IlrBodyRunnerDefinition definition) {
	    SolbevanJITClassFactory cl = GetInitialClass();
	    SolbevanJITConstructorFactory cons = cl.AddConstructor();
	    int modifiers = definition.GetClassModifiers();
	    SolbevanJITType contextClass = jitContextField.GetType();
	    // This emits a constructor shaped like ctor(context) { base(context); this.contextField =
	    // context; }. The parameter type is the context field's type, and the modifiers are the
	    // class modifiers.
	    SolbevanJITLocal local = jitFactory.MakeLocal(0, contextClass, "context");
	    SolbevanJITExpr context = jitFactory.MakeRef(local);
	    SolbevanJITType superClass = cl.GetSuperClass();
	    SolbevanJITType[] classes = new SolbevanJITType[] { contextClass };
	    // The superclass must declare a constructor whose only parameter is the context type. It
	    // is found by reflection.
	    SolbevanJITConstructor superCons = jitReflect.GetDeclaredConstructor(superClass, classes);
	    SolbevanJITExpr thiz = cons.GetThisExpr();
	    SolbevanJITExpr retrieve = jitFactory.MakeConstruct(thiz, superCons, new SolbevanJITExpr[] { context });
	    SolbevanJITStat stat1 = jitFactory.MakeStat(retrieve);
	    SolbevanJITExpr field = jitFactory.MakeField(thiz, jitContextField);
	    SolbevanJITExpr set = jitFactory.MakeASSIGN(field, context);
	    SolbevanJITStat stat2 = jitFactory.MakeStat(set);
	    SolbevanJITBlockStat body = jitFactory.MakeBlock();
	    cons.SetModifiers(modifiers);
	    cons.AddParameter(local);
	    body.AddStatement(stat1);
	    body.AddStatement(stat2);
	    cons.SetBody(body);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	private void AddInitialContextClassDriverConstructor(IlrBodyRunnerDefinition definition) {
	    // This has the same shape as the context constructor, but the parameters are a context and
	    // an IlrJitterClassDriver. Both are passed on to the superclass constructor with that
	    // exact signature, and only the context is stored in the field.
	    SolbevanJITClassFactory cl = GetInitialClass();
	    SolbevanJITConstructorFactory cons = cl.AddConstructor();
	    int modifiers = definition.GetClassModifiers();
	    SolbevanJITType contextClass = jitContextField.GetType();
	    SolbevanJITType driverClass = jitReflect.GetType(typeof(IlrJitterClassDriver));
	    SolbevanJITLocal contextLocal = jitFactory.MakeLocal(0, contextClass, "context");
	    SolbevanJITLocal driverLocal = jitFactory.MakeLocal(0, driverClass, "driver");
	    SolbevanJITExpr context = jitFactory.MakeRef(contextLocal);
	    SolbevanJITExpr driver = jitFactory.MakeRef(driverLocal);
	    SolbevanJITType superClass = cl.GetSuperClass();
	    SolbevanJITType[] classes = new SolbevanJITType[] { contextClass, driverClass };
	    SolbevanJITConstructor superCons = jitReflect.GetDeclaredConstructor(superClass, classes);
	    SolbevanJITExpr thiz = cons.GetThisExpr();
	    SolbevanJITExpr retrieve = jitFactory.MakeConstruct(thiz, superCons, new SolbevanJITExpr[] { context, driver });
	    SolbevanJITStat stat1 = jitFactory.MakeStat(retrieve);
	    SolbevanJITExpr field = jitFactory.MakeField(thiz, jitContextField);
	    SolbevanJITExpr set = jitFactory.MakeASSIGN(field, context);
	    SolbevanJITStat stat2 = jitFactory.MakeStat(set);
	    SolbevanJITBlockStat body = jitFactory.MakeBlock();
	    cons.SetModifiers(modifiers);
	    cons.AddParameter(contextLocal);
	    cons.AddParameter(driverLocal);
	    body.AddStatement(stat1);
	    body.AddStatement(stat2);
	    cons.SetBody(body);
	}

	// Body

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal void TranslateBody(IlrBodyRunnerDefinition definition) {
	    // The error location labels any failure raised while translating the body. The finally
	    // block resets it to null even when translation throws.
	    SetErrorLocation("body");
	    try {
		IlrFunction body = definition.GetBody();
		int modifiers = definition.GetBodyModifiers();
		// The body becomes a method named RunBody with the definition's body modifiers. Whether
		// the body exists or is null only decides which translation routine emits it.
		string name = "RunBody";
		if (body == null) {
		    TranslateNullActions(modifiers, name);
		} else {
		    TranslateActions(body, modifiers, name);
		}
	    } finally {
		SetErrorLocation(null);
	    }
	}

	// Value factory

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal override SolbevanJITExpr MakeExpr(IlrRtInstanceValue value) {
	    // Sequential mode cannot translate these value kinds. Each overload therefore stops
	    // translation with an error message built from a message key.
	    string errmsg = MakeError("messages.SequentialMode.9");
	    throw new IlrJitterException(errmsg);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal override SolbevanJITExpr MakeExpr(IlrRtEventTimeValue value) {
	    string errmsg = MakeError("messages.SequentialMode.10");
	    throw new IlrJitterException(errmsg);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal override SolbevanJITExpr MakeExpr(IlrRtUnaryTemporalTest test) {
	    string errmsg = MakeError("messages.SequentialMode.6");
	    throw new IlrJitterException(errmsg);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal override SolbevanJITExpr MakeExpr(IlrRtBinaryTemporalTest test) {
	    string name = test.TestName();
	    // A binary temporal test picks its message by name: "before" gives key 7, and any other
	    // name gives key 8.
	    string key = name.Equals("before") ? "messages.SequentialMode.7" : "messages.SequentialMode.8";
	    string errmsg = MakeError(key);
	    throw new IlrJitterException(errmsg);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal override SolbevanJITExpr MakeExpr(IlrRtPropertyAccessValue value) {
	    // Property-access values fail here the same way as the scope values handled in the next
	    // overload.
	    string errmsg = MakeError("messages.SequentialMode.16");
	    throw new IlrJitterException(errmsg);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal override SolbevanJITExpr MakeExpr(IlrRtScopeValue value) {
	    string errmsg = MakeError("messages.SequentialMode.17");
	    throw new IlrJitterException(errmsg);
	}

    }

}
