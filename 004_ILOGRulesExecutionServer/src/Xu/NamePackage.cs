namespace ILOG.Rules.ExecutionServer.Xu
{
    /// <summary>
    /// Name, package and decision table flag of one rule, used to list rules that did not fire in
    /// the trace.
    /// </summary>
    public class NamePackage
    {
        /// <summary>
        /// Public constructor of NamePackage
        /// </summary>
        /// <param name="name">Rule Name</param>
        /// <param name="package">Package Name</param>
        /// <param name="decisionTable">Whether the rule is generated from a decision table or not</param>
        public NamePackage(string name, string package, bool decisionTable)
        {
            this.Name = name;
            this.Package = package;
            this.DecisionTable = decisionTable;
        }

        /// <summary>
        /// Gets or sets the Name of the rule wrapped by this NamePackage 
        /// </summary>
        public string Name
        {
            get; set; 
        }

        /// <summary>
        /// Gets or sets the Package name of the rule wrapped by this NamePackage
        /// </summary>
        public string Package
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets whether the rule is a Decision table generated rule 
        /// </summary>
        public bool DecisionTable
        {
            // When true, the not-fired entry for this rule gets a decision table element.
            get; set; 
        }
    }
}
