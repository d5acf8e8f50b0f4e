/*
 * Views a generic field through one instantiation of its declaring type. The field's type is
 * instantiated once, at construction, using the declaring type's substitution. The name and enum
 * status are read from the wrapped field.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    /// Generic representation of a field element.

    public class SolbevanJITGenericFieldInstance : SolbevanJITGenericMemberInstance
            , SolbevanJITField
    {
        private SolbevanJITField field;

        private SolbevanJITType type;

        public SolbevanJITGenericFieldInstance(SolbevanJITType declaringType, SolbevanJITField field)
            : base(declaringType, field)
        {
            this.field = field;
            this.type = null;
            InitializeType();
        }

        /// <summary>
        /// Instantiates the field's type with the declaring type's substitution. When Instantiate
        /// returns null, the generic field type is kept as it is. The result is cached, and GetType
        /// returns it from then on.
        /// </summary>
        private void InitializeType()
        {
            SolbevanJITType declaringType = GetDeclaringType();
            SolbevanJITTypeSubstitution substitution = declaringType.GetTypeSubstitution();
            SolbevanJITType fieldType = field.GetType();
            SolbevanJITType instanceType = fieldType.Instantiate(substitution);
            if (instanceType == null)
            {
                instanceType = fieldType;
            }
            this.type = instanceType;
        }

        public SolbevanJITField GetGenericField()
        {
            return field;
        }

        public SolbevanJITType GetType()
        {
            return type;
        }

        public string GetName()
        {
            return field.GetName();
        }

        public bool IsEnumConstant()
        {
            return field.IsEnumConstant();
        }
    }
}
