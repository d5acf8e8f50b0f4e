namespace ILOG.CoreRuleEngine.Jit
{

    /// <summary>
    /// A property which corresponds to a generic property instantiation.
    /// </summary>
    public class SolbevanJITGenericPropertyInstance : SolbevanJITGenericMemberInstance,
        SolbevanJITProperty
    {
        private SolbevanJITProperty property;
        private SolbevanJITType type;
        private SolbevanJITType[] indexParameterTypes;

        /// <summary>
        /// Creates a new SolbevanJITGenericPropertyInstance from the given
        /// declaring type and property.
        /// </summary>
        /// <param name="declaringType">generic property's declaring type
        /// instantiation</param>
        /// <param name="property">generic property</param>
        public SolbevanJITGenericPropertyInstance(SolbevanJITType declaringType, SolbevanJITProperty property_0)
            : base(declaringType, property_0)
        {
            this.property = property_0;
            this.type = null;
            this.indexParameterTypes = null;

            InitializeType();
            InitializeIndexParameterTypes();
        }

        /// <summary>
        /// The property type is looked up in the declaring type's substitution (it is itself a type
        /// parameter), else instantiated with it; when both give null the declared type is kept.
        /// </summary>
        private void InitializeType()
        {
            SolbevanJITType declaringType_0 = GetDeclaringType();
            SolbevanJITTypeSubstitution declaringTypeSubstitution = declaringType_0.GetTypeSubstitution();
            SolbevanJITType type_1 = property.GetType();
            SolbevanJITType instantiatedType = declaringTypeSubstitution.Get(type_1);
            if (instantiatedType == null)
            {
                instantiatedType = type_1.Instantiate(declaringTypeSubstitution);
            }
            if (instantiatedType == null)
            {
                instantiatedType = type_1;
            }
            this.type = instantiatedType;
        }

        private void InitializeIndexParameterTypes()
        {
            int count_0 = property.GetIndexParameterCount();
            // Properties without indexes share the empty NO_TYPES array instead of allocating one.
            if (count_0 == 0)
            {
                this.indexParameterTypes = SolbevanJITReflect.NO_TYPES;
                return;
            }

            SolbevanJITType declaringType_1 = GetDeclaringType();
            SolbevanJITTypeSubstitution substitution = declaringType_1.GetTypeSubstitution();

            SolbevanJITType[] jitTypes = new SolbevanJITType[count_0];

            // Each index parameter type is looked up in the declaring type's substitution, else
            // instantiated with it, and kept unchanged when both give null.
            for (int i = 0; i < count_0; i++)
            {
                SolbevanJITType indexParameterType = property.GetIndexParameterTypeAt(i);
                SolbevanJITType instantiatedIndexParameterType = substitution.Get(indexParameterType);
                if (instantiatedIndexParameterType == null)
                {
                    instantiatedIndexParameterType = indexParameterType.Instantiate(substitution);
                }
                if (instantiatedIndexParameterType == null)
                {
                    instantiatedIndexParameterType = indexParameterType;
                }
                jitTypes[i] = instantiatedIndexParameterType;
            }
            this.indexParameterTypes = jitTypes;

        }
        /// <summary>
        /// If this is a generic property instance,
        /// returns the generic property this
        /// instance was created from.
        /// </summary>
        /// <returns>null if not a generic property instance</returns>
        public SolbevanJITProperty GetGenericProperty()
        {
            return property;
        }

        /// <summary>
        /// Returns the set of modifiers from <code>SolbevanJITModifier</code>.
        /// </summary>
        public int GetAccessModifiers()
        {
            return property.GetAccessModifiers();
        }

        /// <summary>
        /// Returns the type of this property.
        /// </summary>
        public SolbevanJITType GetType()
        {
            return type;
        }

        /// <summary>
        /// Returns the name of this property.
        /// </summary>
        public string GetName()
        {
            return property.GetName();
        }

        /// <summary>
        /// Returns the number of index parameters (for indexed properties).
        /// </summary>
        public int GetIndexParameterCount()
        {
            // The count comes from the generic property, so it matches the length of the array
            // built in InitializeIndexParameterTypes.
            return property.GetIndexParameterCount();
        }

        /// <summary>
        /// Returns the type of the index parameter at the given index.
        /// </summary>
        public SolbevanJITType GetIndexParameterTypeAt(int index)
        {
            return indexParameterTypes[index];
        }

        /// <summary>
        /// Returns the get method of this property if readable.
        /// </summary>
        /// <returns>null if property not readable</returns>
        public SolbevanJITMethod GetGetMethod()
        {
            // Accessors are instantiated for this declaring type, as the type's declared methods
            // are, so their return and parameter types match this property's type and indexes.
            SolbevanJITMethod getMethod = property.GetGetMethod();
            return getMethod == null ? null : new SolbevanJITGenericMethodInstance(GetDeclaringType(), getMethod);
        }

        /// <summary>
        /// Returns the set method of this property if readable.
        /// </summary>
        /// <returns>null if property not writable</returns>
        public SolbevanJITMethod GetSetMethod()
        {
            SolbevanJITMethod setMethod = property.GetSetMethod();
            return setMethod == null ? null : new SolbevanJITGenericMethodInstance(GetDeclaringType(), setMethod);
        }

        public bool IsIndexedBy(SolbevanJITType[] indexTypes)
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.IsIndexedBy(this, indexTypes);
        }
    }

}
