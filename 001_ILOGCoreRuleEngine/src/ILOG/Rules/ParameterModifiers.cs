using System;

namespace ILOG.Rules
{
    /// <summary>
    /// The direction of a ruleset parameter, as declared by <see cref="RuleSet.DeclareParameter"/>; in and out together
    /// make an in/out parameter. The values are the engine's own modifier bits.
    /// </summary>
    [Flags]
    public enum ParameterModifiers
    {
        In = 2,
        Out = 4
    }
}
