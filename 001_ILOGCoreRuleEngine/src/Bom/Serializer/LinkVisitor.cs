/*
 * Walks a mutable object model and replaces placeholder missing-reference types with real types
 * wherever members, parameters, domains, values and exceptions refer to them. A first pass
 * collects unresolved references. FixObjectModel then maps each one by its fully qualified name
 * through the model's native type mapping and, if any were collected, visits the model again;
 * anything still unresolved on that pass is recorded as a type problem. Class inspection also
 * turns pseudo restricted attributes into real restricted attributes built from a superclass
 * attribute of the same name. A stack of current elements lets domain inspection know which member
 * owns the domain.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Util;
namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	class LinkVisitor : IlrVisitor
	{
		/// <summary>
		/// Missing references still unresolved after the first pass; the fix methods report success
		/// only while this set is empty, and GetMissingReferences returns this same set.
		/// </summary>
		internal  J2CsMapping.Collections.ISet typeProblems;
		 /// <summary>
		 /// Missing references met during pass 1, which FixObjectModel() later resolves in one
		 /// batch.
		 /// </summary>
		 J2CsMapping.Collections.ISet missingClasses;
		 J2CsMapping.Collections.ISet missingOriginAttributes;
		 /// <summary>
		 /// Starts at 1; only pass 1 defers unresolved types to missingClasses, and any later pass
		 /// reports them as problems.
		 /// </summary>
		 int pass;
		 /// <summary>
		 /// Members whose types are being fixed, innermost on top; domains and values visited
		 /// inside them read the top through GetCurrentElement.
		 /// </summary>
		 Stack currentElements;
		 IlrMutableObjectModel objectModel;
		
		public LinkVisitor(IlrMutableObjectModel objectModel)
		{
			this.typeProblems = new J2CsMapping.Collections.HashedSet();
			this.missingClasses = new J2CsMapping.Collections.HashedSet();
			this.missingOriginAttributes = new J2CsMapping.Collections.HashedSet();
			this.pass = 1;
			this.currentElements = new Stack();
			this.objectModel = objectModel;
		}
		
		/// <summary>
		/// Runs pass 1 over the whole model, resolves each collected missing reference by name, and
		/// runs pass 2 only if something was collected. For example, an attribute typed by a
		/// missing reference with no real type is deferred in pass 1; if MapNativeType finds the
		/// type, pass 2 sets it on the attribute, otherwise the reference lands in typeProblems and
		/// this returns false.
		/// </summary>
		public bool FixObjectModel()
		{
			objectModel.GetObjectClass();
			Visit(objectModel);
			if (missingClasses.Count > 0)
			{
				J2CsMapping.Collections.IIterator it = new J2CsMapping.Collections.IteratorAdapter(missingClasses.GetEnumerator());
				while (it.HasNext())
				{
					IlrDynamicMissingReference missingRef = (IlrDynamicMissingReference) it.Next();
					System.String fullyQualifiedName = missingRef.GetFullyQualifiedName();
					missingRef.SetRealType(objectModel.MapNativeType(fullyQualifiedName));
				}
				// From pass 2 on, FixElementType records anything MapNativeType could not resolve
				// in typeProblems instead of deferring it again.
				pass++;
				Visit(objectModel);
			}
			return typeProblems.Count == 0;
		}
		
		/// <summary>
		/// Skips the collecting pass: the given references are resolved up front, those left
		/// without a real type are reported at once, and a single further pass writes the resolved
		/// types into the model. Every element must be an IlrDynamicMissingReference or the cast
		/// fails.
		/// </summary>
		public bool FixObjectModel(ICollection missingClasses)
		{
			objectModel.GetObjectClass();
			if (missingClasses.Count > 0)
			{
				J2CsMapping.Collections.IIterator it = new J2CsMapping.Collections.IteratorAdapter(missingClasses.GetEnumerator());
				while (it.HasNext())
				{
					IlrDynamicMissingReference missingRef = (IlrDynamicMissingReference) it.Next();
					System.String fullyQualifiedName = missingRef.GetFullyQualifiedName();
					missingRef.SetRealType(objectModel.MapNativeType(fullyQualifiedName));
					if (missingRef.GetRealType() == null)
					{
						typeProblems.Add(missingRef);
					}
				}
			}
			// Increments even when the collection is empty, so the visit below runs as a later
			// pass and reports unresolved references directly.
			pass++;
			Visit(objectModel);
			return typeProblems.Count == 0;
		}
		
		public ICollection GetMissingReferences()
		{
			return typeProblems;
		}
		
		/// <summary>
		/// Maps a missing reference to its real type, which may still be null; any other type,
		/// including null, comes back unchanged.
		/// </summary>
		internal IlrType FixType(IlrType type)
		{
			if (type is IlrDynamicMissingReference)
			{
				IlrDynamicMissingReference missingRef = (IlrDynamicMissingReference) type;
				return missingRef.GetRealType();
			}
			else
			{
				return type;
			}
		}
		
		/// <summary>
		/// Returns the type to store, or null when nothing should be written. A null input yields
		/// null without being recorded, because FixType returns it unchanged. Only a missing
		/// reference whose real type is null is recorded, in missingClasses during pass 1 and in
		/// typeProblems afterwards.
		/// </summary>
		internal IlrType FixElementType(IlrModelElement elt, IlrType type)
		{
			IlrType recoveredType = FixType(type);
			if (recoveredType != null)
			{
				return recoveredType;
			}
			else if (recoveredType != type && recoveredType == null)
			{
				if (pass == 1)
				{
					missingClasses.Add(type);
				}
				else
				{
					typeProblems.Add(type);
				}
			}
			return null;
		}
		
		internal IlrClass FixElementClass(IlrModelElement elt, IlrClass aClass)
		{
			IlrType recoveredType = FixElementType(elt, aClass);
			return (IlrClass) recoveredType;
		}
		
		/// <summary>
		/// Any visitable that is an IlrClass is not handed to the base class, so classes reached
		/// through this route are not accepted by this visitor.
		/// </summary>
		protected internal override void  CallAccept(IlrVisitable visitable)
		{
			if (!(visitable is IlrClass))
			{
				base.CallAccept(visitable);
			}
		}
		
		private void  FixSuperClasses(IlrClass aClass)
		{
			aClass.GetSuperclasses();
		}
		
		/// <summary>
		/// Works on a copy of the attribute list and writes it back only if some entry changed,
		/// replacing each pseudo restricted attribute at its own index so attribute order is kept.
		/// </summary>
		private void  FixRestrictedAttributes(IlrMutableClass aClass)
		{
			if (aClass.GetAttributes() != null)
			{
				IList l = new System.Collections.ArrayList(aClass.GetAttributes());
				bool updated = false;
				int n = l.Count;
				for (int i = 0; i < n; i++)
				{
					if (l[i] is IlrModelSAXHandler.PseudoRestrictedAttribute)
					{
						IlrModelSAXHandler.PseudoRestrictedAttribute candidate = (IlrModelSAXHandler.PseudoRestrictedAttribute) l[i];
						
						IlrAttribute ori = null;
						// Superclasses are searched in order, and the first one whose full
						// attribute set holds an attribute with the candidate's name wins.
						for (int j = 0; ori == null && j < aClass.GetSuperclasses().Count; j++)
						{
							IlrClass superClass = (IlrClass) aClass.GetSuperclasses()[j];
							ori = (IlrAttribute) IlrModelUtilities.NextModelElement(superClass.AllAttributes(), candidate.GetName());
						}
						
						if (ori != null)
						{
							IlrMutableAttribute ra = objectModel.GetModelFactory().CreateRestrictedAttribute(aClass, ori);
							ra.SetInitialValue((IlrAbstractValue) candidate.GetInitialValue());
							ra.SetDomain(candidate.GetDomain());
							l[i] = ra;
							J2CsMapping.Collections.IIterator propNames = candidate.PropertyNames();
							while (propNames.HasNext())
							{
								System.String propName = (System.String) propNames.Next();
								System.Object propValue = candidate.GetProperty(propName);
								// Persistent property values are either IlrProperties or strings;
								// any other value type fails the string cast.
								if (propValue is IlrProperties)
									ra.SetPersistentProperty(propName, (IlrProperties) propValue);
								else
									ra.SetPersistentProperty(propName, (System.String) propValue);
							}
							updated = true;
						}
						else if (pass == 1)
						{
							// A candidate with no matching superclass attribute stays in the list
							// unchanged and is noted only during pass 1.
							missingOriginAttributes.Add(candidate);
						}
					}
				}
				if (updated)
				{
					aClass.SetAttributes(l);
				}
			}
		}
		
		/// <summary>
		/// Restricted attributes are rebuilt before the attributes are visited, so the visit below
		/// fixes the types of the new restricted attributes rather than of the pseudo ones they
		/// replaced.
		/// </summary>
		public  void Inspect(IlrMutableClass aClass)
		{
			IterateVisit(aClass.GetNestedClasses());
			FixSuperClasses(aClass);
			FixRestrictedAttributes(aClass);
			IterateVisit(aClass.GetAttributes());
			IterateVisit(aClass.GetComponentProperties());
			IterateVisit(aClass.GetIndexedComponentProperties());
			IterateVisit(aClass.GetConstructors());
			IterateVisit(aClass.GetMethods());
			Visit(aClass.GetDestructor());
			Visit(aClass.GetDomain());
		}
		
		public  void Inspect(IlrMutableAttribute attribute)
		{
			// Pushed before the local domain is visited so that domain inspection sees this
			// attribute as its owner; the matching pop keeps the stack balanced.
			PushCurrentElement(attribute);
			IlrType recoveredType = FixElementType(attribute, attribute.GetAttributeType());
			if (recoveredType != null)
			{
				attribute.SetAttributeType(recoveredType);
			}
			if (attribute.GetInitialValue() is IlrMutableActualValue)
			{
				IlrMutableActualValue actualValue = (IlrMutableActualValue) attribute.GetInitialValue();
				FixActualValue(actualValue, attribute);
			}
			Visit(attribute.GetLocalDomain());
			PopCurrentElement();
		}
		
		public  void Inspect(IlrDomainIntersection domainIntersection)
		{
			IterateVisit(domainIntersection.GetDomains());
		}
		
		public  void Inspect(IlrMutableCollectionDomain domain)
		{
			if (domain.GetElementType() != null)
			{
				// The owner comes from the element stack and is null when the domain is not inside
				// a pushed member, such as a class domain.
				IlrType recoveredType = FixElementType(GetCurrentElement(), domain.GetElementType());
				if (recoveredType != null)
				{
					domain.SetElementType(recoveredType);
				}
			}
			Visit(domain.GetElementDomain());
		}
		
		public  void Inspect(IlrBoundedDomain domain)
		{
			if (domain.GetLowerBound() is IlrActualValue)
			{
				IlrMutableActualValue actualValue = (IlrMutableActualValue) domain.GetLowerBound();
				FixActualValue(actualValue, GetCurrentElement());
			}
			if (domain.GetHigherBound() is IlrActualValue)
			{
				IlrMutableActualValue actualValue = (IlrMutableActualValue) domain.GetHigherBound();
				FixActualValue(actualValue, GetCurrentElement());
			}
		}
		
		public  void Inspect(IlrEnumeratedDomain domain)
		{
			// Only values that are mutable actual values can have their type replaced; other
			// values are left alone.
			J2CsMapping.Collections.IIterator it = new J2CsMapping.Collections.IteratorAdapter(domain.GetValues().GetEnumerator());
			while (it.HasNext())
			{
				System.Object value_Renamed = it.Next();
				if (value_Renamed is IlrMutableActualValue)
				{
					FixActualValue((IlrMutableActualValue) value_Renamed, GetCurrentElement());
				}
			}
		}
		
		private void  FixActualValue(IlrMutableActualValue actualValue, IlrModelElement modelElement)
		{
			IlrType recoveredType = FixElementType(modelElement, actualValue.GetType());
			if (recoveredType != null)
			{
				actualValue.SetType(recoveredType);
			}
		}
		
		public  void Inspect(IlrMutableComponentProperty componentProperty)
		{
			PushCurrentElement(componentProperty);
			IlrType recoveredType = FixElementType(componentProperty, componentProperty.GetPropertyType());
			if (recoveredType != null)
			{
				componentProperty.SetPropertyType(recoveredType);
			}
			Visit(componentProperty.GetLocalDomain());
			PopCurrentElement();
		}
		
		public  void Inspect(IlrMutableIndexedComponentProperty componentProperty)
		{
			PushCurrentElement(componentProperty);
			IlrType recoveredType = FixElementType(componentProperty, componentProperty.GetPropertyType());
			if (recoveredType != null)
			{
				componentProperty.SetPropertyType(recoveredType);
			}
			Visit(componentProperty.GetLocalDomain());
			IterateVisit(componentProperty.GetParameters());
			PopCurrentElement();
		}
		
		public  void Inspect(IlrMutableParameter parameter)
		{
			PushCurrentElement(parameter);
			IlrType recoveredType = FixElementType(parameter, parameter.GetParameterType());
			if (recoveredType != null)
			{
				parameter.SetParameterType(recoveredType);
			}
			Visit(parameter.GetParameterDomain());
			PopCurrentElement();
		}
		
		/// <summary>
		/// Visits all exceptions of a method.
		/// </summary>
		/// <param name="method"> the method to visit.
		/// </param>
		private void  VisitMethodExceptions(IlrMethod method)
		{
			// Resolved exception classes are written back position by position into the list
			// object returned by GetMethodExceptions; unresolved ones keep their placeholder.
			System.Collections.ArrayList exceptions = (System.Collections.ArrayList) method.GetMethodExceptions();
			if (exceptions != null)
			{
				for (int i = 0; i < exceptions.Count; i++)
				{
					IlrClass exception = (IlrClass) exceptions[i];
					IlrClass fixedType = FixElementClass(method, exception);
					if (fixedType != null)
					{
						exceptions[i] = fixedType;
					}
				}
			}
		}
		
		public  void Inspect(IlrMutableMethod method)
		{
			PushCurrentElement(method);
			IlrType recoveredType = FixElementType(method, method.GetReturnType());
			// Writes the return type only when resolution produced a different object, leaving
			// already real types untouched.
			if (recoveredType != null && method.GetReturnType() != recoveredType)
			{
				method.SetReturnType(recoveredType);
			}
			IterateVisit(method.GetParameters());
			VisitMethodExceptions(method);
			Visit(method.GetLocalDomain());
			PopCurrentElement();
		}
		
		/// <summary>
		/// Constructors have no return type, so only parameters, declared exceptions and the local
		/// domain are fixed.
		/// </summary>
		public  void Inspect(IlrMutableConstructor constructor)
		{
			PushCurrentElement(constructor);
			IterateVisit(constructor.GetParameters());
			VisitMethodExceptions(constructor);
			Visit(constructor.GetLocalDomain());
			PopCurrentElement();
		}
		
		internal IlrModelElement GetCurrentElement()
		{
			// An empty stack yields null rather than throwing.
			if (currentElements.Count == 0)
				return null;
			return (IlrModelElement) currentElements.Peek();
		}
		
		internal void  PushCurrentElement(IlrModelElement currentElement)
		{
			currentElements.Push(currentElement);
		}
		
		/// <summary>
		/// Must pair with a preceding PushCurrentElement; popping an empty Stack throws
		/// InvalidOperationException.
		/// </summary>
		internal void  PopCurrentElement()
		{
			currentElements.Pop();
		}
	}
}
