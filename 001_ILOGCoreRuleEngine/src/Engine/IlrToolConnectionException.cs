/*
 * Exception type that carries only a message and no other state.
 */
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine
{
[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class IlrToolConnectionException : Exception
{
[EditorBrowsable(EditorBrowsableState.Never)]
public IlrToolConnectionException(string message) : base(message)
{
}
}
}
