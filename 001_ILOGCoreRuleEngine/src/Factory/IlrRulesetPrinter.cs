/*
 * Wraps a rule writer so that a ruleset factory can be printed as text. Begin must run first: it
 * stores the factory and its reflect classes, which GetImportPackages and the print methods read,
 * and it has the writer work out conflicting classes from that same class list. End drops both
 * references and tells the writer to finish its imports. Each print method hands one ruleset
 * element to the shared writer. When indent is false, the method first lowers the writer's indent
 * count.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRulesetPrinter
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRuleWriter ruleWriter;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRulesetFactory ruleset;
        /// <summary>
        /// Reflect classes taken from the factory in Begin. The field is null before Begin and
        /// after End, so GetImportPackages only works between those two calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList classes;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetPrinter(System.IO.TextWriter writer)
        {
            ruleWriter = new IlrRuleWriter(writer);
        }

        /// <summary>
        /// Must be called before PrintProperties, the Print methods and GetImportPackages, because
        /// they all read the ruleset and class list stored here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Begin(IlrRulesetFactory factory)
        {
            ruleset = factory;
            classes = factory.GetReflectClasses();
            ruleWriter.ComputeConflictClasses(classes);
        }

        /// <summary>
        /// Clears what Begin stored. Begin has to run again before the class list or ruleset is
        /// read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void End()
        {
            ruleset = null;
            classes = null;
            ruleWriter.EndImports();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRuleWriter GetRuleWriter()
        {
            return ruleWriter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetImportPackages()
        {
            IList packages = new ArrayList();
            // The set starts out holding null, "java.lang" and "ilog.rules", so those are never
            // returned. For classes in packages "a", "java.lang", "a" and "b", the result is {"a",
            // "b"}, in first-seen order.
            ISet set = new HashedSet();
            ILOG.J2CsMapping.Collections.Collections.Add(set, null);
            ILOG.J2CsMapping.Collections.Collections.Add(set, "java.lang");
            ILOG.J2CsMapping.Collections.Collections.Add(set, "ilog.rules");
            {
                int count = classes.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrReflectClass klass = ((IlrReflectClass)classes[i]);
                    string p = klass.GetPackageName();
                    if (!ILOG.J2CsMapping.Collections.Collections.Contains(p, set))
                    {
                        ILOG.J2CsMapping.Collections.Collections.Add(packages, p);
                        ILOG.J2CsMapping.Collections.Collections.Add(set, p);
                    }
                }
            }
            string[] values = (string[])(Array)ILOG.J2CsMapping.Collections.Collections.ToArray(packages, new string[packages.Count]);
            return values;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintProperties()
        {
            ruleWriter.PrintRulesetHeader(ruleset);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintInitialActions(bool indent)
        {
            IlrPackageFactory pkg = ruleset.defaultPackage;
            // When the default package has no initial actions, nothing is printed and the indent
            // is left unchanged.
            if (pkg.initialRuleActions == null)
            {
                return;
            }
            // With indent false, the writer's indent count drops by 2 before printing and is not
            // raised again here. The change therefore stays on the shared writer for later calls.
            if (!indent)
            {
                ruleWriter.indentNumber -= 2;
            }
            ruleWriter.PrintInitialRule(pkg.initialRuleActions);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintFunction(IlrFunctionFactory function, bool indent)
        {
            // Same indent handling as PrintInitialActions: the decrement of 2 is not undone after
            // printing.
            if (!indent)
            {
                ruleWriter.indentNumber -= 2;
            }
            ruleWriter.Print(function);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintRule(IlrRuleFactory rule, bool indent)
        {
            if (!indent)
            {
                ruleWriter.indentNumber -= 2;
            }
            ruleWriter.Print(rule);
        }
    }
}
