/*
 * Compiles batches of join-node tests into boolean functions that are jitted together and called
 * by index. GenerateTests rewrites each test through a method generator, wraps the results in one
 * conjunction returned by a new function taking the match context, registers that function and
 * returns a tester holding its index. When the tester evaluates, JitFunctions builds one class
 * from every registered function, caches the caller and reuses it until GenerateTests adds another
 * function. Init must run first, because it sets the reflection types and the match binding that
 * every generated function uses.
 */
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;
namespace ILOG.CoreRuleEngine.Engine.Rete.Bytecode
{
    using ILOG.Rules;
    /// <summary>
    /// Join tester whose condition is a jitted function, found by its index in the optimizer's
    /// function list.
    /// </summary>
    class IlrJittedJoinTester : IlrJoinTester {

        public IlrJittedJoinTester(int id, IlrOptimizer optimizer) {
            this.id = id;
            this.optimizer = optimizer;
        }

        ///  <summary>
        /// Evaluates the tests contained in 'this'.
        /// </summary>
        /// <param name="env"></param>
        /// <returns>True if this match should be passed through.</returns>
        public override bool Evaluate(IlrMatchContext env) {
            // The jitter recompiles here if GenerateTests has added functions since the last
            // build, so the caller always knows this id.
            IlrJittedFunctionCaller jitter = optimizer.JitFunctions();
            try {
                // The function returns the AND of the rewritten tests as a boxed boolean.
                return (bool)jitter.InvokeFunction1(id, env);
            } catch (System.Exception e) {
                throw e;
            }
        }

        private int id;
        private IlrOptimizer optimizer;
    }



    class IlrBytecodeOptimizer : IlrOptimizer {
        public IlrBytecodeOptimizer() {
        }

        /// <summary>
        /// Also clears any cached caller, so the next JitFunctions rebuilds against this context.
        /// </summary>
        public void Init(System.Reflection.Assembly xomloader,
                RuleEngineBase context, bool debug) {
            this.debug = debug;
            this.context = context;
            functionCaller = null;
            functionsJitted = false;
            reflect = context.GetRuleset().GetReflect();
            contextClass = reflect.MapClass(context.GetType());
            retClass = reflect.BooleanType();
            matchContextType = reflect.MapClass(typeof(IlrMatchContext));
            objField = reflect.MapField(typeof(IlrMatchContext).GetField(
                "objects"));
            // This one "match" binding is both the argument of every generated function and the
            // object the method generator reads from.
            matchObj = new IlrVariableBinding("match", matchContextType);
        }

        /// <summary>
        /// Writes only when val is false; a true value returns at once.
        /// </summary>
        public static void DoAssert(bool val, string message) {
            if (val) return;
            outWriter.Write(" ** assertion failed: ");
            outWriter.WriteLine(message);
        }

        public bool IsInitialized() {
            return true;
        }

        /// <summary>
        /// A null or empty list yields null, meaning no tester is built.
        /// </summary>
        public IlrJoinTester GenerateTests(System.Collections.ArrayList tests) {
            if (tests != null && tests.Count > 0) {
                // Cleared so that the next evaluation recompiles the class with this new function
                // included.
                functionsJitted = false;
                IlrRtTestVariableCollector testread = new IlrRtTestVariableCollector();
                testread.SetStopOnVariable(false);
                testread.SetStopOnRulesetVariable(false);
                IlrRtValueVariableIdentifier actucollector =
                    new IlrRtValueVariableIdentifier();
                System.Collections.ArrayList tlist = new System.Collections.ArrayList();
                count++;
                // discCount is static, so names stay unique across all optimizers: the first
                // function is "Node0", the next "Node1".
                IlrFunction func = new IlrFunction(contextClass, "Node" +
                    discCount++, retClass);
                IlrTestsMethodGen methGen = new IlrTestsMethodGen(this,
                    context, true, matchObj);
                foreach (IlrRtTest t in tests) {
                    IlrRtValueSet set = new IlrRtValueSet(actucollector);
                    testread.Collect(t, set);
                    // The generator's default index is used only when the collector finds exactly
                    // one value in this test.
                    methGen.defaultIndex = (set.Size() == 1);
                    // Rewritten tests replace the originals in the same order.
                    IlrRtTest x = (IlrRtTest)t.ExploreTest(methGen);
                    tlist.Add(x);
                }
                func.AddArgument(matchObj);
                if (tlist != null) {
                    tests = tlist;
                }
                // The whole function body is a single return of the conjunction.
                func.AddAction(new IlrRtReturn(new IlrRtTestValue(reflect, retClass,
                    new IlrAndTest((IlrRtTest[])tests.ToArray(typeof(IlrRtTest))))));
                // ArrayList.Add returns the new position, so the first function gets id 0, the
                // second id 1.
                int id = AddFunction(func);
                return new IlrJittedJoinTester(id, this);
            } else {
                return null;
            }
        }

        public IlrJoinTester GenerateTests(System.Collections.ArrayList tests,
            int level) {
            return GenerateTests(tests);
        }

        public IlrJittedFunctionCaller JitFunctions() {
            if (!functionsJitted) {
                IlrRulesetFunctionJitterI jitter = context.network
                    .GetRulesetFunctionJitter();
                // Copied in registration order, so each array position matches the id its tester
                // holds.
                IlrFunction[] elements = new IlrFunction[functions.Count];
                for (int i = 0; i < functions.Count; i++)
                    elements[i] = (IlrFunction)functions[i];
                jitter.GenerateClass((string)null, elements, thisExpr, bindingsReplacement);
                functionsJitted = true;
                // The instance is bound to the engine context and cached for later calls.
                functionCaller = jitter.NewInstance(context);
            }
            return functionCaller;
        }

        public int AddFunction(IlrFunction func) {
            return functions.Add(func);
        }

        public System.Collections.IDictionary thisExpr = new System.Collections.Hashtable();

        private System.Collections.IDictionary bindingsReplacement = new System.Collections.Hashtable();

        /// <summary>
        /// A function's position in this list is its id.
        /// </summary>
        private System.Collections.ArrayList functions = new System.Collections.ArrayList();

        private bool functionsJitted = false;

        private IlrJittedFunctionCaller functionCaller = null;

        private bool debug;

        private RuleEngineBase context;

        private static System.IO.StreamWriter outWriter = null;

        private static string packageName = "ilog.rules.jit";

        private IlrReflectClass matchContextType;

        private IlrReflectField objField;

        private IlrVariableBinding matchObj;

        private IlrReflect reflect;

        private IlrReflectClass contextClass;

        private IlrReflectClass retClass;

        private static int discCount = 0;

        private static int joinCount = 0;

        /// <summary>
        /// Counts non-empty GenerateTests calls for this instance only, unlike the static
        /// discCount.
        /// </summary>
        private int count = 0;
    }
}
