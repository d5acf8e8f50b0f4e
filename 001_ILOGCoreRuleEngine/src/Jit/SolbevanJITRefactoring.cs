/*
 * Records renames of packages and classes as two maps from old full names to new full names. A
 * class lookup checks the explicit class map first. Failing that, it parses the old name, looks up
 * its package in the package map and rebuilds the full name from the new package and the unchanged
 * simple name. A null result means neither map applies.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    using System;
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections.Generics;

    public class SolbevanJITRefactoring
    {
        public SolbevanJITRefactoring()
        {
            packageNameRefactorings = new Dictionary<string, string>();
            classNameRefactorings = new Dictionary<string, string>();
        }

        public Boolean IsEmpty()
        {
            return (!ExistsPackageNameRefactoring() && !ExistsClassNameRefactoring());
        }

        public Boolean ExistsPackageNameRefactoring()
        {
            return (packageNameRefactorings.Count != 0);
        }

        public String GetPackageNameRefactoring(String oldFullName)
        {
            // GetClassNameRefactoring treats a null result here as no package rename.
            return (String)packageNameRefactorings.Get(oldFullName);
        }

        public void PutPackageNameRefactoring(String oldFullName, String newFullName)
        {
            packageNameRefactorings.Put(oldFullName, newFullName);
        }

        public Boolean ExistsClassNameRefactoring()
        {
            return (classNameRefactorings.Count != 0);
        }

        public String GetClassNameRefactoring(String oldFullName)
        {
            String newFullName = (String)classNameRefactorings.Get(oldFullName);
            // An explicit class rename takes precedence over any rename of its package.
            if (newFullName != null)
            {
                return newFullName;
            }
            SolbevanJITParsedClassName cparsedname = SolbevanJITClassName.ParseFullName(oldFullName);
            String oldPackageName = SolbevanJITClassName.GetPackageName(cparsedname);
            // Only the class's exact package name is looked up, so a rename recorded for an
            // enclosing package does not apply here.
            String newPackageName = GetPackageNameRefactoring(oldPackageName);
            if (newPackageName == null)
            {
                return null;
            }
            String simpleName = SolbevanJITClassName.GetSimpleName(cparsedname);
            // The class keeps its simple name and is placed under the new package.
            return SolbevanJITClassName.GetFullName(newPackageName, simpleName);
        }

        public void PutClassNameRefactoring(String oldFullName, String newFullName)
        {
            classNameRefactorings.Put(oldFullName, newFullName);
        }
        private IDictionary<string, string> packageNameRefactorings;
        private IDictionary<string, string> classNameRefactorings;
    }

}
