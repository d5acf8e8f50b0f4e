/*
 * An exception that keeps a message id, a "prefix.msgId" lookup key and optional arguments. The
 * base exception message holds the raw id. The overridden Message asks IlrMessages for text built
 * from the key, the id and the arguments, and ToString returns that same text.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Util.Prefs;
namespace ILOG.CoreRuleEngine.Util
{
[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrLocalizedError : Exception, IlrError {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private String prefixedMessage;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Object[] args;
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrLocalizedError(String prefix, String msgId) : base(msgId ) {
        // With prefix "engine" and msgId "E1", the key is "engine.E1".
        this.prefixedMessage = prefix + '.' + msgId;
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrLocalizedError(String prefix, String msgId, Object arg) : this(prefix, msgId) {
        // The chained constructor sets the key first, and then this body fills in the arguments.
        this.args = BuildArguments(arg);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrLocalizedError(String prefix, String msgId, Object arg1, Object arg2) : this(prefix, msgId) {
        this.args = BuildArguments(arg1, arg2);
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrLocalizedError(String prefix, String msgId, Object[] args) : this(prefix, msgId ) {
        // The caller's array is stored by reference, so later changes to it show up in Message.
        this.args = args;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public String GetMessageId() {
        // Reads base.Message, which is the raw id passed to the base constructor; calling Message
        // here would recurse into the localized lookup.
        return base.Message;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object[] GetArguments() {
        return args;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override String Message {
        get {
            return IlrMessages.GetMessage(null, prefixedMessage, GetMessageId(), args);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsWarning() { 
        return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override String ToString()
    { 
        return Message;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static Object[] BuildArguments(Object arg) {
        Object[] args = new Object[1];
        args[0] = arg;
        return args;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static Object[] BuildArguments(Object arg1, Object arg2) {
        Object[] args = new Object[2];
        args[0] = arg1;
        args[1] = arg2;
        return args;
    }
}
}
