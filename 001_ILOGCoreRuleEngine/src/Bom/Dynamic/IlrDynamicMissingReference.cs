using System;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.XML.Sax;

namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    /// <summary>
    /// Represents a class described by its name and that cannot be resolved
    /// with the current BOM.
    /// This is used as a place holder until the actual class can be computed.It can represent also
    /// primitive types and arrays of any type.
    /// @since 1.0
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDynamicMissingReference : IlrDynamicClass, IlrMissingReference
    {
        /// <summary>
        /// The fully qualified name of the class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.String fullyQualifiedName;

        /// <summary>
        /// The actual class if found.
        /// </summary>
        /// <see cref="GetRealType">
        /// </see>
        /// <see cref="SetRealType">
        /// </see>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrType realType;

        /// <summary>
        /// The array type "corresponding" to this class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrDynamicMissingReference arrayType;

        /// <summary>
        /// The component type of the array type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrDynamicMissingReference componentType;

        /// <summary>
        /// The location of the missing reference.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILocator locator;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="componentType_0">
        /// The component type.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMissingReference(IlrDynamicMissingReference componentType_0) : this(componentType_0.GetObjectModel(), componentType_0.GetFullyQualifiedName() + "[]")
        {
            // Both links are set together, so the component's GetArrayClass returns this instance
            // and does not build a second one.
            componentType = componentType_0;
            componentType.arrayType = this;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="objectModel">
        /// The object model.
        /// </param>
        /// <param name="fullyQualifiedName_0">
        /// The fully qualified name.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMissingReference(IlrObjectModel objectModel, System.String fullyQualifiedName_0) : base(objectModel, IlrPackageUtilities.GetName(fullyQualifiedName_0))
        {
            // A reference built from a name is never an array; only the component constructor
            // makes one. These lines run before the component link is set in that constructor.
            this.componentType = null;
            this.arrayType = null;
            this.realType = null;
            this.fullyQualifiedName = fullyQualifiedName_0;
        }

        /// <summary>
        /// Returns true if the class is a proxy.
        /// </summary>
        /// <returns>
        /// true: this class is not the actual referenced class but just a 'place holder'.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsMissingReference()
        {
            return true;
        }

        /// <summary>
        /// Returns the actual missing type if it can be found.
        /// </summary>
        /// <returns>
        /// The actual class.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetRealType()
        {
            if (realType == null)
            {
                // Looked up by name on every call until it resolves; a null lookup is not cached,
                // so a class added later can still be found.
                realType = GetObjectModel().GetType(fullyQualifiedName);
            }
            return realType;
        }

        /// <summary>
        /// Sets the actual class.
        /// </summary>
        /// <param name="realType_0">
        /// The actual class.
        /// </param>
        /// <see cref="GetRealType">
        /// </see>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetRealType(IlrType realType_0)
        {
            realType = realType_0;
        }

        /// <summary>
        /// Returns the fully qualified name of the referenced class.
        /// </summary>
        /// <returns>
        /// The class fully qualified name.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override System.String GetFullyQualifiedName()
        {
            return fullyQualifiedName;
        }

        /// <summary>
        /// Sets the fully qualified name of the referenced class.
        /// </summary>
        /// <param name="fqn">
        /// The class fully qualified name.
        /// </param>
        /// <see cref="GetFullyQualifiedName">
        /// </see>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetFullyQualifiedName(System.String fqn)
        {
            fullyQualifiedName = fqn;
            // The short name is kept in step with the fully qualified name.
            SetName(IlrPackageUtilities.GetName(fqn));
        }

        /// <summary>
        /// Returns the line number.
        /// </summary>
        /// <returns>
        /// The line number.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual int GetLineNumber()
        {
            if (locator == null)
            {
                // -1 means no source location is recorded.
                return - 1;
            }
            return locator.LineNumber;
        }

        /// <summary>
        /// Returns true if the class is an array class.
        /// </summary>
        /// <returns>
        /// true if this class is an array class.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsArray()
        {
            // Array-ness comes only from the component link, not from the name ending in "[]".
            return componentType != null;
        }

        /// <summary>
        /// Returns the Type of the arrays of Type this class is representing.
        /// </summary>
        /// <returns>
        /// The component type.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrType GetComponentType()
        {
            return componentType;
        }

        /// <summary>
        /// Returns the array of this type.
        /// </summary>
        /// <returns>
        /// The array class.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrClass GetArrayClass()
        {
            if (arrayType == null)
            {
                // Created once and cached, so repeated calls return the same array placeholder.
                this.arrayType = new IlrDynamicMissingReference(this);
            }
            return this.arrayType;
        }

        /// <summary>
        /// Returns the locator.
        /// </summary>
        /// <returns>
        /// The resulting locator.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILocator GetLocator()
        {
            return locator;
        }

        /// <summary>
        /// Returns the super classes.
        /// </summary>
        /// <returns>
        /// null.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override System.Collections.IList GetSuperclasses()
        {
            // An unresolved class has no known hierarchy, so null is returned and not an empty
            // list; callers must check for it.
            return null;
        }

        /// <summary>
        /// Returns all the super classes.
        /// </summary>
        /// <returns>
        /// null.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override ILOG.J2CsMapping.Collections.IIterator AllSuperclasses()
        {
            return null;
        }

        /// <summary>
        /// Returns true if this IlrType is a subclass of given class.
        /// </summary>
        /// <param name="otherClass">
        /// The specified class.
        /// </param>
        /// <returns>
        /// true if this class is a subclass of class specified as argument.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsSubclassOf(IlrClass otherClass)
        {
            // With no hierarchy known, a placeholder is never a subclass of anything.
            return false;
        }

        /// <summary>
        /// Determines if this type is assignable from the specified one.
        /// </summary>
        /// <param name="otherType">
        /// The specified type.
        /// </param>
        /// <returns>
        /// true if this IlrType is superclass of class specified as argument.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsAssignableFrom(IlrType otherType)
        {
            if ((object) otherType == (object) this)
            {
                return true;
            }
            if (otherType.IsClass())
            {
                ILOG.J2CsMapping.Collections.IIterator it = ((IlrClass) otherType).AllSuperclasses();
                // Another placeholder returns a null iterator here, so this null check is
                // required.
                if (it != null)
                {
                    while (it.HasNext())
                    {
                        if ((object) this == it.Next())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if an instance of this class can be cast into the one specified as argument.
        /// </summary>
        /// <param name="otherType">
        /// The specified type.
        /// </param>
        /// <returns>
        /// true if instance of this class can be cast into the one specified as argument.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsCastableTo(IlrType otherType)
        {
            // Only a cast to this same placeholder instance is allowed, since nothing else is
            // known about the type.
            return (object) otherType == (object) this;
        }
    }
}
