/*
 * Runtime exception that holds only a message; its constructor can be reached only inside the
 * assembly or from derived types.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping;
namespace ILOG.CoreRuleEngine.Engine
{
[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrUndefinedMainTaskException : RuntimeException
{
[EditorBrowsable(EditorBrowsableState.Never)]
protected internal IlrUndefinedMainTaskException(string message)
: base(message)
{
}
}
}
