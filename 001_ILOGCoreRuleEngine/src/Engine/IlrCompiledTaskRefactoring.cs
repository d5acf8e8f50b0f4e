using ILOG.J2CsMapping.Collections;
#pragma warning disable 108

namespace ILOG.CoreRuleEngine.Engine
{
    /// <summary>  Holds the package and class name refactorings that apply to a compiled rule task.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrCompiledTaskRefactoring

    {
        /// <summary>
        /// Maps old package names to new package names.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Hashtable packageNameRefactorings;
        /// <summary>
        /// Maps old class names to new class names.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Hashtable classNameRefactorings;
        /// <summary>  Constructor.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrCompiledTaskRefactoring()

        {
            // Both tables start empty and are never replaced, so the Exists and Get methods can
            // rely on them being non-null.
            packageNameRefactorings = new System.Collections.Hashtable();
            classNameRefactorings = new System.Collections.Hashtable();
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsEmpty()

        {
            // True only when both tables are empty; a single package or class entry makes the task
            // non-empty.
            return !ExistsPackageNameRefactoring() && !ExistsClassNameRefactoring();
        }

        // Check if some packages are refactored
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ExistsPackageNameRefactoring()
        {
            // Any entry counts, even one whose new name equals the old one or is null.
            return packageNameRefactorings.Count != 0;
        }

        /// <summary>
        /// Returns the old names only; an empty table gives a zero-length array, never null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string[] GetRefactoredPackageNames()
        {

            // The keys are copied into a ListSet before sizing the array, so the count and the
            // contents come from the same snapshot.
            ISet keySet = new ListSet(packageNameRefactorings.Keys);

            int count = ((System.Collections.ICollection)keySet).Count;
            string[] result = new string[count];
            // ToArray fills the pre-sized array; every key was stored as a string by
            // PutPackageNameRefactoring, so the cast to string[] holds.
            return (string[])Collections.ToArray((IExtendedCollection)keySet, result);
        }
        // Given an old package name, return the new one if package is moved,
        // null otherwise
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetPackageNameRefactoring(string oldFullName)

        {
            // A non-Hashtable IDictionary indexer returns null for a missing key, so an unknown
            // package name yields null rather than throwing.
            return (string)((System.Collections.IDictionary)packageNameRefactorings)[oldFullName];
        }

        // Add information about a package refactoring:
        // the given old package is refactored into the new one
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void PutPackageNameRefactoring(
            string oldFullName,
            string newFullName)

        {
            ((System.Collections.IDictionary)packageNameRefactorings)[oldFullName] = newFullName;
        }

        // Class name refactorings
        // Check if some classes are refactored

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ExistsClassNameRefactoring()
        {
            // Any entry counts, including one mapped to a null new name.
            return classNameRefactorings.Count != 0;
        }

        /// <summary>
        /// Returns the old class names; an empty table gives a zero-length array.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string[] GetRefactoredClassNames()
        {

            // Same snapshot-then-copy pattern as for packages; the order follows the Hashtable's
            // key enumeration, not insertion order.
            ISet keySet = new ListSet(classNameRefactorings.Keys);

            int count = ((System.Collections.ICollection)keySet).Count;
            string[] result = new string[count];
            // Keys are only ever added as strings by PutClassNameRefactoring, so the cast to
            // string[] holds.
            return (string[])Collections.ToArray((IExtendedCollection)keySet, result);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetClassNameRefactoring(string oldFullName)

        {
            // Returns null when the class has no recorded refactoring, since the Hashtable indexer
            // gives null for absent keys.
            return (string)((System.Collections.IDictionary)classNameRefactorings)[oldFullName];
        }

        // Add information about a class refactoring:
        // the given old class is refactored into the new one
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void PutClassNameRefactoring(
            string oldFullName,
            string newFullName)

        {
            ((System.Collections.IDictionary)classNameRefactorings)[oldFullName] = newFullName;
        }
    }
}
