/*
 * Extends the dynamic constructor with the reflection-side interface used to match and invoke
 * constructors. An argument descriptor is built once from the parameters and the vararg flag and
 * serves the signature, the argument types and vararg matching. The creator from the declaring
 * class's driver and the wildcard flag are each computed once and cached, and specificity checks
 * go to IlrXomUtilities. The casts require the object model to be an IlrReflect and the declaring
 * class an IlrReflectClass.
 */
namespace ILOG.CoreRuleEngine.Factory
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    using ILOG.CoreRuleEngine;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Dynamic;
    using ILOG.CoreRuleEngine.Bom.Mutable;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public sealed class IlrXomConstructor
                : IlrDynamicConstructor, IlrReflectConstructor
    {
        /// <summary>
        /// Lazily built argument descriptor; null until GetArgument first runs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectArgument argument;

        /// <summary>
        /// Boxed bool used as three states: null means not yet computed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Object hasWildcardArgument;

        /// <summary>
        /// Set once the driver lookup has run, even when it produced no creator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Boolean creatorInitialized;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrClassDriver_Constants.Constructor creator;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomConstructor (IlrObjectModel objectModel,
                                    IlrMutableClass aClass) :
                base(objectModel, aClass)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomConstructor (IlrMutableClass aClass,
            ConstructorInfo constructor) : base(aClass, constructor)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect GetReflect()
        {
            return (IlrReflect)GetObjectModel();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectArgument GetArgument()
        {
            // Built on the first call from the parameter list and vararg flag of that moment, then
            // reused.
            if ( null == argument )
            {
                argument = new IlrReflectArgument(GetParameters(),
                                                  IsVarArgs());
            }
            return argument;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetSignature()
        {
            return GetArgument().GetSignature();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrConstructor GetXOMConstructor()
        {
            return this;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetDeclaringReflectClass()
        {
            return (IlrReflectClass) GetDeclaringClass();
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IlrClassDriver_Constants.Constructor GetCreator()
        {
            // Synchronized on this instance; the flag is set before the lookup, so a missing
            // driver or a null creator is cached and never looked up again.
            if ( ! creatorInitialized )
            {
                creatorInitialized = true;
                IlrClassDriver driver = GetDeclaringReflectClass().GetDriver();
                if ( null != driver )
                {
                    creator = driver.GetConstructor(this);
                }
            }
            return creator;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetArgumentNumber()
        {
            // Counts the parameter list itself rather than the descriptor's types.
            return GetParameters().Count;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass[] GetArgumentTypes()
        {
            return GetArgument().types;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetLastArgumentType()
        {
            IlrReflectClass[] types = GetArgument().types;
            // Needs at least one argument type: with an empty array the index is -1 and an
            // IndexOutOfRangeException is thrown.
            return types[types.Length-1];
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasWildcardArgument()
        {
            // Computed from the parameters on the first call only, then unboxed on each call.
            if ( null == hasWildcardArgument )
            {
                hasWildcardArgument = IlrXomUtilities.ComputeHasWildcardArgument
                                                        (GetParameters());
            }
            return (bool) hasWildcardArgument;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsMostSpecific(IList vector)
        {
            // The one-argument form checks specificity with the REGULAR match kind.
            return IsMostSpecific(vector, IlrReflectArgument.MatchKind.REGULAR);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsMostSpecific(IList members,
                                   IlrReflectArgument.MatchKind matchKind)
        {
            return IlrXomUtilities.IsMostSpecific(this, members, matchKind);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrConstructor MatchVarargs(IlrReflectClass[] argumentTypes)
        {
            // Returns this when the descriptor accepts the given types in vararg form, otherwise
            // null.
            if (GetArgument().MatchVarargs(argumentTypes))
            {
                return this;
            }
            return null;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsMostSpecificVarargs(IList constructors)
        {
            return IlrXomUtilities.IsMostSpecificVarargs(this, constructors);
        }


    }
}
