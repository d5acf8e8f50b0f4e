/*
 * Gives typed read and write access to global values held by a RuleEngineBase, each addressed by
 * an integer index plus a modifier bit mask. Every getter and setter funnels through
 * GetGlobalObject or SetGlobalObject, which pick the in, out or local store from the mask, so both
 * directions apply the same bit precedence. Getters turn the stored object into the requested type
 * in one of two ways. Most use System.Convert and accept any convertible value, while the unsigned
 * and decimal getters unbox and need the stored value to be boxed as exactly that type. Setters
 * box the value, store it, and hand the argument back unchanged.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential {

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrJitterGlobalDriver {
        #region attributes

        /// <summary>
        /// Engine whose in, out and local global stores every getter and setter reads or writes. It
        /// must be non-null before any access, or the first get or set throws
        /// NullReferenceException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.Rules.RuleEngineBase context;

        #endregion attributes

        #region Begin ScopeModel lib-class primitive methods

        #region Begin Getters

        #region Getters per modifier No_Modifier Public_Modifier Private_Modifier

        /// <summary>
        /// A direct unboxing cast rather than Convert. A stored null throws NullReferenceException,
        /// and any boxed type other than bool, such as an int 1, throws InvalidCastException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool GetGlobalBoolean(int index, int modifier) {
            System.Object tmp_global = GetGlobalObject(index, modifier);
            bool result = ((bool)tmp_global);
            return result;
        }

        /// <summary>
        /// Convert.ToByte accepts any IConvertible, not only a boxed byte. A stored int 200 gives
        /// 200, a stored long 300 throws OverflowException, and a stored null gives 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte GetGlobalByte(int index, int modifier) {
            System.Object tmp_global = GetGlobalObject(index, modifier);
            byte result = System.Convert.ToByte(tmp_global);
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public short GetGlobalShort(int index, int modifier) {
            System.Object tmp_global = GetGlobalObject(index, modifier);
            short result = System.Convert.ToInt16(tmp_global);
            return result;
        }

        /// <summary>
        /// Convert rounds fractional values to the nearest even integer instead of truncating. A
        /// stored double 2.5 gives 2 and 3.5 gives 4, and a stored null gives 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetGlobalInt(int index, int modifier) {
            System.Object tmp_global = GetGlobalObject(index, modifier);
            int result = System.Convert.ToInt32(tmp_global);
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long GetGlobalLong(int index, int modifier) {
            System.Object tmp_global = GetGlobalObject(index, modifier);
            long result = System.Convert.ToInt64(tmp_global);
            return result;
        }

        /// <summary>
        /// Widening and narrowing both go through Convert. A stored double is narrowed to float
        /// precision, and a stored int 7 gives 7.0f.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public float GetGlobalFloat(int index, int modifier) {
            System.Object tmp_global = GetGlobalObject(index, modifier);
            float result = System.Convert.ToSingle(tmp_global);
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double GetGlobalDouble(int index, int modifier) {
            System.Object tmp_global = GetGlobalObject(index, modifier);
            double result = System.Convert.ToDouble(tmp_global);
            return result;
        }

        /// <summary>
        /// Unboxes through Nullable&lt;char&gt;, so a boxed char works and a stored null yields an
        /// empty nullable whose Value throws InvalidOperationException. Any other boxed type, even
        /// an int code, throws InvalidCastException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public char GetGlobalChar(int index, int modifier) {
            System.Nullable<System.Char> tmp_global = ((System.Nullable<System.Char>)GetGlobalObject(index, modifier));
            char result = tmp_global.Value;
            return result;
        }

        /// <summary>
        /// A plain reference cast, so a stored null comes back as null and a non-string value
        /// throws InvalidCastException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.String GetGlobalString(int index, int modifier) {
            return (System.String)GetGlobalObject(index, modifier);
        }

        /// <summary>
        /// Bit 2 selects the in store and bit 4 the out store; with neither set the local store is
        /// used. Bit 2 is tested first, so a modifier of 6 reads the in store, and bits other than
        /// 2 and 4 are ignored.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Object GetGlobalObject(int index, int modifier) {
            if ((modifier & 2) != 0) {
                return context.GetInGlobalObject(index);
            }
            if ((modifier & 4) != 0) {
                return context.GetOutGlobalObject(index);
            }
            return context.GetLocalGlobalObject(index);
        }

        #endregion Getters per modifier No_Modifier Public_Modifier Private_Modifier

        #region Typed Java Primitive Type (Cast transformation)

        /// <summary>
        /// Casting through ValueType makes this an unboxing conversion, not a numeric one. Only a
        /// value boxed as sbyte succeeds, so a stored int 5 throws InvalidCastException and a
        /// stored null throws NullReferenceException. The ushort, uint, ulong and decimal getters
        /// below follow the same rule.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sbyte GetGlobalSByte(int index, int modifier) {
            System.ValueType tmp_global = ((System.ValueType)GetGlobalObject(index, modifier));
            sbyte result = (sbyte)tmp_global;
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ushort GetGlobalUShort(int index, int modifier) {
            System.ValueType tmp_global = ((System.ValueType)GetGlobalObject(index, modifier));
            ushort result = (ushort)tmp_global;
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public uint GetGlobalUInt(int index, int modifier) {
            System.ValueType tmp_global = ((System.ValueType)GetGlobalObject(index, modifier));
            uint result = (uint)tmp_global;
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ulong GetGlobalULong(int index, int modifier) {
            System.ValueType tmp_global = ((System.ValueType)GetGlobalObject(index, modifier));
            ulong result = (ulong)tmp_global;
            return result;
        }

        /// <summary>
        /// Same exact-type unboxing as the other cast getters. A stored double 1.5 or int 1 throws
        /// InvalidCastException rather than converting to decimal.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public decimal GetGlobalDecimal(int index, int modifier) {
            System.ValueType tmp_global = ((System.ValueType)GetGlobalObject(index, modifier));
            decimal result = (decimal)tmp_global;
            return result;
        }

        #endregion Typed Java Primitive Type (Cast transformation)

        #endregion Begin Getters

        #region Begin Setters

        #region Setters per modifier No_Modifier Public_Modifier Private_Modifier

        /// <summary>
        /// Each typed setter boxes its argument, stores it through SetGlobalObject and returns the
        /// original argument. The call can therefore stand where the value of an assignment is
        /// used. The stored object keeps the exact boxed type, which decides which getters can read
        /// it back: a value stored as int reads fine through GetGlobalLong but fails through
        /// GetGlobalUInt.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool SetGlobalBoolean(int index, int modifier, bool value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte SetGlobalByte(int index, int modifier, byte value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public short SetGlobalShort(int index, int modifier, short value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int SetGlobalInt(int index, int modifier, int value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long SetGlobalLong(int index, int modifier, long value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public float SetGlobalFloat(int index, int modifier, float value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double SetGlobalDouble(int index, int modifier, double value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public char SetGlobalChar(int index, int modifier, char value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        /// <summary>
        /// A null string is stored as null. GetGlobalString then returns null, while the
        /// Convert-based numeric getters read that slot as 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.String SetGlobalString(int index, int modifier, System.String value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        /// <summary>
        /// Uses the same precedence as GetGlobalObject, with bit 2 checked before bit 4, so a value
        /// written with a given modifier is read back from the same store with that modifier.
        /// Exactly one store is written per call, and the value is returned unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Object SetGlobalObject(int index, int modifier, System.Object value_ren) {
            if ((modifier & 2) != 0) {
                context.SetInGlobalObject(index, value_ren);
            }
            else if ((modifier & 4) != 0) {
                context.SetOutGlobalObject(index, value_ren);
            }
            else {
                context.SetLocalGlobalObject(index, value_ren);
            }
            return value_ren;
        }

        #endregion Setters per modifier No_Modifier Public_Modifier Private_Modifier

        #region Typed Java Primitive Type (Cast transformation)

        /// <summary>
        /// Stores the value boxed as sbyte, which GetGlobalSByte can unbox. The Convert-based
        /// getters such as GetGlobalInt can also read it, because sbyte is convertible.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sbyte SetGlobalSByte(int index, int modifier, sbyte value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ushort SetGlobalUShort(int index, int modifier, ushort value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public uint SetGlobalUInt(int index, int modifier, uint value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ulong SetGlobalULong(int index, int modifier, ulong value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        /// <summary>
        /// Stores a boxed decimal, which GetGlobalDecimal and the Convert-based getters can read
        /// back. Reading it as float or double through Convert may lose precision.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public decimal SetGlobalDecimal(int index, int modifier, decimal value_ren) {
            System.Object value_ren_ = value_ren;
            SetGlobalObject(index, modifier, value_ren_);
            return value_ren;
        }

        #endregion Typed Java Primitive Type (Cast transformation)

        #endregion Begin Setters

        #region Constructor

        /// <summary>
        /// Leaves the context null; a driver made this way throws on its first get or set.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrJitterGlobalDriver() {
            context = null;
        }

        /// <summary>
        /// Keeps a reference to the given engine rather than copying its globals. Reads and writes
        /// therefore act on that engine's live stores and see changes made through other drivers or
        /// the engine itself.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrJitterGlobalDriver(ILOG.Rules.RuleEngineBase context_0) {
            context = context_0;
        }

        #endregion Constructor

        #endregion End ScopeModel lib-class primitive methods

    }
}
