using System;
using System.Collections;
using System.Diagnostics;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// The BomTypeImporter class helps to import BOM types from external sources into a target BOM model.
    /// 
    /// <para>
    /// This class has two modes: merge and check.
    /// In merge mode, the BomTypeImporter merges imported external types and their members with types and members
    /// already existing in the target model.
    /// In check mode, the BomTypeImporter updates external types and their members and adds missing members
    /// to types already existing in the target model, but it does not add local members.
    /// </para>
    /// 
    /// <para>
    /// The BomTypeImporter is a helper class usually used internally by the rule project loader. However,
    /// it can be used in client applications that want to transform or produce object models for some
    /// other purpose. To create another model using the BomTypeImporter, clients must first create the target
    /// model (the one that wil receive the imported types) through BomModel.NewModel and call the BomTypeImporter
    /// constructor with this model.
    /// Then they can call the ImportType method with the types of the source model.
    /// This method triggers a recursive process and makes a copy of the type definition and all of its direct or
    /// indirect dependency types (those accessible from its members). This behavior is similar to the precise model
    /// option of rule project loading.
    /// </para>
    /// </summary>
    sealed class BomTypeImporter
    {
        private readonly BomModel _targetModel;

        // Types imported and being imported.
        // This prevents types from being imported more than once.
        // Merging or checking will occur only once for each of these types.
        private readonly BomTypeCollection _importedTypes;


        private readonly Mode _importMode;

        /// <summary>
        /// Creates an instance of BomTypeImporter with its target model and the import mode.
        /// </summary>
        /// <param name="targetModel">the target BOM model where the types are imported.</param>
        /// <param name="importMode">the import mode.</param>
        internal BomTypeImporter(BomModel targetModel, Mode importMode)
        {
            _targetModel = targetModel;
            _importMode = importMode;
            _importedTypes = new BomTypeCollection();
        }

        internal BomModel TargetModel
        {
            get { return _targetModel; }
        }

        /// <summary>
        /// Imports a BOM type into the target model.
        /// </summary>
        /// <remarks>
        /// This is a recursive operation that imports the specified type and all its dependency types,
        /// that is, manipulated types accessible from its members.
        /// If the type has already been imported or exists in the target model then the behavior depends
        /// on the import mode.
        /// </remarks>
        /// <param name="srcType">the type in source or other model to import.</param>
        /// <returns>the type in the target model with the same name as the imported type.</returns>
        internal BomType ImportType(BomType srcType, bool isExternal)
        {
            if (BomModel.TraceSwitch.TraceVerbose)
            {
                BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                Trace.WriteLine("BomTypeImporter.importType() ENTER: "
                    + "srcType=" + srcType.FullName + ", isExternal=" + isExternal);
            }

            // A BOM type is not imported nor checked more than once during the same process
            // since all dependency types have already been imported or are being imported.
            BomType destType = _importedTypes[srcType.FullName];

            // The extender is imported before the extended type is created or updated.
            if (!isExternal)
            {
                // In the case of an extender, the import is done before, checking or updating the type being extended.
                // In other cases, the import occurs after.
                BomTypeExtender srcExtender = srcType.Extender;
                if (srcExtender != null) ImportExtender(srcExtender);
            }

            if (destType != null)
            {
                // The type was found in our cache.
                if (!isExternal && destType.IsExternal)
                {
                    // Update external type in destination model.
                    UpdateType(srcType, destType);
                }
            }
            else {
                // First try to find a match in the target model.
                BomType targetType = _targetModel.FindType(srcType.FullName);
                if (targetType != null)
                {
                    // The type was found in the target model.
                    if (!isExternal && !srcType.IsExternal)
                    {
                        // Update type in target model, which may be external.
                        UpdateType(srcType, targetType);
                    }
                    destType = targetType;
                }
                else if (srcType.DeclaringType != null)
                {
                    // The type is a nested type.

                    // Import the declaring type.
                    BomType declaringType = ImportType(srcType.DeclaringType, isExternal);

                    // Get the nested type from the declaring type.
                    destType = (BomType)declaringType.NestedTypes[srcType.FullName];
                }
                else
                {
                    // The type is a top-level unknown type.
                    // create, add and fill it.
                    BomType newType = CreateType(srcType, isExternal);
                    _targetModel.AddType(newType);
                    destType = newType;
                }
            }

            if (BomModel.TraceSwitch.TraceVerbose)
            {
                BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                Trace.WriteLine("BomTypeImporter.importType() LEAVE: "
                    + "srcType=" + srcType.FullName + ", destType=" + destType.FullName);
            }

            return destType;
        }

        /// <summary>
        /// Imports a type reference into the target model.
        /// </summary>
        /// <param name="srcTypeRef">the type reference to import.</param>
        /// <returns>the type reference in the target model.</returns>
        internal BomTypeRef ImportTypeRef(BomTypeRef srcTypeRef)
        {
            // Type references are shared per full name in the target model.
            BomTypeRef destTypeRef = _targetModel.TypeRefs[srcTypeRef.FullName];
            if (destTypeRef == null)
            {
                if (BomModel.TraceSwitch.TraceVerbose)
                {
                    BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                    Trace.WriteLine("BomTypeImporter.importTypeRef() ENTER: "
                        + "srcTypeRef=" + srcTypeRef.FullName);
                }

                if (srcTypeRef.IsByRef || srcTypeRef.IsPointer)
                {
                    destTypeRef =
                        new BomTypeRef(_targetModel, srcTypeRef.FullName, srcTypeRef.IsByRef,
                                      ImportTypeRef(srcTypeRef.ElementType));
                }
                else if (srcTypeRef.ArrayRank > 0)
                {
                    destTypeRef =
                        new BomTypeRef(_targetModel, srcTypeRef.FullName, srcTypeRef.ArrayRank,
                                      ImportTypeRef(srcTypeRef.ElementType));
                }
                else
                {
                    destTypeRef = new BomTypeRef(_targetModel, srcTypeRef.FullName);
                }
                // The reference is added before its type is resolved so recursive imports through
                // the same name reuse it.
                _targetModel.TypeRefs.Add(destTypeRef);

                // Only references without an element type resolve a type; by-ref, pointer and
                // array references resolve through their element reference.
                if (destTypeRef.ElementType == null)
                {
                    BomType destType = ImportType(srcTypeRef.Type, true);
                    if (destType != null)
                    {
                        destTypeRef.SetType(destType);
                    }
                }

                if (BomModel.TraceSwitch.TraceVerbose)
                {
                    BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                    Trace.WriteLine("BomTypeImporter.importTypeRef() ENTER: srcTypeRef=" + srcTypeRef.FullName);
                }
            }
            return destTypeRef;
        }

        // Models may already contain type extenders.
        // For example, imports in a BRL file of both an XML BOM file that declares
        // a type extender and BRL type extenders may load twice the extended types.

        /// <summary>
		/// Imports a BOM type extender into the target model.
        /// </summary>
        /// <param name="srcExtender">the type extender to import.</param>
        /// <returns>the type extender in the target model.</returns>
        internal BomTypeExtender ImportExtender(BomTypeExtender srcExtender)
        {
            // Check and remove a possible previous extender for the same extended type.
            BomTypeExtender oldExtender = _targetModel.TypeExtenders[srcExtender.ExtendedTypeName];
            // Only one extender per extended type name is kept; a later import replaces an earlier
            // one.
            if (oldExtender != null) _targetModel.TypeExtenders.Remove(oldExtender);

            // Create and add the type extender.
            BomTypeExtender destExtender = CreateExtender(srcExtender);
            _targetModel.TypeExtenders.Add(destExtender);

            return destExtender;
        }

        private void UpdateType(BomType srcType, BomType destType)
        {
            // If 'srcType' is external, there's nothing to update.
            if (srcType.IsExternal)
            {
                return;
            }

            // A type can be updated more than once when imported and checked by
            // some other types, so avoid doing the same update twice.
            if (!_importedTypes.Contains(destType))
            {
                _importedTypes.Add(destType);
            }

            if (destType.IsExternal)
            {
                // Merge the external type in the target model with our type.
                if (BomModel.TraceSwitch.TraceInfo)
                {
                    BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                    Trace.WriteLine("BomTypeImporter.updateType Trace: " + destType.FullName +
                        " is external, merge it with " + srcType.FullName + ".");
                }
                CopyTypeDefinition(srcType, destType, false);

                // Destination is no longer external.
                destType.SetIsExternal(false);
            }
            else
            {
                // The existing target type is not external.

                if (BomModel.TraceSwitch.TraceInfo)
                {
                    BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                    Trace.WriteLine("BomTypeImporter.updateType Trace: " + destType.FullName +
                        " is not external, split=" + (_importMode == Mode.Merge) +
                        ", srcAnn=" + BomMemberProperties.IsAnnotated(srcType) +
                        ", destAnn=" + BomMemberProperties.IsAnnotated(destType));
                }

                // Merge mode replaces the whole definition, including the member list, with the
                // source one.
                if (_importMode == Mode.Merge)
                {
                    // Merge the external type definition into our type.
                    CopyTypeDefinition(srcType, destType, false);
                }
                else if (_importMode == Mode.Check)
                {
                    destType.Category = srcType.Category;

                    // Not unresolved anymore.
                    BomMemberProperties.SetUnresolved(destType, false);

                    // Copy base type and interfaces (needed for Hashtable).
                    CopyBaseTypeAndInterfaces(srcType, destType);

                    BomTypeCollection srcNestedTypes = srcType.NestedTypes;
                    BomTypeCollection destNestedTypes = destType.NestedTypes;
                    BomTypeCollection newNestedTypes = new BomTypeCollection();

                    // Add missing destNestedTypes in destination, update common destNestedTypes.
                    foreach (BomType srcNestedType in srcNestedTypes)
                    {
                        // Nested types are matched by unique name, while the import cache uses
                        // full names.
                        BomType destNestedType = (BomType)destNestedTypes[srcNestedType.UniqueName];
                        if (destNestedType == null)
                        {
                            // Missing nested types are created as non-external without importing
                            // their extenders.
                            newNestedTypes.Add(CreateType(srcNestedType, false));
                        }
                    }

                    // Check members in destination, update common destNestedTypes.
                    foreach (BomType destNestedType in destNestedTypes)
                    {
                        BomType srcNestedType = (BomType)srcNestedTypes[destNestedType.UniqueName];
                        if (srcNestedType == null)
                        {
                            // Destination nested types absent from the source are kept only when
                            // annotated, and then are marked unresolved.
                            if (BomMemberProperties.IsAnnotated(destNestedType))
                            {
                                BomMemberProperties.SetUnresolved(destNestedType, true);
                                newNestedTypes.Add(destNestedType);
                            }
                        }
                        else
                        {
                            // Not unresolved anymore.
                            BomMemberProperties.SetUnresolved(destNestedType, false);
                            BomTypeExtender srcNestedTypeExtender = srcNestedType.Extender;
                            if (srcNestedTypeExtender != null)
                                ImportExtender(srcNestedTypeExtender);
                            UpdateType(srcNestedType, destNestedType);
                            newNestedTypes.Add(destNestedType);
                        }
                    }

                    // Assign new nested types list to destination.
                    destType.SetNestedTypes(newNestedTypes);

                    // Check members.
                    {
                        BomRuntimeMemberCollection srcMembers = srcType.RuntimeMembers;
                        BomRuntimeMemberCollection destMembers = destType.RuntimeMembers;

                        {
                            BomRuntimeMemberCollection newMembers = new BomRuntimeMemberCollection();

                            // Add missing destination members, update common members.
                            foreach (BomRuntimeMember srcMember in srcMembers)
                            {
                                BomRuntimeMember targetMember = destMembers[srcMember.UniqueName];
                                if (targetMember == null)
                                {
                                    // New members are copied into the destination type.
                                    newMembers.Add(srcMember.Copy(destType, this));
                                }
                                else if (!targetMember.Equals(srcMember))
                                {
                                    // A changed member is replaced by a source copy that keeps the
                                    // properties of the destination member.
                                    BomRuntimeMember m = srcMember.Copy(destType, this);
                                    m.CopyPropertiesFrom(targetMember);
                                    // Replacements go into the existing collection so the loop
                                    // below sees them; the loop enumerates destMembers, not
                                    // srcMembers.
                                    destMembers.Remove(targetMember);
                                    destMembers.Add(m);
                                }
                            }

                            // Check members in destination, update common members.
                            // All children in dest list that are not in src list are candidates.
                            foreach (BomRuntimeMember destMember in destMembers)
                            {
                                // Equality overloads on value types are kept even when the source
                                // lacks them.
                                if (!srcMembers.Contains(destMember.UniqueName)
                                    && !(destType.IsValueType && BomUtilities.IsEqualityOverload(destMember)))
                                {
                                    // Non-annotated destination members missing from the source
                                    // are dropped.
                                    if (!BomMemberProperties.IsAnnotated(destMember))
                                    {
                                        // Do not keep non-annotated methods.
                                        continue;
                                    }
                                    BomMemberProperties.SetUnresolved(destMember, true);
                                    newMembers.Add(destMember);
                                }
                                else
                                {
                                    // Not unresolved anymore.
                                    BomMemberProperties.SetUnresolved(destMember, false);
                                    newMembers.Add(destMember);
                                }
                            }
                            // Assign new members list to destination.
                            destType.SetRuntimeMembers(newMembers);
                        }
                    }
                }
            }
        }

        private void CopyBaseTypeAndInterfaces(BomType srcType, BomType destType)
        {
            // Base type.
            BomType superType;
            if (srcType.BaseType == null)
            {
                // A null base type is written explicitly so an earlier base type is cleared.
                superType = null;
            }
            else
            {
                superType = ImportType(srcType.BaseType, true);
            }
            destType.SetBaseType(superType);

            // Interfaces.
            BomTypeCollection srcInterfaces = srcType.Interfaces;
            if (srcInterfaces.Count > 0)
            {
                BomTypeCollection destInterfaces = new BomTypeCollection();
                foreach (BomType srcInterface in srcInterfaces)
                {
                    destInterfaces.Add(ImportType(srcInterface, true));
                }
                destType.SetInterfaces(destInterfaces);
            }
            else
            {
                // The shared empty collection is assigned rather than a new one for types without
                // interfaces.
                destType.SetInterfaces(BomTypeCollection.EmptyTypes);
            }
        }

        private void CopyTypeDefinition(BomType srcType, BomType destType, bool isExternal)
        {
            // Category.
            destType.Category = srcType.Category;

            // Properties defined in the XML model.
            destType.CopyPropertiesFrom(srcType);

            // Base type and implemented interfaces.
            CopyBaseTypeAndInterfaces(srcType, destType);

            // Nested types (that exists explicitly in the BOM).
            BomTypeCollection srcNestedTypes = srcType.NestedTypes;
            BomTypeCollection destNestedTypes = BomTypeCollection.EmptyTypes;
            if (srcNestedTypes.Count > 0)
            {
                destNestedTypes = new BomTypeCollection();
                foreach (BomType srcNestedType in srcNestedTypes)
                {
                    // Nested types already imported are reused and updated instead of being
                    // created again.
                    BomType destNestedType = _importedTypes[srcNestedType.FullName];
                    if (destNestedType == null)
                    {
                        BomTypeExtender srcNestedTypeExtender = srcNestedType.Extender;
                        if (srcNestedTypeExtender != null) ImportExtender(srcNestedTypeExtender);
                        destNestedType = CreateType(srcNestedType, isExternal);
                    }
                    if (destNestedType != null)
                    {
                        UpdateType(srcNestedType, destNestedType);
                        destNestedTypes.Add(destNestedType);
                    }
                }
            }
            destType.SetNestedTypes(destNestedTypes);

            // Runtime members.
            if (!isExternal)
            {
                BomRuntimeMemberCollection srcMembers = srcType.RuntimeMembers;
                BomRuntimeMemberCollection destMembers = new BomRuntimeMemberCollection();
                foreach (BomRuntimeMember srcMember in srcMembers)
                {
                    destMembers.Add(srcMember.Copy(destType, this));
                }
                destType.SetRuntimeMembers(destMembers);
            }
        }

        /// <summary>
        /// The extender is created as a type definition and is not added to the cache of imported
        /// types.
        /// </summary>
        private BomTypeExtender CreateExtender(BomTypeExtender srcExtender)
        {
            if (BomModel.TraceSwitch.TraceVerbose)
            {
                BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                Trace.WriteLine("BomTypeImporter.createTypeExtender() ENTER");
            }

            // Create extender and its name.
            BomTypeExtender destExtender = new BomTypeExtender(_targetModel, srcExtender.FullName, srcExtender.ExtendAttribute);

            // Add the name of the methods that are extended.
            destExtender.MethodAttributes.AddRange(srcExtender.MethodAttributes);

            // Copy type definition.
            CopyTypeDefinition(srcExtender, destExtender, false);

            if (BomModel.TraceSwitch.TraceVerbose)
            {
                BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                Trace.WriteLine("BomTypeImporter.createExtender() LEAVE: "
                    + "srcExtender=" + srcExtender.FullName + ", destExtender=" + destExtender.FullName);
            }
            return destExtender;
        }

        private BomType CreateType(BomType srcType, bool isExternal)
        {
            if (BomModel.TraceSwitch.TraceVerbose)
            {
                BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                Trace.WriteLine("BomTypeImporter.createType() ENTER: srcType=" + srcType.FullName);
            }

            BomType declaringType = null;
            if (srcType.DeclaringType != null)
            {
                declaringType = _importedTypes[srcType.DeclaringType.FullName];
                if (declaringType == null)
                {
                    // The declaring type must already be in the import cache; ImportType
                    // guarantees this by importing the declaring type first.
                    throw new Exception("**** CreateType ?????????");
                }
                // Now, declaringType is not null.
            }

            BomType destType = srcType.Copy(declaringType, this);

            // Remember imported types.
            _importedTypes.Add(destType);

            CopyTypeDefinition(srcType, destType, isExternal);

            // The flag is set after copying, so UpdateType calls made during the copy see the type
            // before its external state is final.
            destType.SetIsExternal(isExternal);

            if (BomModel.TraceSwitch.TraceVerbose)
            {
                BomModel.CheckTracingEnabled(BomModel.TraceSwitch);
                Trace.WriteLine("BomTypeImporter.createType() LEAVE: srcType=" + srcType.FullName + ", destType=" + destType.FullName);
            }
            return destType;
        }

        /// <summary>
        /// Check keeps destination-only members only when annotated; Merge replaces the definition
        /// with the source one.
        /// </summary>
        internal enum Mode
        {
            /// <summary>
            /// Indicates a check merge mode for the BomTypeImporter.
            /// </summary>
            Check,

            /// <summary>
            /// Indicates a merge mode for the BomTypeImporter.
            /// </summary>
            Merge
        }
    }
}
