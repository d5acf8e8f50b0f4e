namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.CoreRuleEngine.Bom.Util;
    using ILOG.J2CsMapping.Collections;

    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class IlrDynamicGenericInfo : IlrGenericInfo
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrGenericParameters typeParameters;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IDictionary parameterMap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrMutableObjectModel objectModel;

        /// <summary>
        /// Returns all the instances of generic types that have been bound to this generic type definition.
        /// </summary>
        /// <remarks>
        /// May cause the underlying object model to create new generic types as a side effect.
        /// </remarks>
        /// <returns>An instance of <see cref="IList"/></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IList GetInstances();

        /// <summary>
        /// Checks whether this instance defines a generic type or instantiate a generic type.
        /// </summary>
        /// <returns>True if it defines a generic type, otherwise false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsGenericDefinition();

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrDynamicGenericInfo(IlrType[] originParameters, IlrType[] typeParameters, IlrMutableObjectModel objectModel)
        {
            this.objectModel = objectModel;
            // The map is sized for the bound parameters and filled pairwise, so originParameters
            // must be at least as long as typeParameters; a shorter array throws while indexing.
            this.typeParameters = new IlrGenericParameters(typeParameters);
            this.parameterMap = new Hashtable(typeParameters.Length);

            for (int i = 0; i < typeParameters.Length; i++)
            {
                // Each origin parameter maps to the type at the same position; a repeated origin
                // parameter keeps only its last binding.
                Collections.Put(this.parameterMap, originParameters[i], typeParameters[i]);
            }
        }

        /// <summary>
        /// This overload leaves parameterMap null, so every lookup through MapParameter runs with
        /// no map of this instance's own.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrDynamicGenericInfo(IlrType[] typeParameters, IlrMutableObjectModel objectModel)
        {
            this.objectModel = objectModel;
            this.typeParameters = new IlrGenericParameters(typeParameters);
        }

        // IlrGenericInfo implementation

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrType[] GetTypeParameters()
        {
            return typeParameters.GetTypeParameters();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsFullyBound()
        {
            // Fully bound is whatever the parameter set reports as executable.
            return this.typeParameters.IsExecutable();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrType MapParameter(IlrType originParameter)
        {
            // With no second map, only this instance's own map is consulted.
            return this.MapParameter(originParameter, null);
        }

        /// <summary>
        /// Similar to <see cref="MapParameter(IlrType)"/>, but uses an additional parameter map to lookup for the value of a parameter.
        /// </summary>
        /// <remarks>
        /// Usefull when leveraging parameter maps from different scopes.
        /// </remarks>
        ///<param name="originParameter">The parameter to map.</param>
        /// <param name="otherParameterMap">The additional parameter map to take into account.</param>
        ///<returns>The type the parameter maps to.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrType MapParameter(IlrType originParameter, IDictionary otherParameterMap)
        {
            // Both maps go to the shared utility, which decides the order in which they are
            // consulted.
            return IlrGenericUtilities.MapParameter(objectModel, originParameter, parameterMap, otherParameterMap);
        }
    }
}
