/*
 * Represents one enumerated value as a pair of its class and its name. ToString returns the name,
 * and the class can be re-resolved by fully qualified name in another object model.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using ILOG.CoreRuleEngine.Bom;

    public class IlrEnumObject : IlrBindingObject
    {
        private IlrClass clazz;
        private string s;

        public IlrEnumObject(IlrClass clazz, string s)
        {
            this.s = s;
            this.clazz = clazz;
        }

        public override string ToString()
        {
            return s;
        }

        public virtual IlrClass GetXOMClass()
        {
            return clazz;
        }

        /// <summary>
        /// When the stored class comes from a different model, the lookup goes by fully qualified
        /// name in model.
        /// </summary>
        public virtual IlrClass GetXOMClass(IlrObjectModel model)
        {
            if (clazz.GetObjectModel() != model)
            {
                return model.GetClass(GetXOMClassName());
            }
            else
            {
                return clazz;
            }
        }

        public virtual string GetXOMClassName()
        {
            if (clazz != null)
            {
                return (clazz.GetFullyQualifiedName());
            }
            else
            {
                return null;
            }
        }
    }
}
