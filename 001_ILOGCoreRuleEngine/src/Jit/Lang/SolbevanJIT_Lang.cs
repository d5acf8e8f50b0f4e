/*
 * Expression and statement nodes for a syntax tree: constants holding a type or an unsigned 32, 64
 * or 16-bit value, a unary operation over one argument, and a while loop. Each numeric constant
 * answers queries about its own kind directly. It hands every other kind query and conversion to
 * the object from GetNativeInterpreter, so range and conversion rules live there and not in these
 * classes. Every node's Accept calls visitor.Visit(this), so the visitor overload chosen is the
 * one for the node's own class. Setters store values as given, with no checks.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang {
    public class SolbevanJITTypeExpr : SolbevanJITConstantExpr {
        /// <summary>
        /// The type this node carries as its constant value. Null means no type is held, which
        /// IsNull reports.
        /// </summary>
        private SolbevanJITType value = null;
        /// <summary>
        /// Runs the base class's parameterless constructor, so the node's own expression type comes
        /// from there and not from an argument.
        /// </summary>
        public SolbevanJITTypeExpr() {
            value = null;
        }
        /// <summary>
        /// value is the type carried as the constant. type is the type of the expression itself and
        /// is handed to the base class.
        /// </summary>
        public SolbevanJITTypeExpr(SolbevanJITType value, SolbevanJITType type) : base(type) {
            this.value = value;
        }
        /// <summary>
        /// Unlike the numeric nodes, nullness here depends on the held type. A node built with the
        /// parameterless constructor, or given null through SetTypeValue, reports true.
        /// </summary>
        public sealed override bool IsNull() {
            return value == null;
        }
        public sealed override bool IsType() {
            return true;
        }
        public sealed override SolbevanJITType GetTypeValue() {
            return this.value;
        }
        /// <summary>
        /// Replaces only the carried type. The expression type passed to the base constructor is
        /// left unchanged.
        /// </summary>
        public void SetTypeValue(SolbevanJITType value) {
            this.value = value;
        }
        public sealed override void Accept(SolbevanJITExprVisitor visitor) {
            visitor.Visit(this);
        }
    }
    public class SolbevanJITUIntExpr : SolbevanJITConstantExpr {
        /// <summary>
        /// The held constant. The uint queries read it directly; every other Is* and Get* passes it
        /// to the native interpreter.
        /// </summary>
        private uint value;
        protected internal SolbevanJITUIntExpr() {
        }
        /// <summary>
        /// The starting value is the interpreter's GetDefaultUInt result, not the field's own
        /// default of 0.
        /// </summary>
        protected internal SolbevanJITUIntExpr(SolbevanJITType type) : base(type) {
            value = GetNativeInterpreter().GetDefaultUInt();
        }
        public SolbevanJITUIntExpr(uint value, SolbevanJITType type) : base(type) {
            this.value = value;
        }
        /// <summary>
        /// Kind queries other than IsUInt are delegated to the interpreter's uint overloads.
        /// Changing which values count as a byte, short and so on therefore means changing the
        /// interpreter, not this class.
        /// </summary>
        public sealed override bool IsByte() {
            return GetNativeInterpreter().IsByte(value);
        }
        public sealed override bool IsShort() {
            return GetNativeInterpreter().IsShort(value);
        }
        public sealed override bool IsInt() {
            return GetNativeInterpreter().IsInt(value);
        }
        public sealed override bool IsLong() {
            return GetNativeInterpreter().IsLong(value);
        }
        public sealed override bool IsSByte() {
            return GetNativeInterpreter().IsSByte(value);
        }
        public sealed override bool IsUShort() {
            return GetNativeInterpreter().IsUShort(value);
        }
        /// <summary>
        /// A uint node always reports its own kind as true, without asking the interpreter.
        /// </summary>
        public sealed override bool IsUInt() {
            return true;
        }
        public sealed override bool IsULong() {
            return GetNativeInterpreter().IsULong(value);
        }
        public sealed override bool IsFloat() {
            return GetNativeInterpreter().IsFloat(value);
        }
        public sealed override bool IsDouble() {
            return GetNativeInterpreter().IsDouble(value);
        }
        public sealed override bool IsDecimal() {
            return GetNativeInterpreter().IsDecimal(value);
        }
        public sealed override bool IsChar() {
            return GetNativeInterpreter().IsChar(value);
        }
        /// <summary>
        /// Conversions also go through the interpreter's uint overloads. The interpreter decides
        /// what a value outside the target's range turns into, and whether it throws.
        /// </summary>
        public sealed override byte GetByte() {
            return GetNativeInterpreter().GetByte(value);
        }
        public sealed override short GetShort() {
            return GetNativeInterpreter().GetShort(value);
        }
        public sealed override int GetInt() {
            return GetNativeInterpreter().GetInt(value);
        }
        public sealed override long GetLong() {
            return GetNativeInterpreter().GetLong(value);
        }
        public sealed override sbyte GetSByte() {
            return GetNativeInterpreter().GetSByte(value);
        }
        public sealed override ushort GetUShort() {
            return GetNativeInterpreter().GetUShort(value);
        }
        /// <summary>
        /// Its own kind is returned unchanged, with no interpreter call.
        /// </summary>
        public sealed override uint GetUInt() {
            return this.value;
        }
        public sealed override ulong GetULong() {
            return GetNativeInterpreter().GetULong(value);
        }
        public sealed override float GetFloat() {
            return GetNativeInterpreter().GetFloat(value);
        }
        public sealed override double GetDouble() {
            return GetNativeInterpreter().GetDouble(value);
        }
        public sealed override decimal GetDecimal() {
            return GetNativeInterpreter().GetDecimal(value);
        }
        public sealed override char GetChar() {
            return GetNativeInterpreter().GetChar(value);
        }
        /// <summary>
        /// Replaces the held value. The node's type, given at construction, is not updated to
        /// match.
        /// </summary>
        public void SetUInt(uint value) {
            this.value = value;
        }
        public sealed override void Accept(SolbevanJITExprVisitor visitor) {
            visitor.Visit(this);
        }
    }
    /// <summary>
    /// Same pattern as the uint node for a 64-bit unsigned value. IsULong is always true and
    /// GetULong returns the field directly; everything else goes to the interpreter's ulong
    /// overloads.
    /// </summary>
    public class SolbevanJITULongExpr : SolbevanJITConstantExpr {
        private ulong value;
        protected internal SolbevanJITULongExpr() {
        }
        /// <summary>
        /// Unlike the uint node, this type-only constructor is public. The starting value comes
        /// from the interpreter's GetDefaultULong.
        /// </summary>
        public SolbevanJITULongExpr(SolbevanJITType type) : base(type) {
            value = GetNativeInterpreter().GetDefaultULong();
        }
        public SolbevanJITULongExpr(ulong value, SolbevanJITType type) : base(type) {
            this.value = value;
        }
        public sealed override bool IsByte() {
            return GetNativeInterpreter().IsByte(value);
        }
        public sealed override bool IsShort() {
            return GetNativeInterpreter().IsShort(value);
        }
        public sealed override bool IsInt() {
            return GetNativeInterpreter().IsInt(value);
        }
        public sealed override bool IsLong() {
            return GetNativeInterpreter().IsLong(value);
        }
        public sealed override bool IsSByte() {
            return GetNativeInterpreter().IsSByte(value);
        }
        public sealed override bool IsUShort() {
            return GetNativeInterpreter().IsUShort(value);
        }
        public sealed override bool IsUInt() {
            // The interpreter decides whether a value such as 4294967296, one above uint.MaxValue,
            // counts as a uint.
            return GetNativeInterpreter().IsUInt(value);
        }
        public sealed override bool IsULong() {
            return true;
        }
        public sealed override bool IsFloat() {
            return GetNativeInterpreter().IsFloat(value);
        }
        public sealed override bool IsDouble() {
            return GetNativeInterpreter().IsDouble(value);
        }
        public sealed override bool IsDecimal() {
            return GetNativeInterpreter().IsDecimal(value);
        }
        public sealed override bool IsChar() {
            return GetNativeInterpreter().IsChar(value);
        }
        public sealed override byte GetByte() {
            return GetNativeInterpreter().GetByte(value);
        }
        public sealed override short GetShort() {
            return GetNativeInterpreter().GetShort(value);
        }
        public sealed override int GetInt() {
            return GetNativeInterpreter().GetInt(value);
        }
        public sealed override long GetLong() {
            return GetNativeInterpreter().GetLong(value);
        }
        public sealed override sbyte GetSByte() {
            return GetNativeInterpreter().GetSByte(value);
        }
        public sealed override ushort GetUShort() {
            return GetNativeInterpreter().GetUShort(value);
        }
        /// <summary>
        /// Narrowing to uint happens in the interpreter. For a value above uint.MaxValue, the
        /// result or exception comes from there.
        /// </summary>
        public sealed override uint GetUInt() {
            return GetNativeInterpreter().GetUInt(value);
        }
        public sealed override ulong GetULong() {
            return this.value;
        }
        public sealed override float GetFloat() {
            return GetNativeInterpreter().GetFloat(value);
        }
        public sealed override double GetDouble() {
            return GetNativeInterpreter().GetDouble(value);
        }
        public sealed override decimal GetDecimal() {
            return GetNativeInterpreter().GetDecimal(value);
        }
        public sealed override char GetChar() {
            return GetNativeInterpreter().GetChar(value);
        }
        public void SetULong(ulong value) {
            this.value = value;
        }
        public sealed override void Accept(SolbevanJITExprVisitor visitor) {
            visitor.Visit(this);
        }
    }
    /// <summary>
    /// A unary operation node: an operator code and one argument expression. Its result type is
    /// computed on each call, not stored.
    /// </summary>
    public class SolbevanJITUnaryExpr : SolbevanJITExpr {
        /// <summary>
        /// Codes stored in oper. GetType handles exactly the seven codes 0 to 6; ILLEGAL, or any
        /// other number, yields a null type.
        /// </summary>
        public const int ILLEGAL = -1;
        public const int POS = 0;
        public const int NEG = 1;
        public const int NOT = 2;
        public const int PRE_DECR = 3;
        public const int PRE_INCR = 4;
        public const int POST_DECR = 5;
        public const int POST_INCR = 6;
        /// <summary>
        /// Starts as ILLEGAL, so a node whose operator was never set has no result type.
        /// </summary>
        private int oper = SolbevanJITUnaryExpr.ILLEGAL;
        private SolbevanJITExpr argument = null;
        public SolbevanJITUnaryExpr() {
            oper = SolbevanJITUnaryExpr.ILLEGAL;
            argument = null;
        }
        /// <summary>
        /// oper is stored unchecked. A value outside 0 to 6 is kept and makes GetType return null.
        /// </summary>
        public SolbevanJITUnaryExpr(int oper, SolbevanJITExpr argument) {
            this.oper = oper;
            this.argument = argument;
        }
        /// <summary>
        /// Derives the result type from the argument's type, using the SolbevanJITReflect that type
        /// supplies, with one getter per operator. For example, NEG on an argument of type T
        /// returns reflect.GetNEGType(T). argument must be set, because its GetType is called
        /// before any test.
        /// </summary>
        public sealed override SolbevanJITType GetType() {
            SolbevanJITType argType = argument.GetType();
            // A null argument type ends the lookup and gives null without consulting any reflect.
            if (argType != null) {
                SolbevanJITReflect reflect = argType.GetReflect();
                switch (oper) {
                case POS:
                    return reflect.GetPOSType(argType);
                case NEG:
                    return reflect.GetNEGType(argType);
                case NOT:
                    return reflect.GetNOTType(argType);
                case PRE_DECR:
                    return reflect.GetPRE_DECRType(argType);
                case PRE_INCR:
                    return reflect.GetPRE_INCRType(argType);
                case POST_DECR:
                    return reflect.GetPOST_DECRType(argType);
                case POST_INCR:
                    return reflect.GetPOST_INCRType(argType);
                }
            }
            return null;
        }
        public int GetOperator() {
            return oper;
        }
        /// <summary>
        /// Since GetType recomputes from oper each time, changing the operator changes the reported
        /// result type at once.
        /// </summary>
        public void SetOperator(int oper) {
            this.oper = oper;
        }
        public SolbevanJITExpr GetArgument() {
            return argument;
        }
        /// <summary>
        /// The new argument's type drives the next GetType call. A null argument makes that call
        /// throw NullReferenceException.
        /// </summary>
        public void SetArgument(SolbevanJITExpr argument) {
            this.argument = argument;
        }
        public sealed override void Accept(SolbevanJITExprVisitor visitor) {
            visitor.Visit(this);
        }
    }
    /// <summary>
    /// The 16-bit unsigned counterpart of the uint and ulong nodes. IsUShort is always true and
    /// GetUShort returns the field; every other query goes to the interpreter's ushort overloads.
    /// </summary>
    public class SolbevanJITUShortExpr : SolbevanJITConstantExpr {
        private ushort value;
        protected internal SolbevanJITUShortExpr() {
        }
        /// <summary>
        /// The starting value comes from the interpreter's GetDefaultUShort.
        /// </summary>
        public SolbevanJITUShortExpr(SolbevanJITType type) : base(type) {
            value = GetNativeInterpreter().GetDefaultUShort();
        }
        public SolbevanJITUShortExpr(ushort value, SolbevanJITType type) : base(type) {
            this.value = value;
        }
        public sealed override bool IsByte() {
            return GetNativeInterpreter().IsByte(value);
        }
        public sealed override bool IsShort() {
            return GetNativeInterpreter().IsShort(value);
        }
        public sealed override bool IsInt() {
            return GetNativeInterpreter().IsInt(value);
        }
        public sealed override bool IsLong() {
            return GetNativeInterpreter().IsLong(value);
        }
        public sealed override bool IsSByte() {
            return GetNativeInterpreter().IsSByte(value);
        }
        public sealed override bool IsUShort() {
            return true;
        }
        public sealed override bool IsUInt() {
            return GetNativeInterpreter().IsUInt(value);
        }
        public sealed override bool IsULong() {
            return GetNativeInterpreter().IsULong(value);
        }
        public sealed override bool IsFloat() {
            return GetNativeInterpreter().IsFloat(value);
        }
        public sealed override bool IsDouble() {
            return GetNativeInterpreter().IsDouble(value);
        }
        public sealed override bool IsDecimal() {
            return GetNativeInterpreter().IsDecimal(value);
        }
        public sealed override bool IsChar() {
            return GetNativeInterpreter().IsChar(value);
        }
        public sealed override byte GetByte() {
            return GetNativeInterpreter().GetByte(value);
        }
        public sealed override short GetShort() {
            return GetNativeInterpreter().GetShort(value);
        }
        public sealed override int GetInt() {
            return GetNativeInterpreter().GetInt(value);
        }
        public sealed override long GetLong() {
            return GetNativeInterpreter().GetLong(value);
        }
        public sealed override sbyte GetSByte() {
            return GetNativeInterpreter().GetSByte(value);
        }
        public sealed override ushort GetUShort() {
            return this.value;
        }
        public sealed override uint GetUInt() {
            return GetNativeInterpreter().GetUInt(value);
        }
        public sealed override ulong GetULong() {
            return GetNativeInterpreter().GetULong(value);
        }
        public sealed override float GetFloat() {
            return GetNativeInterpreter().GetFloat(value);
        }
        public sealed override double GetDouble() {
            return GetNativeInterpreter().GetDouble(value);
        }
        public sealed override decimal GetDecimal() {
            return GetNativeInterpreter().GetDecimal(value);
        }
        /// <summary>
        /// Converting to char is also left to the interpreter, even though ushort and char are both
        /// 16 bits wide.
        /// </summary>
        public sealed override char GetChar() {
            return GetNativeInterpreter().GetChar(value);
        }
        public void SetUShort(ushort value) {
            this.value = value;
        }
        public sealed override void Accept(SolbevanJITExprVisitor visitor) {
            visitor.Visit(this);
        }
    }
    /// <summary>
    /// A while loop node holding the condition expression and the body statement. Both stay null
    /// until set through the constructor or setters.
    /// </summary>
    public class SolbevanJITWhileStat : SolbevanJITLoopStat {
        private SolbevanJITExpr test = null;
        private SolbevanJITStat body = null;
        public SolbevanJITWhileStat() {
            test = null;
            body = null;
        }
        public SolbevanJITWhileStat(SolbevanJITExpr test, SolbevanJITStat body) {
            this.test = test;
            this.body = body;
        }
        public SolbevanJITExpr GetTest() {
            return test;
        }
        public void SetTest(SolbevanJITExpr test) {
            this.test = test;
        }
        /// <summary>
        /// GetBody and SetBody override the loop statement's accessors, so code handling any loop
        /// statement reaches this body. GetTest exists only on this class.
        /// </summary>
        public sealed override SolbevanJITStat GetBody() {
            return body;
        }
        public sealed override void SetBody(SolbevanJITStat body) {
            this.body = body;
        }
        /// <summary>
        /// Dispatches to the statement visitor, not the expression visitor that the expression
        /// nodes use.
        /// </summary>
        public sealed override void Accept(SolbevanJITStatVisitor visitor) {
            visitor.Visit(this);
        }
    }
}
