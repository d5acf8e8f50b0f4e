namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;

    /// <summary>
    /// A destructor, modelled as a method of its class that returns nothing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrDestructor : IlrMethod, IlrMemberWithParameter, IlrMember,
                                     IlrModelElement, IlrProperties, IlrTransientProperties
    {
    }
}
