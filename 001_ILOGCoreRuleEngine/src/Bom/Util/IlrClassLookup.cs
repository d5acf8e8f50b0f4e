/*
 * Resolves the model's core classes (the root object class, the string class and the cloneable,
 * serializable and number interfaces) and caches each in a field after first use. A Get method
 * asks the model for the name a subclass supplies, and only when the model has none does it call
 * the matching subclass factory, so a class already in the model wins over a created one. The
 * string, cloneable and serializable checks never create a class, so they return false while the
 * model lacks it.
 */
namespace ILOG.CoreRuleEngine.Bom.Util
{
	using System;
	using System.Collections;
    using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using ILOG.CoreRuleEngine.Bom.Mutable;

	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrClassLookup
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal readonly IlrMutableObjectModel objectModel;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClass objectClass;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClass stringClass;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClass serializableInterface;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClass cloneableInterface;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClass numberInterface;

		/// <summary>
		/// Factories called only when the model lookup finds nothing usable. Whatever they return
		/// is cached, and a null return leaves the field empty, so the next Get call looks up
		/// again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract IlrClass CreateObjectClass();
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract IlrClass CreateStringClass();
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract IlrClass CreateCloneableInterface();
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract IlrClass CreateSerializableInterface();
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract IlrClass CreateNumberInterface();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IList InitPrimitiveTypes();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrType MapType(System.Type javaClass);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrType MapType(string className);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrClass MapGenericDefinition(string className,
													  int numberOfGenericArguments);
		/// <summary>
		/// Names passed to the model lookup. Once a found class is cached, each name is read only
		/// while its field is empty, or, for the object class, also while the cached class reports
		/// a missing reference.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract string GetObjectClassname();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract string GetStringClassname();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract string GetSerializableClassname();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract string GetCloneableClassname();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract string GetNumberClassname();

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrClassLookup(IlrMutableObjectModel objectModel_0)
		{
			// All five caches start empty and are filled lazily by the methods below.
			numberInterface = null;
			cloneableInterface = null;
			serializableInterface = null;
			stringClass = null;
			objectClass = null;
			objectModel = objectModel_0;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
			Justification = "Keep backward compatibility.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrMutableObjectModel GetObjectModel()
		{
			return objectModel;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsObjectClass(IlrType type)
		{
			// Unlike the other checks, this one uses GetClassReference and also refreshes a cached
			// class that reports a missing reference. A reference cached here is replaced by the
			// next GetObjectClass call if it is still missing.
			if (objectClass == null
				|| objectClass.IsMissingReference())
			{
				objectClass = ((IlrObjectModel)objectModel)
					.GetClassReference(GetObjectClassname());
			}
			// The casts to object force a reference comparison that bypasses any == overload, so
			// only the cached instance itself matches, and a null type gives false.
			return (type != null) && ((object)type == (object)objectClass);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClass GetObjectClass()
		{
			if (objectClass == null
				|| objectClass.IsMissingReference())
			{
				objectClass = ((IlrObjectModel)objectModel)
					.GetClass(GetObjectClassname());
				// Both a null result and a missing reference fall through to CreateObjectClass, so
				// a missing reference found in the model is not returned.
				if (objectClass == null
					|| objectClass.IsMissingReference())
				{
					objectClass = CreateObjectClass();
				}
			}
			return objectClass;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsStringClass(IlrType type)
		{
			// Only null triggers a lookup here, so a cached string class is kept even if it later
			// reports a missing reference.
			if (stringClass == null)
			{
				stringClass = ((IlrObjectModel)objectModel).GetClass(GetStringClassname());
			}
			return (type != null) && ((object)type == (object)stringClass);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClass GetStringClass()
		{
			if (stringClass == null)
			{
				stringClass = ((IlrObjectModel)objectModel).GetClass(GetStringClassname());
				// Example: if the model has no class named by GetStringClassname, GetClass returns
				// null and CreateStringClass builds one. Later IsStringClass calls then compare
				// against that created instance without another lookup.
				if (stringClass == null)
				{
					stringClass = CreateStringClass();
				}
			}
			return stringClass;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsCloneableInterface(IlrType type)
		{
			if (cloneableInterface == null)
			{
				cloneableInterface = ((IlrObjectModel)objectModel)
					.GetClass(GetCloneableClassname());
			}
			return (type != null) && ((object)type == (object)cloneableInterface);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrClass GetCloneableInterface()
		{
			if (cloneableInterface == null)
			{
				cloneableInterface = ((IlrObjectModel)objectModel)
					.GetClass(GetCloneableClassname());
				if (cloneableInterface == null)
				{
					cloneableInterface = CreateCloneableInterface();
				}
			}
			return cloneableInterface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsSerializableInterface(IlrType type)
		{
			if (serializableInterface == null)
			{
				serializableInterface = ((IlrObjectModel)objectModel)
					.GetClass(GetSerializableClassname());
			}
			return (type != null) && ((object)type == (object)serializableInterface);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrClass GetSerializableInterface()
		{
			if (serializableInterface == null)
			{
				serializableInterface = ((IlrObjectModel)objectModel)
					.GetClass(GetSerializableClassname());
				if (serializableInterface == null)
				{
					serializableInterface = CreateSerializableInterface();
				}
			}
			return serializableInterface;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
			Justification = "Keep backward compatibility.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrClass GetNumberInterface()
		{
			// Same find-then-create steps as the other getters, but there is no matching check
			// method, so this is the only place that fills numberInterface.
			if (numberInterface == null)
			{
				numberInterface = ((IlrObjectModel)objectModel)
					.GetClass(GetNumberClassname());
				if (numberInterface == null)
				{
					numberInterface = CreateNumberInterface();
				}
			}
			return numberInterface;
		}
	}

}
