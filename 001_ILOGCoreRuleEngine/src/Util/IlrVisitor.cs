/*
 * Implements a visitor that dispatches by reflection. Visit looks for a public Inspect method on
 * the concrete visitor whose single parameter fits the visited object's type, invokes it, and then
 * calls Accept if the object is IlrVisitable so the object can visit its own parts. The lookup
 * tries the object's class and each base class first, then the interfaces gathered along the way,
 * with derived interfaces ahead of their bases, and caches each hit per visited type. Objects with
 * no matching method go to the overridable Inspect(object), which does nothing here.
 */
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Util
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrVisitor
    {    
        /// <summary>
        /// Maps a visited runtime type to the Inspect method chosen for it. Only successful lookups
        /// are stored, so unmatched types are searched again on every visit.
        /// </summary>
        internal IDictionary methods;
    
        public IlrVisitor()
        {
            methods = new Hashtable();
        }
    
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void IterateVisit(ICollection collection)
        {
            // A null collection is treated as empty, and Visit ignores null elements.
            if (collection != null)
            {
                foreach (object o in collection)
                {
                    Visit(o);
                }		
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void IterateVisit(IIterator i)
        {
            if (i != null)
                while (i.HasNext()) Visit(i.Next());  
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(object o)
        {
            if (o != null)
            {
                MethodInfo method = GetMethod(GetType(), INSPECT_METHOD_NAME, o.GetType(), methods);
                if (method != null)
                {
                    try 
                    {
                        // Exceptions thrown inside Inspect arrive wrapped in
                        // TargetInvocationException. Their stack trace is printed to standard
                        // error and the walk goes on with the next object.
                        method.Invoke(this, new object[] {o});
                    } 
                    catch (TargetInvocationException e)
                    {
                        if (e.InnerException != e)
                        {
                            Console.Error.WriteLine(e.InnerException.StackTrace);
                        }
                        else
                        {
                            Console.Error.WriteLine(e.StackTrace);
                        }
                    } 
                    catch (ArgumentException e)
                    {
                        Console.Error.WriteLine(e.StackTrace);
                    }
                }
                else
                {
                    Inspect(o);
                }
                // Runs whether or not an Inspect method was found, so the children of objects that
                // nobody inspects are still visited.
                if (o is IlrVisitable) CallAccept((IlrVisitable) o);
            }
        }

        /// <summary>
        /// Overridable so a subclass can change how the walk descends into an object.
        /// </summary>
        protected internal virtual void CallAccept(IlrVisitable visitable)
        {
            visitable.Accept(this); 
        }

        protected virtual void Inspect(object o)
        {
            // Default implementation - specialized in subclasses that are interested
            // in visiting instance of this class or one of its subclasses.
        }
      
        /// <summary>
        /// Returns null when neither a class in the hierarchy nor any collected interface has a
        /// matching public method.
        /// </summary>
        internal static MethodInfo GetMethod(Type visitorClass, string methodName, Type visitedObjectClass, IDictionary methodCache)
        {
            MethodInfo result = (MethodInfo) methodCache[visitedObjectClass];
            if (result != null)
            {
                return result;
            }
            Type currentClass = visitedObjectClass;
            IList interfaces = new ArrayList();         
            // Walks up from the visited type, collecting each level's interfaces before moving to
            // the base type. For C : B : object, it tries C, then B, and stops at object.
            while (result == null && currentClass != typeof(object))
            {
                result = visitorClass.GetMethod(methodName, new Type[] { currentClass });
                if (result == null)
                {
                    MergeInterfaces(interfaces, currentClass.GetInterfaces());
                    currentClass = currentClass.BaseType;
                }
            }
            // Reached only when no class in the chain matched, since a hit ends the loop before
            // the base type is taken.
            if (currentClass == typeof(object))
            {
                IList sortedInterfaces = SortInterfaces(interfaces);        
                for (int i = 0; i < sortedInterfaces.Count; i++)
            	{
                    currentClass = (Type) sortedInterfaces[i];
                    result = (MethodInfo) methodCache[currentClass];
                    if (result != null)
                    {
                        break;
                    }
                    result = visitorClass.GetMethod(methodName, new Type[] { currentClass });
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            // Cached under the visited type, not the class or interface where the method was
            // found, so later objects of that type skip the search.
            if (result != null)
            {
                methodCache[visitedObjectClass] = result;
            }
            return result;
       }

        /// <summary>
        /// Appends interfaces depth-first, each one before the interfaces it extends. Interfaces
        /// already present are skipped, so each appears once.
        /// </summary>
        internal static void MergeInterfaces(IList interfaces, Type[] interfaceToAdd)
        {
		    foreach (Type interfaceClass in interfaceToAdd)
		    {
			    if (!interfaces.Contains(interfaceClass))
			    {
				    interfaces.Add(interfaceClass);
                    if(interfaceClass.GetInterfaces().Length>0)
				        MergeInterfaces(interfaces, interfaceClass.GetInterfaces());
			    }
		    }
        }
      
        /// <summary>
        /// Inserts each interface just before the first already-placed interface it is assignable
        /// to, and otherwise at the end. For example, [IBase, IDerived] with IDerived : IBase
        /// becomes [IDerived, IBase], so the more specific interface is tried first.
        /// </summary>
        internal static IList SortInterfaces(IList interfaces)
        {
            IList result = new ArrayList(interfaces.Count);
            foreach (Type intf in interfaces)
            {
                bool inserted = false;
                for (int i = 0; i < result.Count; i++)
                {
                    Type ref_intf = (Type) result[i];
                    if (ref_intf.IsAssignableFrom(intf))
                    {
                        result.Insert(i, intf);
                        inserted = true;
                        break;
                    }
                }
                if (!inserted)
                {
                    result.Add(intf);
                }
            }
            return result;
        }

        private static string INSPECT_METHOD_NAME = "Inspect";
    }
}
