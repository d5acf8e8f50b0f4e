/*
 * A runtime exception that carries a message and an optional array of arguments. Constructors that
 * take one or two arguments pass them through Init, which turns nulls into fewer array slots or
 * into no array at all.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping;
namespace ILOG.CoreRuleEngine.Util
{
[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrOperationException : RuntimeException {

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Object[] args;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrOperationException() : base() { }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrOperationException(String msg) : base(msg) {
        this.args = null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrOperationException(String msg, Object arg1) : base (msg) {
        // A null arg1 here leaves args null; any other value gives a one-element array.
        Init(arg1, null);
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrOperationException(String msg, Object arg1, Object arg2) : base(msg) {
        Init(arg1, arg2);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrOperationException(String msg, Object[] args) : base(msg ) {
        this.args = args;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void Init(Object arg1, Object arg2) {
        if (arg2 == null) {
            if (arg1 == null) {
                return;
            }
            args = new Object[1];
            args[0] = arg1;
            return;
        }
        args = new Object[2];
        args[0] = arg1;
        args[1] = arg2;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object[] GetArguments() {
        return args;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override String ToString()
    { 
        // Returns only the message text.
        return Message;
    }
}
}
