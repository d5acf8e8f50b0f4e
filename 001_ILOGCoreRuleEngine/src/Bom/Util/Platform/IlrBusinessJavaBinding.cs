/*
 * Builds business-model members for a native class by reflection, filtered through an
 * IlrBusinessModelFilter. CreateClass returns null for types the filter rejects. Each of the four
 * member-creation overrides ignores everything but the class and calls FillMembers. FillMembers
 * resets attributes, constructors, methods and component properties, then rebuilds them from
 * fields, properties and methods. Static final attributes typed as the class itself become an
 * enumerated domain, and collection-typed attributes get a collection domain.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Util.Platform;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrBusinessJavaBinding : IlrCSharpBinding {

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrBusinessJavaBinding()
            : base(new IlrBusinessModelFilter()) {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrBusinessJavaBinding(IlrBusinessModelFilter modelFilter)
            : base(modelFilter) {
        }

        /// <summary>
        /// A rejected type yields null instead of a class, so callers of CreateClass must handle a
        /// null result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override IlrType CreateClass(IlrMutableObjectModel objectModel, Type clazz) {
            if (modelFilter.Accept(clazz)) {
                return base.CreateClass(objectModel, clazz);
            }
            return null;
        }

        /// <summary>
        /// Whichever create method runs, FillMembers rebuilds every member kind at once. Calling
        /// more than one of these methods repeats the whole rebuild.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CreateConstructors(bool complete, IlrMutableClass clazz, IList currentConstructors,
            IlrModelFactory modelFactory) {
            FillMembers(clazz);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CreateMethods(ISet existingMethodNames, IlrMutableClass clazz,
            IlrMethodCollection currentMethods, IlrModelFactory modelFactory) {
            FillMembers(clazz);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CreateAttributes(bool complete, IlrMutableClass clazz, IDictionary currentAttributes,
            IlrModelFactory modelFactory) {
            FillMembers(clazz);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CreateComponentProperties(bool complete, IlrMutableClass clazz,
            IList currentComponentProperties,
            IList currentIndexedComponentProperties, IlrModelFactory modelFactory) {
            FillMembers(clazz);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void FillMembers(IlrMutableClass clazz) {
            IlrModelFactory modelFactory = clazz.GetMutableObjectModel().GetModelFactory();
            clazz.SetAttributes(null);
            clazz.SetConstructors(null);
            clazz.SetMethods(null);
            clazz.SetComponentProperties(null);
            InternalCreateConstructors(true, clazz, null, modelFactory);
            // Methods pass the business filter here but are added to the class only at the end,
            // after property accessors have been taken out of this collection.
            IlrNativeMethodCollection methods = (modelFilter as IlrBusinessModelFilter).GetMethodCollection(clazz, GetMethods(clazz));
            IList enumeratedValues = null;
            FieldInfo[] fields = GetFields(clazz);
            for (int k = fields.Length, j = 0; j < k; j++) {
                if (modelFilter.Accept(clazz, fields[j])) {
                    IlrMutableAttribute attribute = modelFactory.CreateAttribute(clazz, fields[j]);
                    CreateDomain(attribute, fields[j].FieldType, modelFactory);
                    // A static final field whose type is the declaring class counts as an
                    // enumerated value. For example, a class Color with static final Color fields
                    // Red and Blue collects references named Red and Blue.
                    if (attribute.IsStatic() && attribute.IsFinal() && attribute.GetAttributeType() == clazz) {
                        if (enumeratedValues == null) {
                            enumeratedValues = new ArrayList();
                        }
                        Collections.Add(enumeratedValues, modelFactory.CreateStaticReference(attribute.GetName()));
                    }
                }

            }
            // Properties are mapped only when the object model maps component properties. A
            // property is skipped when a field already produced an attribute with the same name,
            // so fields take precedence.
            if (clazz.GetObjectModel().IsMappingComponentProperties()) {
                IList properties = GetPropertyDescriptors(clazz);
                {
                    for (int i = 0, cont = properties.Count; i < cont; i++) {
                        PropertyInfo property = (PropertyInfo)properties[i];
                        string name = property.Name;
                        if (property.PropertyType != null && clazz.GetAttribute(name) == null) {
                            IlrMutableAttribute attribute = modelFactory.CreateAttribute(clazz, name);
                            attribute.SetAttributeType(clazz.GetObjectModel().GetTypeReference(property.PropertyType));
                            attribute.SetPublic();
                            MethodInfo getter = property.GetGetMethod();
                            // A property without a getter becomes write-only, and one without a
                            // setter becomes read-only. The abstract flag comes from the getter,
                            // or from the setter only when there is no getter.
                            if (getter == null) {
                                attribute.SetWriteonly(true);
                            } else {
                                attribute.SetAbstract(IlrModifier.IsAbstract(new IlrModifier(getter).GetModifiers()));
                            }
                            MethodInfo setter = property.GetSetMethod();
                            if (setter == null) {
                                attribute.SetReadonly(true);
                            } else if (getter == null) {
                                attribute.SetAbstract(IlrModifier.IsAbstract(new IlrModifier(setter).GetModifiers()));
                            }
                            CreateDomain(attribute, property.PropertyType, modelFactory);
                            // Removing the accessors stops them from also showing up as separate
                            // methods of the class.
                            Collections.Remove(methods, getter);
                            Collections.Remove(methods, setter);
                            if (attribute.IsStatic() && attribute.IsFinal() && attribute.GetAttributeType() == clazz) {
                                if (enumeratedValues == null) {
                                    enumeratedValues = new ArrayList();
                                }
                                Collections.Add(enumeratedValues, modelFactory.CreateStaticReference(attribute.GetName()));
                            }
                        }
                    }
                }

            }
            {
                IIterator I_0 = new IteratorAdapter(methods.GetEnumerator());
                while (I_0.HasNext()) {
                    modelFactory.CreateMethod(clazz, (MethodInfo)I_0.Next());
                }

            }
            // The enumerated domain is set only when at least one self-typed static final
            // attribute was found; otherwise the class's domain is not touched here.
            if (enumeratedValues != null) {
                clazz.SetDomain(modelFactory.CreateEnumeratedDomain(enumeratedValues));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void RemoveMethod(IDictionary sortedJavaMethods, MethodInfo javaMethod) {
            if (javaMethod != null) {
                IList methodList = (IList)Collections.Get(sortedJavaMethods, javaMethod.Name);
                if (methodList != null) {
                    Collections.Remove(methodList, javaMethod);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool IsCollection(Type clazz) {
            return typeof(ICollection).IsAssignableFrom(clazz);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void CreateDomain(IlrMutableAttribute att, Type clazz, IlrModelFactory modelFactory) {
            if (IsCollection(clazz)) {
                // Any type assignable to the non-generic ICollection gets a domain allowing 0 up
                // to int.MaxValue elements. Other types leave the attribute's domain as it was.
                IlrCollectionDomain domain = modelFactory.CreateCollectionDomain(0, int.MaxValue);
                att.SetDomain(domain);
            }
        }
    }
}
