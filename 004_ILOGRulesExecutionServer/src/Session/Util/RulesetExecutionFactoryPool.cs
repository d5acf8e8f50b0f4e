using System;

namespace ILOG.Rules.ExecutionServer.Session.Util
{
    /// <summary>
    /// Delegate to create any object.
    /// </summary>
    /// <returns>The object.</returns>
    delegate Object CreateObject();
}
