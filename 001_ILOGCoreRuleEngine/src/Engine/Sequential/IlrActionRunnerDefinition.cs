using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	
	/// <summary> <p>Sequential rule engine generator interface.</p>
	/// 
	/// </summary>
	/// <since> JRules 6.0</since>
	/// <seealso cref="IlrSequentialEngine">
	/// </seealso>
	/// <seealso cref="IlrSequentialEngineFactory">
	/// </seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
	public class IlrActionRunnerDefinition
	{
		
		/// <summary> Default class name for rete generated code.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        internal const System.String CLASS_NAME = "Generated";
		
		/// <summary> Default class modifiers for rete generated code.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        internal const int CLASS_MODIFIERS = 0x00000008;
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        internal static readonly int INITIAL_ACTIONS_MODIFIERS = 0x00008018;
		
		/// <summary> Default final actions modifiers for Rete generated code.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        internal static readonly int FINAL_ACTIONS_MODIFIERS = 0x00008018;
		
		/// <summary> Default constructor modifiers for rete generated code.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        internal const int CONSTRUCTOR_MODIFIERS = 0x00000008;
		
		/// <summary> Default function modifiers for rete generated code.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        internal const int FUNCTION_MODIFIERS = 0x00000018;
		
		
		/// <summary> Class definition.</summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private IlrReflectClass contextClass;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private ArrayList variables;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private ArrayList functions;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private Hashtable functionIndexes;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private IlrFunction initialActions;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private IlrFunction finalActions;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private System.String className;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private int classModifiers;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private int constructorModifiers;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private int functionModifiers;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private int initialActionsModifiers;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private int finalActionsModifiers;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private int testOptimizationMethod;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private double testOptimizationRatio;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private int valueOptimizationMethod;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private double valueOptimizationRatio;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private bool structural;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private System.String customTestComparatorClassName;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private bool debug;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private bool runtimeDebug;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private System.String traceDirectory;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private System.String compiledTaskFileName;
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        private double codeDensity;
		
		/// <summary> Constructor for JavaBean proxy.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        protected internal IlrActionRunnerDefinition()
		{
			// The collections stay null here; only the public constructor allocates the variable
			// list, function list and index table.
			this.contextClass = null;
			this.variables = null;
			this.functions = null;
			this.functionIndexes = null;
			this.initialActions = null;
			this.finalActions = null;
			this.className = null;
			this.classModifiers = 0;
			this.constructorModifiers = 0;
			this.functionModifiers = 0;
			this.initialActionsModifiers = 0;
			this.finalActionsModifiers = 0;
			this.testOptimizationMethod = 1;
			this.testOptimizationRatio = 1.0;
			this.valueOptimizationMethod = 1;
			this.valueOptimizationRatio = 1.0;
			this.structural = false;
			this.customTestComparatorClassName = null;
			this.debug = false;
			this.runtimeDebug = false;
			this.traceDirectory = null;
			this.compiledTaskFileName = null;
			this.codeDensity = 1;
		}
		
		/// <summary> Create an empty action runner definition.
		/// 
		/// </summary>
		/// <param name="contextClass">Object class.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrActionRunnerDefinition(IlrReflectClass contextClass)
		{
			// The context class is set only by a constructor; Clear and ClearActionRunner never
			// reset it.
			this.contextClass = contextClass;
			this.variables = new ArrayList();
			this.functions = new ArrayList();
			this.functionIndexes = new Hashtable();
			this.initialActions = null;
			this.finalActions = null;
			this.className = CLASS_NAME;
			this.classModifiers = CLASS_MODIFIERS;
			this.constructorModifiers = CONSTRUCTOR_MODIFIERS;
			this.functionModifiers = FUNCTION_MODIFIERS;
			this.initialActionsModifiers = INITIAL_ACTIONS_MODIFIERS;
			this.finalActionsModifiers = FINAL_ACTIONS_MODIFIERS;
			this.testOptimizationMethod = 1;
			this.testOptimizationRatio = 1.0;
			this.valueOptimizationMethod = 1;
			this.valueOptimizationRatio = 1.0;
			this.structural = false;
			this.customTestComparatorClassName = null;
			this.debug = false;
			this.runtimeDebug = false;
			this.traceDirectory = null;
			this.compiledTaskFileName = null;
			this.codeDensity = 1;
		}
		
		/// <summary> Clears the engine definition.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public virtual void  Clear()
		{
			// ClearActionRunner is non-virtual, so it resets this class's fields even when a
			// subclass overrides Clear.
			ClearActionRunner();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  ClearActionRunner()
		{
			// The values below match the public constructor, so a cleared definition is configured
			// like a new one for the same context class.
			ClearVariables();
			ClearFunctions();
			this.initialActions = null;
			this.finalActions = null;
			this.className = CLASS_NAME;
			this.classModifiers = CLASS_MODIFIERS;
			this.constructorModifiers = CONSTRUCTOR_MODIFIERS;
			this.functionModifiers = FUNCTION_MODIFIERS;
			this.initialActionsModifiers = INITIAL_ACTIONS_MODIFIERS;
			this.finalActionsModifiers = FINAL_ACTIONS_MODIFIERS;
			this.testOptimizationMethod = 1;
			this.testOptimizationRatio = 1.0;
			this.valueOptimizationMethod = 1;
			this.valueOptimizationRatio = 1.0;
			this.structural = false;
			this.customTestComparatorClassName = null;
			this.debug = false;
			this.runtimeDebug = false;
			this.traceDirectory = null;
			this.compiledTaskFileName = null;
			this.codeDensity = 1;
		}
		
		/// <summary> Returns the generation context.
		/// 
		/// </summary>
		/// <returns>The generation context.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrReflect GetReflect()
		{
			// This dereferences contextClass, so it throws NullReferenceException when the context
			// class is null.
			return contextClass.GetReflect();
		}
		
		/// <summary> Returns the context class.
		/// 
		/// </summary>
		/// <returns>The context class.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrReflectClass GetContextClass()
		{
			return contextClass;
		}
		
		/// <summary>Clears the functions.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  ClearFunctions()
		{
			// The list and the index table are cleared together so that GetFunctionIndex cannot
			// return an index into an emptied list.
			functions.Clear();
			functionIndexes.Clear();
		}
		
		/// <summary> Returns the number of functions.
		/// 
		/// </summary>
		/// <returns>The number of functions.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetFunctionCount()
		{
			return functions.Count;
		}
		
		/// <summary> Retrieves the function at a given index.
		/// 
		/// </summary>
		/// <param name="index">Function index.
		/// </param>
		/// <returns>The function.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrFunction GetFunctionAt(int index)
		{
			return (IlrFunction) functions[index];
		}
		
		/// <summary> Retrieves all the functions.
		/// 
		/// </summary>
		/// <returns>An array of <code>IlrFunction</code> objects.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrFunction[] GetFunctions()
		{
			int n = functions.Count;
			IlrFunction[] array = new IlrFunction[n];
			// The array is sized to the exact count and is a separate copy, so writing to it does
			// not change the stored list.
			return (IlrFunction[]) ILOG.J2CsMapping.Collections.Collections.ToArray(functions, array);
		}
		
		/// <summary> Adds a new function.
		/// 
		/// </summary>
		/// <param name="function">The function to be added.
		/// </param>
		/// <returns>The index of the function.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int AddFunction(IlrFunction function)
		{
			// The new index is the list count before the add. For example, with three functions
			// stored, the next one gets index 3.
			int result = functions.Count;
			functions.Add(function);
			// The table is keyed by the function itself. If the same function is added twice, it
			// appears twice in the list, but the table keeps only the later index. For example,
			// adding f at index 0 and again at index 1 makes GetFunctionIndex(f) return 1.
			functionIndexes[function] = (System.Int32) result;
			return result;
		}
		
		/// <summary> Returns the index of a function.
		/// 
		/// </summary>
		/// <param name="function">The function.
		/// </param>
		/// <returns>The index of the function.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetFunctionIndex(IlrFunction function)
		{
			// A function that was never added has no entry in the table, so the result is -1
			// rather than an exception.
			System.Nullable<int> index = (System.Nullable<int>) functionIndexes[function];
			return (index == null)?- 1:(System.Int32) index;
		}
		
		/// <summary> Adds a collection of functions.
		/// 
		/// </summary>
		/// <param name="functions">The function collection.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  AddFunctions(System.Collections.ICollection functions)
		{
			// Indexes are assigned in enumeration order and continue from the current count. For
			// example, adding {a, b} to two existing functions gives a index 2 and b index 3.
			IIterator it = new IteratorAdapter(((System.Collections.IEnumerable)functions).GetEnumerator());
			while (it.HasNext())
			{
				// Elements are cast to IlrFunction one at a time. A wrong-typed element throws
				// InvalidCastException, and the functions added before it keep their indexes.
				IlrFunction function = (IlrFunction) it.Next();
				AddFunction(function);
			}
		}
		
		/// <summary> Adds an array of functions.
		/// 
		/// </summary>
		/// <param name="functions">The function array.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  AddFunctions(IlrFunction[] functions)
		{
			// The array is added in order. A null array throws before anything is added.
			int length = functions.Length;
			for (int i = 0; i < length; i++)
			{
				IlrFunction function = functions[i];
				AddFunction(function);
			}
		}
		
		/// <summary>Clears the variables.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  ClearVariables()
		{
			variables.Clear();
		}
		
		/// <summary> Returns the number of variables.
		/// 
		/// </summary>
		/// <returns>The number of variables.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetVariableCount()
		{
			return variables.Count;
		}
		
		/// <summary> Retrieves the variable at a given index.
		/// 
		/// </summary>
		/// <param name="index">Variable index.
		/// </param>
		/// <returns>The variable.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrRhsBind GetVariableAt(int index)
		{
			return (IlrRhsBind) variables[index];
		}
		
		/// <summary> Retrieves all the variables.
		/// 
		/// </summary>
		/// <returns>An array of <code>IlrRhsBind</code> objects.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrRhsBind[] GetVariables()
		{
			// The result is a sized copy, as in GetFunctions.
			int n = variables.Count;
			IlrRhsBind[] array = new IlrRhsBind[n];
			return (IlrRhsBind[]) ILOG.J2CsMapping.Collections.Collections.ToArray(variables, array);
		}
		
		/// <summary> Adds a new variable.
		/// 
		/// </summary>
		/// <param name="variable">The variable to be added.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  AddVariable(IlrRhsBind variable)
		{
			// Variables have no index table, so duplicates are simply appended and are found only
			// by position.
			variables.Add(variable);
		}
		
		/// <summary> Adds a collection of variables.
		/// 
		/// </summary>
		/// <param name="variables">The variable collection.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  AddVariables(System.Collections.ICollection variables)
		{
			// Elements are cast to IlrRhsBind one at a time. A wrong-typed element throws
			// InvalidCastException, and the variables already added stay added.
			IIterator it = new IteratorAdapter(((System.Collections.IEnumerable)variables).GetEnumerator());
			while (it.HasNext())
			{
				IlrRhsBind variable = (IlrRhsBind) it.Next();
				AddVariable(variable);
			}
		}
		
		/// <summary> Adds an array of variables.
		/// 
		/// </summary>
		/// <param name="variables">The variable array.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  AddVariables(IlrRhsBind[] variables)
		{
			int length = variables.Length;
			for (int i = 0; i < length; i++)
			{
				IlrRhsBind variable = variables[i];
				AddVariable(variable);
			}
		}
		
		/// <summary> Returns the initial actions of the engine.
		/// 
		/// </summary>
		/// <returns>The initial actions of the engine.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrFunction GetInitialActions()
		{
			return this.initialActions;
		}
		
		/// <summary> Sets the initial actions of the engine.
		/// 
		/// </summary>
		/// <param name="actions">The initial actions of the engine.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetInitialActions(IlrFunction actions)
		{
			this.initialActions = actions;
		}
		
		/// <summary> Returns the modifiers for the initial actions function.
		/// 
		/// </summary>
		/// <returns>The modifiers for the initial actions function.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetInitialActionsModifiers()
		{
			return this.initialActionsModifiers;
		}
		
		/// <summary> Sets the modifiers for the initial actions function.
		/// 
		/// </summary>
		/// <param name="modifiers">The modifiers for the initial actions function.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetInitialActionsModifiers(int modifiers)
		{
			this.initialActionsModifiers = modifiers;
		}
		
		/// <summary> Returns the final actions of the engine.
		/// 
		/// </summary>
		/// <returns>The final actions of the engine.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrFunction GetFinalActions()
		{
			return this.finalActions;
		}
		
		/// <summary> Sets the final actions of the engine.
		/// 
		/// </summary>
		/// <param name="actions">The final actions of the engine.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetFinalActions(IlrFunction actions)
		{
			this.finalActions = actions;
		}
		
		/// <summary> Returns the modifiers for the final actions function.
		/// 
		/// </summary>
		/// <returns>The modifiers for the final actions function.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetFinalActionsModifiers()
		{
			return this.finalActionsModifiers;
		}
		
		/// <summary> Sets the modifiers for the final actions function.
		/// 
		/// </summary>
		/// <param name="modifiers">The modifiers for the final actions function.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetFinalActionsModifiers(int modifiers)
		{
			this.finalActionsModifiers = modifiers;
		}
		
		/// <summary> Returns the class name of the generated code.
		/// 
		/// </summary>
		/// <returns>The class name of the generated code.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public System.String GetClassName()
		{
			return this.className;
		}
		
		/// <summary> Sets the class name of the generated code.
		/// 
		/// </summary>
		/// <param name="name">The name of the class.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetClassName(System.String name)
		{
			this.className = name;
		}
		
		/// <summary> Returns the class modifiers.
		/// 
		/// </summary>
		/// <returns>The class modifiers.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetClassModifiers()
		{
			return this.classModifiers;
		}
		
		/// <summary> Sets the class modifiers.
		/// 
		/// </summary>
		/// <param name="modifiers">The class modifiers.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetClassModifiers(int modifiers)
		{
			this.classModifiers = modifiers;
		}
		
		/// <summary> Returns the constructor modifiers.
		/// 
		/// </summary>
		/// <returns>The constructor modifiers.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetConstructorModifiers()
		{
			return this.constructorModifiers;
		}
		
		/// <summary> Sets the constructor modifiers.
		/// 
		/// </summary>
		/// <param name="modifiers">The constructor modifiers.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetConstructorModifiers(int modifiers)
		{
			this.constructorModifiers = modifiers;
		}
		
		/// <summary> Returns the function modifiers.
		/// 
		/// </summary>
		/// <returns>The function modifiers.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetFunctionModifiers()
		{
			return this.functionModifiers;
		}
		
		/// <summary> Sets the function modifiers.
		/// 
		/// </summary>
		/// <param name="modifiers">The function modifiers.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetFunctionModifiers(int modifiers)
		{
			this.functionModifiers = modifiers;
		}
		
		/// <summary> Tests whether the code was optimized.
		/// 
		/// </summary>
		/// <returns><code>true</code> if the code was optimized,
		/// <code>false</code> otherwise.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public bool HasTestOptimizationMethod()
		{
			// 1 is the value that the constructors and Clear use, so only methods 2 to 4 count as
			// optimized.
			return this.testOptimizationMethod != 1;
		}
		
		/// <summary> Returns the test optimization method.
		/// 
		/// </summary>
		/// <returns>The test optimization method.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetTestOptimizationMethod()
		{
			return this.testOptimizationMethod;
		}
		
		/// <summary> Sets the test optimization mode.
		///
		/// </summary>
		/// <param name="method">The mode.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetTestOptimizationMethod(int method)
		{
			// Out-of-range modes are clamped instead of rejected. For example, 0 becomes 1 and 7
			// becomes 4, so the stored value always lies in 1..4.
			if (method < 1)
				method = 1;
			else if (method > 4)
				method = 4;
			this.testOptimizationMethod = method;
		}
		
		/// <summary> Returns the test optimization ratio.
		/// 
		/// </summary>
		/// <returns>The test optimization ratio.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public double GetTestOptimizationRatio()
		{
			return this.testOptimizationRatio;
		}
		
		/// <summary> Sets the test optimization ratio.
		///
		/// </summary>
		/// <param name="ratio">The ratio.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetTestOptimizationRatio(double ratio)
		{
			// The ratio is clamped into 0.0..1.0. For example, -0.5 becomes 0.0 and 1.5 becomes
			// 1.0.
			if (ratio < 0.0)
				ratio = 0.0;
			else if (ratio > 1.0)
				ratio = 1.0;
			this.testOptimizationRatio = ratio;
		}
		
		/// <summary> Tests whether the code was optimized.
		/// 
		/// </summary>
		/// <returns><code>true</code> if the code was optimized,
		/// <code>false</code> otherwise.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public bool HasValueOptimizationMethod()
		{
			// As with the test method, 1 is the default, and only 2 to 4 count as optimized.
			return this.valueOptimizationMethod != 1;
		}
		
		/// <summary> Returns the value optimization method.
		/// 
		/// </summary>
		/// <returns>The value optimization method.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public int GetValueOptimizationMethod()
		{
			return this.valueOptimizationMethod;
		}
		
		/// <summary> Sets the value optimization mode.
		///
		/// </summary>
		/// <param name="method">The mode.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetValueOptimizationMethod(int method)
		{
			// This uses the same clamp to 1..4 as SetTestOptimizationMethod.
			if (method < 1)
				method = 1;
			else if (method > 4)
				method = 4;
			this.valueOptimizationMethod = method;
		}
		
		/// <summary> Returns the value optimization ratio.
		/// 
		/// </summary>
		/// <returns>The value optimization ratio.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public double GetValueOptimizationRatio()
		{
			return this.valueOptimizationRatio;
		}
		
		/// <summary> Sets the value optimization ratio.
		///
		/// </summary>
		/// <param name="ratio">The ratio.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetValueOptimizationRatio(double ratio)
		{
			// This uses the same clamp to 0.0..1.0 as the test optimization ratio.
			if (ratio < 0.0)
				ratio = 0.0;
			else if (ratio > 1.0)
				ratio = 1.0;
			this.valueOptimizationRatio = ratio;
		}
		
		/// <summary> Tests whether the code is structural.
		/// 
		/// </summary>
		/// <returns><code>true</code> if the code is structural,
		/// <code>false</code> otherwise.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public bool IsStructural()
		{
			return this.structural;
		}
		
		/// <summary> Specifies whether the code is structural.
		///
		/// </summary>
		/// <param name="mode"><code>true</code> if the code is structural,
		/// <code>false</code> otherwise.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetStructural(bool mode)
		{
			this.structural = mode;
			// Turning structural mode on also sets the test optimization method to 3. Turning it
			// off leaves the method as it was, so a caller that wants another method must set it
			// after this call.
			if (mode)
				SetTestOptimizationMethod(3);
		}
		
		/// <summary> Sets the code structural.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetStructural()
		{
			// This is the same as SetStructural(true), so it also sets the test method to 3.
			SetStructural(true);
		}
		
		/// <summary> Returns the name of the custom test comparator class.
		/// 
		/// </summary>
		/// <returns>The name of the custom test comparator class.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public System.String GetCustomTestComparatorClassName()
		{
			return this.customTestComparatorClassName;
		}
		
		/// <summary> Sets the name of custom test comparator class.
		/// 
		/// </summary>
		/// <param name="className">The name of the class.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetCustomTestComparatorClassName(System.String className)
		{
			this.customTestComparatorClassName = className;
		}
		
		/// <summary> Returns the custom test comparator.
		/// 
		/// </summary>
		/// <returns>The custom test comparator.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public IlrTestingExpressionComparator GetCustomTestComparator()
		{
			// With no class name set, no comparator is created, and the result is null.
			if (this.customTestComparatorClassName != null)
			{
				try
				{
					// The type is resolved by name and a new instance is built through its
					// parameterless constructor, so each call returns a different object.
					Type javaClass = Helper.GetNativeType(this.customTestComparatorClassName);
                    Type[] argTypeArray = new Type[0];
                    System.Reflection.ConstructorInfo constructor = Helper.GetConstructor(javaClass, argTypeArray);
					System.Object[] argArray = new System.Object[0];
                    Object result = Helper.Invoke(constructor, argArray);
					// If the type cannot be found, has no parameterless constructor, throws while
					// being constructed, or is not an IlrTestingExpressionComparator, the catch
					// below ends the attempt, and the method returns null.
					return (IlrTestingExpressionComparator) result;
				}
				catch (System.Exception)
				{
				}
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public bool HasDebug()
		{
			return this.debug;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetDebug(bool mode)
		{
			this.debug = mode;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetDebug()
		{
			SetDebug(true);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public bool HasRuntimeDebug()
		{
			return this.runtimeDebug;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetRuntimeDebug(bool mode)
		{
			this.runtimeDebug = mode;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetRuntimeDebug()
		{
			SetRuntimeDebug(true);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public bool HasTraceDirectory()
		{
			// Only null means that no trace directory is set.
			return this.traceDirectory != null;
		}
		
		/// <summary> Returns the trace directory for the engine.
		/// 
		/// </summary>
		/// <returns>The trace directory for the engine.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public System.String GetTraceDirectory()
		{
			return this.traceDirectory;
		}
		
		/// <summary> Sets the trace directory for the engine.
		/// 
		/// </summary>
		/// <param name="name">The name of the trace directory.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetTraceDirectory(System.String name)
		{
			this.traceDirectory = name;
		}
		
		/// <summary> Returns the name of the file where generated code will be saved.
		/// 
		/// </summary>
		/// <returns>The name of the file where generated code will be saved.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public System.String GetCompiledTaskFileName()
		{
			return this.compiledTaskFileName;
		}
		
		/// <summary> Sets the name of the file where generated code will be saved.
		/// 
		/// </summary>
		/// <param name="name">The name of the file.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetCompiledTaskFileName(System.String name)
		{
			this.compiledTaskFileName = name;
		}
		
		/// <summary> Returns the code density in the engine.
		/// 
		/// </summary>
		/// <returns>The code density in the engine.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public double GetCodeDensity()
		{
			return this.codeDensity;
		}
		
		/// <summary> Sets the code density in the engine.
		/// 
		/// </summary>
		/// <param name="density">The code density in the engine.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]  // Obsolete
        public void  SetCodeDensity(double density)
		{
			// Density is clamped into 0.1..2.0. For example, 0.05 becomes 0.1 and 3.0 becomes 2.0.
			// The default of 1 lies inside this range.
			if (density < 0.1)
				density = 0.1;
			else if (density > 2.0)
				density = 2.0;
			this.codeDensity = density;
		}
	}
}
