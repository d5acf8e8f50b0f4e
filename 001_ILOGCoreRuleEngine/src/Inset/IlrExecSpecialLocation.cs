/*
 * Reads and writes a task's special global slots, chosen by index, through the engine context: the
 * in, out and local global objects, or the collected values. The collectValue flag selects the
 * collected values; otherwise bit 2 of modifier selects the in slot, bit 4 the out slot, and local
 * is the fallback. GetValue and SetValue both go through the private helpers, so a read and a
 * write on the same instance reach the same kind of slot; SetValue also narrows int values for
 * byte and short typed locations and notifies the context when the location has a name.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Inset {
    /// <summary>
    /// An execution value implementing an access to the task's special locations:
    /// in, out, local and collected values.
    /// </summary>
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrExecSpecialLocation : IlrExecObjectValue {
        /// <summary>
        /// Create a copied reference value to a task location with a name, a
        /// type and an index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecSpecialLocation(string name,
                                      IlrReflectClass type,
                                      int index,
                                      bool rhs)
            : base(name, type, index, rhs) {
            collectValue = false;
            // A modifier of 0 selects the local global slot; callers set bit 2 or bit 4 afterwards
            // through the public field.
            modifier = 0;
            collectValue = false;
        }

        /// <summary>
        /// Create a shared reference value to a task's special global location
        /// with an index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecSpecialLocation(int index, bool collectValue_0)
            : base(index) {
            collectValue = false;
            modifier = 0;
            // The flag is the only switch to the collected values; the named constructor leaves it
            // false.
            collectValue = collectValue_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private Object GetGlobalObject(IlrMatchContext env) {
            Object globalObject = null;
            if (!collectValue) {
                // The in bit is tested first, so a modifier carrying both bits, for example 6,
                // reads the in slot and never the out slot.
                if ((modifier & 2) != 0) {
                    globalObject = env.context.GetInGlobalObject(index);
                }
                else if ((modifier & 4) != 0) {
                    globalObject = env.context.GetOutGlobalObject(index);
                }
                else {
                    globalObject = env.context.GetLocalGlobalObject(index);
                }
            }
            else {
                // Collected values ignore modifier entirely; only the index matters.
                globalObject = env.context.GetCollectValue(index);
            }
            return globalObject;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetGlobalObject(IlrMatchContext env, int index, Object value_ren) {
            // Uses the same flag and bit tests as GetGlobalObject, in the same order, so writes
            // land in the slot that reads come from.
            if (!collectValue) {
                if ((modifier & 2) != 0)
                    env.context.SetInGlobalObject(index, value_ren);
                else if ((modifier & 4) != 0)
                    env.context.SetOutGlobalObject(index, value_ren);
                else
                    env.context.SetLocalGlobalObject(index, value_ren);
            }
            else
                env.context.SetCollectValue(index, value_ren);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object GetValue(IlrMatchContext env) {
            return GetGlobalObject(env);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void SetValue(Object value_ren, IlrMatchContext env) {
            // A null value or an untyped location is stored unchanged, since there is no type to
            // convert towards.
            if (value_ren == null || type == null) {
                SetGlobalObject(env, index, value_ren);
            }
            else {
                Type valueType = value_ren.GetType();
                IlrReflect reflect = type.GetReflect();
                Type intType = typeof(int);
                // Types are compared by reference with the reflect instance's byte and short
                // types. A boxed int such as 300 assigned to a byte location is cast in the
                // default unchecked context, keeping its low 8 bits and becoming 44, so the slot
                // holds a byte rather than an int; values of any other runtime type are stored as
                // they are.
                if ((Object)type == (Object)reflect.ByteType()) {
                    if (valueType == intType) {
                        int intValue;
                        intValue = (int)((int?)value_ren);
                        SetGlobalObject(env, index, ((byte)intValue));
                    } else
                        SetGlobalObject(env, index, value_ren);
                }
                else if ((Object)type == (Object)reflect.ShortType()) {
                    if (valueType == intType) {
                        int intValue;
                        intValue = (int)((int?)value_ren);
                        // Same narrowing for short: 70000 keeps its low 16 bits and becomes 4464.
                        SetGlobalObject(env, index, (short)intValue);
                    } else
                        SetGlobalObject(env, index, value_ren);
                }
                else
                    SetGlobalObject(env, index, value_ren);
            }
            // The notification carries the value as passed in, before any narrowing, and is sent
            // only for named locations; rhsVariable is inherited.
            if (name != null) {
                env.NotifyAssignRulesetVariable(name, type, value_ren, rhsVariable);
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object Explore(IlrExecValueExplorer explorer) {
            return explorer.ExploreValue(this);
        }

        /// <summary>
        /// Bit flags for slot choice: 2 selects in, 4 selects out, neither selects local; ignored
        /// when collectValue is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int modifier;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool collectValue;
    }
}
