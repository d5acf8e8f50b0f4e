/*
 * Holds the mutable description of a method being built for a declaring class: its return type,
 * its name and an ordered list of type parameters, on top of the function state kept by
 * SolbevanJITFunctionFactory. Setting the name also hands the method to its declaring class, but
 * only when GetDeclaringClass returns non-null. Instantiate checks the arguments or a substitution
 * through the reflect object, then interns the resulting SolbevanJITGenericMethodInstance in a
 * lazily created dictionary keyed by the instance itself. A repeat request whose instance equals a
 * cached one gets the cached object back. Clear resets all four fields declared here after
 * clearing the base state.
 */
using System;
using ILOG.J2CsMapping.Collections.Generics;
using System.Collections.Generic;

namespace ILOG.CoreRuleEngine.Jit
{

    public class SolbevanJITMethodFactory : SolbevanJITFunctionFactory, SolbevanJITMethod {

        private SolbevanJITType returnType;
        private string name;
        private List<SolbevanJITType> typeParameters;
        /// <summary>
        /// Cache of instantiations that maps each instance to itself, so a lookup with an equal new
        /// instance yields the stored one; it stays null until the first Instantiate call stores
        /// something.
        /// </summary>
        private Dictionary<SolbevanJITGenericMethodInstance, SolbevanJITGenericMethodInstance> instantiatedMethods;

        public SolbevanJITMethodFactory(SolbevanJITClassFactory declaringClass) : 
                base(declaringClass) {
            returnType = null;
            name = null;
            typeParameters = new List<SolbevanJITType>();
            instantiatedMethods = null;
        }

        public override void Clear() {
            base.Clear();
            returnType = null;
            name = null;
            ClearTypeParameters();
            // Setting the field to null rather than emptying it returns the cache to the
            // unallocated state the constructor sets up.
            instantiatedMethods = null;
        }

        public SolbevanJITType GetReturnType() {
            return returnType;
        }

        public void SetReturnType(SolbevanJITType returnType) {
            this.returnType = returnType;
        }

        public string GetName() {
            return name;
        }

        public void SetName(string name) {
            this.name = name;
            // With no declaring class only the field changes; otherwise each call hands this
            // method to AddMethodName again.
            SolbevanJITClassFactory declaringClass = GetDeclaringClass();
            if (declaringClass != null) {
                declaringClass.AddMethodName(this);
            }
        }

        /// <summary>
        /// The method is generic exactly when it has at least one type parameter, so adding one
        /// makes this true until that parameter is removed or the list is cleared.
        /// </summary>
        public bool IsGeneric() {
            int typeParameterCount = GetTypeParameterCount();
            return typeParameterCount != 0;
        }

        /// <summary>
        /// Always null for a factory-built method; GetRawMethod returns this object instead.
        /// </summary>
        public SolbevanJITMethod GetGenericMethod() {
            return null;
        }

        public int GetTypeParameterCount() {
            return typeParameters.Count;
        }

        public SolbevanJITType GetTypeParameterAt(int index) {
            return typeParameters[index];
        }

        public void AddTypeParameter(SolbevanJITType parameter) {
            typeParameters.Add(parameter);
        }

        /// <summary>
        /// Removes only the first occurrence found by IndexOf; a parameter that is not in the list
        /// leaves it unchanged.
        /// </summary>
        public void RemoveTypeParameter(SolbevanJITType parameter) {
            int index = typeParameters.IndexOf(parameter);
            if (index >= 0) {
                typeParameters.RemoveAt(index);
            }
        }

        public void ClearTypeParameters() {
            typeParameters.Clear();
        }

        /// <summary>
        /// Declared and total type parameters are the same list here, so both accessors read
        /// typeParameters.
        /// </summary>
        public int GetDeclaredTypeParameterCount() {
            return GetTypeParameterCount();
        }

        public SolbevanJITType GetDeclaredTypeParameterAt(int index) {
            return GetTypeParameterAt(index);
        }

        /// <summary>
        /// Returns null when the reflect object rejects the arguments; otherwise it builds a
        /// candidate, returns an equal cached instance if one exists, and else caches and returns
        /// the candidate.
        /// </summary>
        public SolbevanJITMethod Instantiate(SolbevanJITType[] arguments) {
            SolbevanJITReflect reflect = GetReflect();
            if (!reflect.IsInstantiation(this, arguments)) {
                return null;
            }
            SolbevanJITGenericMethodInstance methodInstance = new SolbevanJITGenericMethodInstance(this, arguments);
            // When a match is cached, the new candidate serves only as a lookup key, so the first
            // instance stored stays the one handed out.
            SolbevanJITGenericMethodInstance method = GetGenericMethodInstance(methodInstance);
            if (method != null) {
                return method;
            }
            PutGenericMethodInstance(methodInstance);
            return methodInstance;
        }

        /// <summary>
        /// Follows the same lookup-or-store sequence as the array overload, with the candidate
        /// built from a substitution; both overloads share one cache.
        /// </summary>
        public SolbevanJITMethod Instantiate(SolbevanJITTypeSubstitution substitution) {
            SolbevanJITReflect reflect = GetReflect();
            if (!reflect.IsInstantiation(this, substitution)) {
                return null;
            }
            SolbevanJITGenericMethodInstance methodInstance = new SolbevanJITGenericMethodInstance(this, substitution);
            SolbevanJITGenericMethodInstance method = GetGenericMethodInstance(methodInstance);
            if (method != null) {
                return method;
            }
            PutGenericMethodInstance(methodInstance);
            return methodInstance;
        }

        /// <summary>
        /// A null cache means nothing has been stored yet, so the lookup returns null without
        /// allocating.
        /// </summary>
        private SolbevanJITGenericMethodInstance GetGenericMethodInstance(SolbevanJITGenericMethodInstance key) {
            if (instantiatedMethods == null) {
                return null;
            }
            return (SolbevanJITGenericMethodInstance)(Object)Collections.Get(instantiatedMethods, key);
        }

        /// <summary>
        /// The key is stored as its own value so that GetGenericMethodInstance can return the
        /// stored instance.
        /// </summary>
        private void PutGenericMethodInstance(SolbevanJITGenericMethodInstance key) {
            if (instantiatedMethods == null) {
                instantiatedMethods = new Dictionary<SolbevanJITGenericMethodInstance, SolbevanJITGenericMethodInstance>();
            }
            Collections.Put(instantiatedMethods, key, key);
        }

        /// <summary>
        /// Sealed, so subclasses cannot supply a substitution; this factory always reports none.
        /// </summary>
        public sealed override SolbevanJITTypeSubstitution GetTypeSubstitution() {
            return null;
        }

        /// <summary>
        /// Visit is chosen by the static type SolbevanJITMethodFactory, which gives the visitor its
        /// method-factory overload.
        /// </summary>
        public sealed override void Accept(SolbevanJITFactoryVisitor visitor) {
            visitor.Visit(this);
        }

        /// <summary>
        /// Virtual so that subclasses can report a different raw method; by default the factory is
        /// its own raw form.
        /// </summary>
        public virtual SolbevanJITMethod GetRawMethod() {
            return this;
        }
    }
}
