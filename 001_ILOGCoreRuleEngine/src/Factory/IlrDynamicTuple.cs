/*
 * Wraps a runtime tuple together with the business class it stands for, so a driver can ask which
 * class a tuple belongs to, resolved in whichever object model the caller works in.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System;
    using ILOG.CoreRuleEngine.Lut.Runtime;
    using ILOG.CoreRuleEngine.Bom;

    public class IlrDynamicTuple : IlrTuple
    {
        private IlrClass clazz;

        public IlrDynamicTuple(IlrClass clazz, IlrTuple tuple) : base(tuple)
        {
            this.clazz = clazz;
        }

        public IlrClass GetXOMClass()
        {
            return clazz;
        }

        /// <summary>
        /// Returns the stored class when it already belongs to model; otherwise looks up a class of
        /// the same fully qualified name in model.
        /// </summary>
        public IlrClass GetXOMClass(IlrObjectModel model)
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

        public string GetXOMClassName()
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

        /// <summary>
        /// Two tuples are equal only when their class names match and the base tuple comparison
        /// also holds.
        /// </summary>
        public override bool Equals(Object arg)
        {
            if (arg == null || !(arg is IlrDynamicTuple))
            {
                return (false);
            }
            IlrDynamicTuple match = (IlrDynamicTuple)arg;
            return
             (GetXOMClassName().Equals(match.GetXOMClassName())
                && base.Equals(arg));
        }
    }
}
