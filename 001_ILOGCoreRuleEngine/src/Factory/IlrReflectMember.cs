using System.ComponentModel;
using IlrMember = ILOG.CoreRuleEngine.Bom.IlrMember;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// An abstract element that wraps a reflection member.
	/// </summary>
	/// <remarks>
	/// <p><code>IlrReflectMember</code> implements {@link IlrMember} for reflection members.
	/// It defines the commmon operations that apply to constructors, methods, fields, and member associations.
	/// Reflection members are defined in the .NET reflection package ({@link System.Reflection}).
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReflectMember
        : IlrMember
    {
        /// <summary>
        /// The reflect object that owns this member, used to look up related types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflect GetReflect();

        /// <summary>
        /// The reflected class that declares this member, which can be a superclass of the class it
        /// was looked up on.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetDeclaringReflectClass();
    }
}
