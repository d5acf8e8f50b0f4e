/*
 * Exception that carries an arbitrary object, readable through GetObject, with an optional
 * message.
 */
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine
{
[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrUserActionException : Exception
{
[EditorBrowsable(EditorBrowsableState.Never)]
internal object obj0;
[EditorBrowsable(EditorBrowsableState.Never)]
public IlrUserActionException(object obj0)
{
this.obj0 = obj0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public IlrUserActionException(string message, object obj0)
: base(message)
{
this.obj0 = obj0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public object GetObject()
{
return obj0;
}
}
}
