using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Util;

namespace ILOG.CoreRuleEngine.Bom.Util
{
	/// <summary>
	/// A selector that searches for a minimal subset of selected members of reflection
	/// objects while ensuring that enclosing types are also selected as soon as one
	/// of their enclosed member is selected.
	/// By default, "default" members are selected (for example public members).
	/// A base selector can also be specified in the constructor to subset the selection
	/// gathered by this.  This case is referred to as 'chained selection'.
	/// See the corresponding Java documentation for more details 
	/// about this class.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrCoherentSelector : IlrSelector
	{	
		/// <summary>
		/// Kept so that member acceptance can also require the caller's own selector, on top of the
		/// coherence rules.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSelector baseSelector;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ClassLookup classLookup;
		
		/// <summary>
		/// Computes three disjoint-by-construction sets: wanted types (fully kept), needed types
		/// (referenced but not wanted), and rejected types (whose dependencies could not all be
		/// accepted).
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class ClassLookup
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal ISet wantedClasses;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal ISet neededClasses;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal ISet rejectedClasses;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrObjectModel objectModel;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrSelector selector;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrSelector omitSelector;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal bool fullClassesRequired;
			/// <summary>
			/// Shared failure flag for the current dependency walk; a nested visit that meets an
			/// unaccepted type clears it, and callers read it after the walk to decide on
			/// rejection.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal bool success;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal readonly bool debug = false;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal int traceLevel = 0;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal MemberLookup memberLookup;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal ClassDefLookup classDefLookup;

			private void  InitBlock()
			{
				classDefLookup = new ClassDefLookup(this);
				memberLookup = new MemberLookup(this);
				success = true;
				fullClassesRequired = true;
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public ClassLookup(IlrObjectModel objectModel, IlrSelector selector):this(objectModel, selector, ((IIterator) null))
			{
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public class ClassDefLookup : IlrVisitor
			{
				private void  InitBlock(IlrCoherentSelector.ClassLookup outerInstance)
				{
					this.outerInstance = outerInstance;
				}
				private IlrCoherentSelector.ClassLookup outerInstance;
				public ClassDefLookup(ClassLookup outerInstance)
				{
					InitBlock(outerInstance);
				}
				/// <summary>
				/// Only descends through the model and its packages, so Inspect(IlrClass) is
				/// reached for top-level classes only; nested classes are visited explicitly from
				/// Inspect.
				/// </summary>
				protected internal override void  CallAccept(IlrVisitable visitable)
				{
					if ((visitable is IlrObjectModel) || (visitable is IlrBomPackage))
					{
						base.CallAccept(visitable);
					}
				}
				public void  Inspect(IlrClass aClass)
				{
					if (outerInstance.selector == null || outerInstance.selector.IsAccepted(aClass))
					{
						if (outerInstance.debug)
							outerInstance.Trace(aClass);
						if (outerInstance.IsWanted(aClass) && !outerInstance.IsRejected(aClass))
						{
							if (outerInstance.omitSelector == null || ! outerInstance.omitSelector.IsAccepted(aClass))
							{
							    // success is reset before walking the members, so only failures
							    // found within this class's dependencies reject it.
							    outerInstance.traceLevel++;
                                outerInstance.success = true;
                                // Superclasses and the enclosing class go through MemberLookup, so
                                // a class that is not itself wanted still gets marked as needed.
                                outerInstance.memberLookup.IterateVisit(aClass.GetSuperclasses());
                                outerInstance.memberLookup.IterateVisit(aClass.GetNestedClasses());
                                outerInstance.memberLookup.IterateVisit(aClass.GetAttributes());
                                outerInstance.memberLookup.IterateVisit(aClass.GetComponentProperties());
                                outerInstance.memberLookup.IterateVisit(aClass.GetIndexedComponentProperties());
                                outerInstance.memberLookup.IterateVisit(aClass.GetConstructors());
                                outerInstance.memberLookup.IterateVisit(aClass.GetMethods());
								outerInstance.memberLookup.Visit(aClass.GetDestructor());
                                outerInstance.memberLookup.Visit(aClass.GetLocalDomain());
                                // The enclosing class is checked only if everything else passed;
                                // once success is false the class is rejected anyway.
                                if (outerInstance.success && (aClass.GetEnclosingNamespace() is IlrClass)) {
                                    outerInstance.memberLookup.Visit(aClass.GetEnclosingNamespace());
                                }
                                // A wanted class whose dependencies failed moves from wanted to
                                // rejected, so later IsWanted checks (and member acceptance) treat
                                // it as excluded.
                                if (! outerInstance.success) {
                                    outerInstance.Rejects(aClass);
                                    ILOG.J2CsMapping.Collections.Collections.Remove(outerInstance.wantedClasses, aClass);
                                }
                                outerInstance.traceLevel--;
							}
						}
						// Nested classes are inspected even when the enclosing class was rejected
						// or omitted, so they can still be kept on their own merits.
						IterateVisit(aClass.GetNestedClasses());
					}
					else
					{
						// This runs when the class is reached but not accepted; clearing success
						// makes the visitor that reached it reject the depending class.
						if (outerInstance.debug)
							outerInstance.Trace("// Does not accept " + aClass.GetFullyQualifiedName());
						outerInstance.success = false;
					}
				}
			}
			
			/// <summary>
			/// Seeds the wanted set when no initial types are given. Enums only need to pass the
			/// selector; classes must also not be omitted.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public class InitialLookup : IlrVisitor 
			{
				private void  InitBlock(IlrCoherentSelector.ClassLookup outerInstance)
				{
					this.outerInstance = outerInstance;
				}
				private IlrCoherentSelector.ClassLookup outerInstance;
				public InitialLookup(ClassLookup outerInstance)
				{
					InitBlock(outerInstance);
				}
				public void  Inspect(IlrEnum enumeration)
				{
					if (outerInstance.selector == null || outerInstance.selector.IsAccepted(enumeration))
					{
						outerInstance.Wants(enumeration);
					}
				}
				public void  Inspect(IlrClass aClass)
				{
					if (outerInstance.selector == null || outerInstance.selector.IsAccepted(aClass))
					{
						if (outerInstance.omitSelector == null || ! outerInstance.omitSelector.IsAccepted(aClass))
						{
							outerInstance.Wants(aClass);
						}
					}
				}
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public class MemberLookup : IlrVisitor
			{
				private void  InitBlock(IlrCoherentSelector.ClassLookup outerInstance)
				{
					this.outerInstance = outerInstance;
				}
				private IlrCoherentSelector.ClassLookup outerInstance;
				public MemberLookup(ClassLookup outerInstance)
				{
					InitBlock(outerInstance);
				}
				/// <summary>
				/// Empty on purpose: this visitor never descends into children on its own, only
				/// through the explicit Visit and IterateVisit calls in its Inspect methods.
				/// </summary>
				protected internal override void  CallAccept(IlrVisitable visitable)
				{
				}

				public void  Inspect(IlrClass aClass)
				{
				    // Arrays are never recorded; only their component type is, so an array of T is
				    // kept exactly when T is kept.
				    if (aClass.IsArray()) {
				        Visit(aClass.GetComponentType());
				        return;
				    } 
					if (outerInstance.selector == null || outerInstance.selector.IsAccepted(aClass))
					{
						if (outerInstance.debug)
							outerInstance.Trace(aClass);
						// Already classified types are skipped, which stops the recursion on
						// cycles such as a class whose superclass or type arguments refer back to
						// it.
						if (!outerInstance.IsNeeded(aClass) && !outerInstance.IsWanted(aClass) && !outerInstance.IsRejected(aClass))
						{
                            // The class is added to the needed set before its own dependencies are
                            // walked, so a cycle that reaches it again stops at the IsNeeded check
                            // instead of recursing forever.
                            bool previousSuccess = outerInstance.success;
                            outerInstance.success = true;
                            IlrClass_Constants.IlrGenericClassInfo info = aClass.GetGenericInfo();
                            // For a generic instance, the generic definition is recorded instead
                            // of the instance, and each type argument is visited as a separate
                            // dependency.
                            if (info != null) {
                                outerInstance.Needs(info.GetGenericDefinition());
                                outerInstance.traceLevel++;
                                for (int i = 0; i < info.GetTypeParameters().Length; i++) {
                                    Visit(info.GetTypeParameters()[i]);
                                }
                                outerInstance.traceLevel--;
                            } else {
                                outerInstance.Needs(aClass);
                            }
                            outerInstance.traceLevel++;
                            IterateVisit(aClass.GetSuperclasses());
                            if (outerInstance.success && (aClass.GetEnclosingNamespace() is IlrClass)) {
                                Visit(aClass.GetEnclosingNamespace());
                            }
                            if (outerInstance.success && (aClass.GetComponentType() != null)) {
                                Visit(aClass.GetComponentType());
                            }
                            outerInstance.traceLevel--;
                            // This rejects only the class in hand. A generic definition recorded
                            // above stays in the needed set even when this instance fails.
                            if (!outerInstance.success) {
                                outerInstance.Rejects(aClass);
                                ILOG.J2CsMapping.Collections.Collections.Remove(outerInstance.neededClasses, aClass);
                            }
                            outerInstance.success = previousSuccess && outerInstance.success;
						}
					}
					else
					{
						if (outerInstance.debug)
							outerInstance.Trace("// Does not accept " + aClass.GetFullyQualifiedName());
						outerInstance.success = false;
					}
				}
				
				/// <summary>
				/// Here, unlike for classes, the trace runs even without the debug check; it still
				/// prints nothing, because Trace(IlrModelElement) checks debug itself.
				/// </summary>
				public void  Inspect(IlrEnum enumeration)
				{
					if (outerInstance.selector == null || outerInstance.selector.IsAccepted(enumeration))
					{
						outerInstance.Trace(enumeration);
						if (!outerInstance.IsNeeded(enumeration) && !outerInstance.IsWanted(enumeration) && !outerInstance.IsRejected(enumeration))
						{
							outerInstance.Needs(enumeration);
						}
					}
					else
					{
						if (outerInstance.debug)
							outerInstance.Trace("// Does not accept " + enumeration.GetFullyQualifiedName());
						outerInstance.success = false;
					}
				}
				
				/// <summary>
				/// Members rejected by the selector are skipped without clearing success, so an
				/// unaccepted member does not reject its class; only unaccepted types do.
				/// </summary>
				public void  Inspect(IlrAttribute attribute)
				{
					if (outerInstance.debug)
						outerInstance.Trace(attribute);
					if (outerInstance.selector == null || outerInstance.selector.IsAccepted(attribute))
					{
						Visit(attribute.GetAttributeType());
						Visit(attribute.GetLocalDomain());
					}
				}
				
				public void  Inspect(IlrComponentProperty componentProperty)
				{
					if (outerInstance.debug)
						outerInstance.Trace(componentProperty);
					if (outerInstance.selector == null || outerInstance.selector.IsAccepted(componentProperty))
					{
						Visit(componentProperty.GetPropertyType());
						Visit(componentProperty.GetLocalDomain());
					}
				}
				
				public void  Inspect(IlrMethod method)
				{
					if (outerInstance.debug)
						outerInstance.Trace(method);
					if (outerInstance.selector == null || outerInstance.selector.IsAccepted(method))
					{
						Visit(method.GetReturnType());
						IterateVisit((ICollection) method.GetParameters());
                        IterateVisit((ICollection) method.GetMethodExceptions());
						Visit(method.GetLocalDomain());
					}
				}
				
				public void  Inspect(IlrParameter parameter)
				{
					Visit(parameter.GetParameterType());
					Visit(parameter.GetParameterDomain());
				}
				
				public void  Inspect(IlrEnumeratedDomain domain)
				{
					IterateVisit(domain.GetValues());
				}
				
				public void  Inspect(IlrBoundedDomain domain)
				{
					Visit(domain.GetLowerBound());
					Visit(domain.GetHigherBound());
				}
				
				public void  Inspect(IlrCollectionDomain domain)
				{
					Visit(domain.GetElementType());
					Visit(domain.GetElementDomain());
				}
				
				public void  Inspect(IlrDomainIntersection domain)
				{
					IterateVisit(domain.GetDomains());
				}
				
				/// <summary>
				/// GetType here is the model-level member of value_ren as called, and it is visited
				/// as a dependency of the literal value.
				/// </summary>
				public void  Inspect(IlrActualValue value_ren)
				{
					Visit(value_ren.GetType());
				}
			}
			/// <summary> Constructor for ClassLookup.</summary>
			/// <param name="objectModel"> Object model.</param>
			/// <param name="selector"> A selector for choosing the required parts of the model.
			/// Can be null.</param>
			/// <param name="initialTypes"> A collection of initial pivot types.
			/// </param>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public ClassLookup(IlrObjectModel objectModel, IlrSelector selector, IIterator initialTypes)
			{
				InitBlock();
				rejectedClasses = new ILOG.J2CsMapping.Collections.HashedSet();
				neededClasses = new ILOG.J2CsMapping.Collections.HashedSet();
				wantedClasses = new ILOG.J2CsMapping.Collections.HashedSet();
				this.objectModel = objectModel;
				this.selector = selector;
				// With no initial types, everything the selectors allow becomes wanted; otherwise
				// only the given non-primitive types do. The given types are not checked against
				// the selector or omitSelector.
				if(initialTypes == null)
				{
					new InitialLookup(this).Visit(objectModel);
				}
				else
				{
					while (initialTypes.HasNext())
					{
						IlrType type = (IlrType) initialTypes.Next();
						if(!type.IsPrimitiveType())
							Wants(type);
					}
				}
				// Runs after the wanted set is seeded, because ClassDefLookup works only on
				// classes that are already wanted.
				classDefLookup.Visit(objectModel);
			}
			/// <summary> Constructor for ClassLookup.</summary>
			/// <param name="objectModel"> Object model.</param>
			/// <param name="selector"> A selector for choosing the required parts of the model.
			/// Can be null.</param>
			/// <param name="omitSelector"> A selector for specifying classes that should be omitted
			/// from the model.</param>
			/// <param name="initialTypes"> A collection of initial pivot types.
			/// </param>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public ClassLookup(IlrObjectModel objectModel, IlrSelector selector, IlrSelector omitSelector, IIterator initialTypes)
			{
				InitBlock();
				rejectedClasses = new ILOG.J2CsMapping.Collections.HashedSet();
				neededClasses = new ILOG.J2CsMapping.Collections.HashedSet();
				wantedClasses = new ILOG.J2CsMapping.Collections.HashedSet();
				this.objectModel = objectModel;
				this.selector = selector;
				this.omitSelector = omitSelector;
				if(initialTypes == null)
				{
					new InitialLookup(this).Visit(objectModel);
				}
				else
				{
					while (initialTypes.HasNext())
					{
						IlrType type = (IlrType) initialTypes.Next();
						if(!type.IsPrimitiveType())
							Wants(type);
					}
				}
				classDefLookup.Visit(objectModel);
			}
			/// <summary> 
			/// Answers the collection of types needed but not wanted.
			/// Needed types are types which members are managed but not the type itself.
			/// Answers IIterator a collection of classes. 
			/// A subset of the result of this.wantedTypes().
			/// </summary>
			/// <returns> An <code>IIterator</code> on the collection of types needed.
			/// </returns>
			public IIterator NeededTypes()
			{
                ILOG.J2CsMapping.Collections.IIterator res = new ILOG.J2CsMapping.Collections.IteratorAdapter(neededClasses.GetEnumerator());
                return res;
			}
			
			/// <summary> Answers whether Class is needed but not wanted.</summary>
			/// <param name="type">A <code>IlrType</code> representing a BOM type.
			/// </param>
			/// <returns>A <code>bool</code>: true if the type is needed and not wanted.
			/// </returns>
			public bool IsNeeded(IlrType type)
			{
				// Argument order is (element, set), the reverse of Add below.
				return ILOG.J2CsMapping.Collections.Collections.Contains(type, neededClasses);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal void Needs(IlrType type)
			{
				if(debug)
					Trace("// Needs " + type.GetFullyQualifiedName());
  
				ILOG.J2CsMapping.Collections.Collections.Add(neededClasses, type);
			}
			
			/// <summary> Answers the collection of wanted types.</summary>
			/// <returns> An <code>IIterator</code> on the collection of wanted types.
			/// </returns>
			public IIterator WantedTypes()
			{
                ILOG.J2CsMapping.Collections.IIterator res = new ILOG.J2CsMapping.Collections.IteratorAdapter(wantedClasses.GetEnumerator());
                return res;
			}
			
			/// <summary> Answers whether a type is wanted.</summary>
			/// <param name="type">A <code>IlrType</code> representing a BOM type.
			/// </param>
			/// <returns>A <code>bool</code> true if the type is wanted.
			/// </returns>
			public bool IsWanted(IlrType type)
			{
				return ILOG.J2CsMapping.Collections.Collections.Contains(type, wantedClasses);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal void  Wants(IlrType type)
			{
				if(debug)
					Trace("// Require " + type.GetFullyQualifiedName());

				ILOG.J2CsMapping.Collections.Collections.Add(wantedClasses, type);
			}

			/// <summary>
			/// Answers the collection of rejected types which have been removed from
			/// the wanted types. A subset of the result of this.wantedTypes().
            /// </summary>
            /// <returns> An <code>Iterator</code> on the collection of rejected
            /// types.
			/// </returns>
			public IIterator RejectedTypes()
			{
                ILOG.J2CsMapping.Collections.IIterator res = 
                    new ILOG.J2CsMapping.Collections.IteratorAdapter(rejectedClasses.GetEnumerator());
                return res;
            }
            
            /// <summary>
            /// Answers whether a type is rejected.
            /// </summary>
            /// <param name="type">A <code>IlrType</code> representing a BOM type.
            /// </param>
            /// <returns>A <code>bool</code> true if the type is rejected.
            /// </returns>
            public bool IsRejected(IlrType type)
			{
				return ILOG.J2CsMapping.Collections.Collections.Contains(type, rejectedClasses);
			}

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal void  Rejects(IlrType type)
			{
				if(debug)
					Trace("// Reject " + type.GetFullyQualifiedName());

				ILOG.J2CsMapping.Collections.Collections.Add(rejectedClasses, type);
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal void  Trace(System.String msg)
			{
				if(debug)
				{
					for(int i=0; i<traceLevel; i++)
						System.Console.Out.Write("  ");
					System.Console.Out.WriteLine(msg);
				}
			}
		
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal void  Trace(IlrModelElement elt)
			{
				if(debug)
					Trace("// Visit " + elt.GetType().FullName + ": " + elt.GetFullyQualifiedName());
			}
		}
		

		/// <summary>
		/// Default constructor, using protected fields. 
		/// </summary>
		/// <param name="objectModel"> Object model.</param>
		/// <param name="baseSelector"> Indicate which are the default members to select.
		/// If null, only the default members are selected.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrCoherentSelector(IlrObjectModel objectModel, IlrSelector baseSelector):base()
		{
			// The base selector serves both to filter the model walk and, in the Accepts methods,
			// as an extra member filter.
			this.classLookup = new ClassLookup(objectModel, baseSelector);
			this.baseSelector = baseSelector;
		}
		
		/// <summary>
		/// Constructor with two parameters. 
		/// </summary>
		/// <param name="objectModel"> Object model.</param>
		/// <param name="baseSelector"> Indicate which are the default members to select.
		/// If null, only the default members are selected.
		/// </param>
		/// <param name="initialTypes"> A collection of pivot types, from which to select
		/// all needed members.  If null, then default initial types
		/// (all wanted members of the given selector) are used.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrCoherentSelector(IlrObjectModel objectModel, IlrSelector baseSelector, IIterator initialTypes):base()
		{
			this.classLookup = new ClassLookup(objectModel, baseSelector, initialTypes);
			this.baseSelector = baseSelector;
		}

		/// <summary>
		/// Constructor with three parameters. 
		/// </summary>
		/// <param name="objectModel"> Object model.</param>
		/// <param name="baseSelector"> Indicate which are the default members to select.
		/// If null, only the default members are selected.</param>
		/// <param name="omitSelector"> A selector that can be used for specially omitting
		/// certain types and their subtypes from the type tree.
		/// </param>
		/// <param name="initialTypes"> A collection of pivot types, from which to select
		/// all needed members.  If null, then default initial types
		/// (all wanted members of the given selector) are used.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrCoherentSelector(IlrObjectModel objectModel, IlrSelector baseSelector, IlrSelector omitSelector, IIterator initialTypes):base()
		{
			this.classLookup = new ClassLookup(objectModel, baseSelector, omitSelector, initialTypes);
			this.baseSelector = baseSelector;
		}
		
		// --------------------------------------------------------------------------
		// Types are declared as the collection of candidates to be re/de-flected. 
		// --------------------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IIterator NeededTypes()
		{
			return classLookup.NeededTypes();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsNeeded(IlrType type)
		{
			return classLookup.IsNeeded(type);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IIterator WantedTypes()
		{
			return classLookup.WantedTypes();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsWanted(IlrType type)
		{
			return classLookup.IsWanted(type);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IIterator RejectedTypes()
		{
			return classLookup.RejectedTypes();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsRejected(IlrType type)
		{
			return classLookup.IsRejected(type);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsOmitted(IlrType type)
		{
			// Omission is judged from the selector alone, not from the lookup result, so a type
			// can be omitted and also needed.
			IlrSelector omitSelector = classLookup.omitSelector;
			return omitSelector != null && omitSelector.IsAccepted(type);
		}

		// --------------------------------------------------------------------------
		// Selection methods that answer if the reflection object is selected.
		// --------------------------------------------------------------------------

		/// <summary> Answers whether an enum is selected or not.</summary>
		/// <param name="enumeration">object to select or reject.
		/// </param>
		/// <returns> bool true if the enum is selected.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Accepts(IlrEnum enumeration)
		{
			return classLookup.IsWanted(enumeration) || classLookup.IsNeeded(enumeration);
		}
		
		/// <summary>
		/// Answer whether a Class is selected or not. 
		/// </summary>
		/// <param name="aClass"> object to select or reject.
		/// </param>
		/// <returns> bool true if the class is selected.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Accepts(IlrClass aClass)
		{
		    // Mirrors MemberLookup: an array is accepted exactly when its component type is.
		    if (aClass.IsArray()) {
		        return IsAccepted(aClass.GetComponentType());
		    }
		    // If the instance itself is not recorded, a generic instance is still accepted when
		    // its definition is kept and every type argument is accepted. For example, a list of
		    // Foo passes when the list definition and Foo are both kept.
		    if (InternalAccepts(aClass)) return true;
		    IlrClass_Constants.IlrGenericClassInfo info = aClass.GetGenericInfo();
		    if (info != null) {
		        if (InternalAccepts(info.GetGenericDefinition())) {
		            for (int i = 0; i < info.GetTypeParameters().Length; i++) {
		                if (!IsAccepted(info.GetTypeParameters()[i])) {
		                    return false;
		                }
		            }
		            return true;
		        }
		        return false;
		    }
		    return false;

		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool InternalAccepts(IlrClass aClass) 
		{
		    return classLookup.IsWanted(aClass) || classLookup.IsNeeded(aClass);
		}

		/// <summary>
		/// Answers always true. 
		/// </summary>
		/// <param name="type"> object to select or reject.
		/// </param> 
		/// <returns> bool true if the class is selected.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Accepts(IlrType type)
		{
			// Types other than classes and enums, for example primitives, fall here and are always
			// accepted.
			return true;
		}

		/// <summary> Answer whether an Attribute is selected or not.</summary>
		/// <param name="attribute">object to select or reject.
		/// </param>
		/// <returns> bool true if the attribute is selected.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Accepts(IlrAttribute attribute)
		{
			// Only members of wanted classes are kept; members of classes that are merely needed
			// are dropped, even though the class itself is accepted.
			return classLookup.IsWanted(attribute.GetDeclaringClass()) && IsAccepted(attribute.GetAttributeType()) && (baseSelector == null || baseSelector.IsAccepted(attribute));
		}

		/// <summary> Answer whether a Component Property is selected or not.</summary>
		/// <param name="componentProperty">object to select or reject.
		/// </param>
		/// <returns> bool true if the component property is selected.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Accepts(IlrComponentProperty componentProperty)
		{
			return classLookup.IsWanted(componentProperty.GetDeclaringClass()) && IsAccepted(componentProperty.GetPropertyType()) && (baseSelector == null || baseSelector.IsAccepted(componentProperty));
		}

		/// <summary>
		/// Answer whether a Parameter is selected or not. 
		/// </summary>
		/// <param name="parameter"> object to select or reject.
		/// </param>
		/// <returns> bool true if the parameter is selected.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Accepts(IlrParameter parameter)
		{
			return IsAccepted(parameter.GetParameterType());
		}

		/// <summary>
		/// Answer whether a Method is selected or not. 
		/// </summary>
		/// <param name="method">object to select or reject.
		/// </param>
		/// <returns> bool true if the method is selected.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool Accepts(IlrMethod method)
		{
			// Checks run from cheapest to most costly; all must pass, and the base selector has
			// the final say.
			if(! classLookup.IsWanted(method.GetDeclaringClass()))
				return false;

			if(! IsAccepted(method.GetReturnType()))
				return false;

			if(! AreAccepted(method.GetParameters()))
				return false;

			if(! AreAccepted(method.GetMethodExceptions()))
				return false;

			return baseSelector == null || baseSelector.IsAccepted(method);
		}		
	}
}
