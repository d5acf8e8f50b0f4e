using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom.Util {


    /// <summary>
    /// Lookups and walks over model elements shared by the object models, their packages and the
    /// proxies: elements by name, classes by raw name and arity, names, type signatures.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrModelUtilities
    {
        /// <summary>C# type keywords and the .NET types they stand for.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly IDictionary DOTNET_SHORTNAME2FQN_MAP = new Hashtable();

        /// <summary>
        /// Empty: primitive types are filed and looked up under their full names (a C# keyword is
        /// first turned into the full name), so no full name is shortened.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly IDictionary DOTNET_FQN2SHORTNAME_MAP = new Hashtable();

        /// <summary>Java type names have no aliases: both Java maps stay empty.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly IDictionary JAVA_SHORTNAME2FQN_MAP = new Hashtable();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly IDictionary JAVA_FQN2SHORTNAME_MAP = new Hashtable();

        /// <summary>Orders model elements by name.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly IComparer ModelElementComparator = new NameComparer(false);

        /// <summary>Orders members by name, then by their parameter types.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly IComparer MemberWithParametersComparator = new NameComparer(true);

        static IlrModelUtilities()
        {
            string[] aliases = { "bool", "System.Boolean", "byte", "System.Byte", "sbyte", "System.SByte",
                "char", "System.Char", "decimal", "System.Decimal", "double", "System.Double",
                "float", "System.Single", "int", "System.Int32", "uint", "System.UInt32",
                "long", "System.Int64", "ulong", "System.UInt64", "short", "System.Int16",
                "ushort", "System.UInt16", "object", "System.Object", "string", "System.String" };
            for (int i = 0; i < aliases.Length; i += 2)
            {
                DOTNET_SHORTNAME2FQN_MAP[aliases[i]] = aliases[i + 1];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private class NameComparer : IComparer
        {
            private readonly bool withParameters;

            internal NameComparer(bool withParameters)
            {
                this.withParameters = withParameters;
            }

            public int Compare(object o1, object o2)
            {
                int res = String.CompareOrdinal(((IlrModelElement)o1).GetName(), ((IlrModelElement)o2).GetName());
                if (res != 0 || !withParameters)
                {
                    return res;
                }
                IList params1 = ((IlrMemberWithParameter)o1).GetParameters();
                IList params2 = ((IlrMemberWithParameter)o2).GetParameters();
                int n1 = (params1 == null) ? 0 : params1.Count;
                int n2 = (params2 == null) ? 0 : params2.Count;
                for (int i = 0; i < n1 && i < n2; i++)
                {
                    res = String.CompareOrdinal(
                        ((IlrParameter)params1[i]).GetParameterType().GetFullyQualifiedName(),
                        ((IlrParameter)params2[i]).GetParameterType().GetFullyQualifiedName());
                    if (res != 0)
                    {
                        return res;
                    }
                }
                return n1 - n2;
            }
        }

        /// <summary>
        /// Returns the first element of the list named name, or null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrModelElement GetModelElement(IList elements, string name)
        {
            if (elements != null)
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    IlrModelElement element = (IlrModelElement)elements[i];
                    if (element.GetName().Equals(name))
                    {
                        return element;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the element of the map (name to element) named name, or null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrModelElement GetModelElement(IDictionary elements, string name)
        {
            return (elements == null) ? null : (IlrModelElement)elements[name];
        }

        /// <summary>
        /// Advances the iterator to the next element named name and returns it, or null once the
        /// iterator is exhausted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrModelElement NextModelElement(IIterator iterator, string name)
        {
            while (iterator.HasNext())
            {
                IlrModelElement element = (IlrModelElement)iterator.Next();
                if (element != null && element.GetName().Equals(name))
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the attribute named name of the class or of one of its superclasses, or null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrAttribute GetAttribute(IlrClass clazz, string name)
        {
            return (IlrAttribute)NextModelElement(clazz.AllAttributes(), name);
        }

        /// <summary>
        /// Returns the class of the list whose raw name is rawClassName and which has
        /// numberOfTypeParameters type parameters (0 for a class that is not generic), or null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrClass GetGenericClass(IList classes, string rawClassName, int numberOfTypeParameters)
        {
            if (classes != null)
            {
                for (int i = 0; i < classes.Count; i++)
                {
                    IlrClass clazz = (IlrClass)classes[i];
                    IlrClass_Constants.IlrGenericClassInfo info = clazz.GetGenericInfo();
                    int count = (info == null) ? 0 : info.GetTypeParameters().Length;
                    if (count == numberOfTypeParameters && clazz.GetRawName().Equals(rawClassName))
                    {
                        return clazz;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Follows the dotted name from the namespace, one package or class a step. Returns null
        /// when a step is not found.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrNamespace GetClassOrPackage(IlrNamespace ns, string fullyQualifiedName)
        {
            return GetClassOrPackage(ns, fullyQualifiedName, false);
        }

        /// <summary>
        /// Like GetClassOrPackage, but a step that names no package or plain class may also name a
        /// generic class by its raw name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrNamespace GetGenericClassOrPackage(IlrNamespace ns, string fullyQualifiedName)
        {
            return GetClassOrPackage(ns, fullyQualifiedName, true);
        }

        private static IlrNamespace GetClassOrPackage(IlrNamespace ns, string fullyQualifiedName, bool generic)
        {
            string[] names = fullyQualifiedName.Split('.');
            for (int i = 0; i < names.Length && ns != null; i++)
            {
                IlrNamespace next = ns.GetNamespace(names[i]);
                if (next == null && generic)
                {
                    IList classes = ns.GetClasses();
                    for (int j = 0; classes != null && j < classes.Count && next == null; j++)
                    {
                        if (((IlrClass)classes[j]).GetRawName().Equals(names[i]))
                        {
                            next = (IlrClass)classes[j];
                        }
                    }
                }
                ns = next;
            }
            return ns;
        }

        /// <summary>
        /// The name of the element prefixed by the name of its enclosing namespace; elements of the
        /// default package have their plain name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string GetFullyQualifiedName(IlrModelElement element)
        {
            return Qualify(element.GetEnclosingNamespace(), element.GetName());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string GetFullyQualifiedRawName(IlrClass clazz)
        {
            return Qualify(clazz.GetEnclosingNamespace(), clazz.GetRawName());
        }

        private static string Qualify(IlrNamespace ns, string name)
        {
            if (ns == null || (ns is IlrBomPackage && ((IlrBomPackage)ns).IsDefaultPackage()))
            {
                return name;
            }
            return ns.GetFullyQualifiedName() + "." + name;
        }

        /// <summary>
        /// The number of "[]" suffixes of a type name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int GetArrayDepth(string name)
        {
            int depth = 0;
            for (int end = name.Length; end >= 2 && name[end - 2] == '[' && name[end - 1] == ']'; end -= 2)
            {
                depth++;
            }
            return depth;
        }

        /// <summary>
        /// Parses a comma-separated list of type names (which may themselves be generic) into the
        /// types of the model. Returns null when a name cannot be resolved.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrType[] ParseSignature(IlrObjectModel model, string signature)
        {
            ArrayList types = new ArrayList();
            int depth = 0, start = 0;
            for (int i = 0; i <= signature.Length; i++)
            {
                char c = (i == signature.Length) ? ',' : signature[i];
                if (c == '<')
                {
                    depth++;
                }
                else if (c == '>')
                {
                    depth--;
                }
                else if (c == ',' && depth == 0)
                {
                    IlrType type = model.MapNativeType(signature.Substring(start, i - start).Trim());
                    if (type == null)
                    {
                        return null;
                    }
                    types.Add(type);
                    start = i + 1;
                }
            }
            return (IlrType[])types.ToArray(typeof(IlrType));
        }

        /// <summary>
        /// All the packages nested, at any depth, in the default package of the model.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IIterator AllPackages(IlrObjectModel model)
        {
            return AllPackages(model.GetDefaultPackage());
        }

        /// <summary>
        /// All the packages nested, at any depth, in the package.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IIterator AllPackages(IlrBomPackage package)
        {
            ArrayList packages = new ArrayList();
            CollectPackages(package, packages);
            return new IteratorAdapter(packages.GetEnumerator());
        }

        private static void CollectPackages(IlrBomPackage package, IList result)
        {
            IList nested = package.GetNestedPackages();
            for (int i = 0; nested != null && i < nested.Count; i++)
            {
                result.Add(nested[i]);
                CollectPackages((IlrBomPackage)nested[i], result);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IIterator AllEnums(IlrObjectModel model)
        {
            return AllEnums(model.GetDefaultPackage());
        }

        /// <summary>
        /// The enums of the package and of the packages nested in it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IIterator AllEnums(IlrBomPackage package)
        {
            ArrayList enums = new ArrayList();
            ArrayList packages = new ArrayList();
            packages.Add(package);
            CollectPackages(package, packages);
            foreach (IlrBomPackage p in packages)
            {
                if (p.GetEnums() != null)
                {
                    enums.AddRange(p.GetEnums());
                }
            }
            return new IteratorAdapter(enums.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IIterator AllClasses(IlrObjectModel model)
        {
            return AllClasses(model.GetDefaultPackage());
        }

        /// <summary>
        /// The classes of the package and of the packages nested in it, with their nested classes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IIterator AllClasses(IlrBomPackage package)
        {
            ArrayList classes = new ArrayList();
            ArrayList packages = new ArrayList();
            packages.Add(package);
            CollectPackages(package, packages);
            foreach (IlrBomPackage p in packages)
            {
                CollectClasses(p.GetClasses(), classes);
            }
            return new IteratorAdapter(classes.GetEnumerator());
        }

        private static void CollectClasses(IList classes, IList result)
        {
            for (int i = 0; classes != null && i < classes.Count; i++)
            {
                result.Add(classes[i]);
                CollectClasses(((IlrClass)classes[i]).GetNestedClasses(), result);
            }
        }
    }
}
