/*
 * Models a unary operation on one value and resolves the operator that evaluates it. The kind is
 * checked against the operator codes when it is set. The operator is then looked up from the
 * argument's type, first among custom evaluators and then among regular ones, and as a last resort
 * on the unboxed type. GetReflectType derives the result type from whichever operator is found. A
 * lookup that succeeds only through unboxing replaces the stored argument with its unboxed form.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrUnaryValue : IlrValue, IlrStatement, IlrSourceElement {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int kind;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue argument;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryValue(int kind_0, IlrValue argument_1)
            : base(argument_1.reflect) {
            SetKind(kind_0);
            argument = argument_1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetKind() {
            return kind;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetKind(int kind_0) {
            // Seven codes pass. CAST (13) or any other number throws ArgumentException and leaves
            // the current kind unchanged; for example, SetKind(13) on a NOT value keeps NOT.
            switch (kind_0) {
                case IlrUnaryOperator_Constants.POSITIVE:
                case IlrUnaryOperator_Constants.NEGATIVE:
                case IlrUnaryOperator_Constants.NOT:
                case IlrUnaryOperator_Constants.PREFIX_INCR:
                case IlrUnaryOperator_Constants.PREFIX_DECR:
                case IlrUnaryOperator_Constants.POSTFIX_INCR:
                case IlrUnaryOperator_Constants.POSTFIX_DECR: {
                        break;
                    }
                default: {
                        throw new ArgumentException();
                    }
            }
            kind = kind_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetArgument() {
            return argument;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetArgument(IlrValue argument_0) {
            argument = argument_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType() {
            IlrUnaryOperator op = this.GetOperator();
            // When no operator exists for this kind and argument type, the result type is null
            // rather than an exception.
            if (op == null) {
                return null;
            }
            // The result type is asked of the operator with this value's reflect, not with the
            // argument's type.
            return op.GetResultType(this.reflect);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryOperator GetOperator() {
            // Lookup runs directly on the argument's type first, then on its unboxed type. Calling
            // this can change state: when only the unboxed lookup succeeds, the argument is
            // swapped for argument.Unbox(), so a later call finds the operator directly on the
            // unboxed type.
            IlrReflectClass type = argument.GetReflectType();
            IlrUnaryOperator op = IlrUnaryValue.GetOperator(type, kind);
            if (op != null) {
                return op;
            }
            op = IlrUnaryValue.GetOperatorByUnboxing(type, kind);
            if (op != null) {
                argument = argument.Unbox();
                return op;
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static IlrUnaryOperator GetOperator(IlrReflectClass type, int kind_0) {
            // Custom evaluators are consulted first, so a custom operator for a type and kind
            // takes priority over the regular evaluator.
            IlrUnaryOperator op = IlrUnaryValue.GetCustomOperator(type, kind_0);
            if (op != null) {
                return op;
            }
            op = IlrUnaryValue.GetRegularOperator(type, kind_0);
            if (op != null) {
                return op;
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static IlrUnaryOperator GetOperatorByUnboxing(IlrReflectClass type, int kind_0) {
            // Unboxing is tried only for a Java-platform object model with autoboxing enabled, and
            // only for POSITIVE, NEGATIVE and NOT. Increment and decrement kinds always get null
            // here.
            if (type.GetReflect().GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.JAVA
                && type.GetReflect().IsAutoboxing()) {
                switch (kind_0) {
                    case IlrUnaryOperator_Constants.POSITIVE:
                    case IlrUnaryOperator_Constants.NEGATIVE:
                    case IlrUnaryOperator_Constants.NOT: {
                            IlrReflectClass eType = (IlrReflectClass)IlrValue.UnboxType(type);
                            // A type with no unboxed counterpart falls through to the null return.
                            if (eType != null) {
                                return IlrUnaryValue.GetRegularOperator(eType, kind_0);
                            }
                            break;
                        }
                }
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static IlrUnaryOperator GetCustomOperator(IlrReflectClass type, int kind_0) {
            IlrUnaryOperator result = IlrCustomUnaryEvaluator.GetOperator(type, kind_0);
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static IlrUnaryOperator GetRegularOperator(IlrReflectClass type, int kind_0) {
            // Every kind that SetKind accepts reaches GetEvaluator with its own code; any other
            // code, such as CAST, yields null.
            switch (kind_0) {
                case IlrUnaryOperator_Constants.POSITIVE: {
                        return IlrUnaryEvaluator.GetEvaluator(type, IlrUnaryOperator_Constants.POSITIVE);
                    }
                case IlrUnaryOperator_Constants.NEGATIVE: {
                        return IlrUnaryEvaluator.GetEvaluator(type, IlrUnaryOperator_Constants.NEGATIVE);
                    }
                case IlrUnaryOperator_Constants.NOT: {
                        return IlrUnaryEvaluator.GetEvaluator(type, IlrUnaryOperator_Constants.NOT);
                    }
                case IlrUnaryOperator_Constants.PREFIX_INCR:
                case IlrUnaryOperator_Constants.PREFIX_DECR:
                case IlrUnaryOperator_Constants.POSTFIX_INCR:
                case IlrUnaryOperator_Constants.POSTFIX_DECR: {
                        return IlrUnaryEvaluator.GetEvaluator(type, kind_0);
                    }
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Object ExploreValue(IlrFactoryExplorer explorer) {
            return explorer.ExploreValue(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Object ExploreStatement(IlrFactoryExplorer explorer) {
            return explorer.ExploreStatement(this);
        }
    }
}
