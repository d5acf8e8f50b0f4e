using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Util;

namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
/// <summary>
/// An object model builder that builds dynamic models.
/// </summary>
/// <remarks>
/// This is an internal class.
/// </remarks>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrDynamicModelFactory : IlrModelFactory
{
	/// <summary>
	/// Null until the model is created lazily by CreateModel, or set by the constructor that takes
	/// a model. Several factory methods read this field directly instead of going through
	/// GetOrCreateModel, so those methods pass null to the element they build if they are called
	/// before the model exists.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal IlrDynamicObjectModel objectModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrDynamicModelFactory(IlrDynamicObjectModel objectModel)
	{
		this.objectModel = objectModel;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrDynamicModelFactory()
	{
	}

	/// <summary>
	/// Creates the model on first use, so later calls return the same instance.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableObjectModel GetOrCreateModel()
	{
		if (objectModel == null)
		{
			CreateModel();
		}
		return objectModel;
	}

	/// <summary>
	/// The cast is valid because this factory only ever creates or stores an IlrDynamicObjectModel.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private IlrDynamicObjectModel GetDynamicObjectModel()
	{
		return (IlrDynamicObjectModel)GetOrCreateModel();
	}

	/// <summary>
	/// Every element that is reported passes through here. Because it goes through
	/// GetOrCreateModel, reporting an element creates the model if it does not exist yet.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private void FireCreation(object o)
	{
		GetDynamicObjectModel().FireCreation(this, o);
	}

	/// <summary>
	/// Creates a new nested class.
	/// </summary>
	/// <remarks>
	/// The newly created class is automatically added to the parent class.
	/// </remarks>
	/// <param name="parentClass">
	/// The parent class.  Cannot be <code>null</code>.
	/// </param>
	/// <param name="className">
	/// The name of the nested class.  Cannot be <code>null</code>.
	/// </param>
	/// <returns>
	/// A new dynamic class.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateNestedClass(
		IlrMutableClass parentClass,
		string className)
	{
		IlrMutableClass clazz = new IlrDynamicClass(className, parentClass);
		FireCreation(clazz);
		return clazz;
	}

	/// <summary>
	/// Creates a new class that is located at top level in a package.
	/// </summary>
	/// <remarks>
	/// The newly created model of class is automatically added to the
	/// package.
	/// </remarks>
	/// <param name="parentPackage">
	/// The package that owns this class.  Cannot be <code>null</code>.
	/// </param>
	/// <param name="className">
	/// The name of the class.  Cannot be <code>null</code>.
	/// </param>
	/// <returns>
	/// A new dynamic class.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateClass(
		IlrMutablePackage parentPackage,
		string className)
	{
		IlrMutableClass clazz = new IlrDynamicClass(
			(IlrObjectModel)GetOrCreateModel(), className, parentPackage);
		FireCreation(clazz);
		return clazz;
	}

	/// <summary>
	/// Creates a new class.
	/// </summary>
	/// <remarks>
	/// If the package that contains the class does not exist, it is created.
	/// The newly created model of class is automatically added to the package.
	/// </remarks>
	/// <param name="className">
	/// The full name of the class to create.  Cannot be <code>null</code>.
	/// </param>
	/// <returns>
	/// A new dynamic class.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateClass(string className)
	{
		string[] names = IlrPackageUtilities.GetSplitName(className);
		IlrMutablePackage pkg;
		// A null first element from GetSplitName means the name has no package part, so the class
		// goes into the model's default package. Otherwise the second element is the simple class
		// name. For example, "a.b.C" uses package "a.b" and class "C".
		if (names[0] == null)
		{
			pkg = this.GetOrCreateModel().GetDefaultMutablePackage();
		}
		else
		{
			pkg = CreatePackage(names[0]);
		}
		IlrMutableClass res = CreateClass(pkg, names[1]);
		return res;
	}

	/// <summary>
	/// Creates an array class of the specified component type.
	/// </summary>
	/// <remarks>
	/// This method is used to obtain the class corresponding to the array
	/// type whose component type is <code>componentType</code>.
	/// </remarks>
	/// <param name="componentType">
	/// The component type of the expected array type.  Cannot be
	/// <code>null</code>.
	/// </param>
	/// <returns>
	/// The array class for the specified component type.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateArrayClass(IlrType componentType)
	{
		IlrMutableClass clazz = new IlrDynamicClass(componentType);
		FireCreation(clazz);
		return clazz;
	}

	/// <summary>
	/// Creates a generic class definition.
	/// </summary>
	/// <remarks>
	/// Generic class definition are templates for further creations
	/// (by binding parameterized types) whose structure is the same,
	/// regardless of type parameters.
	/// <p/>
	/// If the package that contains the class does not exist, it is
	/// created.
	/// </remarks>
	/// <param name="className">
	/// The full name of the class to create. Cannot be <code>null</code>.
	/// </param>
	/// <param name="typeParameters">
	/// The actual type parameters of the class definition.  Empty or
	/// <code>null</code> if the raw class is created.
	/// </param>
	/// <returns>
	/// A new dynamic class.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateGenericDefinition(
		string className,
		IlrMutableTypeVariable[] typeParameters)
	{
		string[] names = IlrPackageUtilities.GetSplitName(className);
		IlrMutablePackage pkg;
		// Same package resolution as CreateClass(string). A name with no package part falls back
		// to the default package of the model.
		if (names[0] == null)
		{
			pkg = this.GetOrCreateModel().GetDefaultMutablePackage();
		}
		else
		{
			pkg = CreatePackage(names[0]);
		}
		return CreateGenericDefinition(pkg, names[1], typeParameters);
	}

	/// <summary>
	/// Creates a generic class and attach it to the package.
	/// </summary>
	/// <remarks>
	/// Generic classes are templates for further creations (by binding
	/// parameterized types) whose structure is the same, regardless of type
	/// parameters.
	/// </remarks>
	/// <param name="pkg">
	/// The package parent of the class view.  Cannot be <code>null</code>.
	/// </param>
	/// <param name="className">
	/// The name of the class view to create.  Cannot be <code>null</code>.
	/// </param>
	/// <param name="typeParameters">
	/// The type parameters of the generic definition.
	/// </param>
	/// <returns>
	/// A dynamic generic class.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateGenericDefinition(
		IlrMutablePackage pkg,
		string className,
		IlrMutableTypeVariable[] typeParameters)
	{
		IlrMutableClass clazz = new IlrDynamicClass(
			pkg, className, typeParameters);
		FireCreation(clazz);
		return clazz;
	}

	/// <summary>
	/// Creates a new nested generic definition and attaches it to the
	/// enclosing class.
	/// </summary>
	/// <param name="parentClass">
	/// The parent class of the nested class.  Cannot be <code>null</code>.
	/// </param>
	/// <param name="className">
	/// The name of the nested class to create.  Cannot be <code>null</code>.
	/// </param>
	/// <param name="typeParameters">
	/// the type parameters.  Cannot be <code>null</code>.
	/// </param>
	/// <returns>
	/// A generic class.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateNestedGenericDefinition(
		IlrMutableClass parentClass,
		string className,
		IlrMutableTypeVariable[] typeParameters)
	{
		IlrMutableClass clazz = new IlrDynamicClass(
			parentClass, className, typeParameters);
		FireCreation(clazz);
		return clazz;
	}

	/// <summary>
	/// Creates a class to represent a .NET generic type.
	/// </summary>
	/// <remarks>
	/// <p/>
	/// The newly created class is referenced as a generic definition in the
	/// model.  This class
	/// may be further bound to specific type parameters, so no execution object
	/// may be directly connected to it.
	/// <p/>
	/// <code>clazz</code> must correspond to a type with unbound type
	/// parameters.
	/// <p/>
	/// If the class is not referenced in the model, tools are free to make
	/// appropriate optimizations.  For example, the generated class may
	/// be only an information holder, rather than a real class, and
	/// the model can be built directly from runtime information,
	/// without waiting for a getXxx() method call.
	/// </remarks>
	/// <param name="clazz">
	/// The .NET class that this model class represents.  Cannot be
	/// <code>null</code>.
	/// </param>
	/// <param name="typeParameters">
	/// The type parameter of the bound class in the .NET corresponding
	/// type.  Cannot be <code>null</code>.
	/// </param>
	/// <returns>
	/// A .NET generic class.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateGenericDefinition(Type clazz,
		IlrMutableTypeVariable[] typeParameters)
	{
		IlrMutableClass mdlclass = new IlrDynamicClass(
			(IlrObjectModel)this.GetOrCreateModel(), clazz, typeParameters);
		// This reads the field directly. That is sound only because GetOrCreateModel has just run
		// in the argument list above and has made sure the model exists. If the calls are
		// reordered, this line can throw a NullReferenceException.
		if (this.objectModel.supportMissingReferences)
		{
			// When the model supports missing references, a class built from a .NET type is
			// detached before it is reported. The creation event therefore reports an element that
			// is already detached.
			mdlclass.Detach();
		}
		FireCreation(mdlclass);
		return mdlclass;
	}

	/// <summary>
	/// Creates a class that binds the parameters of another generic class.
	/// </summary>
	/// <remarks>
	/// <p/>
	/// The newly created class is referenced as a bound class in the
	/// model.  This class may not be further bound to other type parameters.
	/// <p/>
	/// All the classes that reference a bound class actually reference the
	/// generic definition corresponding to the bound class.
	/// </remarks>
	/// <param name="genericType">
	/// The generic class. Cannot be <code>null</code>.
	/// </param>
	/// <param name="typeParameters">
	/// The actual type parameters of the bound class. Cannot be
	/// <code>null</code>,
	/// and there must be as many parameters as type arguments of the
	/// <code>genericType</code>.
	/// </param>
	/// <returns>
	/// The corresponding bound class.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateBoundClass(
		IlrClass genericType,
		IlrType[] typeParameters)
	{
		IlrMutableClass clazz = new IlrDynamicClass(
			genericType, typeParameters);
		FireCreation(clazz);
		return clazz;
	}

	/// <summary>
	/// Creates a class to represent a raw .NET type.
	/// </summary>
	/// <remarks>
	/// The newly created class is referenced as a class
	/// that can be directly instantiated in the model.
	/// <p/>
	/// This methods takes care about the declaring type.  If the
	/// type corresponding to <code>clazz</code> is a nested type,
	/// then the outer class or interface must be also be built and
	/// connected to the inner class or interface as a nested+inner
	/// relationship.
	/// <p/>
	/// If the class is not referenced in the model, tools are free to make
	/// appropriate optimizations.  For example, the generated class may
	/// be only an information holder, rather than a real class, and
	/// the model can be built directly from runtime information,
	/// without waiting for a getXxx() method call.
	/// </remarks>
	/// <param name="clazz">
	/// The .NET type that this model class represents.  Cannot be
	/// <code>null</code>.
	/// </param>
	/// <returns>
	/// A .NET raw class.
	/// </returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableClass CreateRawClass(Type clazz)
	{
		IlrMutableClass mdlclass = new IlrDynamicClass(
			(IlrObjectModel)this.GetOrCreateModel(), clazz);
		((IlrProperties)mdlclass).SetPersistentProperty(
			"ilog.rules.bom.classKind",
			"raw");
		// This relies on the GetOrCreateModel call in the constructor arguments above having set
		// objectModel. The detach step must stay ahead of FireCreation, so that listeners see the
		// detached state.
		if (this.objectModel.supportMissingReferences)
		{
			mdlclass.Detach();
		}
		FireCreation(mdlclass);
		return mdlclass;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableAttribute CreateAttribute(
		IlrMutableClass aClass, string name)
	{
		// Member factories like this one pass the objectModel field as it stands. The event fired
		// afterwards may create a model other than the one the element received, if the field was
		// still null at this point.
		IlrMutableAttribute attribute =
			new IlrDynamicAttribute(objectModel, name, aClass);
		FireCreation(attribute);
		return attribute;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableAttribute CreateRestrictedAttribute(
		IlrMutableClass aClass, IlrAttribute originAttribute)
	{
		IlrMutableAttribute attribute =
			new IlrDynamicRestrictedAttribute(
				objectModel, originAttribute, aClass);
		FireCreation(attribute);
		return attribute;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableAttribute CreateRestrictedAttribute(
		IlrMutableClass aClass, string name)
	{
		IlrMutableAttribute attribute =
			new IlrDynamicRestrictedAttribute(objectModel, name, aClass);
		FireCreation(attribute);
		return attribute;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableCollectionDomain CreateCollectionDomain(
		int lower, int higher)
	{
		IlrMutableCollectionDomain domain =
			new IlrDynamicCollectionDomain(lower, higher);
		FireCreation(domain);
		return domain;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableConstructor CreateConstructor(
		IlrMutableClass aClass)
	{
		IlrMutableConstructor constructor =
			new IlrDynamicConstructor(objectModel, aClass);
		FireCreation(constructor);
		return constructor;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableDestructor CreateDestructor(
		IlrMutableClass aClass)
	{
		IlrMutableDestructor destructor =
			new IlrDynamicDestructor(objectModel, aClass);
		FireCreation(destructor);
		return destructor;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableBoundedDomain CreateBoundedDomain()
	{
		IlrMutableBoundedDomain domain = new IlrDynamicBoundedDomain();
		FireCreation(domain);
		return domain;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrDomain CreateEnumeratedDomain(IList values)
	{
		IlrDomain domain = new IlrDynamicEnumeratedDomain(values);
		FireCreation(domain);
		return domain;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableDomainIntersection CreateDomainIntersection()
	{
		IlrMutableDomainIntersection domain =
			new IlrDynamicDomainIntersection();
		FireCreation(domain);
		return domain;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableMethod CreateMethod(IlrMutableClass aClass,
		string methodName)
	{
		IlrMutableMethod method =
			new IlrDynamicMethod(objectModel, methodName, aClass);
		FireCreation(method);
		return method;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableMethod CreateBoundMethod(
		IlrMethod genericMethod, IlrType[] typeParameters)
	{
		IlrMutableMethod method =
			new IlrDynamicMethod(genericMethod, typeParameters);
		FireCreation(method);
		return method;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableMethod CreateRawMethod(IlrMethod genericMethod)
	{
		IlrMutableMethod method =
			new IlrDynamicMethod(genericMethod);
		FireCreation(method);
		return method;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableObjectModel CreateModel()
	{
		// The model can be created only once. A second call, or a call after the model was passed
		// to the constructor, throws InvalidOperationException.
		if (objectModel == null)
		{
			this.objectModel = new IlrDynamicObjectModel();
			return objectModel;
		}
		else
		{
			throw new System.InvalidOperationException(
				"Object model already exists");
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutablePackage CreatePackage(string name)
	{
		// A null name builds a package with no name from the model, and fires a creation event for
		// it. A non-null name is handed to the model's MakePackage, and this factory fires no
		// event for it. That call creates the model first if it does not exist
		// yet.
		if (name == null)
		{
			IlrMutablePackage pkg = new IlrDynamicPackage(
				(IlrObjectModel)this.GetOrCreateModel());
			FireCreation(pkg);
			return pkg;
		}
		else
		{
			return (IlrMutablePackage)GetDynamicObjectModel().MakePackage(name);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutablePackage CreatePackage(
		IlrMutablePackage parentPackage,
		string relativeName)
	{
		// A null or empty relative name leaves the hierarchy unchanged and returns the parent
		// package itself. No event is fired.
		if (relativeName != null && relativeName.Length > 0)
		{
			// The first dot is taken, despite the variable name. For example, "a.b.c" splits into
			// "a" and "b.c". The recursion then walks the name one segment at a time from the
			// left, and each missing level is created and reported.
			int lastDot = relativeName.IndexOf('.');
			if (lastDot >= 0)
			{
				string parentName = relativeName.Substring(0, lastDot);
				string name = relativeName.Substring(lastDot + 1);
				IlrMutablePackage newParent = (IlrMutablePackage)
					parentPackage.GetNestedPackage(parentName);
				if (newParent == null)
				{
					newParent = CreatePackage(parentPackage, parentName);
				}
				return CreatePackage(newParent, name);
			}
			else
			{
				IlrMutablePackage pkg = (IlrMutablePackage)
					parentPackage.GetNestedPackage(relativeName);
				// An existing nested package is reused, so calling this twice with the same name
				// creates and reports the package only once.
				if (pkg == null)
				{
					pkg = new IlrDynamicPackage(relativeName, parentPackage);
					FireCreation(pkg);
				}
				return pkg;
			}
		}
		else
		{
			return parentPackage;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableParameter CreateParameter(
		IlrMutableMemberWithParameter member,
		string parameterName, IlrType type)
	{
		IlrMutableParameter parameter = new IlrDynamicParameter(
			objectModel, parameterName, type, member);
		FireCreation(parameter);
		return parameter;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableParameter CreateParameter(string parameterName,
		IlrType type)
	{
		IlrMutableParameter parameter =
			new IlrDynamicParameter(
				objectModel, parameterName, type);
		FireCreation(parameter);
		return parameter;
	}

	/// <summary>
	/// The properties object is returned without a creation event.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrProperties CreateProperties()
	{
		return new IlrDynamicProperties();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableStaticReference CreateStaticReference(
		string name)
	{
		IlrMutableStaticReference reference =
			new IlrDynamicStaticReference(objectModel, name);
		FireCreation(reference);
		return reference;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableActualValue CreateActualValue()
	{
		IlrMutableActualValue value = new IlrDynamicActualValue();
		FireCreation(value);
		return value;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutablePatternDomain CreatePatternDomain()
	{
		IlrMutablePatternDomain patternDomain = new IlrDynamicPatternDomain();
		FireCreation(patternDomain);
		return patternDomain;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableType CreateEnum(
		IlrMutablePackage parentPackage, string name)
	{
		IlrMutableType enumeration = new IlrDynamicEnum(
			objectModel, name, parentPackage);
		FireCreation(enumeration);
		return enumeration;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableAttribute CreateAttribute(
		IlrMutableClass aClass, FieldInfo field)
	{
		IlrMutableAttribute attribute =
			new IlrDynamicAttribute(aClass, field);
		FireCreation(attribute);
		return attribute;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableConstructor CreateConstructor(
		IlrMutableClass aClass, ConstructorInfo constructor)
	{
		IlrMutableConstructor mutableConstructor =
			new IlrDynamicConstructor(aClass, constructor);
		FireCreation(mutableConstructor);
		return mutableConstructor;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableMethod CreateMethod(
		IlrMutableClass aClass, MethodInfo method)
	{
		IlrMutableMethod mutableMethod =
			new IlrDynamicMethod(aClass, method);
		FireCreation(mutableMethod);
		return mutableMethod;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrClass CreatePrimitiveType(string className,
		string wrapperClassName, int typeTag)
	{
		// This passes the field directly, not through GetOrCreateModel. The model must therefore
		// exist before primitive types are created with this overload.
		IlrClass clazz = new IlrDynamicClass(
			(IlrObjectModel)objectModel, className, wrapperClassName,
			typeTag);
		FireCreation(clazz);
		return clazz;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrClass CreatePrimitiveType(IlrMutablePackage pck,
		string className, int typeTag)
	{
		IlrClass clazz = new IlrDynamicClass(pck, className, typeTag);
		FireCreation(clazz);
		return clazz;
	}

	/// <summary>
	/// The missing reference is returned without a creation event, and it receives the field as it
	/// stands, which may be null.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMissingReference CreateMissingReference(
		string fullyQualifiedName)
	{
		return new IlrDynamicMissingReference(objectModel, fullyQualifiedName);
	}

	/// <summary>
	/// The type variable is returned without a creation event. It still forces the model to exist.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableTypeVariable CreateTypeVariable(string name)
	{
		return new IlrDynamicTypeVariable(this.GetOrCreateModel(), name);
	}

	/// <summary>
	/// The wildcard type is returned without a creation event, but the model is created if needed.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrWildcardType CreateWildcardType()
	{
		return new IlrDynamicWildcardType(this.GetOrCreateModel());
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableComponentProperty CreateComponentProperty(
		IlrMutableClass aClass, string name)
	{
		IlrMutableComponentProperty property =
			new IlrDynamicComponentProperty(objectModel, name, aClass);
		FireCreation(property);
		return property;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableIndexedComponentProperty CreateIndexedComponentProperty(
		IlrMutableClass aClass, string name)
	{
		IlrMutableIndexedComponentProperty property =
			new IlrDynamicIndexedComponentProperty(objectModel, name, aClass);
		FireCreation(property);
		return property;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableComponentProperty CreateComponentProperty(
		IlrMutableClass aClass, PropertyInfo descriptor)
	{
		IlrMutableComponentProperty prop =
			new IlrDynamicComponentProperty(aClass, descriptor);
		FireCreation(prop);
		return prop;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual IlrMutableIndexedComponentProperty CreateIndexedComponentProperty(
		IlrMutableClass aClass, PropertyInfo descriptor)
	{
		IlrMutableIndexedComponentProperty prop =
			new IlrDynamicIndexedComponentProperty(aClass, descriptor);
		FireCreation(prop);
		return prop;
	}

	public virtual IlrMutableClass CreateClass(Type aClass, int typeTag)
	{
		IlrMutableClass mdlclass = new IlrDynamicClass(
			(IlrObjectModel)this.GetOrCreateModel(), aClass, typeTag);
		// Detaching also requires at least one primitive type to be registered. If
		// GetPrimitiveTypes returns null or an empty collection, the class stays attached even
		// when missing references are supported. The null check must stay ahead of the Count
		// check.
		if (this.objectModel.supportMissingReferences &&
			this.objectModel.GetPrimitiveTypes() != null &&
			this.objectModel.GetPrimitiveTypes().Count > 0)
		{
			mdlclass.Detach();
		}
		FireCreation(mdlclass);
		return mdlclass;
	}

	public virtual IlrMutableClass CreateClass(Type aClass)
	{
		IlrMutableClass mdlclass = new IlrDynamicClass(
			(IlrObjectModel)this.GetOrCreateModel(), aClass);
		// This is the same rule as the tagged overload. A class is detached only when missing
		// references are supported and at least one primitive type exists.
		if (this.objectModel.supportMissingReferences &&
			this.objectModel.GetPrimitiveTypes() != null &&
			this.objectModel.GetPrimitiveTypes().Count > 0)
		{
			mdlclass.Detach();
		}
		FireCreation(mdlclass);
		return mdlclass;
	}

	/// <summary>
	/// Unlike the other factory methods, operator methods are returned without a creation event.
	/// </summary>
	public virtual IlrMutableMethod CreateOperator(
		IlrMutableClass ilrmutableclass,
		string name,
		MethodInfo method)
	{
		return new IlrDynamicMethod(ilrmutableclass, name, method);
	}

	/// <summary>
	/// Cast operators are also returned without a creation event. The isImplicit flag is passed to
	/// the method constructor before the MethodInfo.
	/// </summary>
	public virtual IlrMutableMethod CreateCastOperator(
		IlrMutableClass ilrmutableclass,
		string name,
		MethodInfo method,
		bool isImplicit)
	{
		return new IlrDynamicMethod(
			ilrmutableclass, name, isImplicit, method);
	}
}
} // namespace ILOG.CoreRuleEngine.Bom.Dynamic
