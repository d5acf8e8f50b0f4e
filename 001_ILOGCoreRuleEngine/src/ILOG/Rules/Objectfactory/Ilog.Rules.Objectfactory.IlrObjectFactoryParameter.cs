namespace Ilog.Rules.Objectfactory
{
    /// <summary> Represents the definition of a parameters of a
    /// <code>IlrObjectFactorySignature</code>
    /// .
    /// </summary>
    public class IlrObjectFactoryParameter
    {
        /// <summary>  Constructor for a parameter. </summary>
        /// <param name="name">Parameter name.
        /// </param>
        /// <param name="className">Name of the class for value of this parameter.
        /// </param>
        /// <param name="mandatory">Indicates whether this parameter is optional.
        /// </param>
        public IlrObjectFactoryParameter(string name, string className, bool mandatory)
        {
            this.name = name;
            this.className = className;
            this.mandatory = mandatory;
        }

        private string name;

        /// <summary> Gets the name of value class for this parameter.
        /// 
        /// </summary>
        /// <returns> The name of the value class.
        /// </returns>
        public string GetClassName()
        {
            return className;
        }

        /// <summary> Sets the name of value class for this parameter.
        /// 
        /// </summary>
        /// <param name="className">The name of the value class.
        /// </param>
        public void SetClassName(string className)
        {
            this.className = className;
        }

        private string className;

        /// <summary> Gets the name of this parameter.
        /// 
        /// </summary>
        /// <returns> The parameter's name.
        /// </returns>
        public string GetName()
        {
            return name;
        }

        /// <summary> Sets the name of this parameter.
        /// 
        /// </summary>
        /// <param name="name">The parameter's name.
        /// </param>
        public void SetName(string name)
        {
            this.name = name;
        }

        private bool mandatory;

        /// <summary> Gets whether this parameter is optional.
        /// 
        /// </summary>
        /// <returns> <code>true</code> if this parameter is mandatory,
        /// <code>false</code> if it is optional.
        /// </returns>
        public bool IsMandatory()
        {
            return mandatory;
        }

        /// <summary> Sets whether this parameter is optional.
        /// 
        /// </summary>
        /// <param name="mandatory"><code>true</code> if this parameter is mandatory,
        /// <code>false</code> if it is optional.
        /// </param>
        public void SetMandatory(bool mandatory)
        {
            this.mandatory = mandatory;
        }
    }
}
