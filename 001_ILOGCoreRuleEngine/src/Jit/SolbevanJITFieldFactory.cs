
/*
 * Builds a field: a mutable type and name on top of the member data held by the base factory, both
 * null until set. Clear resets them along with the base state. Accept sends the visitor to its
 * field overload, and the enum constant subclass overrides the two enum hooks so the class writer
 * can tell constants apart.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    /// Interface representing a field element.

    public class SolbevanJITFieldFactory : SolbevanJITMemberFactory
            , SolbevanJITField
    {
        private SolbevanJITType type;
        private string name;

        protected internal SolbevanJITFieldFactory()
            : base()
        {
            type = null;
            name = null;
        }

        public SolbevanJITFieldFactory(SolbevanJITClassFactory declaringClass)
            : base(declaringClass)
        {
            type = null;
            name = null;
        }

        public override void Clear()
        {
            base.Clear();
            type = null;
            name = null;
        }

        /// <summary>
        /// This parameterless GetType hides object.GetType, so it returns the field's declared type
        /// only when called through this class.
        /// </summary>
        public SolbevanJITType GetType()
        {

            return type;
        }

        // sets the field type
        public void SetType(SolbevanJITType type)
        {
            this.type = type;
        }

        public string GetName()
        {

            return name;
        }

        // sets the field name
        public void SetName(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The enum constant subclass overrides this and AsEnumFieldFactory, so the class writer
        /// can skip constants in its field pass.
        /// </summary>
        public virtual bool IsEnumConstant()
        {
            return false;
        }

        public virtual SolbevanJITEnumFieldFactory AsEnumFieldFactory()
        {
            return null;
        }

        /// <summary>
        /// Double dispatch: the visitor gets the field overload, chosen from the static type of
        /// this.
        /// </summary>
        public sealed override void Accept(SolbevanJITFactoryVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
