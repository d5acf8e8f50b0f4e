/*
 * Keeps a registry that maps task types to factory type names, and builds task implementation
 * factories from it. Two parallel lists hold the mapping, and every add, replace and remove
 * updates both at the same index. NewTaskImplFactory resolves the stored name to a type. It then
 * picks the most specific public one-argument constructor that accepts the ruleset's runtime type
 * and invokes it with the ruleset. A missing mapping, an unloadable type, no matching constructor
 * or one of the caught invocation errors all yield null.
 */
using System;
using ILOG.Rules;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTaskImplContext
	{
		/// <summary>
		/// Task types, searched linearly; entry i pairs with factoryClassNames[i].
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.ArrayList taskClasses;
		/// <summary>
		/// Factory type names, parallel to taskClasses.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.ArrayList factoryClassNames;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskImplContext()
		{
			taskClasses = new System.Collections.ArrayList();
			factoryClassNames = new System.Collections.ArrayList();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Clear()
		{
            // Both lists are cleared together, so the index pairing still holds afterwards.
            ILOG.J2CsMapping.Collections.Collections.Clear(taskClasses);
            ILOG.J2CsMapping.Collections.Collections.Clear(factoryClassNames);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetTaskClassCount()
		{
			return taskClasses.Count;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Type GetTaskClassAt(int index)
		{
			// No bounds check here: an index outside 0..count-1 raises the ArrayList indexer's
			// ArgumentOutOfRangeException.
			return (System.Type) taskClasses[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String GetTaskImplFactoryClassNameAt(int index)
		{
			return (string) factoryClassNames[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetTaskClassIndex(System.Type taskClass)
		{
			// Linear search with Type.Equals, returning the first matching position or -1; cost
			// grows with the number of registered types.
			int n = GetTaskClassCount();
			for (int i = 0; i < n; i++)
			{
				System.Type aTaskClass = GetTaskClassAt(i);
				if (aTaskClass.Equals(taskClass))
				{
					return i;
				}
			}
			return - 1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String GetTaskImplFactoryClassName(System.Type taskClass)
		{
			int index = GetTaskClassIndex(taskClass);
			if (index != - 1)
			{
				return GetTaskImplFactoryClassNameAt(index);
			}
			else
			{
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTaskImplFactoryClassName(System.Type taskClass, System.String className)
		{
			// A null name means removal, so a task type is never stored with a null factory name.
			if (className == null)
			{
				RemoveTaskImplFactoryClassName(taskClass);
				return ;
			}
			int index = GetTaskClassIndex(taskClass);
			// A new type is appended to both lists at the same position; a known type keeps its
			// index and only its name is replaced, so setting one type twice leaves a single
			// entry.
			if (index == - 1)
			{
                ILOG.J2CsMapping.Collections.Collections.Add(taskClasses, taskClass);
                ILOG.J2CsMapping.Collections.Collections.Add(factoryClassNames, className);
			}
			else
			{
				factoryClassNames[index] = className;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveTaskImplFactoryClassName(System.Type taskClass)
		{
			int index = GetTaskClassIndex(taskClass);
			if (index != - 1)
			{
                // Removing at the same index from both lists keeps the later entries paired after
                // they shift down.
                ILOG.J2CsMapping.Collections.Collections.RemoveAt(taskClasses, index);
                ILOG.J2CsMapping.Collections.Collections.RemoveAt(factoryClassNames, index);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.Type GetTaskImplFactoryClass(System.Type taskClass)
		{
			System.String factoryClassName = GetTaskImplFactoryClassName(taskClass);
            try
            {
                // The name is null when the type has no mapping; only a TypeLoadException from
                // resolving it becomes null here, and other exceptions propagate.
                return Helper.GetNativeType(factoryClassName);
            }
            catch (System.TypeLoadException)
            {
                return null;
            }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTaskImplFactory NewTaskImplFactory(System.Type taskClass, RuleSetBase ruleset)
		{
			System.Type factoryClass = GetTaskImplFactoryClass(taskClass);
			if (factoryClass != null)
			{
				return Instantiate(factoryClass, ruleset);
			}
			else
			{
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTaskImplFactory Instantiate(System.Type factoryClass, RuleSetBase ruleset)
		{
			// Matching uses the ruleset's runtime type rather than RuleSetBase, so a constructor
			// that takes a subclass can be chosen.
			System.Type argumentClass = ruleset.GetType();
			System.Reflection.ConstructorInfo constructor = GetConstructor(factoryClass, argumentClass);
			if (constructor != null)
			{
				return Instantiate(constructor, ruleset);
			}
			else
			{
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTaskImplFactory Instantiate(System.Reflection.ConstructorInfo constructor, System.Object argument)
		{
            IlrTaskImplFactory result = null;
            try
            {
                // The ruleset is the only constructor argument, which fits the one-parameter
                // filter in IsConstructor.
                object[] args = {argument};
                object obj = Helper.Invoke(constructor, args);
                // This cast is not covered by the handlers below, so a constructed object that is
                // not an IlrTaskImplFactory raises InvalidCastException to the caller.
                result = (IlrTaskImplFactory)obj;
            }
            catch (TargetException)
			{
				// Each caught invocation error writes one line to the console and leaves result
				// null, which the caller returns as "no factory".
				System.Console.Out.WriteLine("InstantiationException");
			}
			catch (System.MemberAccessException)
			{
				System.Console.Out.WriteLine("IllegalAccessException");
			}
			catch (System.ArgumentException)
			{
				System.Console.Out.WriteLine("IllegalArgumentException");
			}
			catch (System.Reflection.TargetInvocationException exception)
			{
				System.Console.Error.WriteLine(exception.StackTrace);
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Reflection.ConstructorInfo GetConstructor(System.Type factoryClass, System.Type argumentClass)
		{
			System.Reflection.ConstructorInfo result = null;
			// GetConstructors returns only public instance constructors, so non-public ones are
			// never candidates.
			System.Reflection.ConstructorInfo[] constructors = factoryClass.GetConstructors();
			int n = constructors.Length;
			for (int i = 0; i < n; i++)
			{
				System.Reflection.ConstructorInfo constructor = constructors[i];
				if (IsConstructor(constructor, argumentClass))
				{
					if (result == null)
					{
						result = constructor;
					}
					else
					{
						// The first candidate is kept unless a later one takes a more derived
						// parameter: for a ruleset of type MyRuleset deriving from RuleSetBase,
						// constructors (RuleSetBase) and (MyRuleset) both qualify, and (MyRuleset)
						// wins. If the parameter types are unrelated, the earlier constructor
						// stays.
						if (IsBetterConstructorThan(constructor, result))
						{
							result = constructor;
						}
					}
				}
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsConstructor(System.Reflection.ConstructorInfo constructor, System.Type argumentClass)
		{
			System.Type[] types = (new IlrMethodInfoAdapter(constructor.GetParameters())).GetTypes();
			int n = types.Length;
			// Only single-parameter constructors qualify, and the parameter must accept the
			// argument type; a parameter of type object accepts any ruleset.
			if (n == 1)
			{
				System.Type type = types[0];
				return type.IsAssignableFrom(argumentClass);
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsBetterConstructorThan(System.Reflection.ConstructorInfo better, System.Reflection.ConstructorInfo worst)
		{
			System.Type[] bestParameters = (new IlrMethodInfoAdapter(better.GetParameters())).GetTypes();
			System.Type[] worstParameters = (new IlrMethodInfoAdapter(worst.GetParameters())).GetTypes();
			// Index 0 always exists, because IsConstructor admits only one-parameter constructors.
			System.Type bestParameter = bestParameters[0];
			System.Type worstParameter = worstParameters[0];
			// True when better's parameter type equals or derives from worst's.
			return worstParameter.IsAssignableFrom(bestParameter);
		}
	}
}
