using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace ILOG.Rules.Compilers.RuleSet
{
    /// <summary>
    /// Replays a binary ruleset, as written by the encoder (string pool, opcode count, opcodes with their
    /// operands), into an <see cref="IRuleSetBuilder"/>.
    /// </summary>
    public class BinaryRuleSetDecoder
    {
        /// <summary>
        /// Replaced by each Load. Indexes in a stream refer only to the pool read by the same Load.
        /// </summary>
        private string[] pool;
        private Guid ruleUuid;
        private Guid ruleDtUuid;

        /// <summary>
        /// Raised at the end of each rule read; the rule's "Uuid" and "DtUuid" string properties give its uuids.
        /// </summary>
        public event EventHandler<DecoderItemEventArgs> RuleDecoded;

        public void Load(BinaryReader reader, IRuleSetBuilder b)
        {
            // The pool is read in full before any opcode, because every string operand is an index
            // into it. A negative count makes the array creation throw OverflowException.
            pool = new string[reader.ReadInt32()];
            for (int i = 0; i < pool.Length; i++)
                pool[i] = reader.ReadString();
            // Each opcode is one byte followed by its operands, so reading one operand too many or
            // too few shifts every later opcode.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
                Decode((OpCode)reader.ReadByte(), reader, b);
        }

        private string S(BinaryReader r)
        {
            // Operands are 32-bit indexes into the pool. An index outside it throws
            // IndexOutOfRangeException.
            return pool[r.ReadInt32()];
        }

        private void Decode(OpCode op, BinaryReader r, IRuleSetBuilder b)
        {
            // C# evaluates arguments left to right, so each S(r) in a call reads its operands in
            // the order they were written. Splitting a call into locals must keep that order.
            switch (op)
            {
                case OpCode.inParameter: b.InParameter(S(r), S(r)); break;
                case OpCode.outParameter: b.OutParameter(S(r), S(r)); break;
                case OpCode.inOutParameter: b.InOutParameter(S(r), S(r)); break;
                case OpCode.staticProperty: b.StaticProperty(S(r), S(r)); break;
                case OpCode.greaterThanTest: b.GreaterThanTest(); break;
                case OpCode.property: b.Property(S(r)); break;
                case OpCode.startSimpleCondition: b.StartSimpleCondition(S(r), S(r)); break;
                case OpCode.assign: b.Assign(); break;
                case OpCode.endExistsCondition: b.EndExistsCondition(); break;
                case OpCode.endElse: b.EndElse(); break;
                case OpCode.field: b.Field(S(r)); break;
                case OpCode.then_true: b.True(); break;
                case OpCode.then_null: b.Null(); break;
                case OpCode.startEvaluate: b.StartEvaluate(); break;
                case OpCode.divide: b.Divide(); break;
                case OpCode.lessOrEqualTest: b.LessOrEqualTest(); break;
                case OpCode.notEqualTest: b.NotEqualTest(); break;
                case OpCode.bind: b.Bind(S(r)); break;
                // The int operand precedes the string here. The stream order is the argument
                // order.
                case OpCode.NEW: b.New(r.ReadInt32(), S(r)); break;
                case OpCode.lessThanTest: b.LessThanTest(); break;
                case OpCode.priority: b.Priority(); break;
                case OpCode.endNotCondition: b.EndNotCondition(); break;
                case OpCode.equalTest: b.EqualTest(); break;
                case OpCode.startCollectCondition: b.StartCollectCondition(S(r)); break;
                case OpCode.assert: b.Assert(); break;
                case OpCode.binding: b.Binding(S(r)); break;
                // Here the string comes first and the int second.
                case OpCode.array: b.Array(S(r), r.ReadInt32()); break;
                case OpCode.then_constant: DecodeConstant(S(r), S(r), S(r), b); break;
                case OpCode.multiply: b.Multiply(); break;
                case OpCode.andTest: b.AndTest(r.ReadInt32()); break;
                case OpCode.endEvaluate: b.EndEvaluate(); break;
                case OpCode.endCollectElement: b.EndCollectElement(); break;
                case OpCode.notTest: b.NotTest(); break;
                case OpCode.propertyBoolean: b.Property(S(r), r.ReadBoolean()); break;
                case OpCode.propertyString: DecodeProperty(S(r), S(r), b); break;
                case OpCode.then_not: b.Not(); break;
                case OpCode.subtract: b.Subtract(); break;
                case OpCode.endSimpleCondition: b.EndSimpleCondition(); break;
                case OpCode.startElse: b.StartElse(); break;
                case OpCode.then_false: b.False(); break;
                case OpCode.startInClause: b.StartInClause(); break;
                case OpCode.endRule: DecodeEndRule(b); break;
                case OpCode.endThen: b.EndThen(); break;
                case OpCode.endInClause: b.EndInClause(); break;
                case OpCode.startFromClause: b.StartFromClause(); break;
                case OpCode.update: b.Update(); break;
                case OpCode.staticField: b.StaticField(S(r), S(r)); break;
                case OpCode.staticMethodCall: b.StaticMethodCall(S(r), r.ReadInt32(), S(r)); break;
                case OpCode.add: b.Add(); break;
                case OpCode.startCollectElement: b.StartCollectElement(S(r)); break;
                // Both uuids are cleared at each rule start, so a rule without Uuid or DtUuid
                // properties reports Guid.Empty rather than the previous rule's values.
                case OpCode.startRule: ruleUuid = ruleDtUuid = Guid.Empty; b.StartRule(S(r)); break;
                case OpCode.greaterOrEqualTest: b.GreaterOrEqualTest(); break;
                case OpCode.retract: b.Retract(); break;
                case OpCode.parameter: b.Parameter(S(r)); break;
                case OpCode.variable: b.Variable(S(r)); break;
                case OpCode.endFromClause: b.EndFromClause(); break;
                case OpCode.orTest: b.OrTest(r.ReadInt32()); break;
                case OpCode.unaryTest: b.UnaryTest(); break;
                case OpCode.startNotCondition: b.StartNotCondition(S(r)); break;
                case OpCode.startThen: b.StartThen(); break;
                case OpCode.endCollectCondition: b.EndCollectCondition(); break;
                case OpCode.startExistsCondition: b.StartExistsCondition(S(r)); break;
                case OpCode.cast: b.Cast(S(r)); break;
                case OpCode.methodCall: b.MethodCall(S(r), r.ReadInt32()); break;
                case OpCode.declareFlowTask: b.DeclareFlowTask(S(r)); break;
                case OpCode.startFlowTask: b.StartFlowTask(S(r)); break;
                case OpCode.endFlowTask: b.EndFlowTask(); break;
                case OpCode.startFlow: b.StartFlow(); break;
                case OpCode.endFlow: b.EndFlow(); break;
                case OpCode.startConditionalGoto: b.StartConditionalGotoStatement(S(r)); break;
                case OpCode.endConditionalGoto: b.EndConditionalGotoStatement(); break;
                case OpCode.goto_: b.GotoStatement(S(r)); break;
                case OpCode.flowTask: b.TaskStatement(S(r), S(r)); break;
                case OpCode.empty: b.EmptyStatement(S(r)); break;
                case OpCode.DECLARE_RULE_TASK: b.DeclareRuleTask(S(r)); break;
                case OpCode.START_RULE_TASK: b.StartRuleTask(S(r)); break;
                case OpCode.END_RULE_TASK: b.EndRuleTask(); break;
                // One byte is read and cast to the enum. The byte is the enum's underlying value.
                case OpCode.ordering: b.Ordering((RuleTaskOrdering)r.ReadByte()); break;
                case OpCode.algorithm: b.Algorithm((RuleTaskAlgorithm)r.ReadByte()); break;
                case OpCode.startSelect: b.StartSelect(); break;
                case OpCode.endSelect: b.EndSelect(); break;
                case OpCode.startStaticSelect: b.StartStaticSelect(); break;
                case OpCode.endStaticSelect: b.EndStaticSelect(); break;
                case OpCode.startDomain: b.StartDomain(); break;
                case OpCode.endDomain: b.EndDomain(); break;
                case OpCode.startRuleList: b.StartRuleList(); break;
                case OpCode.endRuleList: b.EndRuleList(); break;
                case OpCode.addRule: b.AddRule(S(r)); break;
                case OpCode.declareFunctionTask: b.DeclareFunctionTask(S(r)); break;
                case OpCode.startFunctionTask: b.StartFunctionTask(S(r)); break;
                case OpCode.endFunctionTask: b.EndFunctionTask(); break;
                case OpCode.startFunction: b.StartFunction(); break;
                case OpCode.endFunction: b.EndFunction(); break;
                case OpCode.return_: b.Return(); break;
                case OpCode.startInitialActions: b.StartInitialActions(); break;
                case OpCode.endInitialActions: b.EndInitialActions(); break;
                case OpCode.startFinalActions: b.StartFinalActions(); break;
                case OpCode.endFinalActions: b.EndFinalActions(); break;
                case OpCode.firing: b.Firing((RuleTaskFiring)r.ReadByte()); break;
                case OpCode.firingLimit: b.FiringLimit(r.ReadInt32()); break;
                case OpCode.startForeach: b.StartForeach(S(r), S(r)); break;
                case OpCode.endForeach: b.EndForeach(); break;
                // After an unknown code its operands cannot be located, so the exception ends the
                // whole Load.
                default: throw new InvalidDataException("Unknown operation code " + (int)op + " in the binary ruleset.");
            }
        }

        /// <summary>
        /// A constant is stored as its type, the assembly-qualified name of the converter that wrote it, and its
        /// invariant-culture text; the same converter reads it back.
        /// </summary>
        private void DecodeConstant(string type, string converter, string text, IRuleSetBuilder b)
        {
            // Resolved with throwOnError, so an unknown converter name fails the decode rather
            // than yielding null.
            Type converterType = Type.GetType(converter, true);
            // A converter with a (Type) constructor is built for the constant's type. Otherwise
            // the parameterless constructor is used, and the type name is only passed on to the
            // builder.
            ConstructorInfo typed = converterType.GetConstructor(new Type[] { typeof(Type) });
            TypeConverter tc = (TypeConverter)(typed != null
                ? typed.Invoke(new object[] { Type.GetType(type, true) })
                : Activator.CreateInstance(converterType));
            // Invariant culture reads the text the same way on any machine.
            b.Constant(type, tc.ConvertFromString(null, CultureInfo.InvariantCulture, text));
        }

        private void DecodeProperty(string name, string value, IRuleSetBuilder b)
        {
            // The guid is parsed before the builder sees the property, so a value that is not a
            // guid throws FormatException. Every property, uuid or not, is passed on.
            if (name == "Uuid")
                ruleUuid = new Guid(value);
            else if (name == "DtUuid")
                ruleDtUuid = new Guid(value);
            b.Property(name, value);
        }

        private void DecodeEndRule(IRuleSetBuilder b)
        {
            // The builder closes the rule before any handler runs.
            b.EndRule();
            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // leave a null delegate.
            EventHandler<DecoderItemEventArgs> handler = RuleDecoded;
            if (handler != null)
                handler(this, new DecoderItemEventArgs(ruleUuid, ruleDtUuid));
        }
    }
}
