/*
 * Validates a translation configuration against a business model by walking it with the reflective
 * dispatch inherited from IlrVisitor, where each Visit call lands on the public Inspect overload
 * that fits the visited object's type. Check walks the configuration: the class-translation
 * overload resolves the business class into bClass and errorHandler, then visits that class's
 * constructor, attribute and method translations, which read those two fields. CheckModel walks
 * the Bom classes instead, holding the matching class translation in currentClassTranslation while
 * that class's members are visited. Lookup failures are reported as IlrTranslationException
 * through the compiler's error handler. Each translated element that is found is checked only by
 * asking the compiler for its translated counterpart, and the result is discarded.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.CoreRuleEngine.Util;

namespace ILOG.CoreRuleEngine.Factory.Translation
{
    /// <summary>
    /// Check that the translation of a vocabulary is OK. If needed,
    /// generate error messages using the error handler that may be provided. 
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTranslationChecker : IlrVisitor
    {
        /// <summary>
        /// Business model that the configuration pass searches by class name and that CheckModel
        /// walks as a whole.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflect bReflect;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTranslationCompiler compiler;
        /// <summary>
        /// Business class of the class translation being inspected. Inspect(IlrClassTranslation)
        /// sets it, and the member-translation overloads dereference it with no null check, so they
        /// only make sense when reached from that overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass bClass;
        /// <summary>
        /// Refreshed from the compiler at each class translation. When it is null, lookup failures
        /// produce no report at all.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTranslationErrorHandler errorHandler;
        /// <summary>
        /// Translation entry for the Bom class that CheckModel is visiting, or null when the
        /// configuration has none. When it is null, every member without a translation.irl property
        /// is treated as translated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrClassTranslation currentClassTranslation = null;
        /// <summary>
        /// errorHandler and bClass start unset and are filled in while Check runs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTranslationChecker(IlrReflect bReflect,
            IlrTranslationCompiler compiler)
        {
            this.bReflect = bReflect;
            this.compiler = compiler;
        }
                
        /// <summary>
        /// Check the translation configuration used by the compiler.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Check() 
        {
            // Dispatches to Inspect(IlrTranslationConfiguration), which fans out to one
            // Inspect(IlrClassTranslation) per class translation.
            Visit(compiler.GetConfiguration());
        }

        /// <summary>
        /// Check the translation of the business model.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CheckModel()
        {
            // Visit calls the Inspect overload for the model's runtime type, or the no-op
            // Inspect(object) if none fits. If the model is IlrVisitable, its Accept then drives
            // the rest of the walk.
            Visit(bReflect);
            // Cleared so the last visited class's translation does not carry over into a later
            // walk.
            currentClassTranslation = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrTranslationConfiguration translationConfiguration)
        {
            // A null collection of class translations is simply skipped by IterateVisit.
            IterateVisit(translationConfiguration.GetClassTranslations());
        }

        [EditorBrowsable(EditorBrowsableState.Never)] 
        public void Inspect(IlrClassTranslation classTranslation)
        {
            // Fetched once per class, so every member check below reports through the same
            // handler.
            errorHandler = compiler.GetErrorHandler();
            System.String className = classTranslation.GetBusinessName();
		
            // A missing business name cannot be looked up, so it is reported and none of the
            // class's members are checked.
            if (className == null)
            {
                if (errorHandler != null)
                {
                    IlrTranslationException e = new IlrTranslationException("CannotFindBusinessClass", className,
                        new object[]{className});
                    errorHandler.Error(e);
                }
                return;
            }
		
            // The resolved class is kept in a field because the constructor, attribute and method
            // overloads look their members up on it.
            bClass = bReflect.FindClassByName(className);
		
            // Existence is checked before IsTranslated, so a translation that names an unknown
            // class is reported even when it is marked not-translated.
            if (bClass == null)
            {
                if (errorHandler != null)
                {
                    IlrTranslationException e = new IlrTranslationException("CannotFindBusinessClass", className,
                        new object[]{className});
                    errorHandler.Error(e);
                }
                return;
            }
		
            // Skip classes that are "not-translated".
            if (!classTranslation.IsTranslated())
            {
                return;
            }
		
            // If the compiler yields no translated class, the members are left unchecked.
            IlrReflectClass xClass = compiler.GetXClass(bClass);
            if (xClass == null)
            {
                return;
            }
            // The tester, cast and as operators are requested together, and only when the
            // translation defines a tester.
            if (classTranslation.GetTester() != null)
            {
                // Just make sure it's compilable.
                compiler.GetTester(bClass);
                compiler.GetCastOperator(bClass);
                compiler.GetAsOperator(bClass);
            }        
            // Inspect the business attributes of the business class.
            IterateVisit(classTranslation.GetConstructors());
            // Members are visited only after bClass has been assigned; visiting them earlier would
            // look them up on another class or on null.
            IterateVisit(classTranslation.GetAttributes());
            IterateVisit(classTranslation.GetMethods());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]				
        public void Inspect(IlrAttributeTranslation attributeTranslation)
        {
            // The field is looked up on the current business class by the translation's name. A
            // miss is reported with the attribute name and the class's fully qualified name as
            // message arguments.
            IlrReflectField field = bClass.GetField(attributeTranslation.GetName());			
            if (field == null)
            {
                if (errorHandler != null)
                {
                    IlrTranslationException e = new IlrTranslationException("CannotFindBusinessAttribute", bClass.GetFullyQualifiedName(),
                                                                            new object[]{attributeTranslation.GetName(), bClass.GetFullyQualifiedName()});
                    errorHandler.Error(e);
                }
                return;
            }
		
            // Skip attributes that are "not-translated".
		
            if (!attributeTranslation.IsTranslated())
            {
                return;
            }
		
            // Make sure these method names are the same than the ones defined in
            // the property translation.
            compiler.GetXGetField(field);
            // Both accessors are requested for every translated attribute. The Bom pass below
            // instead drops the getter of a write-only attribute and the setter of a read-only
            // one.
            compiler.GetXSetField(field);
		
        }

        [EditorBrowsable(EditorBrowsableState.Never)]				
	    public void Inspect(IlrMethodTranslation methodTranslation)
	    {
	        // Overloads are told apart by the signature string, so both name and signature must
	        // match. The error message uses the display name rather than the plain name.
	        IlrReflectMethod method = bClass.GetMethod(methodTranslation.GetName(), methodTranslation.GetSignature());
		
	        if (method == null)
	        {
	            if (errorHandler != null)
	            {	                
	                IlrTranslationException e = new IlrTranslationException("CannotFindBusinessMethod", bClass.GetFullyQualifiedName(),
                                                                            new object[]{methodTranslation.GetDisplayName(), bClass.GetFullyQualifiedName()});
	                errorHandler.Error(e);
	            }
	            return;
	        }
		
	        // Skip methods that are "not-translated".
		
	        if (!methodTranslation.IsTranslated())
	        {
	            return;
	        }
		
	        // Ask the compiler to generate a java wrapper for this method.
	        // Just make sure it's compilable, but don't keep track of this method anymore.		
	        compiler.GetXMethod(method);		
	    }

        [EditorBrowsable(EditorBrowsableState.Never)]                
        public void Inspect(IlrConstructorTranslation constructorTranslation)
        {
            // Constructors are matched by signature alone. The error argument joins the raw class
            // name and that signature into one text.
            IlrReflectConstructor constructor = bClass.GetConstructor(constructorTranslation.GetSignature());
		
            if (constructor == null)
            {
                if (errorHandler != null)
                {
                    IlrTranslationException e = new IlrTranslationException("CannotFindBusinessConstructor", bClass.GetFullyQualifiedName(),
                                                                            new object[]{bClass.GetRawName() + constructorTranslation.GetSignature(), bClass.GetFullyQualifiedName()});
                    errorHandler.Error(e);
                }
                return;
            }
		
            // Skip constructors that are "not-translated".
		
            if (!constructorTranslation.IsTranslated())
            {
                return;
            }
		
            // Make sure these constructor names are the same than the ones defined the
            // the constructor translation.
            compiler.GetXConstructor(constructor);        
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(ILOG.CoreRuleEngine.Bom.IlrClass clazz)
        {
            // The string comparison is case-sensitive, so only the exact value "true" hides a
            // type.
            if (clazz.GetPropertyValue("ilog.rules.engine.driver") != null
                || "true".Equals(clazz.GetPropertyValue("hiddenType")))
            {
                return; // do not check generated types for XU
            }
            ILOG.CoreRuleEngine.Bom.IlrClass_Constants.IlrGenericClassInfo genericInfo = clazz.GetGenericInfo();
            // A class that is its own generic definition is skipped. Only non-generic classes and
            // classes whose definition is another class are checked.
            if (genericInfo != null)
            {
                if (genericInfo.GetGenericDefinition() == clazz)
                    return;
            }
            // Assigned before the not-translated test. It stays null when the configuration has no
            // entry, so the member overloads below then translate every member of an unlisted
            // class.
            currentClassTranslation = compiler.GetConfiguration().GetClassTranslation(clazz.GetFullyQualifiedName());
            if (currentClassTranslation != null)
            {
                if (!currentClassTranslation.IsTranslated())
                {
                    return;
                }
            }
            // Requested even when there is no configuration entry. A null result means the members
            // are not visited here.
            ILOG.CoreRuleEngine.Bom.IlrClass xClass = compiler.GetXClass(clazz);
            if (currentClassTranslation != null)
            {
                if (currentClassTranslation.GetTester() != null)
                {
                    compiler.GetTester(clazz);
                    compiler.GetCastOperator(clazz);
                    compiler.GetAsOperator(clazz);
                }
            }            
            if (xClass != null)
            {
                IterateVisit(clazz.GetConstructors());
                IterateVisit(clazz.GetAttributes());
                IterateVisit(clazz.GetMethods());
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(ILOG.CoreRuleEngine.Bom.IlrConstructor constructor)
        {
            // Members that carry a translation.irl property are left out of the check entirely.
            if (IsTranslatedByBRLDF(constructor))
            {
                // We don't check a constructor translated by the BRLDF.
                return;
            }
            if (currentClassTranslation != null)
            {
                // Only an explicit entry marked not-translated skips the constructor. A signature
                // with no entry is still handed to the compiler.
                IlrConstructorTranslation constructorTranslation = 
                    currentClassTranslation.GetConstructor(ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GetArgsAsString(constructor.GetParameters()));
                if (constructorTranslation != null)
                {
                    if (!constructorTranslation.IsTranslated())
                    {
                        return;
                    }
                }
            }
            compiler.GetXConstructor(constructor);            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(ILOG.CoreRuleEngine.Bom.IlrMethod method)
        {
            if (IsTranslatedByBRLDF(method))
            {
                return;
            }
            if (currentClassTranslation != null)
            {
                // Matched by name plus argument string, with the same rule as constructors: an
                // absent entry means translated.
                IlrMethodTranslation methodTranslation =
                    currentClassTranslation.GetMethod(method.GetName(), ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GetArgsAsString(method.GetParameters()));
                if (methodTranslation != null)
                {
                    if (!methodTranslation.IsTranslated())
                    {
                        return;
                    }
                }
            }
            compiler.GetXMethod(method);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(ILOG.CoreRuleEngine.Bom.IlrAttribute attribute)
        {
            if (IsTranslatedByBRLDF(attribute))
            {
                return;
            }
            if (currentClassTranslation != null)
            {
                IlrAttributeTranslation attributeTranslation = currentClassTranslation.GetAttribute(attribute.GetName());
                if (attributeTranslation != null)
                {
                    if (!attributeTranslation.IsTranslated())
                    {
                        return;
                    }
                }
            }
            // Accessors follow the attribute's access. A write-only attribute gets no getter, a
            // read-only one gets no setter, and one that is neither gets both.
            if (!attribute.IsWriteonly())
            {
                compiler.GetXGetField(attribute);
            }
            if (!attribute.IsReadonly())
            {
                compiler.GetXSetField(attribute);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool IsTranslatedByBRLDF(ILOG.CoreRuleEngine.Bom.IlrMember member)
        {
            // Any non-null value counts, whatever its content.
            object irlTranslation = member.GetPropertyValue("translation.irl");
            return !(irlTranslation == null);
        }
    }
}
