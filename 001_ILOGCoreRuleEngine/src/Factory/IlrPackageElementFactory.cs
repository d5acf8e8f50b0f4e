/*
 * Presents a package factory that answers rule, variable, task and function lookups from two
 * sources: a parent package factory and a package element, both supplied through setters after
 * construction. Single-item lookups ask the parent factory first and fall back to the element only
 * when that answer is null. Variable and function-match queries instead combine both sources into
 * a new list. Either source may be unset, and lookups skip whichever one is null.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// Adds no state beyond the two sources; the base constructor receives the reflect object and
    /// name unchanged.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrPackageElementFactory : IlrPackageFactory
    {
        /// <summary>
        /// The first source every lookup consults; while it is null, lookups fall through to the
        /// element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPackageFactory packageFactory;
        /// <summary>
        /// The second source, consulted after the factory or in its place.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPackageElement packageElement;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackageElementFactory(IlrReflect reflect, String name)
            : base(reflect, name)
        {
        }
        /// <summary>
        /// Neither setter checks its argument, and lookups read the fields on each call, so a later
        /// set changes every later lookup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPackageFactory(
            IlrPackageFactory packageFactory)
        {
            this.packageFactory = packageFactory;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackageFactory GetPackageFactory()
        {
            return packageFactory;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPackageElement(IlrPackageElement packageElement)
        {
            this.packageElement = packageElement;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public IlrPackageElement GetPackageElement()
        {
            return packageElement;
        }
        /// <summary>
        /// The factory's answer wins: if both sources define a rule of this name, the element's
        /// rule is never returned. The result is null when neither source finds it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public IlrRuleElement GetRuleElement(String ruleName)
        {
            IlrRuleElement res = null;
            if (this.packageFactory != null)
            {
                res = this.packageFactory.GetRuleElement(ruleName);
            }
            if (res == null && this.packageElement != null)
            {
                res = this.packageElement.GetRuleElement(ruleName);
            }
            return res;
        }
        /// <summary>
        /// The element is consulted only when the factory's result is null. An empty but non-null
        /// list from the factory is returned as is, so the element's rules stay hidden. The result
        /// is null when neither source yields a list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public IList GetRuleElements()
        {
            IList res = null;
            if (this.packageFactory != null)
            {
                res = this.packageFactory.GetRuleElements();
            }
            if (res == null && this.packageElement != null)
            {
                res = this.packageElement.GetRuleElements();
            }
            return res;
        }
        /// <summary>
        /// Unlike the lookups above, this merges both sources rather than falling back. It builds a
        /// new list on every call, with the factory's variables first, and returns an empty list
        /// when neither source is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public ArrayList GetVariables()
        {
            ArrayList res = new ArrayList();
            if (this.packageFactory != null)
            {
                Collections.AddAll(this.packageFactory.GetVariables(), res);
            }
            if (this.packageElement != null)
            {
                Collections.AddAll(this.packageElement.GetVariables(), res);
            }
            return res;
        }
        /// <summary>
        /// Uses the same factory-first, null-fallback order as GetRuleElement.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public IlrVariableElement GetVariableElement(String name)
        {
            IlrVariableElement res = null;
            if (this.packageFactory != null)
            {
                res = this.packageFactory.GetVariableElement(name);
            }
            if (res == null && this.packageElement != null)
            {
                res = this.packageElement.GetVariableElement(name);
            }
            return res;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public IlrTaskElement GetTaskElement(String name)
        {
            IlrTaskElement res = null;
            if (this.packageFactory != null)
            {
                res = this.packageFactory.GetTaskElement(name);
            }
            if (res == null && this.packageElement != null)
            {
                res = this.packageElement.GetTaskElement(name);
            }
            return res;
        }
        /// <summary>
        /// Uses the regular match kind for the three-argument overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public ArrayList GetMatchingFunctions(
            String name, IlrReflectClass[] args)
        {
            return GetMatchingFunctions(name, args, IlrReflectArgument.MatchKind.REGULAR);
        }
        /// <summary>
        /// Concatenates the matches from both sources, factory first, without removing functions
        /// that appear in both.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public ArrayList GetMatchingFunctions(
            String name, IlrReflectClass[] args,
            IlrReflectArgument.MatchKind matchKind)
        {
            ArrayList res = new ArrayList();
            if (this.packageFactory != null)
            {
                res.AddRange(this.packageFactory.GetMatchingFunctions(
                    name, args, matchKind));
            }
            if (this.packageElement != null)
            {
                res.AddRange(this.packageElement.GetMatchingFunctions(
                    name, args, matchKind));
            }
            return res;
        }
        /// <summary>
        /// Returns the factory's match when it has one and asks the element only otherwise.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public IlrFunctionElement GetMatchingFunctionElement(
            String name, IlrReflectClass[] args)
        {
            IlrFunctionElement res = null;
            if (this.packageFactory != null)
            {
                res = this.packageFactory.GetMatchingFunctionElement(
                    name, args);
            }
            if (res == null && this.packageElement != null)
            {
                res = this.packageElement.GetMatchingFunctionElement(
                    name, args);
            }
            return res;
        }

        /// <summary>
        /// When a factory is set, its answer decides and the element is not asked at all.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public bool IsDefaultPackage()
        {
            if (this.packageFactory != null)
            {
                return this.packageFactory.IsDefaultPackage();
            }
            return this.packageElement.IsDefaultPackage();
        }
    }
}
