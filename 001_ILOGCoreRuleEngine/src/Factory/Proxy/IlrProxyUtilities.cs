/*
 * Chooses how values and domains are handed to the composite model. A value goes to
 * CreatePolyvalentHandler with IlrActualValue or IlrStaticReference as its class. Enumerated and
 * intersection domains get dedicated proxy classes, bounded, pattern and collection domains go to
 * CreatePolyvalentHandler, and any other domain is rejected with ArgumentException. Null inputs
 * give null.
 */
namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	using IlrAbstractValue = Bom.IlrAbstractValue;
	using IlrActualValue = Bom.IlrActualValue;
	using IlrBoundedDomain = Bom.IlrBoundedDomain;
	using IlrCollectionDomain = Bom.IlrCollectionDomain;
	using IlrDomain = Bom.IlrDomain;
	using IlrDomainIntersection = Bom.IlrDomainIntersection;
	using IlrEnumeratedDomain = Bom.IlrEnumeratedDomain;
	using IlrPatternDomain = Bom.IlrPatternDomain;
	using IlrStaticReference = Bom.IlrStaticReference;
	using System.Collections;
	using EditorBrowsable = System.ComponentModel.EditorBrowsableAttribute;
	using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
	
	/// <summary>This class defines a set of utilities used by reflect proxies. 
	/// <p>
	/// These utilities are not takend into account for the public API compatibility. Use of these methods by clients is not supported.
	/// </p>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrProxyUtilities 
	{
		
		internal static IlrAbstractValue CreateValueProxy(IlrCompositeReflect compositeModel, IlrAbstractValue value)
		{
			if (value != null)
			{
				System.Type clazz;
				// Any value that is not an IlrActualValue is handed over under IlrStaticReference.
				if (value is IlrActualValue)
				{
					clazz = typeof(IlrActualValue);
				}
				else
				{
					clazz = typeof(IlrStaticReference);
				}
				return (IlrAbstractValue) CreatePolyvalentHandler(compositeModel, clazz, value);
			}
			return null;
		}
		
		internal static IList CreateValueProxies(IlrCompositeReflect compositeModel, IList values)
		{
			// A null or empty list is returned as given; otherwise a new list keeps the input
			// order, and each element must be an IlrAbstractValue or the cast throws.
			if (values == null || values.Count == 0)
			{
				return values;
			}
			int size = values.Count;
			IList proxies = new System.Collections.ArrayList(size);
			for (int i = 0; i < size; i++)
			{
				proxies.Add(CreateValueProxy(compositeModel, (IlrAbstractValue) values[i]));
			}
			return proxies;
		}
		
		internal static IlrDomain CreateDomainProxy(IlrCompositeReflect compositeModel, IlrDomain realDomain)
		{
			if (realDomain == null)
			{
				return null;
			}
			// Enumerated and intersection domains are tested first, so they never reach the
			// generic handler.
			if (realDomain is IlrEnumeratedDomain)
			{
				return new IlrEnumeratedDomainProxy(compositeModel, (IlrEnumeratedDomain) realDomain);
			}
			if (realDomain is IlrDomainIntersection)
			{
				return new IlrDomainIntersectionProxy(compositeModel, (IlrDomainIntersection) realDomain);
			}
			System.Type clazz;
			if (realDomain is IlrBoundedDomain)
			{
				clazz = typeof(IlrBoundedDomain);
			}
			else if (realDomain is IlrPatternDomain)
			{
				clazz = typeof(IlrPatternDomain);
			}
			else if (realDomain is IlrCollectionDomain)
			{
				clazz = typeof(IlrCollectionDomain);
			}
			else
			{
				throw new System.ArgumentException(realDomain.GetType()+"isn't a supported domain class");
			}
			return (IlrDomain) CreatePolyvalentHandler(compositeModel, clazz, realDomain);
		}
		
		internal static object CreatePolyvalentHandler(IlrCompositeReflect compositeModel, System.Type realClass, object realObject)
		{
			new IlrPolyvalentHandler(compositeModel, realObject);
			return null;
		}
	}
}
