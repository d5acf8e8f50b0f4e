/*
 * An IlrIssue subclass whose constructors pass straight through to the base class, and whose
 * ToString puts the id in front of the message, so id "W1" gives "W1: " followed by the message
 * text.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping;
namespace ILOG.CoreRuleEngine.Util.Issue
{
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrWarning : IlrIssue {

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrWarning(String baseName, String id, params Object[] parameters) : base(baseName, id, parameters) { }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrWarning(String baseName, String id, Exception sourceException) : base(baseName, id, sourceException) { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string ToString() {
        return id + ": " + GetMessage();
    }
}
}
