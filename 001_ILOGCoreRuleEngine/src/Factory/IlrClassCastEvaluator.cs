/*
 * Performs a runtime class cast on one operand. Evaluate passes null through and returns the
 * operand itself when the target class's tester accepts it. Otherwise it either returns null or
 * throws InvalidCastException naming both classes, depending on exceptionOnFailed. Equality and
 * hashing depend only on the target class, so evaluators can be compared or used as keys by target
 * alone.
 */
namespace ILOG.CoreRuleEngine.Factory
{
    using System;
    using ILOG.CoreRuleEngine.Bom;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrClassCastEvaluator : IlrUnaryOperator
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass clazz;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool exceptionOnFailed;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClassCastEvaluator(IlrReflectClass clazz)
        {
            exceptionOnFailed = true;
            this.clazz = clazz;
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClassCastEvaluator(IlrReflectClass clazz, bool exceptionOnFailed)
        {
            this.exceptionOnFailed = true;
            this.clazz = clazz;
            // The flag selects how Evaluate fails: false makes a rejected operand yield null
            // instead of an exception.
            this.exceptionOnFailed = exceptionOnFailed;
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Equals(Object arg)
        {
            if (!(arg is IlrClassCastEvaluator))
                return false;

            // Only the target class is compared, by reference. exceptionOnFailed is ignored, so a
            // throwing evaluator and a null-returning evaluator for the same class are equal.
            return (object)clazz == (object)((IlrClassCastEvaluator)arg).clazz;
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetHashCode()
        {
            // This hashes the same field that Equals compares, so evaluators that are equal land
            // in the same hash bucket.
            return ((object)clazz).GetHashCode();
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type GetResultType()
        {
            // Returns the native .NET type behind the target class, or null when no class is set.
            return clazz == null ? null : ((IlrType)clazz).GetNativeClass();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetResultType(IlrReflect reflect)
        {
            // The reflect argument is not used; the stored class is returned as is.
            return clazz;
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetKind()
        {
            return 13;
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Evaluate(object arg)
        {
            if (arg == null)
                return null;

            // On success the same object is returned: the cast only checks the type and never
            // converts the operand.
            if (clazz.GetTester().IsInstance(arg))
                return arg;

            if (!exceptionOnFailed)
                return null;

            // The source name is the XOM class the reflect finds for the runtime object, and the
            // target name is the class's fully qualified name, giving a message such as "Cannot
            // cast A to B".
            string source = clazz.GetReflect().GetXOMClass(arg).GetFullyQualifiedName();
            string target = ((IlrModelElement)clazz).GetFullyQualifiedName();
            throw new InvalidCastException("Cannot cast " + source + " to " + target);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetCustomOperator()
        {
            return null;
        }
    }
}
