/*
 * Translates reduced rule-engine expression trees into SolbevanJITCode sequences by visiting each
 * node and asking the code factory for the matching pieces of code. Callers enter through
 * CodeExprGet, which asks for code that yields the expression's value, or CodeStatGet, which asks
 * for code run only for its effects. Both reduce the node, set the isStatement mode, dispatch
 * through Accept to a Visit overload, and collect the result from the shared code field. Visit
 * methods call back into the same two entry points for their operands, so the mode flag and the
 * result slot are saved, read and cleared around every nested call. String concatenation, property
 * reads and type literals are rewritten into other expression nodes built by the node factory and
 * then coded again. Conditionals are specialised by CodeIf into constant, zero, null, boolean or
 * two-operand tests, and assignments and increments are handed back to the owning coder.
 */
using System.Collections;
using System.Globalization;
using System.Text;

using ILOG.CoreRuleEngine.Jit.Code;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
    /// <summary>
    /// Visitor that turns one expression node at a time into generated code. Accept on a node calls
    /// back the matching Visit overload here, and every Visit overload leaves its output in the
    /// code field instead of returning it. The Visit methods are virtual, so a subclass can change
    /// how a single node kind is coded while keeping the entry points and the mode handling.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SolbevanJITExprGetCoder : ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
    {
        /// <summary>
        /// Owning coder. It supplies the reflect, node factory and code factory at construction and
        /// the class factory on demand. It also does the assignment, increment and statement coding
        /// that this visitor hands back to it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITCoder coder;
        /// <summary>
        /// Type and member lookup plus expression reduction. It also decides the promoted operand
        /// type for arithmetic, shift, logical, equality and comparison operators.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITReflect reflect;
        /// <summary>
        /// Builds new expression nodes. These are used when a construct is rewritten into simpler
        /// nodes before being coded, such as a property getter call, a type lookup or a string
        /// builder chain.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITNodeFactory nodeFactory;
        /// <summary>
        /// Produces the code pieces themselves; every piece of code this visitor returns or chains
        /// comes from one of its Make methods, or from the coder.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITCodeFactory factory;
        /// <summary>
        /// Coding mode for the node being visited. True means the result value is not wanted and
        /// only the effects must be coded; false means the code must yield the value. It is set
        /// only by CodeExprGet, CodeStatGet and CodeStatIf, and each of them puts the caller's
        /// value back afterwards.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool isStatement;
        /// <summary>
        /// Result slot written by the Visit methods and read by the entry points right after
        /// Accept. Each entry point clears it in its finally block, so a Visit method must assign
        /// it after all its nested CodeExprGet or CodeStatGet calls; otherwise the nested calls
        /// would wipe it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITCode code;

        /// <summary>
        /// Sets every collaborator to null and the mode to expression. Coding needs the
        /// collaborators that only the public constructor fills in from a coder.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITExprGetCoder()
        {
            this.coder = null;
            this.reflect = null;
            this.nodeFactory = null;
            this.factory = null;
            this.isStatement = false;
            this.code = null;
        }

        /// <summary>
        /// Caches the reflect, node factory and code factory from the coder once, and starts in
        /// expression mode with an empty result slot. The coder must not be null, since its getters
        /// are called here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITExprGetCoder(SolbevanJITCoder coder)
        {
            this.coder = coder;
            this.reflect = coder.GetReflect();
            this.nodeFactory = coder.GetNodeFactory();
            this.factory = coder.GetCodeFactory();
            this.isStatement = false;
            this.code = null;
        }

        /// <summary>
        /// Accessors for the collaborators captured at construction. GetCoder is also used by
        /// GetStringBufferClass to reach the class factory.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCoder GetCoder()
        {
            return this.coder;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITReflect GetReflect()
        {
            return this.reflect;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITNodeFactory GetNodeFactory()
        {
            return this.nodeFactory;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCodeFactory GetCodeFactory()
        {
            return this.factory;
        }

        /// <summary>
        /// Every expression passes through this reduction before it is visited. The Visit methods
        /// and the constant checks in CodeIf therefore work on the reduced form, not on the node as
        /// written.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITExpr Reduce(SolbevanJITExpr expression)
        {
            return this.reflect.Reduce(expression);
        }

        /// <summary>
        /// Returns code that leaves the value of the expression. It saves the caller's mode,
        /// reduces, switches to expression mode, dispatches to the matching Visit overload, and
        /// takes the result from the code field. Visit methods call back into this method for their
        /// operands. Saving and restoring the mode is what keeps an outer statement visit in
        /// statement mode after a nested operand was coded as an expression.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCode CodeExprGet(SolbevanJITExpr expression)
        {
            SolbevanJITCode @out;
            // Captured before the try so the finally block can put back exactly the mode that was
            // active, whether this call is top level or nested inside another visit.
            bool statement = this.isStatement;
            try
            {
                expression = this.Reduce(expression);
                this.isStatement = false;
                // Double dispatch: the node calls the Visit overload for its own kind, which
                // writes this.code.
                expression.Accept(this);
                @out = this.code;
            }
            finally
            {
                // Runs even when a Visit method throws, such as for a bad node, so a failed nested
                // call does not leave the visitor in the wrong mode.
                this.isStatement = statement;
                // The value was already copied into @out. Clearing the slot means no later Visit
                // method can pick up this node's result by mistake.
                this.code = null;
            }
            return @out;
        }

        /// <summary>
        /// Same sequence as CodeExprGet but in statement mode. The returned code runs the
        /// expression only for its effects and leaves no value behind. That is why constants become
        /// nops and calls get a pop appended.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCode CodeStatGet(SolbevanJITExpr expression)
        {
            SolbevanJITCode @out;
            bool statement = this.isStatement;
            try
            {
                expression = this.Reduce(expression);
                this.isStatement = true;
                expression.Accept(this);
                @out = this.code;
            }
            finally
            {
                this.isStatement = statement;
                this.code = null;
            }
            return @out;
        }

        /// <summary>
        /// Increments and decrements are not coded here. These pass the node and the step back to
        /// the coder, which codes the pre, post and statement forms. The unary visitors use a step
        /// of 1 or -1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCode CodePreIncr(SolbevanJITExpr expression, int increment)
        {
            return this.coder.CodePreIncr(expression, increment);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCode CodePostIncr(SolbevanJITExpr expression, int increment)
        {
            return this.coder.CodePostIncr(expression, increment);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCode CodeStatIncr(SolbevanJITExpr expression, int increment)
        {
            return this.coder.CodeStatIncr(expression, increment);
        }

        /// <summary>
        /// Assignments, plain or compound, are coded by the coder. From CodeAssignment, oper is the
        /// binary node operator number, 19 to 32, forwarded unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCode CodeExprPut(SolbevanJITExpr first, int oper, SolbevanJITExpr second)
        {
            return this.coder.CodeExprPut(first, oper, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCode CodeStatPut(SolbevanJITExpr first, int oper, SolbevanJITExpr second)
        {
            return this.coder.CodeStatPut(first, oper, second);
        }

        /// <summary>
        /// Public entry for an if whose branches are already coded. It runs CodeIf in statement
        /// mode and returns the resulting code, with the same save, restore and clear of mode and
        /// result as CodeExprGet. Either branch may be null. A constant test that selects a null
        /// branch yields a nop.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCode CodeStatIf(SolbevanJITExpr test, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
        {
            SolbevanJITCode @out;
            bool statement = this.isStatement;
            try
            {
                this.isStatement = true;
                this.CodeIf(test, thenCode, elseCode);
                @out = this.code;
            }
            finally
            {
                this.isStatement = statement;
                this.code = null;
            }
            return @out;
        }

        /// <summary>
        /// Statements, as opposed to expressions, are coded by the coder.
        /// Visit(SolbevanJITLetStatExpr) uses this for its body.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolbevanJITCode Code(SolbevanJITStat statement)
        {
            return this.coder.Code(statement);
        }

        /// <summary>
        /// A node that already carries generated code. The stored object is cast and used as is, in
        /// either mode, and no pop is added for statement use. A stored object of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITCodeExpr expression)
        {
            object o = expression.GetCode();
            this.code = (SolbevanJITCode)o;
        }

        /// <summary>
        /// Constant literals share one pattern. In statement mode a constant has no effect, so a
        /// nop stands in for it. Otherwise the factory push for the literal's type is emitted; for
        /// example, a true node becomes MakePushBoolean(true).
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITBooleanExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            bool @value = expression.GetBoolean();
            this.code = this.factory.MakePushBoolean(@value);
        }

        /// <summary>
        /// Byte constants use MakePushByte. SByte, int, long, uint and ulong constants below also
        /// have push calls of their own.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITByteExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            byte @value = expression.GetByte();
            this.code = this.factory.MakePushByte(@value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITShortExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            short @value = expression.GetShort();
            this.code = this.factory.MakePushShort(@value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITIntExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            int @value = expression.GetInt();
            this.code = this.factory.MakePushInt(@value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITLongExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            long @value = expression.GetLong();
            this.code = this.factory.MakePushLong(@value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITFloatExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            float @value = expression.GetFloat();
            this.code = this.factory.MakePushFloat(@value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITDoubleExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            double @value = expression.GetDouble();
            this.code = this.factory.MakePushDouble(@value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITCharExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            char @value = expression.GetChar();
            this.code = this.factory.MakePushChar(@value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITSByteExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            sbyte @value = expression.GetSByte();
            this.code = this.factory.MakePushSByte(@value);
        }

        /// <summary>
        /// There is no unsigned 16-bit push call. The value is cast to short and pushed with
        /// MakePushShort, while uint and ulong keep push calls of their own.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITUShortExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            ushort @value = expression.GetUShort();
            this.code = this.factory.MakePushShort((short)@value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITUIntExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            uint @value = expression.GetUInt();
            this.code = this.factory.MakePushUInt(@value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITULongExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            ulong @value = expression.GetULong();
            this.code = this.factory.MakePushULong(@value);
        }

        /// <summary>
        /// No push is used for a decimal constant. Instead the code calls decimal.Parse(string,
        /// IFormatProvider) at run time. In statement mode only a nop is emitted, so no parse is
        /// coded.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITDecimalExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            decimal @value = expression.GetDecimal();
            // The constant is pushed as its invariant text and parsed back as a decimal with the
            // invariant culture, so no digits are lost.
            SolbevanJITType stringType = this.reflect.GetType(typeof(string));
            SolbevanJITType providerType = this.reflect.GetType(typeof(System.IFormatProvider));
            SolbevanJITType cultureType = this.reflect.GetType(typeof(CultureInfo));
            // The invariant culture is reached through its property getter, get_InvariantCulture.
            // It is coded as a call with no receiver and no arguments. The false flag is the same
            // one Visit(SolbevanJITInvokeExpr) passes from IsSuper.
            SolbevanJITMethod invariant =
                this.reflect.GetMethod(cultureType, "get_InvariantCulture", (SolbevanJITType[])null);
            SolbevanJITCode providerCode =
                this.factory.MakeInvoke(invariant, false, new SolbevanJITCode[0], new SolbevanJITType[0]);
            // Parameter types of decimal.Parse(string, IFormatProvider). The array is used both
            // for the method lookup and as the argument types of the invoke, so its order must
            // match the argument codes built below.
            SolbevanJITType[] parseTypes = { stringType, providerType };
            SolbevanJITMethod parse =
                this.reflect.GetMethod(this.reflect.GetType(typeof(decimal)), "Parse", parseTypes);
            // Invariant formatting keeps the scale of the value. For example, 1.50m becomes
            // "1.50", and parsing with the same culture yields 1.50m again.
            SolbevanJITCode textCode =
                this.factory.MakePushString(@value.ToString(CultureInfo.InvariantCulture));
            // Argument order is text, then provider, matching parseTypes.
            this.code =
                this.factory.MakeInvoke(
                    parse,
                    false,
                    new SolbevanJITCode[] { textCode, providerCode },
                    parseTypes
                );
        }

        /// <summary>
        /// Date constants are rejected here. Any such node stops coding with
        /// InvalidOperationException, in either mode.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITDateExpr expression)
        {
            throw new System.InvalidOperationException();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITStringExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            string @value = expression.GetString();
            this.code = this.factory.MakePushString(@value);
        }

        /// <summary>
        /// A type literal is coded by building a lookup node and coding that node, so the result is
        /// the code for the node factory's type access. Runtime types, as IsRuntimeType decides,
        /// use MakeGetType; other types use MakeGetClass. Both receive the class factory taken from
        /// the coder.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITTypeExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            SolbevanJITClassFactory classFactory = this.coder.GetClassFactory();
            SolbevanJITType @value = expression.GetTypeValue();
            SolbevanJITExpr nodeGet = null;
            if (this.reflect.IsRuntimeType(@value))
            {
                nodeGet = this.nodeFactory.MakeGetType(classFactory, @value);
            }
            else
            {
                nodeGet =
                    this.nodeFactory.MakeGetClass(
                        classFactory,
                        @value
                    );
            }
            // This nested CodeExprGet clears this.code in its finally block, so the assignment has
            // to happen after it returns, as it does here.
            this.code = this.CodeExprGet(nodeGet);
        }

        /// <summary>
        /// This visitor cannot code annotation nodes. They always throw
        /// SolbevanJITBadNodeException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITAnnotationExpr expression)
        {
            throw new SolbevanJITBadNodeException(expression);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITNullExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            this.code = this.factory.MakePushNull();
        }

        /// <summary>
        /// Reading the current instance has no effect, so statement mode emits a nop. Expression
        /// mode pushes the instance.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITThisExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            this.code = this.factory.MakePushThis();
        }

        /// <summary>
        /// Dispatches on the node's operator number: 0 to 4 arithmetic, 5 to 7 shifts, 8 to 10 AND,
        /// OR and XOR, 11 and 12 conditional, 13 to 18 equality and comparison, 19 to 32 assignment
        /// forms. Any other number throws SolbevanJITBadNodeException. The helpers read isStatement
        /// themselves, so this switch is the same in both modes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITBinaryExpr expression)
        {
            SolbevanJITExpr first = expression.GetFirstArgument();
            SolbevanJITExpr second = expression.GetSecondArgument();
            int oper = expression.GetOperator();
            switch (oper)
            {
                // ADD is the only operator that checks operand types before choosing a helper,
                // because string concatenation shares its number.
                case 0:
                    this.CodeADD(first, second);
                    return;

                case 1:
                    this.CodeSUB(first, second);
                    return;

                case 2:
                    this.CodeMUL(first, second);
                    return;

                case 3:
                    this.CodeDIV(first, second);
                    return;

                case 4:
                    this.CodeREM(first, second);
                    return;

                case 5:
                    this.CodeSHL(first, second);
                    return;

                case 6:
                    this.CodeUSHR(first, second);
                    return;

                case 7:
                    this.CodeSHR(first, second);
                    return;

                case 8:
                    this.CodeAND(first, second);
                    return;

                case 9:
                    this.CodeOR(first, second);
                    return;

                case 10:
                    this.CodeXOR(first, second);
                    return;

                case 11:
                    this.CodeCOND_AND(first, second);
                    return;

                case 12:
                    this.CodeCOND_OR(first, second);
                    return;

                case 13:
                    this.CodeEQ(first, second);
                    return;

                case 14:
                    this.CodeNE(first, second);
                    return;

                case 15:
                    this.CodeLT(first, second);
                    return;

                case 16:
                    this.CodeLE(first, second);
                    return;

                case 17:
                    this.CodeGT(first, second);
                    return;

                case 18:
                    this.CodeGE(first, second);
                    return;

                // From here on, each case forwards only its own operator number to CodeAssignment.
                // The coder sees 19 for a plain assignment and 20 to 32 for the compound forms.
                case 19:
                    this.CodeASSIGN(first, second);
                    return;

                case 20:
                    this.CodeADD_ASSIGN(first, second);
                    return;

                case 21:
                    this.CodeSUB_ASSIGN(first, second);
                    return;

                case 22:
                    this.CodeMUL_ASSIGN(first, second);
                    return;

                case 23:
                    this.CodeDIV_ASSIGN(first, second);
                    return;

                case 24:
                    this.CodeREM_ASSIGN(first, second);
                    return;

                case 25:
                    this.CodeSHL_ASSIGN(first, second);
                    return;

                case 26:
                    this.CodeUSHR_ASSIGN(first, second);
                    return;

                case 27:
                    this.CodeSHR_ASSIGN(first, second);
                    return;

                case 28:
                    this.CodeAND_ASSIGN(first, second);
                    return;

                case 29:
                    this.CodeOR_ASSIGN(first, second);
                    return;

                case 30:
                    this.CodeXOR_ASSIGN(first, second);
                    return;

                case 31:
                    this.CodeCOND_AND_ASSIGN(first, second);
                    return;

                case 32:
                    this.CodeCOND_OR_ASSIGN(first, second);
                    return;

                default:
                    throw new SolbevanJITBadNodeException(expression);
            }
        }

        /// <summary>
        /// Operator numbers are 0 POS, 1 NEG, 2 NOT, 3 PRE_DECR, 4 PRE_INCR, 5 POST_DECR and 6
        /// POST_INCR. The cases are not in numeric order, which a switch does not care about. Any
        /// other number throws SolbevanJITBadNodeException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITUnaryExpr expression)
        {
            SolbevanJITExpr argument = expression.GetArgument();
            int oper = expression.GetOperator();
            switch (oper)
            {
                case 0:
                    this.CodePOS(argument);
                    return;

                case 1:
                    this.CodeNEG(argument);
                    return;

                case 2:
                    this.CodeNOT(argument);
                    return;

                case 3:
                    this.CodePRE_DECR(argument);
                    return;

                case 5:
                    this.CodePOST_DECR(argument);
                    return;

                case 4:
                    this.CodePRE_INCR(argument);
                    return;

                case 6:
                    this.CodePOST_INCR(argument);
                    return;

                default:
                    throw new SolbevanJITBadNodeException(expression);
            }
        }

        /// <summary>
        /// An n-ary node is accepted only for operators 11 and 12, the same numbers as the binary
        /// conditional AND and OR. Its operands are read as call arguments by CodeArguments. Any
        /// other number throws SolbevanJITBadNodeException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITNaryExpr expression)
        {
            int oper = expression.GetOperator();
            switch (oper)
            {
                case 11:
                    this.CodeCOND_AND(expression);
                    return;

                case 12:
                    this.CodeCOND_OR(expression);
                    return;

                default:
                    throw new SolbevanJITBadNodeException(expression);
            }
        }

        /// <summary>
        /// In statement mode the conversion is dropped and only the operand is coded for its
        /// effects. Otherwise the operand's static type is read and passed together with the target
        /// type, so MakeCast gets both ends of the conversion. GetType on these nodes returns a
        /// SolbevanJITType, not a System.Type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITCastExpr expression)
        {
            SolbevanJITExpr argument = expression.GetArgument();
            if (this.isStatement)
            {
                this.code = this.CodeStatGet(argument);
                return;
            }
            SolbevanJITType argumentType = argument.GetType();
            SolbevanJITCode argumentCode = this.CodeExprGet(argument);
            SolbevanJITType type = expression.GetType();
            this.code = this.factory.MakeCast(argumentCode, argumentType, type);
        }

        /// <summary>
        /// Same shape as the cast. Statement mode keeps only the operand's effects. Expression mode
        /// passes the operand code, its static type and the tested type to MakeInstanceOf.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITInstanceOfExpr expression)
        {
            SolbevanJITExpr argument = expression.GetArgument();
            if (this.isStatement)
            {
                this.code = this.CodeStatGet(argument);
                return;
            }
            SolbevanJITType argumentType = argument.GetType();
            SolbevanJITCode argumentCode = this.CodeExprGet(argument);
            SolbevanJITType testType = expression.GetTestType();
            this.code = this.factory.MakeInstanceOf(argumentCode, argumentType, testType);
        }

        /// <summary>
        /// Reading a local has no effect, so statement mode emits a nop. Expression mode emits a
        /// load of that local.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITLocalExpr expression)
        {
            if (this.isStatement)
            {
                this.code = this.factory.MakeNop();
                return;
            }
            SolbevanJITLocal local = expression.GetLocal();
            this.code = this.factory.MakeLoad(local);
        }

        /// <summary>
        /// Arguments are coded in order and paired by index with their static types. The object is
        /// created in both modes, so the constructor's effects are kept.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITNewExpr expression)
        {
            SolbevanJITConstructor constructor = expression.GetConstructor();
            SolbevanJITCode[] arguments = this.CodeArguments(expression);
            SolbevanJITType[] argumentTypes = this.GetArgumentTypes(expression);
            SolbevanJITCode @new =
                this.factory.MakeNew(
                    constructor,
                    arguments,
                    argumentTypes
                );
            // As a statement the new reference is not wanted, so a pop typed by the constructor's
            // declaring type drops it.
            if (this.isStatement)
            {
                SolbevanJITType declaringType = constructor.GetDeclaringType();
                SolbevanJITCode pop = this.factory.MakePop(declaringType);
                @new.Append(pop);
            }
            this.code = @new;
        }

        /// <summary>
        /// Runs a constructor on an existing object taken from GetObject. The object is coded as an
        /// expression and passed with its static type and the argument codes and types. The node is
        /// accepted only in statement mode.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITConstructExpr expression)
        {
            if (this.isStatement)
            {
                SolbevanJITExpr obj = expression.GetObject();
                SolbevanJITConstructor constructor = expression.GetConstructor();
                SolbevanJITCode objectCode = this.CodeExprGet(obj);
                SolbevanJITType objectType = obj.GetType();
                SolbevanJITCode[] arguments = this.CodeArguments(expression);
                SolbevanJITType[] argumentTypes = this.GetArgumentTypes(expression);
                this.code =
                    this.factory.MakeConstruct(
                        objectCode,
                        objectType,
                        constructor,
                        arguments,
                        argumentTypes
                    );
                return;
            }
            // Reached only in expression mode, where this node kind is rejected.
            throw new SolbevanJITBadNodeException(expression);
        }

        /// <summary>
        /// A null object marks a field read without a receiver, coded by the one-argument MakeGet;
        /// in statement mode that read becomes a nop. With an object, statement mode codes only the
        /// object expression for its effects and skips the field read. Expression mode reads the
        /// field from the object's code, using the object's static type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITFieldExpr expression)
        {
            SolbevanJITExpr obj = expression.GetObject();
            SolbevanJITField field = expression.GetField();
            if (obj == null)
            {
                if (this.isStatement)
                {
                    this.code = this.factory.MakeNop();
                    return;
                }
                this.code = this.factory.MakeGet(field);
                return;
            }
            if (this.isStatement)
            {
                this.code = this.CodeStatGet(obj);
                return;
            }
            SolbevanJITCode objectCode = this.CodeExprGet(obj);
            SolbevanJITType objectType = obj.GetType();
            this.code = this.factory.MakeGet(objectCode, objectType, field);
        }

        /// <summary>
        /// A property read is rewritten as an invoke node of the getter on the same object and
        /// coded through Visit(SolbevanJITInvokeExpr). In statement mode it therefore also gets
        /// that method's pop of the return type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITPropertyExpr expression)
        {
            SolbevanJITExpr obj = expression.GetObject();
            SolbevanJITProperty property = expression.GetProperty();
            SolbevanJITMethod get = property.GetGetMethod();
            SolbevanJITInvokeExpr propertyGet =
                this.nodeFactory.MakeInvoke(
                    obj,
                    get,
                    new SolbevanJITExpr[0]
                );
            // For an indexed property such as obj[i, j], the index expressions are appended in
            // order as getter arguments, so the getter is called with i, then j.
            for (int count = expression.GetArgumentCount(), i = 0;
                    i < count;
                    i++)
            {
                SolbevanJITExpr argument = expression.GetArgumentAt(i);
                propertyGet.AddArgument(argument);
            }
            if (this.isStatement)
            {
                this.code = this.CodeStatGet(propertyGet);
                return;
            }
            this.code = this.CodeExprGet(propertyGet);
        }

        /// <summary>
        /// Codes the receiver first, when there is one, then the arguments in order, then the call.
        /// The IsSuper flag is passed to the factory unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITInvokeExpr expression)
        {
            SolbevanJITExpr obj = expression.GetObject();
            SolbevanJITMethod method = expression.GetMethod();
            bool sup = expression.IsSuper();
            SolbevanJITCode invoke = null;
            // A null object selects the factory overload without a receiver code or type.
            if (obj == null)
            {
                SolbevanJITCode[] arguments = this.CodeArguments(expression);
                SolbevanJITType[] argumentTypes = this.GetArgumentTypes(expression);
                invoke =
                    this.factory.MakeInvoke(
                        method,
                        sup,
                        arguments,
                        argumentTypes
                    );
            }
            else
            {
                SolbevanJITCode objectCode = this.CodeExprGet(obj);
                SolbevanJITType objectType = obj.GetType();
                SolbevanJITCode[] arguments = this.CodeArguments(expression);
                SolbevanJITType[] argumentTypes = this.GetArgumentTypes(expression);
                invoke =
                    this.factory.MakeInvoke(
                        objectCode,
                        objectType,
                        method,
                        sup,
                        arguments,
                        argumentTypes
                    );
            }
            // As a statement the call's value is not wanted, so a pop typed by the method's return
            // type is appended.
            if (this.isStatement)
            {
                SolbevanJITType returnType = method.GetReturnType();
                SolbevanJITCode pop = this.factory.MakePop(returnType);
                invoke.Append(pop);
            }
            this.code = invoke;
        }

        /// <summary>
        /// Allocates a one-dimensional array for a single length and a rectangular array for
        /// several lengths.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITNewArrayExpr expression)
        {
            SolbevanJITType type = expression.GetType();
            int lengthCount = expression.GetLengthCount();
            if (this.isStatement)
            {
                // In statement mode no array is made. A single length is coded as a statement.
                // Several lengths are each evaluated as an expression and popped, keeping their
                // effects in order.
                if (lengthCount == 1)
                {
                    SolbevanJITExpr length = expression.GetLengthAt(0);
                    this.code = this.CodeStatGet(length);
                    return;
                }
                // Builds the chain value1, pop1, value2, pop2 and so on. firstCode is the head and
                // lastCode is the latest pop, which the next value is appended to. For lengths (a,
                // b) this gives a, pop, b, pop.
                SolbevanJITCode firstCode = null;
                SolbevanJITCode lastCode = null;
                for (int i = 0; i < lengthCount; i++)
                {
                    SolbevanJITExpr length = expression.GetLengthAt(i);
                    SolbevanJITType lengthType = length.GetType();
                    SolbevanJITCode valueExpr = this.CodeExprGet(length);
                    SolbevanJITCode popExpr = this.factory.MakePop(lengthType);
                    if (lastCode == null)
                    {
                        firstCode = valueExpr;
                    }
                    else
                    {
                        lastCode.Append(valueExpr);
                    }
                    valueExpr.Append(popExpr);
                    lastCode = popExpr;
                }
                this.code = firstCode;
                return;
            }
            // Expression mode: one length gives MakeNewArray with that length's code and type. Any
            // other count goes to the rectangular forms with parallel length code and type arrays.
            switch (lengthCount)
            {
                case 1:
                {
                    SolbevanJITExpr length = expression.GetLengthAt(0);
                    SolbevanJITCode lengthCode = this.CodeExprGet(length);
                    SolbevanJITType lengthType = length.GetType();
                    this.code = this.factory.MakeNewArray(type, lengthCode, lengthType);
                    return;
                }

                default:
                {
                    SolbevanJITCode[] lengthCodes =
                        new SolbevanJITCode[lengthCount];
                    SolbevanJITType[] lengthTypes = new SolbevanJITType[lengthCount];
                    for (int i = 0; i < lengthCount; i++)
                    {
                        SolbevanJITExpr length = expression.GetLengthAt(i);
                        SolbevanJITCode lengthCode = this.CodeExprGet(length);
                        SolbevanJITType lengthType = length.GetType();
                        lengthCodes[i] = lengthCode;
                        lengthTypes[i] = lengthType;
                    }
                    SolbevanJITType component = type.GetComponentType();
                    // A rectangle of reference elements also passes the factory the coded
                    // component type expression from the node. A rectangle of non-reference
                    // elements needs only its type and lengths.
                    bool reference = this.reflect.IsReferenceType(component);
                    if (reference)
                    {
                        SolbevanJITExpr component2 = expression.GetComponentType();
                        SolbevanJITCode componentCode = this.CodeExprGet(component2);
                        SolbevanJITType componentType = component2.GetType();
                        this.code =
                            this.factory.MakeNewObjectRectangle(
                                type,
                                componentCode,
                                componentType,
                                lengthCodes,
                                lengthTypes
                            );
                        return;
                    }
                    else
                    {
                        this.code =
                            this.factory.MakeNewPrimitiveRectangle(
                                type,
                                lengthCodes,
                                lengthTypes
                            );
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Creates an array from its element expressions. In statement mode the array is not built,
        /// and each element is evaluated as an expression and popped, in order.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITNewFilledArrayExpr expression)
        {
            int expressionCount = expression.GetExpressionCount();
            if (this.isStatement)
            {
                // An empty element list has no effects to keep, so statement mode emits a nop.
                if (expressionCount == 0)
                {
                    this.code = this.factory.MakeNop();
                    return;
                }
                SolbevanJITCode firstCode = null;
                SolbevanJITCode lastCode = null;
                for (int i = 0; i < expressionCount; i++)
                {
                    SolbevanJITExpr arrayExpr = expression.GetExpressionAt(i);
                    SolbevanJITType valueType = arrayExpr.GetType();
                    SolbevanJITCode valueCode = this.CodeExprGet(arrayExpr);
                    SolbevanJITCode popCode = this.factory.MakePop(valueType);
                    if (lastCode == null)
                    {
                        firstCode = valueCode;
                    }
                    else
                    {
                        lastCode.Append(valueCode);
                    }
                    valueCode.Append(popCode);
                    lastCode = popCode;
                }
                this.code = firstCode;
                return;
            }
            SolbevanJITType type = expression.GetType();
            // In expression mode an empty element list reaches the factory as null code and type
            // arrays rather than as empty arrays.
            if (expressionCount == 0)
            {
                this.code = this.factory.MakeNewFilledArray(type, null, null);
                return;
            }
            // Element codes and types are parallel arrays. For {x, y}, the codes are [code of x,
            // code of y] and the types are [type of x, type of y].
            SolbevanJITCode[] arrayCodes =
                    new SolbevanJITCode[expressionCount];
            SolbevanJITType[] arrayTypes = new SolbevanJITType[expressionCount];
            for (int i = 0; i < expressionCount; i++)
            {
                SolbevanJITExpr arrayExpr = expression.GetExpressionAt(i);
                SolbevanJITType valueType = arrayExpr.GetType();
                SolbevanJITCode valueCode = this.CodeExprGet(arrayExpr);
                arrayCodes[i] = valueCode;
                arrayTypes[i] = valueType;
            }
            this.code =
                this.factory.MakeNewFilledArray(
                    type,
                    arrayCodes,
                    arrayTypes
                );
        }

        /// <summary>
        /// An element read. One index uses MakeArrayLoad; any other count goes to MakeRectangleLoad
        /// with parallel index code and type arrays.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITIndexExpr expression)
        {
            SolbevanJITExpr array = expression.GetArray();
            int indexCount = expression.GetIndexCount();
            // In statement mode the array and each index are coded as statements and chained.
            // Their effects remain, but no element is loaded.
            if (this.isStatement)
            {
                SolbevanJITCode arrayCode = this.CodeStatGet(array);
                // join trails the last piece appended, so each index statement follows the
                // previous one. The returned head is the array's statement code.
                SolbevanJITCode @join = arrayCode;
                for (int i = 0; i < indexCount; i++)
                {
                    SolbevanJITExpr index = expression.GetIndexAt(i);
                    SolbevanJITCode indexCode = this.CodeStatGet(index);
                    @join.Append(indexCode);
                    @join = indexCode;
                }
                this.code = arrayCode;
                return;
            }
            switch (indexCount)
            {
                case 1:
                {
                    SolbevanJITCode arrayCode = this.CodeExprGet(array);
                    SolbevanJITType arrayType = array.GetType();
                    SolbevanJITExpr index = expression.GetIndexAt(0);
                    SolbevanJITCode indexCode = this.CodeExprGet(index);
                    SolbevanJITType indexType = index.GetType();
                    this.code =
                        this.factory.MakeArrayLoad(
                            arrayCode,
                            arrayType,
                            indexCode,
                            indexType
                        );
                    return;
                }

                default:
                {
                    SolbevanJITCode arrayCode = this.CodeExprGet(array);
                    SolbevanJITType arrayType = array.GetType();
                    SolbevanJITCode[] indexCodes =
                            new SolbevanJITCode[indexCount];
                    SolbevanJITType[] indexTypes = new SolbevanJITType[indexCount];
                    for (int i = 0; i < indexCount; i++)
                    {
                        SolbevanJITExpr index = expression.GetIndexAt(i);
                        SolbevanJITCode indexCode = this.CodeExprGet(index);
                        SolbevanJITType indexType = index.GetType();
                        indexCodes[i] = indexCode;
                        indexTypes[i] = indexType;
                    }
                    this.code =
                        this.factory.MakeRectangleLoad(
                            arrayCode,
                            arrayType,
                            indexCodes,
                            indexTypes
                        );
                    return;
                }
            }
        }

        /// <summary>
        /// Without a dimension node, the array's length is read with MakeArrayLength. With one,
        /// MakeRectangleLength gets the dimension's code and type, so it can give the length of a
        /// chosen dimension of a rectangular array.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITLengthExpr expression)
        {
            SolbevanJITExpr array = expression.GetArray();
            SolbevanJITExpr dimension = expression.GetDimension();
            if (dimension == null)
            {
                // Statement mode keeps only the effects of the array expression.
                if (this.isStatement)
                {
                    this.code = this.CodeStatGet(array);
                    return;
                }
                SolbevanJITCode arrayCode = this.CodeExprGet(array);
                SolbevanJITType arrayType = array.GetType();
                this.code = this.factory.MakeArrayLength(arrayCode, arrayType);
                return;
            }
            else
            {
                // Statement mode keeps the effects of the array and then of the dimension
                // expression, and reads no length.
                if (this.isStatement)
                {
                    SolbevanJITCode arrayStat = this.CodeStatGet(array);
                    SolbevanJITCode dimensionStat = this.CodeStatGet(dimension);
                    arrayStat.Append(dimensionStat);
                    this.code = arrayStat;
                    return;
                }
                SolbevanJITCode arrayCode = this.CodeExprGet(array);
                SolbevanJITType arrayType = array.GetType();
                SolbevanJITCode dimensionCode = this.CodeExprGet(dimension);
                SolbevanJITType dimensionType = dimension.GetType();
                this.code =
                    this.factory.MakeRectangleLength(
                        arrayCode,
                        arrayType,
                        dimensionCode,
                        dimensionType
                    );
                return;
            }
        }

        /// <summary>
        /// Codes a local binding scoped around a list of expressions. The chain is push scope, push
        /// local, store value, start local, then each expression as a statement. In expression mode
        /// a load of the local follows, and the scope pop comes last. For let x = v in (e1, e2)
        /// used as a value, this gives PushScope, PushLocal x, Store x v, StartLocal x, e1, e2,
        /// Load x, PopScope. The node's value is the local's final value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITLetExpr expression)
        {
            SolbevanJITLocal local = expression.GetLocal();
            SolbevanJITExpr value = expression.GetValue();
            int expressionCount = expression.GetExpressionCount();
            {
                SolbevanJITType type = value.GetType();
                // The value's code is handed to MakeStore, so it sits at the store's place in the
                // chain, after PushLocal.
                SolbevanJITCode valueCode = this.CodeExprGet(value);
                SolbevanJITCode push = this.factory.MakePushScope();
                SolbevanJITCode pop = this.factory.MakePopScope();
                SolbevanJITCode pushLocal = this.factory.MakePushLocal(local);
                SolbevanJITCode startLocal = this.factory.MakeStartLocal(local);
                SolbevanJITCode store = this.factory.MakeStore(local, valueCode, type);
                SolbevanJITCode firstCode = push;
                SolbevanJITCode lastCode = startLocal;
                push.Append(pushLocal);
                pushLocal.Append(store);
                store.Append(startLocal);
                // Each body expression is coded as a statement, so its own value is discarded;
                // only the local carries a result out.
                for (int i = 0; i < expressionCount; i++)
                {
                    SolbevanJITExpr expr = expression.GetExpressionAt(i);
                    SolbevanJITCode exprCode = this.CodeStatGet(expr);
                    lastCode.Append(exprCode);
                    lastCode = exprCode;
                }
                // With no body expressions in statement mode, the chain goes straight from
                // StartLocal to the scope pop.
                if (this.isStatement)
                {
                    lastCode.Append(pop);
                }
                else
                {
                    SolbevanJITCode loadCode = this.factory.MakeLoad(local);
                    lastCode.Append(loadCode);
                    loadCode.Append(pop);
                }
                this.code = firstCode;
            }
        }

        /// <summary>
        /// Like the let expression, but with a single statement body coded by the coder.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITLetStatExpr expression)
        {
            SolbevanJITExpr value = expression.GetValue();
            SolbevanJITStat body = expression.GetBody();
            // With no body the local is never declared. The node is coded as its value alone, in
            // the current mode.
            if (body == null)
            {
                if (this.isStatement)
                {
                    this.code = this.CodeStatGet(value);
                    return;
                }
                this.code = this.CodeExprGet(value);
                return;
            }
            SolbevanJITLocal local = expression.GetLocal();
            SolbevanJITType type = value.GetType();
            SolbevanJITCode valueCode = this.CodeExprGet(value);
            SolbevanJITCode push = this.factory.MakePushScope();
            SolbevanJITCode pop = this.factory.MakePopScope();
            SolbevanJITCode pushLocal = this.factory.MakePushLocal(local);
            SolbevanJITCode startLocal = this.factory.MakeStartLocal(local);
            SolbevanJITCode store = this.factory.MakeStore(local, valueCode, type);
            // The chain is PushScope, PushLocal, Store, StartLocal, body. In expression mode a
            // load of the local follows, then PopScope.
            SolbevanJITCode bodyCode = this.Code(body);
            push.Append(pushLocal);
            pushLocal.Append(store);
            store.Append(startLocal);
            startLocal.Append(bodyCode);
            if (this.isStatement)
            {
                bodyCode.Append(pop);
            }
            else
            {
                SolbevanJITCode loadCode = this.factory.MakeLoad(local);
                bodyCode.Append(loadCode);
                loadCode.Append(pop);
            }
            this.code = push;
        }

        /// <summary>
        /// Statement mode codes both branches as statements and lets CodeIf join them with the
        /// test.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITIfExpr expression)
        {
            SolbevanJITExpr test = expression.GetTest();
            SolbevanJITExpr thenExpr = expression.GetThen();
            SolbevanJITExpr elseExpr = expression.GetElse();
            if (this.isStatement)
            {
                SolbevanJITCode thenStat = this.CodeStatGet(thenExpr);
                SolbevanJITCode elseStat = this.CodeStatGet(elseExpr);
                this.CodeIf(test, thenStat, elseStat);
                return;
            }
            // In expression mode each branch is cast from its own type to the if node's type
            // before joining, so both paths yield the same type. For example, with a long result,
            // an int then-branch gets an int to long cast.
            SolbevanJITType type = expression.GetType();
            SolbevanJITType thenType = thenExpr.GetType();
            SolbevanJITType elseType = elseExpr.GetType();
            SolbevanJITCode thenCode = this.CodeExprGet(thenExpr);
            SolbevanJITCode elseCode = this.CodeExprGet(elseExpr);
            SolbevanJITCode castedThen =
                this.factory.MakeCast(
                    thenCode,
                    thenType,
                    type
                );
            SolbevanJITCode castedElse =
                this.factory.MakeCast(
                    elseCode,
                    elseType,
                    type
                );
            this.CodeIf(test, castedThen, castedElse);
        }

        /// <summary>
        /// A string on either side turns the addition into concatenation; otherwise it is numeric
        /// addition with factory number 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeADD(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            SolbevanJITType firstType = first.GetType();
            SolbevanJITType secondType = second.GetType();
            if (this.reflect.IsStringType(firstType) ||
                this.reflect.IsStringType(secondType))
            {
                this.CodeStringADD(first, second);
                return;
            }
            this.CodeArithmetic(0, first, second);
        }

        /// <summary>
        /// SUB, MUL, DIV and REM differ only in the factory number, 1 to 4, that they pass to
        /// CodeArithmetic.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeSUB(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeArithmetic(1, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeMUL(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeArithmetic(2, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeDIV(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeArithmetic(3, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeREM(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeArithmetic(4, first, second);
        }

        /// <summary>
        /// The shift forms pass 5, 6 and 7 to CodeShift, which promotes from the left operand only.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeSHL(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeShift(5, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeUSHR(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeShift(6, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeSHR(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeShift(7, first, second);
        }

        /// <summary>
        /// AND, OR and XOR pass 8, 9 and 10 to CodeLogical. Unlike arithmetic, these keep the
        /// operation in statement mode and pop its result.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeAND(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeLogical(8, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeOR(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeLogical(9, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeXOR(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeLogical(10, first, second);
        }

        /// <summary>
        /// Both operands are coded as expressions and joined by MakeConditionalAnd in both modes.
        /// The operands are not split into separate statements, as CodeArithmetic does.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeCOND_AND(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            SolbevanJITCode firstCode = this.CodeExprGet(first);
            SolbevanJITCode secondCode = this.CodeExprGet(second);
            SolbevanJITCode newCode =
                this.factory.MakeConditionalAnd(firstCode, secondCode);
            // As a statement, the combined result is dropped with a pop of the engine's boolean
            // type.
            if (this.isStatement)
            {
                SolbevanJITType booleanType = this.reflect.GetBooleanType();
                SolbevanJITCode pop = this.factory.MakePop(booleanType);
                newCode.Append(pop);
            }
            this.code = newCode;
        }

        /// <summary>
        /// Mirror of CodeCOND_AND, built with MakeConditionalOr.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeCOND_OR(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            SolbevanJITCode firstCode = this.CodeExprGet(first);
            SolbevanJITCode secondCode = this.CodeExprGet(second);
            SolbevanJITCode newCode =
                this.factory.MakeConditionalOr(firstCode, secondCode);
            if (this.isStatement)
            {
                SolbevanJITType booleanType = this.reflect.GetBooleanType();
                SolbevanJITCode pop = this.factory.MakePop(booleanType);
                newCode.Append(pop);
            }
            this.code = newCode;
        }

        /// <summary>
        /// Equality passes factory numbers 11 and 12, while the node operators that selected these
        /// methods are 13 and 14. The numbers handed to MakeBinary are the factory's own, and from
        /// here on they must not be mixed with node numbers.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeEQ(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeEquality(11, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeNE(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeEquality(12, first, second);
        }

        /// <summary>
        /// Comparisons pass 13 to 16 to CodeComparison. These factory numbers are two below the
        /// node operators 15 to 18.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeLT(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeComparison(13, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeLE(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeComparison(14, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeGT(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeComparison(15, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeGE(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeComparison(16, first, second);
        }

        /// <summary>
        /// Flattens a tree of string additions into its list of pieces, left to right, so one
        /// builder chain covers the whole concatenation. A string-typed side of an ADD is split
        /// further, and a non-string side is kept whole as one piece. For (1 + 2) + "x" the left
        /// side is int, so the list is [1 + 2, "x"]. The sum is computed as a number before it is
        /// appended, giving "3x".
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void GetStringADDArguments(SolbevanJITExpr expr, ArrayList arguments)
        {
            if (expr is SolbevanJITBinaryExpr)
            {
                SolbevanJITBinaryExpr expression = (SolbevanJITBinaryExpr)expr;
                int oper = expression.GetOperator();
                switch (oper)
                {
                    case 0:
                    {
                        SolbevanJITExpr first = expression.GetFirstArgument();
                        SolbevanJITExpr second = expression.GetSecondArgument();
                        SolbevanJITType firstType = first.GetType();
                        SolbevanJITType secondType = second.GetType();
                        bool firstIsString =
                            this.reflect.IsStringType(firstType);
                        bool secondIsString =
                            this.reflect.IsStringType(secondType);
                        // Trace for ("a" + n) + s, with n an int and s a string. The left side is
                        // a string ADD, and recursing into it adds "a" and then n. The right side
                        // adds s, so the list is ["a", n, s].
                        if (firstIsString)
                        {
                            this.GetStringADDArguments(first, arguments);
                            if (secondIsString)
                            {
                                this.GetStringADDArguments(
                                    second,
                                    arguments
                                );
                            }
                            else
                            {
                                arguments.Add(second);
                            }
                        }
                        else
                        {
                            if (secondIsString)
                            {
                                arguments.Add(first);
                                this.GetStringADDArguments(
                                    second,
                                    arguments
                                );
                            }
                            else
                            {
                                // An ADD with no string operand stays one piece, coded later as a
                                // numeric addition.
                                arguments.Add(expr);
                            }
                        }
                        break;
                    }

                    // Non-ADD binary nodes, and every non-binary node, are single pieces.
                    default:
                        arguments.Add(expr);
                        break;
                }
            }
            else
            {
                arguments.Add(expr);
            }
        }

        /// <summary>
        /// The list always holds at least two pieces, because each of the two GetStringADDArguments
        /// calls adds at least one.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeStringADD(ArrayList arguments)
        {
            // In statement mode nothing is concatenated. Each piece is coded as a statement, in
            // list order, and chained.
            if (this.isStatement)
            {
                SolbevanJITExpr expr = (SolbevanJITExpr)arguments[0];
                SolbevanJITCode code = this.CodeStatGet(expr);
                SolbevanJITCode first = code;
                SolbevanJITCode last = first;
                for (int count = arguments.Count, i = 1; i < count; i++)
                {
                    expr = (SolbevanJITExpr)arguments[i];
                    code = this.CodeStatGet(expr);
                    last.Append(code);
                    last = code;
                }
                this.code = first;
                return;
            }
            // In expression mode the concatenation is rewritten as new
            // builder().Append(p1).Append(p2)...ToString() in expression nodes. The builder type
            // and its default constructor are resolved through reflect.
            SolbevanJITType bufferClass =
                this.reflect.GetType(
                    this.GetStringBufferClass()
                );
            SolbevanJITConstructor defaultConstructor =
                this.reflect.GetDefaultConstructor(bufferClass);
            SolbevanJITNewExpr @new =
                this.nodeFactory.MakeNew(
                    defaultConstructor,
                    new SolbevanJITExpr[0]
                );
            SolbevanJITExpr receiver = @new;
            for (int count = arguments.Count, i = 0; i < count; i++)
            {
                SolbevanJITExpr argument = (SolbevanJITExpr)arguments[i];
                SolbevanJITType argumentType = argument.GetType();
                SolbevanJITType[] argumentTypes =
                {
                    argumentType
                };
                // The Append overload is looked up once per piece, by that piece's static type. An
                // int piece uses Append with an int parameter, and a string piece uses the string
                // one.
                SolbevanJITMethod method =
                    this.reflect.GetMethod(
                        bufferClass,
                        "Append",
                        argumentTypes
                    );
                SolbevanJITInvokeExpr append =
                    this.nodeFactory.MakeInvoke(
                        receiver,
                        method,
                        new SolbevanJITExpr[]
                        {
                           argument}
                    );
                // Each append node becomes the receiver of the next, which relies on
                // StringBuilder.Append returning the builder. For pieces a and b, the tree is
                // Append(Append(new, a), b).
                receiver = append;
            }
            // ToString is looked up with a null type array, the same form used for
            // get_InvariantCulture.
            SolbevanJITMethod toString =
                this.reflect.GetMethod(
                    bufferClass,
                    "ToString",
                    (SolbevanJITType[])null
                );
            SolbevanJITInvokeExpr apply =
                this.nodeFactory.MakeInvoke(
                    receiver,
                    toString,
                    new SolbevanJITExpr[0]
                );
            // The finished tree is coded through Visit(SolbevanJITInvokeExpr) and
            // Visit(SolbevanJITNewExpr) like any other call.
            this.code = this.CodeExprGet(apply);
        }

        /// <summary>
        /// Pieces from both operands go into one list before coding, so a + b + c becomes one
        /// builder with three appends rather than nested builders.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeStringADD(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            ArrayList arguments = new ArrayList();
            this.GetStringADDArguments(first, arguments);
            this.GetStringADDArguments(second, arguments);
            this.CodeStringADD(arguments);
        }

        /// <summary>
        /// Binary arithmetic. MakeBinary gets both operand codes, each operand's own type, and the
        /// common type from GetArithmeticPromotion.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeArithmetic(int oper, SolbevanJITExpr first, SolbevanJITExpr second)
        {
            // In statement mode the operation itself is left out and only the two operands are
            // coded as statements, first then second, since the result would be discarded.
            if (this.isStatement)
            {
                SolbevanJITCode firstStat = this.CodeStatGet(first);
                SolbevanJITCode secondStat = this.CodeStatGet(second);
                firstStat.Append(secondStat);
                this.code = firstStat;
                return;
            }
            SolbevanJITCode firstCode = this.CodeExprGet(first);
            SolbevanJITCode secondCode = this.CodeExprGet(second);
            SolbevanJITType firstType = first.GetType();
            SolbevanJITType secondType = second.GetType();
            SolbevanJITType type =
                this.reflect.GetArithmeticPromotion(firstType, secondType);
            this.code =
                this.factory.MakeBinary(
                    oper,
                    type,
                    firstCode,
                    firstType,
                    secondCode,
                    secondType
                );
        }

        /// <summary>
        /// Same structure as CodeArithmetic, including the statement mode. The promoted type comes
        /// from the left operand alone, and the right operand's own type is passed separately.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeShift(int oper, SolbevanJITExpr first, SolbevanJITExpr second)
        {
            if (this.isStatement)
            {
                SolbevanJITCode firstStat = this.CodeStatGet(first);
                SolbevanJITCode secondStat = this.CodeStatGet(second);
                firstStat.Append(secondStat);
                this.code = firstStat;
                return;
            }
            SolbevanJITCode firstCode = this.CodeExprGet(first);
            SolbevanJITCode secondCode = this.CodeExprGet(second);
            SolbevanJITType firstType = first.GetType();
            SolbevanJITType secondType = second.GetType();
            SolbevanJITType type = this.reflect.GetShiftPromotion(firstType);
            this.code =
                this.factory.MakeShift(
                    oper,
                    firstCode,
                    firstType,
                    type,
                    secondCode,
                    secondType
                );
        }

        /// <summary>
        /// Both operands are coded as expressions even in statement mode, and the operation is
        /// always emitted. GetLogicalPromotion gives the common type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeLogical(int oper, SolbevanJITExpr first, SolbevanJITExpr second)
        {
            SolbevanJITCode firstCode = this.CodeExprGet(first);
            SolbevanJITCode secondCode = this.CodeExprGet(second);
            SolbevanJITType firstType = first.GetType();
            SolbevanJITType secondType = second.GetType();
            SolbevanJITType type =
                this.reflect.GetLogicalPromotion(firstType, secondType);
            SolbevanJITCode newCode =
                this.factory.MakeBinary(
                    oper,
                    type,
                    firstCode,
                    firstType,
                    secondCode,
                    secondType
                );
            // The pop uses the promoted type, since that is the type of the value the operation
            // leaves.
            if (this.isStatement)
            {
                SolbevanJITCode pop = this.factory.MakePop(type);
                newCode.Append(pop);
            }
            this.code = newCode;
        }

        /// <summary>
        /// Statement mode codes both operands as statements and no comparison. Expression mode
        /// compares under the type from GetEqualityPromotion, a separate call from the comparison
        /// promotion that CodeComparison uses.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeEquality(int oper, SolbevanJITExpr first, SolbevanJITExpr second)
        {
            if (this.isStatement)
            {
                SolbevanJITCode firstStat = this.CodeStatGet(first);
                SolbevanJITCode secondStat = this.CodeStatGet(second);
                firstStat.Append(secondStat);
                this.code = firstStat;
                return;
            }
            SolbevanJITCode firstCode = this.CodeExprGet(first);
            SolbevanJITCode secondCode = this.CodeExprGet(second);
            SolbevanJITType firstType = first.GetType();
            SolbevanJITType secondType = second.GetType();
            SolbevanJITType type =
                this.reflect.GetEqualityPromotion(firstType, secondType);
            this.code =
                this.factory.MakeBinary(
                    oper,
                    type,
                    firstCode,
                    firstType,
                    secondCode,
                    secondType
                );
        }

        /// <summary>
        /// Same structure as CodeEquality, with GetComparisonPromotion choosing the common type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeComparison(int oper, SolbevanJITExpr first, SolbevanJITExpr second)
        {
            if (this.isStatement)
            {
                SolbevanJITCode firstStat = this.CodeStatGet(first);
                SolbevanJITCode secondStat = this.CodeStatGet(second);
                firstStat.Append(secondStat);
                this.code = firstStat;
                return;
            }
            SolbevanJITCode firstCode = this.CodeExprGet(first);
            SolbevanJITCode secondCode = this.CodeExprGet(second);
            SolbevanJITType firstType = first.GetType();
            SolbevanJITType secondType = second.GetType();
            SolbevanJITType type =
                this.reflect.GetComparisonPromotion(firstType, secondType);
            this.code =
                this.factory.MakeBinary(
                    oper,
                    type,
                    firstCode,
                    firstType,
                    secondCode,
                    secondType
                );
        }

        /// <summary>
        /// Each assignment operator forwards its own node number unchanged to CodeAssignment.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(19, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeADD_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(20, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeSUB_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(21, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeMUL_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(22, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeDIV_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(23, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeREM_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(24, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeSHL_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(25, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeUSHR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(26, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeSHR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(27, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeAND_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(28, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeOR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(29, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeXOR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(30, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeCOND_AND_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(31, first, second);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeCOND_OR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            this.CodeAssignment(32, first, second);
        }

        /// <summary>
        /// Only the mode decides between the coder's two put forms. The operator number is
        /// forwarded so the coder can tell a plain assignment from the compound forms.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeAssignment(int oper, SolbevanJITExpr first, SolbevanJITExpr second)
        {
            if (this.isStatement)
            {
                this.code = this.CodeStatPut(first, oper, second);
                return;
            }
            this.code = this.CodeExprPut(first, oper, second);
        }

        /// <summary>
        /// Unary plus and minus pass factory numbers 0 and 1 to the one-operand CodeArithmetic.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodePOS(SolbevanJITExpr argument)
        {
            this.CodeArithmetic(0, argument);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeNEG(SolbevanJITExpr argument)
        {
            this.CodeArithmetic(1, argument);
        }

        /// <summary>
        /// Type kind 0 is coded with MakeLogicalNot. Every other kind goes to the one-operand
        /// CodeLogical with factory number 2 and the logical promotion. Both paths code only the
        /// operand's effects in statement mode.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeNOT(SolbevanJITExpr argument)
        {
            SolbevanJITType argumentType = argument.GetType();
            int kind = argumentType.GetKind();
            switch (kind)
            {
                case 0:
                {
                    if (this.isStatement)
                    {
                        this.code = this.CodeStatGet(argument);
                        return;
                    }
                    SolbevanJITCode argumentCode = this.CodeExprGet(argument);
                    this.code = this.factory.MakeLogicalNot(argumentCode);
                    return;
                }

                default:
                    this.CodeLogical(2, argument);
                    return;
            }
        }

        /// <summary>
        /// A decrement is an increment by -1. In statement mode the pre and post forms give the
        /// same coder call, since they differ only in the value they yield.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodePRE_DECR(SolbevanJITExpr argument)
        {
            if (this.isStatement)
            {
                this.code = this.CodeStatIncr(argument, -1);
                return;
            }
            this.code = this.CodePreIncr(argument, -1);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodePOST_DECR(SolbevanJITExpr argument)
        {
            if (this.isStatement)
            {
                this.code = this.CodeStatIncr(argument, -1);
                return;
            }
            this.code = this.CodePostIncr(argument, -1);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodePRE_INCR(SolbevanJITExpr argument)
        {
            if (this.isStatement)
            {
                this.code = this.CodeStatIncr(argument, 1);
                return;
            }
            this.code = this.CodePreIncr(argument, 1);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodePOST_INCR(SolbevanJITExpr argument)
        {
            if (this.isStatement)
            {
                this.code = this.CodeStatIncr(argument, 1);
                return;
            }
            this.code = this.CodePostIncr(argument, 1);
        }

        /// <summary>
        /// One-operand counterpart of CodeArithmetic. Statement mode codes just the operand.
        /// Expression mode emits MakeUnary with both the promoted type and the operand's own type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeArithmetic(int oper, SolbevanJITExpr argument)
        {
            if (this.isStatement)
            {
                this.code = this.CodeStatGet(argument);
                return;
            }
            SolbevanJITCode argumentCode = this.CodeExprGet(argument);
            SolbevanJITType argumentType = argument.GetType();
            SolbevanJITType type =
                this.reflect.GetArithmeticPromotion(argumentType);
            this.code =
                this.factory.MakeUnary(
                    oper,
                    type,
                    argumentCode,
                    argumentType
                );
        }

        /// <summary>
        /// Same as the one-operand arithmetic form, but the type comes from GetLogicalPromotion.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeLogical(int oper, SolbevanJITExpr argument)
        {
            if (this.isStatement)
            {
                this.code = this.CodeStatGet(argument);
                return;
            }
            SolbevanJITCode argumentCode = this.CodeExprGet(argument);
            SolbevanJITType argumentType = argument.GetType();
            SolbevanJITType type =
                this.reflect.GetLogicalPromotion(argumentType);
            this.code =
                this.factory.MakeUnary(
                    oper,
                    type,
                    argumentCode,
                    argumentType
                );
        }

        /// <summary>
        /// Every operand is coded as an expression and passed as one array to MakeConditionalAnd.
        /// In statement mode the result is popped using the node's own type, rather than the
        /// boolean type the binary form uses.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeCOND_AND(SolbevanJITNaryExpr expression)
        {
            SolbevanJITCode[] operands = this.CodeArguments(expression);
            SolbevanJITCode newCode = this.factory.MakeConditionalAnd(operands);
            if (this.isStatement)
            {
                SolbevanJITType type = expression.GetType();
                SolbevanJITCode pop = this.factory.MakePop(type);
                newCode.Append(pop);
            }
            this.code = newCode;
        }

        /// <summary>
        /// Mirror of the n-ary conditional AND, built with MakeConditionalOr.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeCOND_OR(SolbevanJITNaryExpr expression)
        {
            SolbevanJITCode[] operands = this.CodeArguments(expression);
            SolbevanJITCode newCode = this.factory.MakeConditionalOr(operands);
            if (this.isStatement)
            {
                SolbevanJITType type = expression.GetType();
                SolbevanJITCode pop = this.factory.MakePop(type);
                newCode.Append(pop);
            }
            this.code = newCode;
        }

        /// <summary>
        /// Codes each argument as an expression, in index order. The result is parallel to
        /// GetArgumentTypes, and both arrays are empty for a call with no arguments. Used for
        /// invoke, new, construct and the n-ary conditionals.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITCode[] CodeArguments(SolbevanJITCallExpr expression)
        {
            int count = expression.GetArgumentCount();
            SolbevanJITCode[] arguments = new SolbevanJITCode[count];
            for (int i = 0; i < count; i++)
            {
                SolbevanJITExpr argument = expression.GetArgumentAt(i);
                SolbevanJITCode argumentCode = this.CodeExprGet(argument);
                arguments[i] = argumentCode;
            }
            return arguments;
        }

        /// <summary>
        /// Static types of the arguments, read without coding them. Index i matches index i of
        /// CodeArguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITType[] GetArgumentTypes(SolbevanJITCallExpr expression)
        {
            int count = expression.GetArgumentCount();
            SolbevanJITType[] types = new SolbevanJITType[count];
            for (int i = 0; i < count; i++)
            {
                SolbevanJITExpr argument = expression.GetArgumentAt(i);
                SolbevanJITType argumentType = argument.GetType();
                types[i] = argumentType;
            }
            return types;
        }

        /// <summary>
        /// Chooses the form of conditional that the test allows, and leaves the result in
        /// this.code.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIf(SolbevanJITExpr test, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
        {
            // Reduced again here because CodeStatIf passes its test in without reduction, and the
            // constant check below needs the reduced form.
            test = this.Reduce(test);
            // A test that reduces to a boolean constant selects one branch at coding time, and the
            // other branch's code is left out.
            if (test.IsBoolean())
            {
                bool testValue = test.GetBoolean();
                this.CodeIfBoolean(testValue, thenCode, elseCode);
            }
            else
            {
                if (test is SolbevanJITBinaryExpr)
                {
                    SolbevanJITBinaryExpr binaryTest = (SolbevanJITBinaryExpr)test;
                    int testOp = binaryTest.GetOperator();
                    // These are node operator numbers, 13 for EQ to 18 for GE, as in
                    // Visit(SolbevanJITBinaryExpr).
                    switch (testOp)
                    {
                        case 13:
                            this.CodeIfEQ(binaryTest, thenCode, elseCode);
                            break;

                        case 14:
                            this.CodeIfNE(binaryTest, thenCode, elseCode);
                            break;

                        case 15:
                            this.CodeIfLT(binaryTest, thenCode, elseCode);
                            break;

                        case 16:
                            this.CodeIfLE(binaryTest, thenCode, elseCode);
                            break;

                        case 17:
                            this.CodeIfGT(binaryTest, thenCode, elseCode);
                            break;

                        case 18:
                            this.CodeIfGE(binaryTest, thenCode, elseCode);
                            break;

                        // Other binary operators, such as a conditional AND, are coded as a value
                        // by CodeIfTest.
                        default:
                            this.CodeIfTest(test, thenCode, elseCode);
                            break;
                    }
                }
                else
                {
                    this.CodeIfTest(test, thenCode, elseCode);
                }
            }
        }

        /// <summary>
        /// Constant test: the selected branch's code is returned as it is, and a missing branch
        /// becomes a nop. For example, a false test with no else gives a nop.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfBoolean(
            bool testValue,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            if (testValue)
            {
                if (thenCode == null)
                {
                    this.code = this.factory.MakeNop();
                    return;
                }
                this.code = thenCode;
                return;
            }
            else
            {
                if (elseCode == null)
                {
                    this.code = this.factory.MakeNop();
                    return;
                }
                this.code = elseCode;
                return;
            }
        }

        /// <summary>
        /// Looks for a constant operand that allows a test against a single value. Anything not
        /// matched falls through to the general two-operand test. Examples are x == 5, or 0 == d
        /// where d is not an int-number type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfEQ(
            SolbevanJITBinaryExpr test,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            SolbevanJITExpr first = test.GetFirstArgument();
            SolbevanJITExpr second = test.GetSecondArgument();
            // Operands are reduced one by one, so the constant checks see reduced forms even when
            // the test was only reduced as a whole.
            first = this.Reduce(first);
            second = this.Reduce(second);
            if (first.IsConstant())
            {
                // With a constant first operand only that operand is examined; a constant second
                // operand is not checked on this path.
                if (first.IsBoolean())
                {
                    // For true == flag, flag is coded as an expression and the factory branches on
                    // it compared to true.
                    bool firstValue = first.GetBoolean();
                    SolbevanJITType secondType = second.GetType();
                    SolbevanJITCode secondCode = this.CodeExprGet(second);
                    this.code =
                        this.factory.MakeIfBoolean(
                            firstValue,
                            secondCode,
                            secondType,
                            thenCode,
                            elseCode
                        );
                    return;
                }
                else
                {
                    if (first.IsInt())
                    {
                        int firstValue = first.GetInt();
                        if (firstValue == 0)
                        {
                            SolbevanJITType secondType = second.GetType();
                            // The zero form is used only when the other operand is an int-number
                            // type, and MakeIfInt gets number 0 for equality.
                            if (this.reflect.IsIntNumberType(secondType))
                            {
                                SolbevanJITCode secondCode = this.CodeExprGet(second);
                                this.code =
                                    this.factory.MakeIfInt(
                                        0,
                                        secondCode,
                                        secondType,
                                        thenCode,
                                        elseCode
                                    );
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A null constant turns the test into a null check on the other operand.
                        if (first.IsNull())
                        {
                            SolbevanJITType secondType = second.GetType();
                            SolbevanJITCode secondCode = this.CodeExprGet(second);
                            this.code =
                                this.factory.MakeIfNull(
                                    secondCode,
                                    secondType,
                                    thenCode,
                                    elseCode
                                );
                            return;
                        }
                    }
                }
            }
            else
            {
                // The same three checks, boolean, int zero and null, applied to a constant second
                // operand.
                if (second.IsConstant())
                {
                    if (second.IsBoolean())
                    {
                        bool secondValue = second.GetBoolean();
                        SolbevanJITType firstType = first.GetType();
                        SolbevanJITCode firstCode = this.CodeExprGet(first);
                        this.code =
                            this.factory.MakeIfBoolean(
                                secondValue,
                                firstCode,
                                firstType,
                                thenCode,
                                elseCode
                            );
                        return;
                    }
                    else
                    {
                        if (second.IsInt())
                        {
                            int secondValue = second.GetInt();
                            if (secondValue == 0)
                            {
                                SolbevanJITType firstType = first.GetType();
                                if (this.reflect.IsIntNumberType(firstType))
                                {
                                    SolbevanJITCode firstCode = this.CodeExprGet(first);
                                    this.code =
                                        this.factory.MakeIfInt(
                                            0,
                                            firstCode,
                                            firstType,
                                            thenCode,
                                            elseCode
                                        );
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (second.IsNull())
                            {
                                SolbevanJITType firstType = first.GetType();
                                SolbevanJITCode firstCode = this.CodeExprGet(first);
                                this.code =
                                    this.factory.MakeIfNull(
                                        firstCode,
                                        firstType,
                                        thenCode,
                                        elseCode
                                    );
                                return;
                            }
                        }
                    }
                }
            }
            // Fallback: both operand values are compared through CodeIfEquality with number 0.
            this.CodeIfEQ(first, second, thenCode, elseCode);
        }

        /// <summary>
        /// Mirror of CodeIfEQ for inequality, with the same order of checks.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfNE(
            SolbevanJITBinaryExpr test,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            SolbevanJITExpr first = test.GetFirstArgument();
            SolbevanJITExpr second = test.GetSecondArgument();
            first = this.Reduce(first);
            second = this.Reduce(second);
            if (first.IsConstant())
            {
                if (first.IsBoolean())
                {
                    bool firstValue = first.GetBoolean();
                    SolbevanJITType secondType = second.GetType();
                    SolbevanJITCode secondCode = this.CodeExprGet(second);
                    // The boolean constant is negated, so x != true is coded as a test of x
                    // against false.
                    this.code =
                        this.factory.MakeIfBoolean(
                            !firstValue,
                            secondCode,
                            secondType,
                            thenCode,
                            elseCode
                        );
                    return;
                }
                else
                {
                    if (first.IsInt())
                    {
                        int firstValue = first.GetInt();
                        if (firstValue == 0)
                        {
                            SolbevanJITType secondType = second.GetType();
                            if (this.reflect.IsIntNumberType(secondType))
                            {
                                SolbevanJITCode secondCode = this.CodeExprGet(second);
                                // Number 1 asks MakeIfInt for an inequality test against zero.
                                this.code =
                                    this.factory.MakeIfInt(
                                        1,
                                        secondCode,
                                        secondType,
                                        thenCode,
                                        elseCode
                                    );
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (first.IsNull())
                        {
                            SolbevanJITType secondType = second.GetType();
                            SolbevanJITCode secondCode = this.CodeExprGet(second);
                            // Comparing with null for inequality becomes a non-null check.
                            this.code =
                                this.factory.MakeIfNonNull(
                                    secondCode,
                                    secondType,
                                    thenCode,
                                    elseCode
                                );
                            return;
                        }
                    }
                }
            }
            else
            {
                if (second.IsConstant())
                {
                    if (second.IsBoolean())
                    {
                        bool secondValue = second.GetBoolean();
                        SolbevanJITType firstType = first.GetType();
                        SolbevanJITCode firstCode = this.CodeExprGet(first);
                        this.code =
                            this.factory.MakeIfBoolean(
                                !secondValue,
                                firstCode,
                                firstType,
                                thenCode,
                                elseCode
                            );
                        return;
                    }
                    else
                    {
                        if (second.IsInt())
                        {
                            int secondValue = second.GetInt();
                            if (secondValue == 0)
                            {
                                SolbevanJITType firstType = first.GetType();
                                if (this.reflect.IsIntNumberType(firstType))
                                {
                                    SolbevanJITCode firstCode = this.CodeExprGet(first);
                                    this.code =
                                        this.factory.MakeIfInt(
                                            1,
                                            firstCode,
                                            firstType,
                                            thenCode,
                                            elseCode
                                        );
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (second.IsNull())
                            {
                                SolbevanJITType firstType = first.GetType();
                                SolbevanJITCode firstCode = this.CodeExprGet(first);
                                this.code =
                                    this.factory.MakeIfNonNull(
                                        firstCode,
                                        firstType,
                                        thenCode,
                                        elseCode
                                    );
                                return;
                            }
                        }
                    }
                }
            }
            this.CodeIfNE(first, second, thenCode, elseCode);
        }

        /// <summary>
        /// Only an int constant zero is special-cased for ordering tests; there is no boolean or
        /// null form. The side holding the zero decides the number.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfGT(
            SolbevanJITBinaryExpr test,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            SolbevanJITExpr first = test.GetFirstArgument();
            SolbevanJITExpr second = test.GetSecondArgument();
            first = this.Reduce(first);
            second = this.Reduce(second);
            if (first.IsInt())
            {
                int firstValue = first.GetInt();
                if (firstValue == 0)
                {
                    SolbevanJITType secondType = second.GetType();
                    if (this.reflect.IsIntNumberType(secondType))
                    {
                        SolbevanJITCode secondCode = this.CodeExprGet(second);
                        // 0 > x holds exactly when x < 0, so it is coded as x < 0 with number 2,
                        // the number CodeIfLT passes.
                        this.code =
                            this.factory.MakeIfInt(
                                2,
                                secondCode,
                                secondType,
                                thenCode,
                                elseCode
                            );
                        return;
                    }
                }
            }
            else
            {
                if (second.IsInt())
                {
                    int secondValue = second.GetInt();
                    if (secondValue == 0)
                    {
                        SolbevanJITType firstType = first.GetType();
                        if (this.reflect.IsIntNumberType(firstType))
                        {
                            SolbevanJITCode firstCode = this.CodeExprGet(first);
                            // x > 0 keeps number 4, the same number as the general CodeIfGT.
                            this.code =
                                this.factory.MakeIfInt(
                                    4,
                                    firstCode,
                                    firstType,
                                    thenCode,
                                    elseCode
                                );
                            return;
                        }
                    }
                }
            }
            this.CodeIfGT(first, second, thenCode, elseCode);
        }

        /// <summary>
        /// 0 &gt;= x is rewritten as x &lt;= 0 with number 3, while x &gt;= 0 keeps number 5.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfGE(
            SolbevanJITBinaryExpr test,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            SolbevanJITExpr first = test.GetFirstArgument();
            SolbevanJITExpr second = test.GetSecondArgument();
            first = this.Reduce(first);
            second = this.Reduce(second);
            if (first.IsInt())
            {
                int firstValue = first.GetInt();
                if (firstValue == 0)
                {
                    SolbevanJITType secondType = second.GetType();
                    if (this.reflect.IsIntNumberType(secondType))
                    {
                        SolbevanJITCode secondCode = this.CodeExprGet(second);
                        this.code =
                            this.factory.MakeIfInt(
                                3,
                                secondCode,
                                secondType,
                                thenCode,
                                elseCode
                            );
                        return;
                    }
                }
            }
            else
            {
                if (second.IsInt())
                {
                    int secondValue = second.GetInt();
                    if (secondValue == 0)
                    {
                        SolbevanJITType firstType = first.GetType();
                        if (this.reflect.IsIntNumberType(firstType))
                        {
                            SolbevanJITCode firstCode = this.CodeExprGet(first);
                            this.code =
                                this.factory.MakeIfInt(
                                    5,
                                    firstCode,
                                    firstType,
                                    thenCode,
                                    elseCode
                                );
                            return;
                        }
                    }
                }
            }
            this.CodeIfGE(first, second, thenCode, elseCode);
        }

        /// <summary>
        /// 0 &lt; x is rewritten as x &gt; 0 with number 4, while x &lt; 0 keeps number 2.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfLT(
            SolbevanJITBinaryExpr test,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            SolbevanJITExpr first = test.GetFirstArgument();
            SolbevanJITExpr second = test.GetSecondArgument();
            first = this.Reduce(first);
            second = this.Reduce(second);
            if (first.IsInt())
            {
                int firstValue = first.GetInt();
                if (firstValue == 0)
                {
                    SolbevanJITType secondType = second.GetType();
                    if (this.reflect.IsIntNumberType(secondType))
                    {
                        SolbevanJITCode secondCode = this.CodeExprGet(second);
                        this.code =
                            this.factory.MakeIfInt(
                                4,
                                secondCode,
                                secondType,
                                thenCode,
                                elseCode
                            );
                        return;
                    }
                }
            }
            else
            {
                if (second.IsInt())
                {
                    int secondValue = second.GetInt();
                    if (secondValue == 0)
                    {
                        SolbevanJITType firstType = first.GetType();
                        if (this.reflect.IsIntNumberType(firstType))
                        {
                            SolbevanJITCode firstCode = this.CodeExprGet(first);
                            this.code =
                                this.factory.MakeIfInt(
                                    2,
                                    firstCode,
                                    firstType,
                                    thenCode,
                                    elseCode
                                );
                            return;
                        }
                    }
                }
            }
            this.CodeIfLT(first, second, thenCode, elseCode);
        }

        /// <summary>
        /// 0 &lt;= x is rewritten as x &gt;= 0 with number 5, while x &lt;= 0 keeps number 3.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfLE(
            SolbevanJITBinaryExpr test,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            SolbevanJITExpr first = test.GetFirstArgument();
            SolbevanJITExpr second = test.GetSecondArgument();
            first = this.Reduce(first);
            second = this.Reduce(second);
            if (first.IsInt())
            {
                int firstValue = first.GetInt();
                if (firstValue == 0)
                {
                    SolbevanJITType secondType = second.GetType();
                    if (this.reflect.IsIntNumberType(secondType))
                    {
                        SolbevanJITCode secondCode = this.CodeExprGet(second);
                        this.code =
                            this.factory.MakeIfInt(
                                5,
                                secondCode,
                                secondType,
                                thenCode,
                                elseCode
                            );
                        return;
                    }
                }
            }
            else
            {
                if (second.IsInt())
                {
                    int secondValue = second.GetInt();
                    if (secondValue == 0)
                    {
                        SolbevanJITType firstType = first.GetType();
                        if (this.reflect.IsIntNumberType(firstType))
                        {
                            SolbevanJITCode firstCode = this.CodeExprGet(first);
                            this.code =
                                this.factory.MakeIfInt(
                                    3,
                                    firstCode,
                                    firstType,
                                    thenCode,
                                    elseCode
                                );
                            return;
                        }
                    }
                }
            }
            this.CodeIfLE(first, second, thenCode, elseCode);
        }

        /// <summary>
        /// General two-operand forms. EQ and NE call CodeIfEquality with 0 and 1; GT, GE, LT and LE
        /// call CodeIfComparison with 4, 5, 2 and 3. This is the same numbering MakeIfInt receives
        /// for tests against zero.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfEQ(
            SolbevanJITExpr first,
            SolbevanJITExpr second,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            this.CodeIfEquality(0, first, second, thenCode, elseCode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfNE(
            SolbevanJITExpr first,
            SolbevanJITExpr second,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            this.CodeIfEquality(1, first, second, thenCode, elseCode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfGT(
            SolbevanJITExpr first,
            SolbevanJITExpr second,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            this.CodeIfComparison(4, first, second, thenCode, elseCode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfGE(
            SolbevanJITExpr first,
            SolbevanJITExpr second,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            this.CodeIfComparison(5, first, second, thenCode, elseCode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfLT(
            SolbevanJITExpr first,
            SolbevanJITExpr second,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            this.CodeIfComparison(2, first, second, thenCode, elseCode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfLE(
            SolbevanJITExpr first,
            SolbevanJITExpr second,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            this.CodeIfComparison(3, first, second, thenCode, elseCode);
        }

        /// <summary>
        /// Reads both types, codes the operands as expressions, first then second, and passes
        /// MakeIfTest the relation number, the promoted type, each operand's own type and the two
        /// branch codes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfEquality(
            int oper,
            SolbevanJITExpr first,
            SolbevanJITExpr second,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            SolbevanJITType firstType = first.GetType();
            SolbevanJITType secondType = second.GetType();
            SolbevanJITCode firstCode = this.CodeExprGet(first);
            SolbevanJITCode secondCode = this.CodeExprGet(second);
            SolbevanJITType type =
                this.reflect.GetEqualityPromotion(firstType, secondType);
            this.code =
                this.factory.MakeIfTest(
                    oper,
                    type,
                    firstCode,
                    firstType,
                    secondCode,
                    secondType,
                    thenCode,
                    elseCode
                );
        }

        /// <summary>
        /// Identical to CodeIfEquality except that the common type comes from
        /// GetComparisonPromotion.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfComparison(
            int oper,
            SolbevanJITExpr first,
            SolbevanJITExpr second,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            SolbevanJITType firstType = first.GetType();
            SolbevanJITType secondType = second.GetType();
            SolbevanJITCode firstCode = this.CodeExprGet(first);
            SolbevanJITCode secondCode = this.CodeExprGet(second);
            SolbevanJITType type =
                this.reflect.GetComparisonPromotion(firstType, secondType);
            this.code =
                this.factory.MakeIfTest(
                    oper,
                    type,
                    firstCode,
                    firstType,
                    secondCode,
                    secondType,
                    thenCode,
                    elseCode
                );
        }

        /// <summary>
        /// Fallback for a non-constant test that is not a simple comparison. The test is coded as a
        /// value, and MakeIfTrue branches on it using its static type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void CodeIfTest(
            SolbevanJITExpr test,
            SolbevanJITCode thenCode,
            SolbevanJITCode elseCode
        )
        {
            SolbevanJITType testType = test.GetType();
            SolbevanJITCode testCode = this.CodeExprGet(test);
            this.code =
                this.factory.MakeIfTrue(
                    testCode,
                    testType,
                    thenCode,
                    elseCode
                );
        }

        /// <summary>
        /// Supplies the builder type used for concatenation, StringBuilder. CodeStringADD resolves
        /// its default constructor, its Append overloads and its ToString.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Type GetStringBufferClass()
        {
            if (this.GetCoder().GetClassFactory().GetMajorVersion() < 49)
            {
                return typeof(StringBuilder);
            }
            return typeof(StringBuilder);
        }
    }
}
