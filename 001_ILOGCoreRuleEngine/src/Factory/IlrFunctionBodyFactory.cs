/*
 * Models a function body in two forms: an ordered list of statements, or a lookup table model
 * whose input and output parameters define the function's signature. Each concrete body's Explore
 * calls the Explorer overload for its own class, so an explorer handles both forms without type
 * tests; HasStatementBody gives the same distinction as a boolean. For a lookup table,
 * DeclareArguments adds one argument per input parameter. GetReturnType uses the type of a single
 * output or, for any other output count, a tuple class: an existing dynamic tuple class with the
 * derived name is reused, and otherwise a new one is built with one attribute per output.
 */
using System.ComponentModel;
using System.Collections;
using System.Text;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Bom.Mutable;

namespace ILOG.CoreRuleEngine.Factory {
    /// <summary>Representation of the body of a function in the factory model.</summary>
    /// <version>1.1</version>
    /// <seealso cref="Explorer">
    /// 		<code>Explorer</code>
    /// 	</seealso>
    /// <seealso cref="StatementBody">
    /// 		<code>StatementBody</code>
    /// 	</seealso>
    /// <seealso cref="LookupTableBody">
    /// 		<code>LookupTableBody</code>
    /// 	</seealso>
    [System.Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrFunctionBodyFactory {
        /// <summary>Explorer design pattern.</summary>
        /// <param name="explorer">The explorer</param>
        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract object Explore(IlrFunctionBodyFactory.Explorer explorer);
        
        /// <summary>Returns true if this function has a body composed of statements.</summary>
        /// <since>2.0</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract bool HasStatementBody();

        /// <summary>
        /// Protected, so only the nested body classes and other subclasses can construct a body.
        /// </summary>
        protected IlrFunctionBodyFactory() {
        }
        
        /// <summary>Representation of the body of a function composed of statements.</summary>
        /// <version>1.1</version>
        [System.Serializable]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class StatementBody : IlrFunctionBodyFactory {
            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public StatementBody() : base() {
                // The capacity of 5 is only a starting size; the list grows as statements are
                // added.
                this.statements = new System.Collections.ArrayList(5);
            }

            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Explore(IlrFunctionBodyFactory.Explorer explorer) {
                // Overload resolution picks ExploreBody(StatementBody) at compile time, so the
                // explorer's statement-body handler runs.
                return explorer.ExploreBody(this);
            }
            
            /// <since>2.0</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool HasStatementBody() {
                return true;
            }

            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void AddStatement(IlrStatement statement) {
                // Adds to the same list object that GetStatementsAsList returns, so anyone holding
                // that list sees the new statement.
                ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)statements, 
                    statement);
            }

            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void RemoveStatement(IlrStatement statement) {
                ILOG.J2CsMapping.Collections.Collections.Remove(statements, statement);
            }

            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int GetStatementCount() {
                // Counts entries in the underlying list, including any added directly through the
                // list returned by GetStatementsAsList.
                return statements.Count;
            }

            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public IlrStatement[] GetStatements() {
                // The target array is sized to the current count, so the result has exactly one
                // slot per statement.
                int n = statements.Count;
                return (IlrStatement[])ILOG.J2CsMapping.Collections.Collections.ToArray((System.Collections.ICollection)statements,
                    new IlrStatement[n]);
            }

            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void SetStatements(IlrStatement[] statements) {
                // The existing statements are cleared first, so earlier entries do not remain
                // ahead of the new ones.
                ILOG.J2CsMapping.Collections.Collections.Clear((System.Collections.ICollection)this.statements);
                ILOG.J2CsMapping.Collections.Collections.AddAll((System.Collections.ICollection)ILOG.J2CsMapping.Collections.Arrays.AsList(statements), 
                    this.statements);
            }

