using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections.Generics;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// This class represents a standard Rule Language class condition.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrClassCondition:IlrTestCondition
    {
		/// <summary>
		/// The enumerator is null unless SetEnumerator produced a non-null clause, so every reader
		/// below must check for null first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrInFromEnumerator enumerator;

        /// <summary>
        /// Constructs a new IlrClassCondition.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClassCondition()
        {
        }

        /// <summary>
        /// Returns the enumerator.
        /// </summary>
        /// <remarks>
        /// In order to get the enumerator clause, you can use the
        /// <see cref="IlrClassCondition.GetEnumeratorClause">GetEnumeratorClause</see>
        /// method.
        /// <para>
        /// The enumerator clause is a string describing both the value of the
        /// enumerator and the class in the format <code> "
        /// <i>Clause</i> " </code>.
        /// <br /> For example, if you have an enumerator variable on object
        ///  <code> Employee </code>named <code> aNewEmployee</code>
        /// , the clause will be <code> "aNewEmployee : new Employee()"</code>.
        /// </para>
        /// </remarks>
        /// <returns>An object of type IlrValue.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetEnumerator()
        {
            // When no enumerator is set this returns null rather than throwing.
            return enumerator != null?enumerator.GetValue():null;
        }

        /// <summary>
        /// Returns the clause.
        /// </summary>
        /// <returns>
        /// A string, specifying the clause.
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetEnumeratorClause()
        {
            // Returns null when no enumerator is set, matching GetEnumerator.
            return enumerator != null?enumerator.GetClause():null;
        }

        /// <summary>
        /// Sets the enumerator with the specified clause and value.
        /// </summary>
        /// <param name="clause">A string specifying the clause.</param>
        /// <param name="value_ren">An IlrValue specifying the value.
        /// This argument is mandatory for an enumerator initialization.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetEnumerator(string clause, IlrValue value_ren)
        {
            // The enumerator is built against clazz, so Init must already have run or the class
            // scope passed here is null.
            enumerator = new IlrInFromEnumerator(clazz, clause, value_ren);
            // An enumerator whose clause comes back null is dropped, so a later GetEnumerator or
            // GetEnumeratorClause reports no enumerator instead of a half-built one.
            if (enumerator.GetClause() == null) enumerator = null;
        }

        /// <summary>
        /// Returns the IlrFieldValue reference corresponding to
        /// the specified field name.
        /// </summary>
        /// <param name="fieldName">The name of the field.</param>
        /// <returns>
        /// An IlrFieldValue object containing the reference to the object field.
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFieldValue GetField(string fieldName)
        {
            // Each call wraps objectValue in a new IlrFieldValue; two calls with the same name
            // give two distinct objects, not a cached one.
            return new IlrFieldValue(objectValue, fieldName);
        }

        /// <summary>
        /// Binds a field of the object to a variable.
        /// </summary>
        /// <param name="name">A variable name.</param>
        /// <param name="fieldName">The name of the field to be assigned
        /// to the variable.</param>
        /// <returns>
        /// An IlrVariable object containing the reference of
        /// the binding between the variable and the field.
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrVariable BindField(System.String name, System.String fieldName)
        {
            // The field value is built on this condition's own object, so the variable is tied to
            // the object this condition matches.
            IlrFieldValue fieldValue = GetField(fieldName);
            IlrVariable variable = new IlrVariable(name, fieldValue);
            // The variable is registered on the condition before it is returned; calling this
            // twice with the same name adds two bindings.
            AddBinding(variable);
            return variable;
        }
    }
}
