using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// An element that wraps a constructor, method, and association.
	/// </summary>
	/// <remarks>
	/// It defines the common operations that apply to constructors, methods, and member associations.
	/// <code>IlrReflectMemberWithParameter</code> is defined as a subinterface of {@link IlrReflectMember}.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReflectMemberWithParameter
         : IlrReflectMember
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectArgument GetArgument();

        /// <summary>
        /// The number of declared parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        int GetArgumentNumber();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass[] GetArgumentTypes();

        /// <summary>
        /// For varargs members this is the array type that gathers the trailing arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetLastArgumentType();


        [EditorBrowsable(EditorBrowsableState.Never)]
        bool HasWildcardArgument();

        /// <summary>
        /// Used when overloads are resolved: true when this member is more specific than every
        /// other member in the list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsMostSpecific(IList indexers);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsMostSpecific(IList members, IlrReflectArgument.MatchKind matchKind);
    }
}
