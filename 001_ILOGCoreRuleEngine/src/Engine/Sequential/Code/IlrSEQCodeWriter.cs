/*
 * Renders a chain of sequential codes as a text listing, with one numbered line per code, on the
 * TextWriter given at construction. PrintSequence first walks the chain linked by GetNextCode and
 * records each code's position in the indexing table. It then walks the chain again and writes
 * each position padded to a fixed column, followed by the code's own text. That text comes from
 * double dispatch: each code's Accept calls back the matching Visit overload here, and action
 * codes hand this writer on to their statement in the same way. Jump targets, loop exits, locals
 * and memories are printed as positions looked up in that table, and tests and values are written
 * by recursive Print overloads that fall back to angle-bracket placeholders for unrecognised
 * kinds.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.IO;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Tree;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
//--------------------------------------------------------------------------
// Class   : IlrSEQCodeWriter
// Purpose : Print a sequential code.
//--------------------------------------------------------------------------
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQCodeWriter : IlrSEQCodeVisitor, IlrSEQStatementVisitor
    {
        /// <summary>
        /// Width of the address column. Each line's position text is padded with spaces up to this
        /// many characters before the instruction text, and PrintMargin indents continuation lines
        /// relative to this width.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int MARGIN = 10;
        /// <summary>
        /// Destination for all output. The writer is written to but never flushed or closed here,
        /// so the caller owns its lifetime.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private TextWriter writer;
        /// <summary>
        /// Maps each code object to its zero-based position in the chain being printed. It is
        /// filled before the first line is written and emptied when the listing ends, so lookups
        /// are only meaningful during PrintSequence.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable indexing;

        /// <summary>
        /// Leaves both the writer and the table null, so an instance built this way has nothing to
        /// write to.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCodeWriter()
        {
            this.writer = null;
            this.indexing = null;
        }

        /// <summary>
        /// The table starts empty and is refilled by each PrintSequence call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCodeWriter(TextWriter writer_0)
        {
            writer = writer_0;
            indexing = new Hashtable();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintSequence(IlrSEQCode code)
        {
            StartIndexing(code);
            try
            {
                while (code != null)
                {
                    Print(code);
                    code = code.GetNextCode();
                }
            }
            finally
            {
                // Runs even if printing throws, so positions from an aborted listing are not
                // carried into the next call.
                EndIndexing(code);
            }
        }

        /// <summary>
        /// Assigns positions in link order starting at 0. The walk stops only when GetNextCode
        /// returns null, so the chain must end.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void StartIndexing(IlrSEQCode code)
        {
            int i = 0;
            while (code != null)
            {
                PutIndex(code, i);
                code = code.GetNextCode();
                i++;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PutIndex(IlrSEQCode code, int index)
        {
            ILOG.J2CsMapping.Collections.Collections.Put(indexing, code, index);
        }

        /// <summary>
        /// Returns the recorded position by unboxing the stored int. Any code asked for, including
        /// jump targets, locals and memories, must therefore be one that StartIndexing reached in
        /// the current listing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetIndex(IlrSEQCode code)
        {
            return (int)ILOG.J2CsMapping.Collections.Collections.Get(indexing, code);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void EndIndexing(IlrSEQCode code)
        {
            indexing.Clear();
        }

        /// <summary>
        /// Writes one listing line: the code's position, spaces up to the MARGIN column, the
        /// instruction text produced by the visitor, and a newline.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Print(IlrSEQCode code)
        {
            int i = GetIndex(code);
            String text = IlNumber.ToString(i);
            writer.Write(text);
            // Pads from the text's length up to MARGIN. A one-character position such as 7 gets
            // nine spaces, and text of MARGIN characters or more gets none, so the instruction
            // then follows directly.
            for (int j = text.Length; j < MARGIN; j++)
            {
                writer.Write(' ');
            }
            // Dispatches to the Visit overload for the code's concrete type, which writes without
            // a final newline. Multi-line instructions such as table jumps end at their closing
            // brace, and the newline below finishes them.
            code.Accept(this);
            writer.WriteLine();
        }

        /// <summary>
        /// Writes MARGIN + offset spaces, because the loop runs from -offset up to MARGIN - 1. An
        /// offset of 2 gives 12 spaces and indents table entries two past the instruction column.
        /// An offset of 0 gives 10 spaces and aligns a closing brace with that column.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PrintMargin(int offset)
        {
            for (int i = -offset; i < MARGIN; i++)
            {
                writer.Write(' ');
            }
        }

        /// <summary>
        /// Writes only the model name reached through the IlrModelElement cast. The class passed in
        /// must also be an IlrModelElement, or the cast throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Print(IlrReflectClass type)
        {
            String name = ((IlrModelElement)type).GetName();
            writer.Write(name);
        }

        /// <summary>
        /// Writes a test as an infix expression, chosen by runtime type. A true test prints its
        /// value alone, a negated test is prefixed with "! ", a binary test prints its first
        /// operand, an operator and its second operand, and and/or tests go through PrintNaryTest.
        /// Any other test type prints the placeholder &lt;test&gt;.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Print(IlrRtTest test)
        {
            if (test is IlrTrueTest)
            {
                IlrTrueTest trueTest = (IlrTrueTest)test;
                Print(trueTest.value_ren);
            }
            else
            {
                if (test is IlrNegatedTest)
                {
                    IlrNegatedTest negatedTest = (IlrNegatedTest)test;
                    writer.Write("! ");
                    Print(negatedTest.test);
                }
                else
                {
                    if (test is IlrRtBinaryTest)
                    {
                        IlrRtBinaryTest binaryTest = (IlrRtBinaryTest)test;
                        IlrBinaryTester tester = binaryTest.tester;
                        int kind = tester.GetKind();
                        Print(binaryTest.first);
                        // Maps the tester kind to an operator symbol. A kind without a case here
                        // still prints both operands, with the <binary> placeholder between them.
                        switch (kind)
                        {
                            case 2:
                                writer.Write(" == ");
                                break;
                            case 3:
                                writer.Write(" != ");
                                break;
                            case 4:
                                writer.Write(" > ");
                                break;
                            case 5:
                                writer.Write(" >= ");
                                break;
                            case 6:
                                writer.Write(" < ");
                                break;
                            case 7:
                                writer.Write(" <= ");
                                break;
                            case 8:
                                writer.Write(" in ");
                                break;
                            case 9:
                                writer.Write(" !in ");
                                break;
                            default:
                                writer.Write(" <binary> ");
                                break;
                        }

                        Print(binaryTest.second);
                    }
                    else
                    {
                        if (test is IlrAndTest)
                        {
                            IlrAndTest andTest = (IlrAndTest)test;
                            PrintNaryTest(andTest, "&&");
                        }
                        else
                        {
                            if (test is IlrOrTest)
                            {
                                IlrOrTest orTest = (IlrOrTest)test;
                                PrintNaryTest(orTest, "||");
                            }
                            else
                            {
                                writer.Write("<test>");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the subtests in parentheses and writes the separator only between consecutive
        /// subtests, with no spaces around it. An and of a, b and c prints as
        /// (a&amp;&amp;b&amp;&amp;c), and an empty array prints (). Nested and/or subtests recurse
        /// through Print and keep their own parentheses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintNaryTest(IlrRtNaryTest test, String name)
        {
            IlrRtTest[] tests = test.tests;
            int length = tests.Length;
            writer.Write('(');
            for (int i = 0; i < length; i++)
            {
                IlrRtTest subTest = tests[i];
                Print(subTest);
                if (i != length - 1)
                {
                    writer.Write(name);
                }
            }
            writer.Write(')');
        }

        /// <summary>
        /// Writes a runtime value by testing its type in a fixed order and recursing into
        /// sub-values, so a method call on a field prints like x.f.m(y). Field, static field,
        /// method and static method values write their object prefix and a dot only when
        /// objectValue is non-null; otherwise they write just the member name. Unrecognised value
        /// types print &lt;value&gt;.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Print(IlrRtValue value_ren)
        {
            if (value_ren is IlrRtConstantValue)
            {
                IlrRtConstantValue constantValue = (IlrRtConstantValue)value_ren;
                System.Object value = constantValue.GetValue();
                // TextWriter.Write(object) writes the value's ToString text and writes nothing for
                // a null constant.
                writer.Write(value);
            }
            else
            {
                if (value_ren is IlrRtObjectValue)
                {
                    writer.Write("this");
                }
                else
                {
                    if (value_ren is IlrVariableBinding)
                    {
                        IlrVariableBinding variable = (IlrVariableBinding)value_ren;
                        String variableName = variable.name;
                        writer.Write(variableName);
                    }
                    else
                    {
                        if (value_ren is IlrRtFieldValue)
                        {
                            IlrRtFieldValue fieldValue = (IlrRtFieldValue)value_ren;
                            String fieldName = fieldValue.@field.GetName();
                            if (fieldValue.objectValue != null)
                            {
                                Print(fieldValue.objectValue);
                                writer.Write('.');
                            }
                            writer.Write(fieldName);
                        }
                        else
                        {
                            if (value_ren is IlrRtStaticFieldValue)
                            {
                                IlrRtStaticFieldValue staticFieldValue = (IlrRtStaticFieldValue)value_ren;
                                String fieldName = staticFieldValue.@field.GetName();
                                if (staticFieldValue.objectValue != null)
                                {
                                    Print(staticFieldValue.objectValue);
                                    writer.Write('.');
                                }
                                writer.Write(fieldName);
                            }
                            else
                            {
                                if (value_ren is IlrFunctionValue)
                                {
                                    IlrFunctionValue functionValue = (IlrFunctionValue)value_ren;
                                    String functionName = functionValue.function.GetName();
                                    writer.Write(functionName);
                                    // Functions never carry an object prefix, so the argument list
                                    // follows the name directly.
                                    PrintArguments(functionValue);
                                }
                                else
                                {
                                    if (value_ren is IlrMethodValue)
                                    {
                                        IlrMethodValue methodValue = (IlrMethodValue)value_ren;
                                        String methodName = methodValue.method.GetName();
                                        if (methodValue.objectValue != null)
                                        {
                                            Print(methodValue.objectValue);
                                            writer.Write('.');
                                        }
                                        writer.Write(methodName);
                                        PrintArguments(methodValue);
                                    }
                                    else
                                    {
                                        if (value_ren is IlrStaticMethodValue)
                                        {
                                            IlrStaticMethodValue staticMethodValue = (IlrStaticMethodValue)value_ren;
                                            String methodName = staticMethodValue.method.GetName();
                                            if (staticMethodValue.objectValue != null)
                                            {
                                                Print(staticMethodValue.objectValue);
                                                writer.Write('.');
                                            }
                                            writer.Write(methodName);
                                            PrintArguments(staticMethodValue);
                                        }
                                        else
                                        {
                                            if (value_ren is IlrRtIntervalValue)
                                            {
                                                IlrRtIntervalValue intervalValue = (IlrRtIntervalValue)value_ren;
                                                IlrRtValue left = intervalValue.GetLeftValue();
                                                IlrRtValue right = intervalValue.GetRightValue();
                                                // Interval values print as [left..right] with both
                                                // bounds recursed. PrintIndex intervals differ: they
                                                // use a comma and mark open ends.
                                                writer.Write('[');
                                                Print(left);
                                                writer.Write("..");
                                                Print(right);
                                                writer.Write(']');
                                            }
                                            else
                                            {
                                                if (value_ren is IlrRtUnaryValue)
                                                {
                                                    IlrRtUnaryValue unaryValue = (IlrRtUnaryValue)value_ren;
                                                    IlrUnaryOperator operat = unaryValue.operat;
                                                    int kind = operat.GetKind();
                                                    // Kinds with a case write the sign directly before
                                                    // the operand, so the minus of x prints as -x. Any
                                                    // other kind prints <unary-value> and omits the
                                                    // operand entirely.
                                                    switch (kind)
                                                    {
                                                        case 10:
                                                            writer.Write("+");
                                                            Print(unaryValue.value_ren);
                                                            break;
                                                        case 11:
                                                            writer.Write("-");
                                                            Print(unaryValue.value_ren);
                                                            break;
                                                        case 12:
                                                            writer.Write("!");
                                                            Print(unaryValue.value_ren);
                                                            break;
                                                        default:
                                                            writer.Write("<unary-value>");
                                                            break;
                                                    }
                                                }
                                                else
                                                {
                                                    writer.Write("<value>");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the arguments comma-separated inside parentheses with no spaces. Arguments a and
        /// b give (a,b), and an empty argument array gives ().
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintArguments(IlrRtNaryValue value_ren)
        {
            IlrRtValue[] arguments = value_ren.arguments;
            int length = arguments.Length;
            writer.Write('(');
            for (int i = 0; i < length; i++)
            {
                IlrRtValue argument = arguments[i];
                Print(argument);
                if (i != length - 1)
                {
                    writer.Write(',');
                }
            }
            writer.Write(')');
        }

        /// <summary>
        /// Writes a jump key. Intervals put a bracket facing outward on each open end, so a
        /// left-open, right-closed interval from 1 to 5 prints as ]1,5] and a fully closed one
        /// prints as [1,5]. Any other key is written as its ToString text.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintIndex(System.Object index)
        {
            if (index is IlrInterval)
            {
                IlrInterval that = (IlrInterval)index;
                if (that.GetLeftOpen())
                {
                    writer.Write(']');
                }
                else
                {
                    writer.Write('[');
                }
                writer.Write(that.GetLeftBound());
                writer.Write(',');
                writer.Write(that.GetRightBound());
                if (that.GetRightOpen())
                {
                    writer.Write('[');
                }
                else
                {
                    writer.Write(']');
                }
            }
            else
            {
                writer.Write(index);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintCodeAddress(int address)
        {
            writer.Write('@');
            writer.Write(address);
        }

        /// <summary>
        /// Tuple slots print as TUPLE[n], which sets them apart from @ addresses and from the bare
        /// numbers used for found indexes, locals and memories.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintTupleIndex(int index)
        {
            writer.Write("TUPLE[");
            writer.Write(index);
            writer.Write(']');
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQNop code)
        {
            writer.Write("NOP");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQEnd code)
        {
            writer.Write("END");
        }

        /// <summary>
        /// JUMP and JSR differ only in their keyword, and both print their target as an address
        /// looked up in the table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQJump code)
        {
            IlrSEQCode targetCode = code.GetTargetCode();
            int address = GetIndex(targetCode);
            writer.Write("JUMP ");
            PrintCodeAddress(address);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQJsr code)
        {
            IlrSEQCode targetCode = code.GetTargetCode();
            int address = GetIndex(targetCode);
            writer.Write("JSR ");
            PrintCodeAddress(address);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQRet code)
        {
            writer.Write("RET");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQNullJump code)
        {
            int index = code.GetIndex();
            bool positive = code.IsPositive();
            IlrSEQCode targetCode = code.GetTargetCode();
            int address = GetIndex(targetCode);
            writer.Write("NULL-JUMP(");
            PrintTupleIndex(index);
            writer.Write(") ");
            // TextWriter.Write(bool) writes True or False.
            writer.Write(positive);
            writer.Write(':');
            PrintCodeAddress(address);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQTypeJump code)
        {
            int index = code.GetIndex();
            // This GetType is the code's own member, which returns an IlrReflectClass; it is not
            // Object.GetType.
            IlrReflectClass type = code.GetType();
            bool positive = code.IsPositive();
            IlrSEQCode targetCode = code.GetTargetCode();
            int address = GetIndex(targetCode);
            writer.Write("TYPE-JUMP(");
            PrintTupleIndex(index);
            writer.Write(',');
            Print(type);
            writer.Write(") ");
            writer.Write(positive);
            writer.Write(':');
            PrintCodeAddress(address);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQTestJump code)
        {
            IlrRtTest test = code.GetTest();
            bool positive = code.IsPositive();
            IlrSEQCode targetCode = code.GetTargetCode();
            int address = GetIndex(targetCode);
            writer.Write("TEST-JUMP(");
            Print(test);
            writer.Write(") ");
            writer.Write(positive);
            writer.Write(':');
            PrintCodeAddress(address);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQTableJump code)
        {
            System.Object offset = code.GetOffset();
            int jumpCodeCount = code.GetJumpCodeCount();
            writer.Write("TABLE-JUMP(");
            // The offset is written as its ToString text.
            writer.Write(offset);
            writer.WriteLine(") {");
            for (int i = 0; i < jumpCodeCount; i++)
            {
                IlrSEQCode jumpCode = code.GetJumpCode(i);
                int address = GetIndex(jumpCode);
                PrintMargin(2);
                writer.Write(i);
                writer.Write(':');
                PrintCodeAddress(address);
                writer.WriteLine();
            }
            PrintMargin(0);
            writer.Write('}');
        }

        /// <summary>
        /// Lists each index and target pair on its own indented line, with the index formatted by
        /// PrintIndex so interval keys show their bounds. Unlike TABLE-JUMP, the header carries no
        /// argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQBinaryJump code)
        {
            int indexJumpCount = code.GetIndexJumpCount();
            writer.WriteLine("BINARY-JUMP {");
            for (int i = 0; i < indexJumpCount; i++)
            {
                IlrSEQIndexJump indexJump = code.GetIndexJump(i);
                System.Object index = indexJump.GetIndex();
                IlrSEQCode jumpCode = indexJump.GetCode();
                int address = GetIndex(jumpCode);
                PrintMargin(2);
                PrintIndex(index);
                writer.Write(':');
                PrintCodeAddress(address);
                writer.WriteLine();
            }
            PrintMargin(0);
            writer.Write('}');
        }

        /// <summary>
        /// Same layout as BINARY-JUMP under the HASH-JUMP keyword; only the keyword distinguishes
        /// the two in the listing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQHashJump code)
        {
            int indexJumpCount = code.GetIndexJumpCount();
            writer.WriteLine("HASH-JUMP {");
            for (int i = 0; i < indexJumpCount; i++)
            {
                IlrSEQIndexJump indexJump = code.GetIndexJump(i);
                System.Object index = indexJump.GetIndex();
                IlrSEQCode jumpCode = indexJump.GetCode();
                int address = GetIndex(jumpCode);
                PrintMargin(2);
                PrintIndex(index);
                writer.Write(':');
                PrintCodeAddress(address);
                writer.WriteLine();
            }
            PrintMargin(0);
            writer.Write('}');
        }

        /// <summary>
        /// Prints the destination slot and then the value expression, for example
        /// LOAD-VALUE(TUPLE[2],x.f).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLoadValueCode code)
        {
            int index = code.GetIndex();
            IlrRtValue value = code.GetValue();
            writer.Write("LOAD-VALUE(");
            PrintTupleIndex(index);
            writer.Write(',');
            Print(value);
            writer.Write(')');
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushValue code)
        {
            IlrRtValue value = code.GetValue();
            writer.Write("PUSH-VALUE(");
            Print(value);
            writer.Write(')');
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopValue code)
        {
            writer.Write("POP-VALUE");
        }

        /// <summary>
        /// Writes no text of its own. The statement's Accept calls back a statement Visit overload
        /// on this writer, such as the RULE-THEN and RULE-ELSE ones below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQActionCode code)
        {
            IlrSEQStatement statement = code.GetStatement();
            statement.Accept(this);
        }

        /// <summary>
        /// Shows the slot the iteration fills, the collection class, and the address control goes
        /// to when iteration ends, labelled exit:.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueForeachCode code)
        {
            int index = code.GetIndex();
            IlrReflectClass collectionType = code.GetCollectionType();
            IlrSEQCode exitCode = code.GetExitCode();
            int address = GetIndex(exitCode);
            writer.Write("VALUE-FOREACH(");
            PrintTupleIndex(index);
            writer.Write(',');
            Print(collectionType);
            writer.Write(") ");
            writer.Write("exit:");
            PrintCodeAddress(address);
        }

        /// <summary>
        /// The loop target is looked up in the same table, so a reference back to an earlier line
        /// prints that line's number after loop:.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueNextCode code)
        {
            int index = code.GetIndex();
            IlrSEQCode loopCode = code.GetLoopCode();
            int address = GetIndex(loopCode);
            writer.Write("VALUE-NEXT(");
            PrintTupleIndex(index);
            writer.Write(") ");
            writer.Write("loop:");
            PrintCodeAddress(address);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushSearch code)
        {
            int size = code.GetSize();
            writer.Write("PUSH-SEARCH(");
            writer.Write(size);
            writer.Write(')');
        }

        /// <summary>
        /// The found index is written as a bare number rather than TUPLE[n], followed by the break
        /// target address.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQFoundCode code)
        {
            int index = code.GetIndex();
            IlrSEQCode breakCode = code.GetBreakCode();
            int address = GetIndex(breakCode);
            writer.Write("FOUND(");
            writer.Write(index);
            writer.Write(") ");
            writer.Write("break:");
            PrintCodeAddress(address);
        }

        /// <summary>
        /// Layout matches NULL-JUMP, except that the index is written as a bare number rather than
        /// a tuple slot.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQFoundJump code)
        {
            int index = code.GetIndex();
            bool positive = code.IsPositive();
            IlrSEQCode targetCode = code.GetTargetCode();
            int address = GetIndex(targetCode);
            writer.Write("FOUND-JUMP(");
            writer.Write(index);
            writer.Write(") ");
            writer.Write(positive);
            writer.Write(':');
            PrintCodeAddress(address);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopSearch code)
        {
            writer.Write("POP-SEARCH");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushLocals code)
        {
            writer.Write("PUSH-LOCALS");
        }

        /// <summary>
        /// Prints the value the local holds. Other codes refer to this local by its listing
        /// position.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLocal code)
        {
            IlrRtValue value = code.GetValue();
            writer.Write("LOCAL(");
            Print(value);
            writer.Write(')');
        }

        /// <summary>
        /// The local is shown by its listing position as a bare number without @, so
        /// LOAD-LOCAL(TUPLE[0],3) refers to the LOCAL line numbered 3. The local must therefore be
        /// a code in the printed chain.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLoadLocal code)
        {
            int index = code.GetIndex();
            IlrSEQLocal local = code.GetLocal();
            int localAddress = GetIndex(local);
            writer.Write("LOAD-LOCAL(");
            PrintTupleIndex(index);
            writer.Write(',');
            writer.Write(localAddress);
            writer.Write(')');
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopLocals code)
        {
            writer.Write("POP-LOCALS");
        }

        /// <summary>
        /// Both numbers are bare: the collector index comes first, then the local's listing
        /// position as in LOAD-LOCAL, for example COLLECTOR-ADD(1,3).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCollectorAddCode code)
        {
            int index = code.GetIndex();
            IlrSEQLocal local = code.GetLocal();
            int localAddress = GetIndex(local);
            writer.Write("COLLECTOR-ADD(");
            writer.Write(index);
            writer.Write(',');
            writer.Write(localAddress);
            writer.Write(')');
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushStore code)
        {
            IlrReflectClass type = code.GetType();
            writer.Write("PUSH-STORE(");
            Print(type);
            writer.Write(')');
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopStore code)
        {
            writer.Write("POP-STORE");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushMemories code)
        {
            int memoryCount = code.GetMemoryCount();
            writer.Write("PUSH-MEMORIES(");
            writer.Write(memoryCount);
            writer.Write(')');
        }

        /// <summary>
        /// A memory is itself a line in the listing and prints with its element class. PUSH-MEMORY
        /// and MEMORY-ADD refer back to it by that line's number.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCodeMemory code)
        {
            IlrReflectClass elementType = code.GetElementType();
            writer.Write("MEMORY(");
            Print(elementType);
            writer.Write(')');
        }

        /// <summary>
        /// Shows the memory by its listing position as a bare number, so the memory code must be in
        /// the printed chain.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushMemory code)
        {
            IlrSEQCodeMemory memory = code.GetMemory();
            int memoryAddress = GetIndex(memory);
            writer.Write("PUSH-MEMORY(");
            writer.Write(memoryAddress);
            writer.Write(')');
        }

        /// <summary>
        /// Writes the memory position first and the tuple slot second, for example
        /// MEMORY-ADD(6,TUPLE[0]).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryAddCode code)
        {
            IlrSEQCodeMemory memory = code.GetMemory();
            int memoryAddress = GetIndex(memory);
            int index = code.GetIndex();
            writer.Write("MEMORY-ADD(");
            writer.Write(memoryAddress);
            writer.Write(',');
            PrintTupleIndex(index);
            writer.Write(')');
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopMemory code)
        {
            writer.Write("POP-MEMORY");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopMemories code)
        {
            writer.Write("POP-MEMORIES");
        }

        /// <summary>
        /// Writes the mapping entries in array order separated by commas, for example
        /// PUSH-MAPPING(0,2,1). An empty mapping prints PUSH-MAPPING().
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPushMapping code)
        {
            int[] mapping = code.GetMapping();
            int length = mapping.Length;
            writer.Write("PUSH-MAPPING(");
            for (int i = 0; i < length; i++)
            {
                writer.Write(mapping[i]);
                if (i != length - 1)
                {
                    writer.Write(',');
                }
            }
            writer.Write(')');
        }

        /// <summary>
        /// Prints the mapping it carries in the same list format as PUSH-MAPPING.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQPopMapping code)
        {
            int[] mapping = code.GetMapping();
            int length = mapping.Length;
            writer.Write("POP-MAPPING(");
            for (int i = 0; i < length; i++)
            {
                writer.Write(mapping[i]);
                if (i != length - 1)
                {
                    writer.Write(',');
                }
            }
            writer.Write(')');
        }

        /// <summary>
        /// Statement visit reached through an action code. It prints only the rule's name and not
        /// the rule body, for example RULE-THEN(r1).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQRuleThenBlock statement)
        {
            RuleBase rule = statement.GetRule();
            String ruleName = rule.GetName();
            writer.Write("RULE-THEN(");
            writer.Write(ruleName);
            writer.Write(')');
        }

        /// <summary>
        /// Same as RULE-THEN but for the rule's else block.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQRuleElseBlock statement)
        {
            RuleBase rule = statement.GetRule();
            String ruleName = rule.GetName();
            writer.Write("RULE-ELSE(");
            writer.Write(ruleName);
            writer.Write(')');
        }
    }
}
