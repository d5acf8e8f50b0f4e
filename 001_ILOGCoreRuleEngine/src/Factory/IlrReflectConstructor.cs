/*
 * Models a reflected constructor as both an IlrConstructor and a member with parameters. It adds a
 * signature string, the XOM constructor it stands for, the driver creator, and helpers for
 * variable-arity matching.
 */
using System.Collections;
using System.ComponentModel;
using System.Security;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// A reflected constructor.
	/// </summary>
	/// <remarks>An <code>IlrReflectConstructor</code> extends {@link IlrReflectMemberWithParameter} and wraps a {@link System.Reflection.ConstructorInfo}.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReflectConstructor
         : IlrConstructor, IlrReflectMemberWithParameter
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetSignature();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrConstructor GetXOMConstructor();
                
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Constructor GetCreator();

        /// <summary>
        /// Takes the call's argument classes and returns an IlrConstructor rather than a bool.
        /// IsMostSpecificVarargs compares against an untyped IList of other candidates supplied by
        /// the caller.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrConstructor MatchVarargs(IlrReflectClass[] argumentTypes);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsMostSpecificVarargs(IList constructors);

    }
}
