/*
 * Resolves class names to reflected classes against one reflection model, with caches and import
 * lists kept per instance. Full-name lookups go through a cache that also records misses, using
 * the model's void type as a sentinel, so a failed name is answered from the cache after the first
 * model query. Generic lookups cache the generic definition per name and bind the requested type
 * parameters on every hit. Base-name lookups try the name as given, then imported classes by short
 * name, then each imported package prefix, and report a second candidate through other[0]. Most
 * public members lock the instance; Reset clears everything and re-adds the model's default
 * packages.
 */
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDefaultClassFinder : IlrClassFinder
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflect reflect;

		/// <summary>
		/// Package prefixes used by MatchPackage and by base-name lookups; ResetElements seeds it
		/// from the model's default includes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList importPackages;

		/// <summary>
		/// Imported classes in the order added; duplicates are skipped and the first short-name
		/// match wins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList importClasses;

		/// <summary>
		/// Maps a name to a class or to nullClass for a known miss; keys are full names, and base
		/// names once a base-name lookup finds a single match.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary classTable;

		/// <summary>
		/// Maps a name to a generic definition or to nullClass, so one entry serves every list of
		/// type parameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary genericDefinitionTable;

		/// <summary>
		/// Sentinel that separates "looked up and not found" from "never looked up", which the
		/// dictionary reports as null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass nullClass;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDefaultClassFinder(IlrReflect reflect_0)
		{
			genericDefinitionTable = new Hashtable();
			classTable = new Hashtable();
			importClasses = new ArrayList(10);
			importPackages = new ArrayList(10);
			reflect = reflect_0;
			// Must be set before ResetElements, which reads reflect to add the default includes.
			nullClass = reflect_0.VoidType();
			ResetElements();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ResetElements()
		{
			Collections.Clear((ICollection)importPackages);
			Collections.Clear((ICollection)importClasses);
			classTable.Clear();
			genericDefinitionTable.Clear();
			// Defaults are added after the clear, so a Reset leaves only the model's default
			// packages.
			reflect.AddDefaultIncludes(importPackages);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Reset()
		{
			ResetElements();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void AddImportedPackage(string name)
		{
			// Adding the same package name twice has no effect.
			bool flag = !importPackages.Contains(name);
			if (flag)
			{
                Collections.Add(importPackages, name);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool MatchPackage(string className)
		{
			int num = importPackages.Count;
			for (int i = 0; i < num; i++)
			{
				string text = (string)importPackages[i];
				// A prefix matches only when a dot follows it: package "a.b" matches "a.b.C", but
				// not "a.bc.D" or "a.b" itself.
				bool flag = className.StartsWith(text);
				if (flag)
				{
					int length = text.Length;
					bool flag2 = className.Length > length && className[length] == '.';
					if (flag2)
					{
						return true;
					}
				}
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void AddImportedClass(IlrReflectClass clazz)
		{
			bool flag = !importClasses.Contains(clazz);
			if (flag)
			{
				Collections.Add(importClasses, clazz);
                // Also caching under the full name lets FindUsingFullName answer without asking
                // the model.
                Collections.Put(classTable, ((IlrModelElement)clazz).GetFullyQualifiedName(), (object)clazz);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass FindUsingFullName(string name)
		{
			IlrReflectClass ilrReflectClass = FindInCache(name);
			if (ilrReflectClass != null)
			{
				IlrReflectClass result;
				// A cached sentinel means an earlier lookup failed, reported as null.
				if ((object)ilrReflectClass == (object)nullClass)
				{
					result = null;
				}
				else
				{
					result = ilrReflectClass;
				}
				return result;
			}
			return FindInModel(name);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass FindInCache(string name)
		{
			return (IlrReflectClass)Collections.Get(classTable, name);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass FindInModel(string name)
		{
			IlrReflectClass ilrReflectClass = reflect.FindClassByName(name);
			// A miss is cached as the sentinel so later calls with the same name skip the model.
			IlrReflectClass value = ((ilrReflectClass != null) ? ilrReflectClass : nullClass);
			Collections.Put(classTable, name, value);
			return ilrReflectClass;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass FindUsingFullName(string name, IlrType[] typeParameters)
		{
			IlrReflectClass ilrReflectClass = FindInCache(name, typeParameters);
			if (ilrReflectClass != null)
			{
				IlrReflectClass result;
				if ((object)ilrReflectClass != (object)nullClass)
				{
					result = ilrReflectClass;
				}
				else
				{
					result = null;
				}
				return result;
			}
			return FindInModel(name, typeParameters);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass FindInCache(string name, IlrType[] typeParameters)
		{
            IlrClass ilrClass = (IlrClass)Collections.Get(genericDefinitionTable, name);
            if (ilrClass != null)
            {
                if ((object)ilrClass == (object)nullClass)
                {
                    return nullClass;
                }
                else
                {
                    // Every hit binds the cached definition to the given parameters, so two
                    // parameter lists for one name share one entry.
                    return (IlrReflectClass)(ilrClass.GetGenericInfo().BindGenericParameters(typeParameters));
                }
            }
            return null;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass FindInModel(string name, IlrType[] typeParameters)
		{
			IlrReflectClass ilrReflectClass = reflect.FindClassByName(name, typeParameters);
			// A found class is cast to IlrClass to reach its generic definition; a miss stores the
			// sentinel.
			Collections.Put(genericDefinitionTable, name, (ilrReflectClass == null) ? (object)nullClass : ((IlrClass)ilrReflectClass).GetGenericInfo().GetGenericDefinition());
			return ilrReflectClass;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass FindUsingBaseName(string name, IlrReflectClass[] other)
		{
			// The cache may already hold this name as a full name, or as a base name stored at the
			// end of an earlier call.
			IlrReflectClass ilrReflectClass = FindInCache(name);
			if (ilrReflectClass != null)
			{
				IlrReflectClass result;
				if ((object)ilrReflectClass != (object)nullClass)
				{
					result = ilrReflectClass;
				}
				else
				{
					result = null;
				}
				return result;
			}
			// A model miss leaves the sentinel under this name; a unique match found below
			// overwrites it.
			ilrReflectClass = FindInModel(name);
			if (ilrReflectClass != null)
			{
				return ilrReflectClass;
			}
			int num = importClasses.Count;
			int i;
			for (i = 0; i < num; i++)
			{
				IlrReflectClass ilrReflectClass2 = (IlrReflectClass)importClasses[i];
				// The first imported class matching the short name is kept; a second match is put
				// in other[0] and the first is returned at once, so other needs at least one slot.
				if (ilrReflectClass2.MatchShortClassName(name))
				{
					if (ilrReflectClass == null)
					{
						ilrReflectClass = ilrReflectClass2;
						continue;
					}
					other[0] = ilrReflectClass2;
					return ilrReflectClass;
				}
			}
			// Packages are tried only when no imported class matched the short name.
			if (ilrReflectClass == null)
			{
				string text = "." + name;
				num = importPackages.Count;
				for (i = 0; i < num; i++)
				{
					// Example: package "p" and name "C" give "p.C", resolved and cached through
					// FindUsingFullName.
					string text2 = (string)importPackages[i] + text;
					IlrReflectClass ilrReflectClass3 = FindUsingFullName(text2);
					if (ilrReflectClass3 != null)
					{
						if (ilrReflectClass == null)
						{
							ilrReflectClass = ilrReflectClass3;
							continue;
						}
						other[0] = ilrReflectClass3;
						return ilrReflectClass;
					}
				}
			}
			if (ilrReflectClass != null)
			{
				// A single match is cached under the base name, so the next call returns it from
				// the cache.
				Collections.Put(classTable, name, ilrReflectClass);
				return ilrReflectClass;
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass FindUsingBaseName(string name, IlrReflectClass[] other, IlrType[] typeParameters)
		{
			// Same order as the non-generic overload, with each candidate bound to typeParameters.
			IlrReflectClass ilrReflectClass = FindInCache(name, typeParameters);
			if (ilrReflectClass != null)
			{
				IlrReflectClass result;
				if ((object)ilrReflectClass != (object)nullClass)
				{
					result = ilrReflectClass;
				}
				else
				{
					result = null;
				}
				return result;
			}
			ilrReflectClass = FindInModel(name, typeParameters);
			if (ilrReflectClass != null)
			{
				return ilrReflectClass;
			}
			int num = importClasses.Count;
			int i;
			for (i = 0; i < num; i++)
			{
				IlrReflectClass ilrReflectClass2 = (IlrReflectClass)importClasses[i];
				if (ilrReflectClass2.MatchShortClassName(name))
				{
					if (ilrReflectClass == null)
					{
						// Imported classes are resolved again by full name so that the result is
						// bound to the type parameters.
						ilrReflectClass = FindUsingFullName(((IlrModelElement)ilrReflectClass2).GetFullyQualifiedName(), typeParameters);
						continue;
					}
					other[0] = FindUsingFullName(((IlrModelElement)ilrReflectClass2).GetFullyQualifiedName(), typeParameters);
					return ilrReflectClass;
				}
			}
			if (ilrReflectClass == null)
			{
				string text = "." + name;
				num = importPackages.Count;
				for (i = 0; i < num; i++)
				{
					string text2 = (string)importPackages[i] + text;
					IlrReflectClass ilrReflectClass3 = FindUsingFullName(text2, typeParameters);
					if (ilrReflectClass3 != null)
					{
						if (ilrReflectClass == null)
						{
							ilrReflectClass = ilrReflectClass3;
							continue;
						}
						other[0] = ilrReflectClass3;
						return ilrReflectClass;
					}
				}
			}
			if (ilrReflectClass != null)
			{
				// Caches the definition, not the bound class, so the cache hit above rebinds it
				// for any later parameter list.
				Collections.Put(genericDefinitionTable, name, ((IlrClass)ilrReflectClass).GetGenericInfo().GetGenericDefinition());
				return ilrReflectClass;
			}
			return null;
		}

        /// <summary>
        /// Has no effect: importClasses and classTable keep the class.
        /// </summary>
        public void RemoveImportedClass(IlrReflectClass c)
        {
        }
	}
}
