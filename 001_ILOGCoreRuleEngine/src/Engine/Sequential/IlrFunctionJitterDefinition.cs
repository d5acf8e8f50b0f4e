namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Factory;

    /// <summary>
    /// Class IlrFunctionJitterDefinition
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrFunctionJitterDefinition : IlrActionRunnerDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IlrFunctionJitterDefinition"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrFunctionJitterDefinition()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IlrFunctionJitterDefinition"/> class.
        /// </summary>
        /// <param name="contextClass">The context class.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionJitterDefinition(IlrReflectClass contextClass)
            : base(contextClass)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IlrFunctionJitterDefinition"/> class.
        /// </summary>
        /// <param name="contextClass">The context class.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="functions">The functions.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionJitterDefinition(IlrReflectClass contextClass, IlrRhsBind[] variables, IlrFunction[] functions)
            : this(contextClass)
        {
            // Variables are added before functions, and both are added after the base constructor
            // has stored the context class.
            this.AddVariables(variables);
            this.AddFunctions(functions);
        }
    } // end of class IlrFunctionJitterDefinition
} // end of namespace ILOG.CoreRuleEngine.Engine.Sequential
