namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System;
    using System.Collections;
    using IlrMutablePackage = ILOG.CoreRuleEngine.Bom.Mutable.IlrMutablePackage;
    using IlrEditorBrowsable = System.ComponentModel.EditorBrowsableAttribute;
    using IlrEditorBrowsableState = System.ComponentModel.EditorBrowsableState;
    using IlObjectInputStream = ILOG.J2CsMapping.IO.IlObjectInputStream;
    using Collections = ILOG.J2CsMapping.Collections.Collections;

    /// <summary>
    /// An enum created at run-time.
    /// </summary>
    ///
    [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
    [Serializable]
    public class IlrDynamicEnum : IlrDynamicType, IlrEnum
    {
        /// <summary>
        /// The enum's domain.
        /// </summary>
        ///
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        IlrDomain domain;

        /// <summary>
        /// The namespace in which this enum is defined.
        /// </summary>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        IlrNamespace enclosingNamespace;

        /// Zero-argument constructor. Used to support serialization.
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicEnum()
        {
            // Leaves the domain unset; serialization restores it, and AddStaticReference creates a
            // dynamic domain if it is still missing.
            enclosingNamespace = null;
        }

        /// <summary>
        /// Creates a new dynamic enum in a specific object model.
        /// </summary>
        /// <param name="objectModel"> The object model in which to
        ///                            create this enum.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicEnum(IlrObjectModel objectModel)
            : base(objectModel)
        {
            enclosingNamespace = null;
            domain = new IlrDynamicDomain(objectModel);
        }

        /// <summary>
        /// Creates a new dynamic enum in a specific object model and with
        /// a specific name.
        /// </summary>
        /// <param name="objectModel"> The object model in which to
        ///                            create this enum.</param>
        /// <param name="name"> The name of the enum.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicEnum(IlrObjectModel objectModel, string name)
            : base(objectModel, name)
        {
            enclosingNamespace = null;
            domain = new IlrDynamicDomain(objectModel);
        }

        /// <summary>
        /// Creates a new dynamic enum in a specific object model and with
        /// a specific name and parent package.
        /// </summary>
        /// <param name="objectModel">The object model in which to create
        ///                           this enum.</param>
        /// <param name="name">The name of this enum.</param>
        /// <param name="parentPackage">The package in which this enum is
        ///                             defined.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicEnum(IlrObjectModel objectModel,
                              string name,
                              IlrMutablePackage parentPackage)
            : base(objectModel, name)
        {
            enclosingNamespace = null;
            domain = new IlrDynamicDomain(objectModel);
            // A null package leaves the enum with no enclosing namespace and registered in no
            // package's enum list.
            if (parentPackage != null)
            {
                enclosingNamespace = parentPackage;
                // The package may not have an enum list yet, so one is created and stored back
                // before this enum is appended.
                IList enums = parentPackage.GetEnums();
                if (enums == null)
                {
                    enums = new ArrayList();
                    parentPackage.SetEnums(enums);
                }
                // Registration happens inside the constructor, so every enum built with a package
                // is listed there once, before any caller can use it.
                Collections.Add(enums, this);
            }
        }

        /// <summary>
        /// Creates a new dynamic enum in a specific object model.
        /// </summary>
        /// <param name="name">The name of the enum.</param>
        /// <param name="objectModel">The object model in which to create
        ///                           this enum.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicEnum(string name, IlrDynamicObjectModel objectModel)
            : this(objectModel, name, objectModel.GetDefaultMutablePackage())
        { }

        /// <summary>
        /// Creates a new dynamic enum in a specific object model and with
        /// a specific name and parent package.
        /// </summary>
        /// <param name="name">The name of the enum.</param>
        /// <param name="parentPackage">The package in which this enum is
        ///                             defined.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicEnum(string name, IlrDynamicPackage parentPackage)
            : this(parentPackage.GetObjectModel(),
            name,
            (IlrMutablePackage)parentPackage)
        { }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override IlrNamespace GetEnclosingNamespace()
        {
            return enclosingNamespace;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override bool IsEnum()
        {
            return true;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override IlrDomain GetDomain()
        {
            return domain;
        }

        /// <summary>
        /// Dynamic enums have no inherited domain, so the local domain and the full domain are the
        /// same object.
        /// </summary>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override IlrDomain GetLocalDomain()
        {
            return domain;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override IlrDynamicDomain GetDynamicDomain()
        {
            // SetDomain accepts any domain, so this returns null when a non-dynamic domain has
            // been installed.
            if (domain is IlrDynamicDomain)
                return (IlrDynamicDomain)domain;
            return null;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override Type GetNativeClass()
        {
            // A run-time enum has no compiled counterpart, so no native type exists.
            return null;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override void SetDomain(IlrDomain domain)
        {
            this.domain = domain;
        }

        /// <summary>
        /// Adds a new static reference to this enum.
        /// </summary>
        /// <param name="name">The symbol of the new static reference.</param>
        /// <returns>the newly created enum value.</returns>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicStaticReference AddStaticReference(string name)
        {
            // If the current domain is missing or not dynamic, it is replaced by a fresh empty
            // dynamic domain, which discards any values the old domain held.
            IlrDynamicDomain dynDomain = GetDynamicDomain();
            if (dynDomain == null)
            {
                dynDomain = new IlrDynamicDomain();
                SetDomain(dynDomain);
            }
            return dynDomain.AddStaticReference(name);
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override bool SupportsPersistentProperties()
        {
            return true;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override void TrimToSize()
        {
            // Only dynamic domains are trimmed; other domain kinds are left as they are.
            if (domain is IlrDynamicDomain)
            {
                ((IlrDynamicDomain)domain).TrimToSize();
            }
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override void Detach()
        {
            // Dynamic enums cannot be detached from their model; callers must expect this
            // exception.
            throw new NotSupportedException();
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
            // After deserialization the enum re-registers itself in its package, since
            // registration otherwise only happens in the constructor. The cast assumes any mutable
            // package here is a dynamic package.
            if (enclosingNamespace is IlrMutablePackage)
            {
                ((IlrDynamicPackage)enclosingNamespace).AddEnum(this);
            }
        }
    }
}
