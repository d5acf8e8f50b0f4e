using System;
using System.Collections;


//------------------------------------------------------------
// Summary : The deployment error table class
//------------------------------------------------------------
namespace ILOG.Rules.TeamServer
{
    /// <summary>
    /// Represent and define a collection of <code>DeploymentError</code>.
    /// </summary>
    /// <seealso cref="DeploymentError"/>
    public class DeploymentErrorCollection : CollectionBase
    {
        /// <summary>
        /// Internal, so only this assembly can create the collection and fill it.
        /// </summary>
        internal DeploymentErrorCollection()
        {
        }
        /// <summary>
        /// Adds an error as it comes from the deployment.
        /// </summary>
        /// <param name="error">DeploymentError.</param>
        internal void AddInternal(DeploymentError error)
        {
            // Adding through InnerList bypasses the OnInsert hook. This is the only way entries
            // get in; every public mutation through List or Clear throws NotSupportedException.
            InnerList.Add(error);
        }
        /// <summary>
        /// Returns the specified <code>DeploymentError</code> at an index, of 
        /// which index is the position in the collection.
        /// </summary>
        /// <param name="index">The position in the collection.</param>
        /// <returns>The specified <code>DeploymentError</code>.</returns>
        public DeploymentError this[int index]
        {
            get
            {
                // An index outside 0..Count-1 throws ArgumentOutOfRangeException.
                return (DeploymentError)List[index];
            }
        }
        /// <summary>
        /// Returns the index in the collection of the specified 
        /// <code>DeploymentError</code>.
        /// </summary>
        /// <param name="error">
        /// The specified <code>DeploymentError</code>.
        /// </param>
        /// <returns>Its index in the collection.</returns>
        public int IndexOf(DeploymentError error)
        {
            // Returns -1 when the error is absent. Matching uses the element's Equals.
            return List.IndexOf(error);
        }
        /// <summary>
        /// Quests for the specified <code>DeploymentError</code> in the collection.
        /// </summary>
        /// <param name="error">The specified <code>DeploymentError</code>.</param>
        /// <returns>
        /// A boolean; true if the specified <code>DeploymentError</code> is in 
        /// the collection.
        /// </returns>
        public bool Contains(DeploymentError error)
        {
            return List.Contains(error);
        }
        /// <summary>
        /// Copies the errors of the collection into an array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="index">The position in the array where copying starts.</param>
        public void CopyTo(DeploymentError[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Clears the <code>DeploymentErrorCollection</code>.
        /// <p> Throws a NotSupportedException has it is an invalid action.</p>
        /// </summary>
        protected override void OnClear()
        {
            // Recorded errors can never be removed, so an empty collection reliably means the
            // deployment succeeded.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Removes a <code>DeploymentError</code> at the specified position.
        /// <p> Throws a NotSupportedException has it is an invalid action.</p>
        /// </summary>
        /// <param name="index">The object position in the collection.</param>
        /// <param name="obj">The object.</param>
        protected override void OnRemove(int index, object obj)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Inserts a <code>DeploymentError</code> into the collection at 
        /// the specifed position.
        /// <p> Throws a NotSupportedException has it is an invalid action.</p>
        /// </summary>
        /// <param name="index">The object position in the collection.</param>
        /// <param name="obj">The object.</param>
        protected override void OnInsert(int index, object obj)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Replaces the <code>DeploymentError</code> at the specified position.
        /// <p> Throws a NotSupportedException has it is an invalid action.</p>
        /// </summary>
        /// <param name="index">The object position in the collection.</param>
        /// <param name="oldValue">The object being replaced.</param>
        /// <param name="newValue">The new object.</param>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            throw new NotSupportedException();
        }
    }
}
