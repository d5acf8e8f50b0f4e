/*
 * Walks an object model and reports problems through the model's Error and Warning. It flags
 * duplicate package or class names, deprecated classes and members, null or missing referenced
 * types, and static references to absent, non-static or mistyped attributes. It also flags actual
 * values of the wrong type, or ones that fail to parse back after formatting. Each Inspect
 * overload handles one kind of element and calls Visit or IterateVisit on its children. Handlers
 * save currentClass, currentModelElement and currentType in locals, set them, visit children and
 * restore them, so domains and values are checked against the nearest enclosing element's type.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom.Util {

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrModelChecker : ILOG.CoreRuleEngine.Util.IlrVisitor
    {
        /// <summary>
        /// Set to the first class inspected since the last Reset and kept until the next one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClass firstClass = null;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClass currentClass = null;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrModelElement currentModelElement = null;
        /// <summary>
        /// Type that actual values and static references below are checked against; null until a
        /// class is entered.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrType currentType = null;
        /// <summary>
        /// Second model consulted only by CheckUsedType: a missing reference whose name resolves
        /// there is not warned about.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrObjectModel optionalModel = null;
        /// <summary>
        /// Names seen in this run, shared by packages (fully qualified names) and classes (display
        /// names). A class whose display name matches a package name is therefore also reported as
        /// a duplicate.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ISet namespaces;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrModelChecker()
        {
            namespaces = new J2CsMapping.Collections.HashedSet();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Check(IlrObjectModel model)
        {
            Check(model, null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Check(IlrObjectModel model, IlrObjectModel optionalModel)
        {
            // Reset also clears optionalModel, so the argument must be assigned after it.
            Reset();
            this.optionalModel = optionalModel;
            this.Visit(model);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            firstClass = null;
            currentClass = null;
            currentModelElement = null;
            currentType = null;
            optionalModel = null;
            J2CsMapping.Collections.Collections.Clear(namespaces);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrBomPackage pck)
        {
            // Add returns false for a name already in the set, which is how a repeat is found.
            // Only the second and later occurrences are reported.
            if (!J2CsMapping.Collections.Collections.Add(namespaces, pck.GetFullyQualifiedName()))
                pck.GetObjectModel().Error(
                    new IlrModelMessage(true, pck, "DuplicateNamespaceName", 
                    new System.Object[] { pck.GetFullyQualifiedName() }));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrClass clazz)
        {
            // The previous context is kept in locals and restored at the end, so a nested class
            // leaves its parent's class and type in place for the rest of the parent's walk.
            // currentModelElement must be set before CheckDeprecation, which reads it.
            IlrModelElement oldCurrentModelElement = currentModelElement;
            currentModelElement = clazz;
            IlrClass oldCurrentClass = currentClass;
            currentType = currentClass = clazz;
            CheckDeprecation("DeprecatedClass");

            if (!J2CsMapping.Collections.Collections.Add(namespaces, clazz.GetDisplayName()))
                clazz.GetObjectModel().Error(
                    new IlrModelMessage(true, clazz, "DuplicateNamespaceName",
                    new System.Object[] 
                    { 
                        clazz.GetFullyQualifiedName() 
                    }));

            System.Collections.IList superClasses = clazz.GetSuperclasses();
            if (superClasses != null)
            {
                for (System.Collections.IEnumerator e = superClasses.GetEnumerator(); 
                    e.MoveNext(); )
                {
                    // Each superclass is checked for being null or a missing reference, and the
                    // cast assumes every list entry is an IlrType.
                    CheckUsedType((IlrType) e.Current);
                }
            }

            if (firstClass == null)
                firstClass = clazz;
            bool dummyValue = clazz.IsAssignableFrom(firstClass);

            // The class's own domain is visited while currentType is the class, and then each
            // member, which sets its own type.
            Visit(clazz.GetLocalDomain());
            IterateVisit(clazz.Members());

            currentModelElement = oldCurrentModelElement;
            currentType = currentClass = oldCurrentClass;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrMember member)
        {
            IlrModelElement oldCurrentModelElement = currentModelElement;
            IlrType oldCurrentType = currentType;
            currentModelElement = member;
            // Domains under a member check their values against the member's type.
            currentType = member.GetMemberType();
            CheckDeprecation("DeprecatedMember");
            CheckUsedType(member.GetMemberType());

            Visit(member.GetLocalDomain());

            currentModelElement = oldCurrentModelElement;
            currentType = oldCurrentType;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrMemberWithParameter member)
        {
            IlrModelElement oldCurrentModelElement = currentModelElement;
            IlrType oldCurrentType = currentType;
            currentModelElement = member;
            currentType = member.GetMemberType();
            CheckDeprecation("DeprecatedMember");
            CheckUsedType(member.GetMemberType());

            // Parameters are visited first, and each one switches currentType to its parameter
            // type and back. The member's local domain afterwards therefore still sees the
            // member's type.
            Visit(member.GetParameters());
            Visit(member.GetLocalDomain());

            currentModelElement = oldCurrentModelElement;
            currentType = oldCurrentType;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrParameter parameter)
        {
            IlrType oldType = currentType;
            currentType = parameter.GetParameterType();
            CheckUsedType(parameter.GetParameterType());
            Visit(parameter.GetParameterDomain());
            currentType = oldType;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrEnumeratedDomain domain)
        {
            IterateVisit(domain.GetValues());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrCollectionDomain domain)
        {
            IlrType oldType = currentType;
            // Element type for the element domain: the domain's declared element type, else the
            // component type when the current type is an array, else the model's object class.
            // Example: a collection domain with no element type on an int[] member checks its
            // elements against int.
            if (domain.GetElementType() != null)
                currentType = domain.GetElementType();
            else if (currentType.IsArray())
                currentType = currentType.GetComponentType();
            else
                currentType = currentType.GetObjectModel().GetObjectClass();

            Visit(domain.GetElementDomain());
            currentType = oldType;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrDomainIntersection domain)
        {
            IterateVisit(domain.GetDomains());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrBoundedDomain domain)
        {
            Visit(domain.GetLowerBound());
            Visit(domain.GetHigherBound());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrStaticReference reference)
        {
            // The attribute is looked up on the enclosing class even when the reference sits in a
            // member's domain. Its type is then compared with currentType, which there is the
            // member's type.
            IlrAttribute attribute = IlrModelUtilities.GetAttribute(
                currentClass, reference.GetName());
            if (attribute == null)
            {
                currentClass.GetObjectModel().Error(
                    new IlrModelMessage(true, currentModelElement,
                    "CannotFindReferencedAttribute",
                    new System.Object[] 
                    { 
                        reference.GetName() 
                    }));
                // Nothing more can be checked without the attribute, so the walk stops here. A
                // non-static attribute below is reported but still type-checked.
                return;
            }
            if (!attribute.IsStatic())
                currentClass.GetObjectModel().Error(
                    new IlrModelMessage(true, currentModelElement, 
                    "ReferencedAttributeIsNotStatic",
                    new System.Object[] 
                    { 
                        reference.GetName() 
                    }));
            // A null attribute type is reported with the text null and the class name, and ends
            // the check before IsAssignableFrom.
            if (attribute.GetAttributeType() == null)
            {
                currentClass.GetObjectModel().Error(
                    new IlrModelMessage(true, currentModelElement, 
                    "ReferencedAttributeIsOfWrongType",
                    new System.Object[] 
                    {
                        "null", currentClass.GetDisplayName() 
                    }));
                return;
            }
            if (!currentType.IsAssignableFrom(attribute.GetAttributeType()))
                currentClass.GetObjectModel().Error(
                    new IlrModelMessage(true, currentModelElement, 
                    "ReferencedAttributeIsOfWrongType",
                    new System.Object[] 
                    { 
                        attribute.GetAttributeType().GetDisplayName(), 
                        currentType.GetDisplayName() 
                    }));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Inspect(IlrActualValue value_ren)
        {
            // Values met with no type context set are not checked.
            if (currentType == null)
                return;
            IlrObjectModel om = currentClass.GetObjectModel();
            IlrType type = value_ren.GetType();
            // A null type is accepted only for a null value; a non-null value without a type is
            // reported.
            if (type == null)
            {
                if (value_ren.GetValue() != null)
                    om.Error(new IlrModelMessage(true, currentModelElement,
                        "ActualValueIsOfWrongType",
                        new System.Object[] 
                        { 
                            value_ren.GetValue().ToString(), 
                            "null", 
                            currentType.GetDisplayName() 
                        }));
                return;
            }
            else if (!currentType.IsAssignableFrom(value_ren.GetType()))
            {
                om.Error(new IlrModelMessage(true, currentModelElement, 
                    "ActualValueIsOfWrongType",
                    new System.Object[] 
                    { 
                        value_ren.GetValue().ToString(),
                        type.GetDisplayName(), 
                        currentType.GetDisplayName() 
                    }));
                return;
            }

            // A well-typed value is formatted to text and parsed back with the model's format;
            // only whether parsing throws matters, as its result is discarded. Format is called
            // before the try, so only exceptions from Parse become messages.
            System.String formattedValue = om.GetFormat().Format(type, value_ren.GetValue());
            try
            {
                IlrFormat format = om.GetFormat();
                format.Parse(type, formattedValue);
            }
            catch (ILOG.J2CsMapping.Util.ParseException e)
            {
	            // All three failures produce the same message key and differ only in the detail
	            // text; a FormatException's text is prefixed with NumberFormatException.
	            om.Error(new IlrModelMessage(true, currentModelElement, 
                    "ActualValueIsNotWellFormatted",
                    new System.Object[] 
                    { 
                        value_ren.GetValue().ToString(), 
                        e.Message
                    }));
            }
            catch (IlrMissingFormatException e)
            {
                om.Error(new IlrModelMessage(true, currentModelElement,
                    "ActualValueIsNotWellFormatted",
                    new System.Object[] 
                    { 
                        value_ren.GetValue().ToString(), 
                        e.Message 
                    }));
            }
            catch (System.FormatException e)
            {
                om.Error(new IlrModelMessage(true, currentModelElement,
                    "ActualValueIsNotWellFormatted",
                    new System.Object[] 
                    { 
                        value_ren.GetValue().ToString(), 
                        "NumberFormatException " + e.Message 
                    }));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void CheckUsedType(IlrType type)
        {
            // A null type is reported as an error with key UnknownType against the current
            // element, and nothing more is checked.
            if (type == null)
            {
                currentModelElement.GetObjectModel().Error(currentModelElement, "UnknownType");
                return;
            }
            // A missing reference draws only a warning. There is none when the type is the model's
            // object class or when optionalModel has a type with the same fully qualified name.
            if (type.IsMissingReference() && !type.GetObjectModel().IsObjectClass(type) && 
                (optionalModel == null || optionalModel.GetType(type.GetFullyQualifiedName()) == null))
                currentModelElement.GetObjectModel().Warning(
                    new IlrModelMessage(false, currentModelElement,
                    "MissingReference", 
                    new System.Object[] 
                    {
                        type.GetFullyQualifiedName()
                    }));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void CheckDeprecation(System.String message)
        {
            // Reads currentModelElement, so callers set it first; the message argument picks the
            // class or member key.
            if (IsDeprecated(currentModelElement))
                currentModelElement.GetObjectModel().Warning(
                    new IlrModelMessage(false, currentModelElement, message,
                    new System.Object[] 
                    { 
                        currentModelElement.GetDisplayName()
                    }));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsDeprecated(IlrModelElement element)
        {
            // An element counts as deprecated only when its transient property deprecated is
            // exactly the string true, compared case-sensitively. The cast assumes each element
            // passed in implements IlrTransientProperties.
            System.String tmp = (System.String) ((IlrTransientProperties) element).GetPropertyValue("deprecated");
            return tmp != null && "true".Equals(tmp);
        }
    }
}
