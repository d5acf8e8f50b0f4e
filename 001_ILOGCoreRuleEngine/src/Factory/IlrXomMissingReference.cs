/*
 * Provides a reflect class with no members for a type the model knows only by its fully qualified
 * name, or for an array of such a type. Field, property, method and constructor lookups return
 * shared empty arrays or null. Type-compatibility tests throw NotSupportedException, flags read
 * false, and setters ignore their argument. The superclass is the object class of the model, which
 * must be an IlrReflect. The array class and the driver are both created on first request and
 * cached.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Factory
{
	[Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrXomMissingReference: IlrDynamicMissingReference, IlrReflectClass
	{
		/// <summary>
		/// Created on first use in GetDriver and reused afterwards.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrClassDriver driver;
		/// <summary>
		/// Zero-length arrays shared by every instance. Callers can loop over the results without
		/// null checks, and no array is allocated per call.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly IlrReflectField[] NO_FIELD = new IlrReflectField[0];
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly IlrReflectComponentProperty[] NO_PROPERTY = new IlrReflectComponentProperty[0];
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly IlrReflectIndexedComponentProperty[] NO_INDEXER = new IlrReflectIndexedComponentProperty[0];
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly IlrReflectMethod[] NO_METHOD = new IlrReflectMethod[0];
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly IlrReflectConstructor[] NO_CONSTRUCTOR = new IlrReflectConstructor[0];
		/// <summary>
		/// Builds the array form of componentType. GetArrayClass calls it with this instance.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrXomMissingReference(IlrDynamicMissingReference componentType) : base(componentType)
		{
		}
		
		/// <summary>
		/// Builds a type known only by its fully qualified name in the given model.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrXomMissingReference(IlrObjectModel objectModel, String fullyQualifiedName) : base(objectModel, fullyQualifiedName)
		{
		}
		
		/// <summary>
		/// Casts the object model. A model that is not an IlrReflect makes this throw
		/// InvalidCastException, and so breaks GetSuperClass too.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflect GetReflect()
		{
			return (IlrReflect) GetObjectModel();
		}
		
		/// <summary>
		/// Creates a no-op driver on the first call and returns the same one afterwards.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrClassDriver GetDriver()
		{
			if (this.driver == null)
			{
				this.driver = new IlrNoopDriver();
			}
			return this.driver;
		}
		
		/// <summary>
		/// The tester comes from the driver, with this class passed as the one to test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.ClassTester GetTester()
		{
			return GetDriver().GetTester(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsDynamic()
		{
			return true;
		}
		
		/// <summary>
		/// This object is both the model type and the reflect class, so it returns itself.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrType GetXOMClass()
		{
			return this;
		}
		
		/// <summary>
		/// Package and class names are computed by IlrXomUtilities from this type's own data.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual String GetPackageName()
		{
			return IlrXomUtilities.ComputePackageName(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual String GetClassName()
		{
			return IlrXomUtilities.GetClassName(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual String GetShortClassName()
		{
			return IlrXomUtilities.GetShortClassName(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean MatchShortClassName(String shortName)
		{
			return IlrXomUtilities.MatchShortClassName(this, shortName);
		}
		
		/// <summary>
		/// Returns the model's object class whatever the name, and GetPublicSuperClass returns the
		/// same value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetSuperClass()
		{
			return GetReflect().ObjectClass();
		}
		
		/// <summary>
		/// Built once and cached in arrayType. Calling GetArrayClass on the result builds the next
		/// dimension, which is cached in that instance.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrClass GetArrayClass()
		{
			if (this.arrayType == null)
			{
				this.arrayType = new IlrXomMissingReference(this);
			}
			return this.arrayType;
		}
		
		/// <summary>
		/// The cast matches the type that GetArrayClass creates.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetReflectArrayClass()
		{
			return (IlrReflectClass) GetArrayClass();
		}
		
		/// <summary>
		/// Casts the component type set by the array constructor; it holds when that component is
		/// itself an IlrXomMissingReference.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetComponentClass()
		{
			return (IlrReflectClass) GetComponentType();
		}
		
		/// <summary>
		/// The primitive type is computed by IlrXomUtilities, while IsPrimitive and IsNumber are
		/// fixed at false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrType GetPrimitiveType()
		{
			return IlrXomUtilities.GetPrimitiveType(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsPrimitive()
		{
			return false;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsNumber()
		{
			return false;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetPublicSuperClass()
		{
			return GetSuperClass();
		}
		
		/// <summary>
		/// Compatibility checks need real class information and throw. Only IsApplicableExtended
		/// gives an answer, through IlrXomUtilities.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsPossibleInstanceOf(IlrReflectClass valueType)
		{
			throw new NotSupportedException();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsCastableFrom(IlrReflectClass initialType)
		{
			throw new NotSupportedException();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsApplicable(Type argument)
		{
			throw new NotSupportedException();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass_Constants.Applicable IsApplicableExtended(IlrType argument)
		{
			return IlrXomUtilities.IsApplicableExtended(this, argument);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsAssignableFrom(IlrReflectClass rightType, Object rightValue)
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Every bulk lookup returns a shared empty array. GetAllMethods and GetAllOperators ignore
		/// the name they are given.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectField[] GetAllFields()
		{
			return NO_FIELD;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectComponentProperty[] GetAllProperties()
		{
			return NO_PROPERTY;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectIndexedComponentProperty[] GetAllIndexedProperties()
		{
			return NO_INDEXER;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod[] GetAllMethods(String name)
		{
			return NO_METHOD;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod[] GetAllOperators(String name)
		{
			return NO_METHOD;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectConstructor[] GetAllConstructors()
		{
			return NO_CONSTRUCTOR;
		}
		
		/// <summary>
		/// Single-member lookups return null for any name, argument list, signature or match kind.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectComponentProperty GetReflectComponentProperty(String propName)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectIndexedComponentProperty GetIndexedComponentProperty(String name, params IlrReflectClass[] args)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectField GetField(String fieldName)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectConstructor GetDefaultConstructor()
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectConstructor GetConstructor(params IlrReflectClass[] args)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectConstructor GetConstructor(String signature)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectConstructor GetVarargsConstructor(params IlrReflectClass[] args)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetMethod(String name, params IlrReflectClass[] args)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetMethod(String name, IlrReflectClass[] args, IlrReflectArgument.MatchKind matchKind)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetMethod(String name, IlrReflectClass[] args, IlrReflectClass[] typeArgs, IlrReflectArgument.MatchKind matchKind)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetMethod(String name, IlrReflectClass[] args, IlrReflectClass[] typeArgs)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetVarArgsMethod(String name, params IlrReflectClass[] args)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetVarArgsMethod(String name, IlrReflectClass[] args, IlrReflectClass[] typeArgs)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetOperator(String name, params IlrReflectClass[] args)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetMethod(String name, String signature)
		{
			return null;
		}
		
		/// <summary>
		/// The equals, hashers and finders flags always read false, because their setters discard
		/// the value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsUsingEquals()
		{
			return false;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetUsingEquals(Boolean value_ren)
		{
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsUsingHashers()
		{
			return false;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetUsingHashers(Boolean value_ren)
		{
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsUsingFinders()
		{
			return false;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetUsingFinders(Boolean value_ren)
		{
		}
		
		/// <summary>
		/// Key and finder settings are discarded, so parsing finds nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetPrimaryKey(String value_ren)
		{
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetFinders(String[] value_ren)
		{
		}
		
		/// <summary>
		/// Returns null without writing to the writer.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectField ParsePrimaryKey(System.IO.TextWriter writer)
		{
			return null;
		}

		/// <summary>
		/// Allocates a new empty array on each call instead of using a shared constant.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectFinder[] ParseFinders(System.IO.TextWriter writer)
		{
			return new IlrReflectFinder[0];
		}
		
		/// <summary>
		/// No arrival delay or matching horizon is defined, so both return null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Object GetArrivalDelay()
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Object GetMatchingHorizon()
		{
			return null;
		}

    /// <summary>
    /// Never a native enum. The enum type, names and values are null, not empty.
    /// </summary>
    public bool IsNativeEnum
    {
      get { return false; }
    }

    public IlrReflectClass GetNativeEnumType()
    {
      return null;
    }

    public String[] GetNativeEnumNames()
    {
      return null;
    }

    public Array GetNativeEnumValues()
    {
      return null;
    }
	}
}
