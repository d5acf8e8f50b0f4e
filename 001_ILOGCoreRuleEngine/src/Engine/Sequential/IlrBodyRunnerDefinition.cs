/*
 * Holds the settings for generating a body runner: the function whose statements form the body,
 * and the integer modifiers for the generated body method. These sit on top of the inherited
 * action-runner settings. The constructors that take a context class or a function task start the
 * modifiers at BODY_MODIFIERS. The protected parameterless constructor leaves them at zero.
 * Clearing resets the inherited action state, then the body and its modifiers.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrBodyRunnerDefinition:IlrActionRunnerDefinition {

	/// <summary>
	/// This is the default modifier value for the body method. IlrBodyRunnerJitter.TranslateBody
	/// reads it back through GetBodyModifiers.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal const int BODY_MODIFIERS = 24;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private IlrFunction body;
	[EditorBrowsable(EditorBrowsableState.Never)]
	private int bodyModifiers;

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected internal IlrBodyRunnerDefinition() {
	    body = null;
	    // Zero here differs from the public constructors and ClearBodyRunner, which all use
	    // BODY_MODIFIERS.
	    bodyModifiers = 0;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrBodyRunnerDefinition(IlrReflectClass contextClass) : base(contextClass) {
	    body = null;
	    bodyModifiers = IlrBodyRunnerDefinition.BODY_MODIFIERS;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrBodyRunnerDefinition(IlrFunctionTask task):base(task.GetContextClass())
        {
	    // The task supplies both the context class, passed to the base constructor, and the
	    // statements that become the body.
	    body = task.GetStatements();
	    bodyModifiers = IlrBodyRunnerDefinition.BODY_MODIFIERS;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public override void Clear() {
	    ClearBodyRunner();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ClearBodyRunner() {
	    // The base action-runner state is cleared first. The body fields then return to the same
	    // state the context-class constructor gives them.
	    ClearActionRunner();
	    body = null;
	    bodyModifiers = IlrBodyRunnerDefinition.BODY_MODIFIERS;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrFunction GetBody() {
	    // A null body still produces a RunBody method, through TranslateNullActions in the jitter
	    // instead of TranslateActions.
	    return body;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetBody(IlrFunction body) {
	    this.body = body;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public int GetBodyModifiers() {
	    return bodyModifiers;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void SetBodyModifiers(int modifiers) {
	    bodyModifiers = modifiers;
	}

    }

}
