/*
 * Lazily builds and caches lookup tables for the members of one IlrClass, then answers lookups for
 * fields, component properties, indexed properties, constructors, methods and operators by name,
 * signature or argument types. Every lookup by argument types works the same way: it gathers the
 * candidates that match, returns a lone candidate directly, and otherwise returns the first one
 * that reports itself most specific among them, or null. Method arrays are computed per name on
 * first request and kept in a name-keyed table. Each method array merges the class's own methods
 * with those obtained from each superclass's own GetAllMethods. When an interface finds no
 * matching method or indexer, it retries on the object model's object class. The cache-filling
 * methods marked Synchronized lock on this instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Util;
namespace ILOG.CoreRuleEngine.Factory
{

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrXomMemberCache
	{

	    #region Constructor

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrXomMemberCache(IlrClass clazz)
	    {
	        // The class whose members are looked up; every cache field starts null and is filled
	        // on first use.
	        this.clazz = clazz;
	    }

	    #endregion

	    #region Getters

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectField GetField(String fieldName)
	    {
	        // Fills the name-keyed field table once; the lookup is then a plain dictionary read by
	        // name.
	        ComputeAllFields();
	        return (IlrReflectField)Collections.Get(allFields, fieldName);
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectComponentProperty GetReflectComponentProperty(String propName) 
	    {
	        ComputeAllProperties();
	        return (IlrReflectComponentProperty) Collections.Get(allProperties, propName);
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectIndexedComponentProperty GetIndexedComponentProperty(String name, IlrReflectClass[] args) 
	    {
	        // With zero candidates the loop below never runs and null is returned. With one
	        // candidate it is returned without a specificity check. With two or more, the first
	        // that is most specific among them wins, and null means none was.
	        IList indexedComponentProperties = GetIndexedComponentProperties(name, args);
	        int size = indexedComponentProperties.Count;
	        if (size == 1) 
	        {
	            return (IlrReflectIndexedComponentProperty)indexedComponentProperties[0];
	        }
			for (int i = 0; i < size; i++)
			{
				IlrReflectIndexedComponentProperty p = (IlrReflectIndexedComponentProperty)indexedComponentProperties[i];
				if (p.IsMostSpecific(indexedComponentProperties)) 
				{
					return p;
				}
			}
	        return null;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectConstructor GetConstructor(IlrReflectClass[] args, IlrReflectArgument.MatchKind matchKind) 
	    {
	        IList constructors = GetConstructors(args, matchKind);
	        int size = constructors.Count;
	        // An explicit empty check; GetMethod and GetIndexedComponentProperty reach null
	        // through an empty loop instead.
	        if (size == 0) 
	        {
	            return null;
	        }
	        if (size == 1) 
	        {
	            return (IlrReflectConstructor)constructors[0];
	        }
			for (int i = 0; i < size; i++)
			{
				IlrReflectConstructor c = (IlrReflectConstructor)constructors[i];
				if (c.IsMostSpecific(constructors, matchKind)) 
				{
					return c;
				}
			}
	        return null;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectConstructor GetDefaultConstructor() 
	    {
	        // Returns the first constructor, in cached order, whose argument carries zero types.
	        IlrReflectConstructor[] ctors = GetAllConstructors();
	        int size = ctors.Length;
	        for (int i = 0; i < size; i++) 
	        {
	            if (ctors[i].GetArgument().types.Length == 0) 
	            {
	                return ctors[i];
	            }
	        }
	        return null;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectConstructor GetConstructor(String signature) 
	    {
	        // Matches by exact string equality against each constructor's own signature, so
	        // formatting must be identical.
	        IlrReflectConstructor[] ctors = GetAllConstructors();
	        int size = ctors.Length;
	        for (int i = 0; i < size; i++) 
	        {
	            if (ctors[i].GetSignature().Equals(signature)) 
	            {
	                return ctors[i];
	            }
	        }
	        return null;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectMethod GetMethod(String name, IlrReflectClass[] args, IlrReflectArgument.MatchKind matchKind) 
	    {
	        IList methods = GetMethods(name, args, matchKind);
	        int size = methods.Count;
	        if (size == 1) 
	        {
	            return (IlrReflectMethod)methods[0];
	        }
	        for (int i = 0; i < size; i++) 
	        {
	            IlrReflectMethod m = (IlrReflectMethod)methods[i];
	            if (m.IsMostSpecific(methods, matchKind)) 
				{
	                return m;
	            }
	        }
	        return null;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectMethod GetMethod(String name, IlrReflectClass[] args, IlrReflectClass[] typeArgs, IlrReflectArgument.MatchKind matchKind) 
	    {
	        // Only methods with generic info are considered here; non-generic overloads of the
	        // name are ignored. Each one is bound to typeArgs and kept only when the bound form
	        // also matches args. For example, if two generic methods bind but only one matches
	        // args, that one is returned directly.
	        IlrReflectMethod[] methods = GetAllMethods(name);
			IList boundedGenericMethods = new ArrayList();
	        int len = methods.Length;
	        for (int i = 0; i < len; i++) 
	        {
	            IlrMethod method = methods[i];
				if (method.GetGenericInfo() != null)
				{
					IlrReflectMethod bound = (IlrReflectMethod)method.GetGenericInfo().BindGenericParameters(typeArgs);
					if (bound != null && bound.Match(args, matchKind) != null)
					{
						Collections.Add(boundedGenericMethods, bound);
					}
				}
	        }
			len = boundedGenericMethods.Count;
			if (len == 1)
			{
				return (IlrReflectMethod)boundedGenericMethods[0];
			}
	        for (int i = 0; i < len; i++) 
	        {
				IlrReflectMethod m = (IlrReflectMethod)boundedGenericMethods[i];
				if (m.IsMostSpecific(boundedGenericMethods, matchKind))
				{
					return m;
				}
	        }
	        return null;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectMethod GetMethod(String name, String signature)
	    {
	        // Non-generic methods are compared against the signature first, and generic ones are
	        // set aside. Only if no exact match is found is the signature parsed into types, which
	        // are then used as type arguments to bind each generic candidate in turn.
	        IlrReflectMethod[] methods = GetAllMethods(name);
	        // We accumulate generic methods here
	        IList genericMethods = null;
	        int size = methods.Length;
	        for (int i = 0; i < size; i++)
	        {
	            if (methods[i].GetGenericInfo() != null)
	            {
	                if (genericMethods == null)
	                {
	                    genericMethods = new ArrayList();
	                }
	                Collections.Add(genericMethods, methods[i]);
					// Generic methods skip the signature comparison; they are resolved only after
					// all non-generic ones fail.
					continue;
	            }
	            if (methods[i].GetSignature().Equals(signature))
	            {
	                return methods[i];
	            }
	        }
	        if (genericMethods != null)
	        {
	            IlrType[] typeArgs = IlrModelUtilities.ParseSignature((IlrMutableObjectModel)clazz.GetObjectModel(), signature);
	            // A signature that cannot be parsed ends the lookup with null, even when generic
	            // candidates exist.
	            if (typeArgs == null)
	            {
	                return null;
	            }
	            int nb = genericMethods.Count;
				for (int i = 0; i < nb; i++) 
				{
					IlrMethod method = (IlrMethod)genericMethods[i];
					// The first generic method that accepts the parsed types is returned; its
					// argument types are not checked further.
					IlrMethod mt = method.GetGenericInfo().BindGenericParameters(typeArgs);
					if (mt != null) 
					{
						return (IlrReflectMethod)mt;
					}
				}
	        }
	        return null;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectMethod GetOperator(String name, IlrReflectClass[] args, IlrReflectArgument.MatchKind matchKind)
	    {
	        // Candidates come only from methods of this name that are operators, each already
	        // passed through Match.
	        IList operators = GetOperators(name, args, matchKind);
	        int size = operators.Count;
	        if (size == 0)
	        {
	            return null;
	        }
	        if (size == 1)
	        {
	            return (IlrReflectMethod)operators[0];
	        }
	        for (int i = 0; i < size; i++)
	        {
	            IlrReflectMethod m = (IlrReflectMethod)operators[i];
	            if (m.IsMostSpecific(operators, matchKind))
	            {
	                return m;
	            }
	        }
	        return null;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public IlrReflectField[] GetAllFields()
	    {
	        // Not cached: it walks all attributes on every call and never reads allFields.
	        // Abstract attributes are held back for later. A restriction is kept only if it has an
	        // origin attribute, and a concrete attribute is kept only if it has not already been
	        // recorded as the origin of an earlier restriction, so iteration order matters.
	        IList noInheritFields = new ArrayList();
	        IList abstractFields = new ArrayList();
	        IIterator iterator = clazz.AllAttributes();
	        ISet fieldNames = new HashedSet();
	        ISet originObjects = new HashedSet();
	        while (iterator.HasNext())
	        {
				IlrAttribute field = (IlrAttribute)iterator.Next();
	            if (field.IsAbstract())
	            {
	                Collections.Add(abstractFields, field);
	            }
	            else if (field.IsRestriction())
	            {
					// A restriction whose origin attribute is null falls through both branches and
					// is not returned.
					IlrAttribute originAttribute = field.GetOriginAttribute();
					if (originAttribute != null)
	                {
	                    if (!Collections.Contains(field, originObjects))
	                    {
	                        Collections.Add(noInheritFields, field);
	                        Collections.Add(fieldNames, field.GetName());
	                    }
	                    // The origin is recorded even when the restriction itself was skipped, so
	                    // it hides a later occurrence of that origin attribute.
	                    Collections.Add(originObjects, originAttribute);
	                }
	            }
	            else
	            {
	                if (!Collections.Contains(field, originObjects))
	                {
	                    Collections.Add(noInheritFields, field);
	                    Collections.Add(fieldNames, field.GetName());
	                }
	            }
	        }
	        // Fast path: with no abstract attributes, the kept list is returned as is.
	        if (abstractFields.Count == 0)
	        {
				IlrReflectField[] field1 = new IlrReflectField[noInheritFields.Count];
				Collections.ToArray(noInheritFields, field1);
				return field1;
	        }
	        IList abstractFieldsToReturn = new ArrayList();
	        // An abstract attribute is added only when no kept attribute and no earlier abstract
	        // one has its name. For example, a concrete "x" plus an abstract "x" yields only the
	        // concrete one.
	        for (int i = 0; i < abstractFields.Count; i++)
	        {
				IlrAttribute field = (IlrAttribute)abstractFields[i];
	            if (!Collections.Contains(field.GetName(), fieldNames))
	            {
	                Collections.Add(abstractFieldsToReturn, field);
	                Collections.Add(fieldNames, field.GetName());
	            }
	        }
			// The result lists kept attributes first and accepted abstract ones after them.
			IlrReflectField[] fields = new IlrReflectField[noInheritFields.Count + abstractFieldsToReturn.Count];
			Collections.ToArray(noInheritFields, fields);
	        for (int i = 0; i < abstractFieldsToReturn.Count; i++)
	        {
	            fields[noInheritFields.Count + i] = (IlrReflectField)abstractFieldsToReturn[i];
	        }
	        return fields;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
	    public IlrReflectComponentProperty[] GetAllProperties()
	    {
	        // Not cached and not filtered by name, unlike ComputeAllProperties, which keeps only
	        // the first property per name.
	        IList reflectComponentProperties = new ArrayList();
	        IIterator iterComp = clazz.AllComponentProperties();
	        while (iterComp.HasNext())
	        {
	            Collections.Add(reflectComponentProperties, iterComp.Next());
	        }
	        IlrReflectComponentProperty[] properties = new IlrReflectComponentProperty[reflectComponentProperties.Count];
	        Collections.ToArray(reflectComponentProperties, properties);
	        return properties;
	    }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public IlrReflectMethod[] GetAllMethods(String name)
		{
			IlrReflectMethod[] methods;
			// The table is created on the first call. A missing name falls through to computation,
			// and the result is stored under that name.
			if (allMethods == null)
			{
				allMethods = new Hashtable();
				methods = null;
			}
			else
			{
				methods = (IlrReflectMethod[])Collections.Get(allMethods, name);
			}
			if (methods == null)
			{
				// ComputeAllMethods returns an empty array rather than null when nothing is found,
				// so an unknown name is cached and not recomputed. Callers receive the same shared
				// array instance.
				methods = ComputeAllMethods(name);
				Collections.Put(allMethods, name, methods);
			}
			return methods;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    public IlrReflectConstructor[] GetAllConstructors()
	    {
	        // Constructors are computed once; a class without a constructor list gets the shared
	        // empty array.
	        if (allConstructors == null)
	        {
	            allConstructors = ComputeAllConstructors();
	        }
	        return allConstructors;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
	    public IlrReflectMethod[] GetAllOperators(String name)
	    {
	        // When every method of the name is an operator (including the empty case), the cached
	        // array itself is returned. Otherwise a new array holding only the operators is built.
	        IlrReflectMethod[] methods = GetAllMethods(name);
	        bool onlyOp = true;
			int mnb;
			for (mnb = 0; mnb < methods.Length; mnb++)
	        {
	            if (!methods[mnb].IsOperator())
	            {
	                onlyOp = false;
					break;
	            }
	        }
	        if (onlyOp)
	        {
	            return methods;
	        }
	        IList operators = new ArrayList();
	        for (int i = 0; i < methods.Length; i++)
	        {
	            if (methods[i].IsOperator())
	            {
	                Collections.Add(operators, methods[i]);
	            }
	        }
	        IlrReflectMethod[] res =  new IlrReflectMethod[operators.Count];
	        Collections.ToArray(operators, res);
	        return res;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
	    public IlrReflectIndexedComponentProperty[] GetAllIndexedProperties()
	    {
			// Built once. An indexer is skipped when one with the same name and a matching
			// argument is already listed, so the first occurrence in iteration order wins.
			if (allIndexedProperties == null)
			{
				IList indexedComponentProperties = new ArrayList();
				IIterator iterator = clazz.AllIndexedComponentProperties();
				while (iterator.HasNext())
				{
					IlrReflectIndexedComponentProperty icp = (IlrReflectIndexedComponentProperty)iterator.Next();
					if (!Contains(indexedComponentProperties, icp))
					{
						Collections.Add(indexedComponentProperties, icp);
					}
				}
				allIndexedProperties = new IlrReflectIndexedComponentProperty[indexedComponentProperties.Count];
				Collections.ToArray(indexedComponentProperties, allIndexedProperties);
			}
	        return allIndexedProperties;
	    }

	    #endregion

	    #region Private pipeline for getters

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IList GetConstructors(IlrReflectClass[] argumentTypes, IlrReflectArgument.MatchKind matchKind)
	    {
	        // Filters all cached constructors by argument match; the constructor objects
	        // themselves are collected.
	        IlrReflectConstructor[] constructors = GetAllConstructors();
	        IList result = new ArrayList();
	        int nb = constructors.Length;
	        for (int i = 0; i < nb; i++)
	        {
	            if (constructors[i].GetArgument().Match(argumentTypes, matchKind))
	            {
	                Collections.Add(result, constructors[i]);
	            }
	        }
	        return result;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IlrReflectConstructor[] ComputeAllConstructors()
	    {
	        // A null list maps to the shared empty array so that callers can index and loop
	        // without null checks.
	        IList constructors = clazz.GetConstructors();
			if (constructors == null)
			{
				return NO_CONSTRUCTORS;
			}
	        int size = constructors.Count;
	        IlrReflectConstructor[] reflectConstructors = new IlrReflectConstructor[size];
	        for (int i = 0; i < size; ++i)
	        {
	            reflectConstructors[i] = (IlrReflectConstructor) constructors[i];
	        }
	        return reflectConstructors;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IList GetMethods(String name, IlrReflectClass[] argumentTypes, IlrReflectArgument.MatchKind matchKind)
	    {
	        // Searches this class first. Only when nothing matches and the class is an interface
	        // other than the object class itself are the object class's methods tried, with
	        // results added to the same list.
	        IlrReflectMethod[] methods = GetAllMethods(name);
	        IList result = new ArrayList();
	        AddMatchMethods(argumentTypes, matchKind, result, methods);
	        if (result.Count == 0)
	        {
	            if (clazz.IsInterface())
	            {
					IlrReflectClass ro = (IlrReflectClass)clazz.GetObjectModel().GetObjectClass();
	                if (!Object.ReferenceEquals(clazz, ro))
	                {
	                    methods = ro.GetAllMethods(name);
	                    AddMatchMethods(argumentTypes, matchKind, result, methods);
	                }
	            }
	        }
	        return result;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private void AddMatchMethods(IlrReflectClass[] argumentTypes, IlrReflectArgument.MatchKind matchKind,
		                             IList result, IlrReflectMethod[] methods)
	    {
	        int nb = methods.Length;
	        for (int i = 0; i < nb; i++)
	        {
	            // Match returns the method to use, or null. The returned method, not the original
	            // array entry, is what gets collected.
	            IlrMethod method = methods[i].Match(argumentTypes, matchKind);
	            if (method != null)
	            {
	                Collections.Add(result, method);
	            }
	        }
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IlrReflectMethod[] ComputeAllMethods(String name)
	    {
			// The methods declared under this name are taken first, leaving out any that have a
			// wildcard argument.
			IList methods = clazz.GetMethods(name);
			IList allmethods;
			if (methods == null)
			{
				allmethods = new ArrayList();
			}
			else
			{
				int nb = methods.Count;
				allmethods = new ArrayList(nb);
				for (int i = 0; i < nb; i++)
				{
					IlrReflectMethod m = (IlrReflectMethod)methods[i];
					if (!m.HasWildcardArgument())
					{
						Collections.Add(allmethods, m);
					}
				}
			}
	        // Superclass methods are taken from each superclass's own GetAllMethods, so they
	        // already include that superclass's inherited methods.
	        IList superclasses = clazz.GetSuperclasses();
	        if (superclasses != null)
	        {
	            for (int i = 0; i < superclasses.Count; i++)
	            {
					IlrType superType = (IlrType)superclasses[i];
	                // Superclasses that are missing references are skipped rather than cast.
	                if (!superType.IsMissingReference())
	                {
	                    IlrReflectClass superclass = (IlrReflectClass) superType;
	                    IlrReflectMethod[] supermethods = superclass.GetAllMethods(name);
	                    // Snapshot of the list size before this superclass. Its methods are
	                    // checked only against methods already present, not against each other.
	                    // For example, if the class declares m(int) and the superclass has m(int)
	                    // and m(string), the result is the class's m(int) plus the superclass's
	                    // m(string).
	                    int resultSize = allmethods.Count;
	                    for (int j = 0; j < supermethods.Length; j++)
	                    {
	                        IlrReflectMethod supermethod = supermethods[j];
	                        // For a raw class, a generic superclass method is replaced by its raw
	                        // form before parameters are compared and before it is added.
	                        if (IlrClassUtilities.IsRawClass(clazz) &&
	                            supermethod.GetGenericInfo() != null)
	                        {
	                            supermethod = (IlrReflectMethod)supermethod.GetGenericInfo().GetRawMethod();
	                        }
	                        // Set when some earlier method has a matching parameter list; the
	                        // superclass method is appended only while this stays false.
	                        bool add = false;
	                        for (int k = 0; k < resultSize; k++)
	                        {
	                            IlrMethod method = (IlrMethod)allmethods[k];
	                            if (IlrClassUtilities.ArgListMatches(supermethod.GetParameters(), method.GetParameters()))
	                            {
	                                add = true;
									break;
	                            }
	                        }
	                        if (!add)
	                        {
	                            Collections.Add(allmethods, supermethod);
	                        }
	                    }
	                }
	            }
	        }
	        IlrReflectMethod[] result = new IlrReflectMethod[allmethods.Count];
	        Collections.ToArray(allmethods, result);
	        return result;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IList GetOperators(String name, IlrReflectClass[] argumentTypes, IlrReflectArgument.MatchKind matchKind)
	    {
	        IlrReflectMethod[] operators = GetAllOperators(name);
	        IList result = new ArrayList();
	        int nb = operators.Length;
	        for (int i = 0; i < nb; i++)
	        {
	            IlrMethod method = operators[i].Match(argumentTypes, matchKind);
	            if (method != null)
	            {
	                Collections.Add(result, method);
	            }
	        }
	        return result;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
	    private void ComputeAllFields()
	    {
			// Builds the name-keyed field table once. When several attributes share a name, the
			// first one yielded by AllAttributes is kept. Each attribute is cast to
			// IlrReflectField.
			if (allFields == null)
			{
				allFields = new Hashtable();
				IIterator iterator = clazz.AllAttributes();
				while (iterator.HasNext())
				{
					IlrReflectField field = (IlrReflectField)iterator.Next();
					if (!allFields.Contains(field.GetName()))
					{
						Collections.Put(allFields, field.GetName(), field);
					}
				}
			}
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
	    private void ComputeAllProperties()
	    {
			// Same scheme as ComputeAllFields: the first component property per name is kept.
			if (allProperties == null)
			{
				allProperties = new Hashtable();
				IIterator iterComp = clazz.AllComponentProperties();
				while (iterComp.HasNext())
				{
					IlrReflectComponentProperty prop = (IlrReflectComponentProperty)iterComp.Next();
					if (!allProperties.Contains(prop.GetName()))
					{
						Collections.Put(allProperties, prop.GetName(), prop);
					}
				}
			}
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private bool Contains(IList indexers, IlrReflectIndexedComponentProperty indexer)
	    {
	        // Two indexers count as the same when their names are equal and their arguments match.
	        int n = indexers.Count;
	        for (int i = 0; i < n; ++i)
	        {
	            IlrReflectIndexedComponentProperty other = (IlrReflectIndexedComponentProperty) indexers[i];
	            if (indexer.GetName().Equals(other.GetName()))
	            {
	                if (indexer.GetArgument().Match(other.GetArgument()))
	                {
	                    return true;
	                }
	            }
	        }
	        return false;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IList GetIndexedComponentProperties(String name, IlrReflectClass[] argumentTypes)
	    {
	        // Same fallback rule as GetMethods: the object class's indexers are tried only for an
	        // interface with no match of its own.
	        IlrReflectIndexedComponentProperty[] indexedProperties = GetAllIndexedProperties();
	        IList result = new ArrayList(2);
	        AddMatchIndexedComponentProperties(name, argumentTypes, result, indexedProperties);
	        if (result.Count == 0)
	        {
	            if (clazz.IsInterface())
	            {
					IlrReflectClass ro = (IlrReflectClass)clazz.GetObjectModel().GetObjectClass();
	                if (!Object.ReferenceEquals(clazz, ro))
	                {
	                    indexedProperties = ro.GetAllIndexedProperties();
	                    AddMatchIndexedComponentProperties(name, argumentTypes, result, indexedProperties);
	                }
	            }
	        }
	        return result;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private void AddMatchIndexedComponentProperties(String name, IlrReflectClass[] argumentTypes, IList result, 
		                                                IlrReflectIndexedComponentProperty[] match)
	    {
	        int nb = match.Length;
	        for (int i = 0; i < nb; ++i)
	        {
	            IlrReflectIndexedComponentProperty p = match[i];
	            // A candidate needs both the exact name and argument types accepted by its Match.
	            if (p.GetName().Equals(name) && p.Match(argumentTypes))
	            {
	                Collections.Add(result, p);
	            }
	        }
	    }
	    #endregion

	    #region Private members

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IlrClass clazz;

	    /// <summary>
	    /// Keyed by property name and filled only by ComputeAllProperties; GetAllProperties does
	    /// not use it.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IDictionary allProperties;

	    /// <summary>
	    /// Deduplicated indexers, built once by GetAllIndexedProperties.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IlrReflectIndexedComponentProperty[] allIndexedProperties;

	    /// <summary>
	    /// Keyed by attribute name and filled only by ComputeAllFields; GetAllFields does not use
	    /// it.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IDictionary allFields;

	    /// <summary>
	    /// Maps a method name to its merged array of own and inherited methods; entries are added
	    /// lazily per name.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IDictionary allMethods;

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private IlrReflectConstructor[] allConstructors;

	    /// <summary>
	    /// One empty array shared by every instance, returned when a class has no constructor list.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    static private IlrReflectConstructor[] NO_CONSTRUCTORS = new IlrReflectConstructor[0];

	    #endregion
	}


}
