/*
 * Exposes the rule set path of an input, read-only to callers.
 */
using System;

namespace ILOG.Rules.ExecutionServer.Session
{
    public interface IInputData
    {
        String RuleSetPath { get; }
    }
}