            /// <since>3.7</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public ILOG.J2CsMapping.Collections.IIterator EnumerateStatements() {
                // Wraps the live list's enumerator, so adding or removing statements while
                // iterating invalidates the underlying ArrayList enumerator.
                return new ILOG.J2CsMapping.Collections.IteratorAdapter(statements.GetEnumerator());
            }

            /// <since>3.8</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public System.Collections.IList GetStatementsAsList() {
                // Returns the internal list itself, not a copy, so changes made through it change
                // this body.
                return statements;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private System.Collections.IList statements;
        }

        /// <summary>Representation of the body of a function representing a lookup table.</summary>
        /// <version>1.1</version>
        [System.Serializable]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class LookupTableBody : IlrFunctionBodyFactory {
            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public LookupTableBody(ILOG.CoreRuleEngine.Lut.Model.IlrLutModel lutModel) : base() {
                // The model is stored as given; every later read of input and output parameters
                // goes to it.
                this.lutModel = lutModel;
            }
            
            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Explore(IlrFunctionBodyFactory.Explorer explorer) {
                // Overload resolution picks ExploreBody(LookupTableBody) here.
                return explorer.ExploreBody(this);
            }
            
            /// <summary>Returns the lookup table model.</summary>
            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public ILOG.CoreRuleEngine.Lut.Model.IlrLutModel GetLookupTable() {
                return lutModel;
            }

            /// <since>2.0</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool HasStatementBody() {
                return false;
            }

            /// <since>2.0</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public IlrReflectClass GetReturnType(IlrFunctionFactory factory) {
                // Uses the reflect model held by the function factory, so classes are mapped and
                // looked up in that model.
                IlrReflect reflect = factory.reflect;
                IlrReflectClass returnType;
                ILOG.CoreRuleEngine.Lut.Model.IlrLutModel_Constants.Parameter[] outputs = 
                    lutModel.GetOutputParameters();
                // Exactly one output gives its own type directly, so a single numeric rate output
                // returns that numeric class; zero outputs, or two or more such as a rate and a
                // label, go through GetOutputClass and return a tuple class.
                if (outputs.Length == 1) {
                    ILOG.CoreRuleEngine.Bom.IlrType returnRawType = outputs[0].GetType();
                    returnType = reflect.MapClass(returnRawType);
                }
                else {
                    returnType = GetOutputClass(factory, reflect);
                }
                return returnType;
            }

            /// <since>2.0</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public IlrReflectClass GetOutputClass(IlrFunctionFactory factory, IlrReflect reflect) {
                IlrReflectClass returnType;
                {
                    // A class found by name is reused only when it is a dynamic tuple class.
                    // Otherwise a numbered name is tried next.
                    IlrType superClass = reflect.MapNativeType(typeof(IlrDynamicTuple));
                    // Example: for function discount in package pricing, the first name tried is
                    // pricing.DiscountOutputTuple; if that name belongs to a class that is not a
                    // dynamic tuple, pricing.DiscountOutputTuple_0 is tried, then _1, and so on.
                    string className = GetOutputClassName(factory);
                    string finalClassName = className;
                    returnType = reflect.GetClassByName(finalClassName);
                    int i = 0;
                    while (returnType != null) {
                        if (superClass.IsAssignableFrom(returnType)) {
                            break;
                        }
                        // The post-increment formats the current counter before raising it, so
                        // numbering starts at 0; the loop ends at the first name that is either
                        // free or already names a dynamic tuple class.
                        finalClassName = className + '_' + ILOG.J2CsMapping.Util.IlNumber.ToString(i++);
                        returnType = reflect.GetClassByName(finalClassName);
                    }
                    if (returnType == null) {
                        // Only a free name reaches this call, because the loop exits either on a
                        // null lookup or by breaking with a reusable class.
                        returnType = CreateOutputClass(factory, reflect, finalClassName);
                    }
                }
                return returnType;
            }

            /// <since>2.0</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public IlrReflectClass CreateOutputClass(IlrFunctionFactory functionF, 
                                                     IlrReflect reflect, string className) 
            {
                // Deriving from IlrDynamicTuple is the test GetOutputClass applies before reusing
                // a class found by name.
                IlrClass superClass = reflect.MapNativeClass(typeof(IlrDynamicTuple));
                IlrClass tupleClass = reflect.MapNativeClass(
                                          typeof(ILOG.CoreRuleEngine.Lut.Runtime.IlrTuple));
                IlrModelFactory factory = new IlrReflectFactory(reflect);
                IlrMutableClass returnType = factory.CreateClass(className);
                returnType.SetPublic();
                returnType.AddSuperclass(superClass);
                ILOG.CoreRuleEngine.Lut.Model.IlrLutModel_Constants.Parameter[] outputs = 
                    lutModel.GetOutputParameters();
                {
                    // Adds one public attribute per output parameter, named and typed like that
                    // parameter, in the order the model returns them; outputs rate and label give
                    // attributes rate and label.
                    for (int index = 0; index < outputs.Length; ++index) {
                        ILOG.CoreRuleEngine.Lut.Model.IlrLutModel_Constants.Parameter output = outputs[index];
                        IlrMutableAttribute attr = factory.CreateAttribute(
                                                       returnType, output.GetName());
                        attr.SetPublic();
                        attr.SetAttributeType(output.GetType());
                    }
                }
                IlrMutableConstructor cnstr = factory.CreateConstructor(returnType);
                cnstr.SetPublic();
                // The only constructor takes a single IlrTuple parameter named tuple, and the
                // class is given a persistent property naming IlrDynamicTupleDriver as its engine
                // driver.
                cnstr.AddParameter(factory.CreateParameter(
                    CONSTRUCTOR_PARAMETER, tupleClass));
                ((IlrProperties)returnType).SetPersistentProperty("ilog.rules.engine.driver", 
                                                 typeof(IlrDynamicTupleDriver).FullName);
                // The finished mutable class is mapped back to an IlrReflectClass, so callers get
                // the same kind of class that GetClassByName returns.
                return reflect.MapClass(returnType);
            }

            /// <since>2.0</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public string GetOutputClassName(IlrFunctionFactory factory) {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                string packageName = factory.GetPackage().GetName();
                // A null or empty package name adds no prefix and no dot, so a function discount
                // with no package yields DiscountOutputTuple.
                if (packageName != null && packageName.Length > 0) {
                    sb.Append(packageName);
                    sb.Append('.');
                }
                string shortName = factory.GetShortName();
                // Only the first character is upper-cased, using the current culture; the rest of
                // the short name is kept as written, so computeRate becomes ComputeRate.
                sb.Append(char.ToUpper(shortName[0]));
                if (shortName.Length >= 1) {
                    sb.Append(shortName.Substring(1));
                }
                sb.Append(CLASS_NAME_SUFFIX);
                return sb.ToString();
            }

            /// <since>2.0</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void DeclareArguments(IlrFunctionFactory function) {
                ILOG.CoreRuleEngine.Lut.Model.IlrLutModel_Constants.Parameter[] inputs = 
                    lutModel.GetInputParameters();
                {
                    // Inputs become arguments in the order the lookup table model lists them, each
                    // keeping the parameter's name and type.
                    for (int index = 0; index < inputs.Length; ++index) {
                        ILOG.CoreRuleEngine.Lut.Model.IlrLutModel_Constants.Parameter input = inputs[index];
                        ILOG.CoreRuleEngine.Bom.IlrType type = input.GetType();
                        string name = input.GetName();
                        function.AddArgument(new IlrVariable(name, type));
                    }
                }
            }

            /// <summary>
            /// Appended to the capitalized function name to form the tuple class name.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private const string CLASS_NAME_SUFFIX = "OutputTuple";

            /// <summary>
            /// Name of the single IlrTuple parameter on each generated output class constructor.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private const string CONSTRUCTOR_PARAMETER = "tuple";

            /// <summary>
            /// Source of the input and output parameters read by DeclareArguments, GetReturnType
            /// and CreateOutputClass.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private ILOG.CoreRuleEngine.Lut.Model.IlrLutModel lutModel;
        }

        /// <summary>Explorer of a function body.</summary>
        /// <version>1.1</version>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public interface Explorer {
            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            object ExploreBody(IlrFunctionBodyFactory.StatementBody body);
            /// <since>1.1</since>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            object ExploreBody(IlrFunctionBodyFactory.LookupTableBody body);
        }
    }
}
