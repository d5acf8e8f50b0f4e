#pragma warning disable 109

namespace ILOG.CoreRuleEngine.Factory.Translation {
    using System;
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    ///  A utility object used to describe the custom code associated with
    ///  the implementation of a business entity, such as a generated business type,
    ///  or business operation.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrClassTranslation {

        /// <summary>
		/// Field businessName.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private string businessName;

        /// <summary>
		/// Field executionName.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private string executionName;
        
        /// <summary>
		/// Field extenderName.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private string extenderName;
        
        /// <summary>
		/// Field imports.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IList imports;
        
        /// <summary>
		/// Field tester.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrBody tester;
        
        /// <summary>
		/// Field attributes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary attributes;
        
        /// <summary>
		/// Field methods.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary methods;
        
        /// <summary>
		/// Field constructors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IList constructors;
        
        /// <summary>
		/// Field caseSensitivity.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity;
        
        /// <summary>
		/// Field translated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool translated;

        /// <summary>
        /// Starts translated with case sensitivity unset; attributes and methods are held in sorted
        /// lists, so iteration follows key order rather than insertion order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassTranslation() {
            translated = true;
            // Left null until SetCaseSensitivity is called; GetCaseSensitivity returns null until
            // then.
            caseSensitivity = null;
            constructors = new ArrayList();
            // Keys are method names; each value is an IList of overloads that share that name.
            methods = new SortedList();
            attributes = new SortedList();
        }

        /// <summary>
		/// Returns the business name.
		/// 
        /// <para>
        /// The business name is the name by which business users identify a business object - a class or an
        /// interface. It does not include the package name.
        /// </para>
		/// </summary>
		/// <returns> the business name. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetBusinessName() {
            // Null until SetBusinessName is called; the setter itself never stores null.
            return this.businessName;
        }

        /// <summary>
		/// Sets the business name.
		/// 
        /// <para>
        /// The business name is the name by which business users identify a business object - a class or an
        /// interface. It does not include the package name.
        /// </para>
		/// </summary>
		/// <param name="businessName"> the business name. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBusinessName(string businessName) {
            // A null name is rejected here with NullReferenceException, not ArgumentNullException,
            // so callers that catch the latter will not see it.
            if (businessName == null) {
                throw new global::System.NullReferenceException();
            }
            this.businessName = businessName;
        }

        /// <summary>
		/// Returns the execution name, if any.
		/// 
        /// <para>
        /// The execution name is the name with which the class is known to the CLR.
        /// This name is either built in the .NET framework or is the result of compiling the business
        /// model but can also be explicitly set used as such in the project.
        /// 
        /// It is usually a fully qualified name, such as mypackage.General.
        /// </para>
		/// </summary>
		/// <returns> the execution name. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetExecutionName() {
            return this.executionName;
        }

        /// <summary>
		/// Sets the implementation name.
		/// 
        /// <para>
        /// The execution name is the name with which the class is known to the CLR.
        /// This name is either built in the .NET framework or is the result of compiling the business
        /// model but can also be explicitly set used as such in the project.
        /// 
        /// It is usually a fully qualified name, such as mypackage.General.
        /// </para>
		/// </summary>
		/// <param name="executionName"> the execution name. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetExecutionName(string executionName) {
            // No null check, unlike SetBusinessName; a null execution name is accepted and stored.
            this.executionName = executionName;
        }

        /// <summary>
		/// Returns the extender class name, if any.
		/// 
        /// <para>
        /// The extender name is the name of the class with which the class is extended at the top of the
        /// class hierarchy.
        /// 
        /// It is usually a fully qualified name, such as mypackage.General.
        /// </para>
		/// </summary>
		/// <returns> the extender class name. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetExtenderName() {
            return this.extenderName;
        }

        /// <summary>
		/// Sets the extender class name.
		/// 
        /// <para>
        /// The extender name is the name of the class with which the class is extended at the top of the
        /// class hierarchy.
        /// 
        /// It is usually a fully qualified name, such as mypackage.General.
        /// </para>
		/// </summary>
		/// <param name="extenderName"> the extender class name. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetExtenderName(string extenderName) {
            this.extenderName = extenderName;
        }

        /// <summary>
		/// Returns <code>true</code> if the class is considered to be valid for translation to rule data model.
		/// 
        /// <para>
        /// You should only use those classes that are valid for translation in your data model.
        /// </para>
		/// </summary>
		/// <returns> <code>true</code> if the class can be used.  </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTranslated() {
            return translated;
        }

        /// <summary>
		/// Marks the class as <code>translated</code>.
		/// 
        /// <para>
        /// <code>translated</code> can be <code>false</code> if the class uses elements that are not valid for
        /// translation, such as static methods.
        /// </para>
		/// </summary>
		/// <param name="translated"> valid for translation to rule data model. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTranslated(bool translated) {
            this.translated = translated;
        }

        /// <summary>
		/// Sets the <see cref="IlrTranslationConstants_Constants.CaseSensitivity"/> for the related class.
		/// 
        /// <para>
        /// This is used to detect and avoid potential aliases in the business model.
        /// </para>
		/// </summary>
		/// <param name="caseSensitivity"> the <see cref="IlrTranslationConstants_Constants.CaseSensitivity"/> for the related class.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetCaseSensitivity(IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity) {
            this.caseSensitivity = caseSensitivity;
        }

        /// <summary>
		/// Returns the <see cref="IlrTranslationConstants_Constants.CaseSensitivity"/> for the related class.
		/// </summary>
		/// <returns> the <see cref="IlrTranslationConstants_Constants.CaseSensitivity"/> for the related class. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTranslationConstants_Constants.CaseSensitivity GetCaseSensitivity() {
            return this.caseSensitivity;
        }

        /// <summary>
		/// Adds an import to the class implementation.
		/// </summary>
		/// <param name="importStatement"> the statement to import.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddImport(string importStatement) {
            // The imports list is created lazily, so GetImports returns null until the first
            // import or a non-null SetImports.
            if (imports == null) {
                imports = new ArrayList();
            }
            ((IList) imports).Add(importStatement);
        }

        /// <summary>
		/// Returns the list of imports to use when used in the class implementation.
		/// 
        /// <para>
        /// Returns a list containing zero or more String objects
        /// each describing a statement to be used to resolve imports in the
        /// class implementation
        /// </para>
		/// </summary>
		/// <returns> a list containing zero or more <code>String</code> instances each
		/// describing a statement to be used to resolve
		/// imports in the class implementation. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IList GetImports() {
            // Returns the live internal list, not a copy; changes made through it change this
            // object.
            return this.imports;
        }

        /// <summary>
		/// Sets the list of imports to use when used in the class implementation.
		/// 
        /// <para>
        /// This method copies the contents of the collection into an 
        /// implementation-specific internal collection. Thus, the state of the 
        /// specified collection's elements is not affected by this method.
        /// </para>
		/// </summary>
		/// <param name="imports"> a list containing zero or more <code>String</code> instances each
		/// describing a statement to be used to resolve
		/// imports in the class implementation. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetImports(IList imports) {
            // Passing null clears the imports, so GetImports returns null again.
            if (imports == null) {
                this.imports = null;
            } else {
                // Copies the caller's list so later changes to it do not reach this object.
                this.imports = new ArrayList(imports);
            }
        }

        /// <summary>
		/// Returns the tester body for this class.
		/// 
        /// <para>
        /// A tester body is a piece of code with a boolean expression that can be generated in the
        /// model when this classtranslation object does not generate its model element but
        /// must test the condition before it can be used.
        /// </para>
		/// </summary>
		/// <returns> the tester body. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrBody GetTester() {
            return this.tester;
        }

        /// <summary>
		/// Sets the tester body for this class.
		/// 
        /// <para>
        ///  A tester body is a piece of code with a boolean expression that can be generated in the
        /// model when this classtranslation object does not generate its model element but
        /// must test the condition before it can be used.
        /// </para>
		/// </summary>
		/// <param name="tester"> the tester body.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTester(IlrBody tester) {
            this.tester = tester;
        }

        /// <summary>
		/// Adds an attribute translation to this class.
		/// 
        /// <para>
        /// The attribute is added at the end of the current attribute collection.
        /// </para>
		/// </summary>
		/// <param name="attribute"> the new attribute translation. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddAttribute(IlrAttributeTranslation attribute) {
            // The attribute name is the key, so adding a second attribute with the same name
            // replaces the first. The sorted list keeps names in key order, not at the end as the
            // summary says.
            ILOG.J2CsMapping.Collections.Collections.Put(attributes, attribute.GetName(), attribute);
        }

        /// <summary>
		/// Removes the attribute with the given name, if it exists.
		/// </summary>
		/// <param name="name"> the name of the attribute to remove. </param>
		/// <returns> <code>true</code> if a attribute was removed; <code>false</code> otherwise. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveAttribute(string name) {
            // The result is true only when a non-null value was stored under this name.
            return ILOG.J2CsMapping.Collections.Collections.Remove(attributes, name) != null;
        }

        /// <summary>
		/// Removes the specified attribute if it exists.
		/// </summary>
		/// <param name="attribute"> attribute to remove.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveAttribute(IlrAttributeTranslation attribute) {
            return RemoveAttribute(attribute.GetName());
        }

        /// <summary>
		/// Returns the attribute with the given name.
		/// </summary>
		/// <param name="name"> the attribute name. </param>
		/// <returns> the attribute, or <code>null</code>. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrAttributeTranslation GetAttribute(string name) {
            return (IlrAttributeTranslation) ILOG.J2CsMapping.Collections.Collections.Get(attributes, name);
        }

        /// <summary>
		/// Returns an iterator all if the attributes of this class.
		/// </summary>
		/// <returns> an iterator over all the attributes.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public global::ILOG.J2CsMapping.Collections.IIterator GetAttributes() {
            // Iterates attribute values in sorted name order, from a live enumerator over the
            // dictionary; changing attributes during iteration can make the enumerator fail.
            return new ILOG.J2CsMapping.Collections.IteratorAdapter(this.attributes.Values.GetEnumerator());
        }

        /// <summary>
		/// Adds an method translation to this class.
		/// </summary>
		/// <param name="method"> the new method translation.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddMethod(IlrMethodTranslation method) {
            // Overloads are grouped by name. The first method with a new name creates its list,
            // and a duplicate signature is appended without a check.
            IList ms = (IList) ILOG.J2CsMapping.Collections.Collections.Get(methods, method.GetName());
            if (ms == null) {
                ms = new ArrayList();
                ILOG.J2CsMapping.Collections.Collections.Put(methods, method.GetName(), ms);
            }
            ((IList) ms).Add(method);
        }

        /// <summary>
		/// Removes the method translation with the given name and signature, if it
		/// exists.
		/// </summary>
		/// <param name="name"> the method name. </param>
		/// <param name="signature"> the method signature.
		/// @return <code>true</code> if a method was removed. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveMethod(string name, string signature) {
            IList ms = (IList) ILOG.J2CsMapping.Collections.Collections.Get(methods, name);
            if (ms != null) {
                // Only the first overload whose signature matches is removed.
                return RemoveMember(signature, ms);
            }
            return false;
        }

        /// <summary>
		/// Removes the specified method translation.
		/// </summary>
		/// <param name="method"> the method to remove.
		/// @since 6.1.2 </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveMethod(IlrMethodTranslation method) {
            IList ms = (IList) ILOG.J2CsMapping.Collections.Collections.Get(methods, method.GetName());
            if (ms != null) {
                // Removal uses the list's equality. An emptied list stays in the map under its
                // name, so GetMethods(name) can return an empty list.
                ms.Remove(method);
            }
        }

        /// <summary>
		/// Returns the list of methods with the given name in this class.
		/// </summary>
		/// <param name="name"> the method name. </param>
		/// <returns> a list of methods that match the parameter.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IList GetMethods(string name) {
            // Returns null when no method has this name; otherwise returns the live overload list.
            return (IList) ILOG.J2CsMapping.Collections.Collections.Get(methods, name);
        }

        /// <summary>
		/// Returns the method with the given name and signature, if it exists.
		/// </summary>
		/// <param name="name"> the method name. </param>
		/// <param name="signature"> the method signature.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrMethodTranslation GetMethod(string name, string signature) {
            IList ms = GetMethods(name);
            if (ms != null) {
                return (IlrMethodTranslation) GetMember(signature, ms);
            }
            return null;
        }

        /// <summary>
		/// Adds a constructor translation to this class.
		/// </summary>
		/// <param name="constructor">  the new constructor translation. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddConstructor(IlrConstructorTranslation constructor) {
            // Null is rejected here so that GetMember and the comparator never meet a null entry.
            if (constructor == null) {
                throw new global::System.NullReferenceException();
            }
            constructors.Add(constructor);
        }

        /// <summary>
		/// Removes the constructor with the specified signature if it exists.
		/// </summary>
		/// <param name="signature"> the constructor signature.
		/// @return <code>true</code> if a constructor was removed. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveConstructor(string signature) {
            return RemoveMember(signature, constructors);
        }

        /// <summary>
		/// Removes the specified constructor if it exists.
		/// </summary>
		/// <param name="constructor"> the constructor to remove.
		/// @return <code>true</code> if a constructor was removed.
		/// @since 6.1.2 </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveConstructor(IlrConstructorTranslation constructor) {
            return ILOG.J2CsMapping.Collections.Collections.Remove(constructors, constructor);
        }

        /// <summary>
		/// Returns the list of all constructors defined in this
		/// class, sorted by signature.
		/// </summary>
		/// <returns> the list of constructors. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IList GetConstructors() {
            // Sorts the internal list in place, ordered by ordinal signature comparison, and
            // returns it without copying, so callers see and can change the stored order.
            ILOG.J2CsMapping.Collections.Collections.Sort(constructors, new IlrClassTranslation.MemberWithParameterTranslationComparator());
            return constructors;
        }

        /// <summary>
		/// Returns the constructor with the given signature.
		/// </summary>
		/// <param name="signature"> the constructor signature. </param>
		/// <returns> the constructor with the given signature, if it exists;
		/// <code>null</code> otherwise. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrConstructorTranslation GetConstructor(string signature) {
           
            return (IlrConstructorTranslation) GetMember(signature, constructors);
        }

        /// <summary>
		/// Returns a member within the given list of members.
		/// </summary>
		/// <param name="signature"> the member signature. </param>
		/// <param name="members"> the members to search in.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrMemberWithParametersTranslation GetMember(string signature, IList members) {
            // Linear scan with ordinal string equality. The first match wins, so later duplicates
            // with the same signature are never returned.
            for (int i = 0; i < members.Count; i++) {
                IlrMemberWithParametersTranslation member = (IlrMemberWithParametersTranslation) members[i];
                // A null signature throws here because Equals is called on it.
                if (signature.Equals(member.GetSignature())) {
                    return member;
                }
            }
            return null;
        }

        /// <summary>
		/// Removes the member with the given signature in the given list of
		/// members.
		/// </summary>
		/// <param name="signature"> the member signature. </param>
		/// <param name="members"> the members to search in.
		/// @return <code>true</code> if a member was removed; <code>false</code>
		/// otherwise. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool RemoveMember(string signature, IList members) {
            // Stops after the first match, so only one of any duplicate signatures is removed per
            // call.
            for (int i = 0; i < members.Count; i++) {
                IlrMemberWithParametersTranslation member = (IlrMemberWithParametersTranslation) members[i];
                if (signature.Equals(member.GetSignature())) {
                    members.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
		/// Returns an iterator over all the method translations in this class.  </summary>
		/// @return an iterator over all the method translations. 
        /// 
        /// <para>
        /// The iterator does not implement the {@lind Iterator#remove()} operation.
        /// </para>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public global::ILOG.J2CsMapping.Collections.IIterator GetMethods() {
            // Flattens the name-to-overloads map into single method translations, taking names in
            // sorted order and each overload list in signature order.
            return new Anonymous_C0(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C0 : global::ILOG.CoreRuleEngine.Bom.Util.IlrRecursiveIterator {

			[EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrClassTranslation outer_IlrClassTranslation;

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override global::ILOG.J2CsMapping.Collections.IIterator GetRootIterator() {
                // The root level yields the per-name overload lists, which are the map's values.
                return new ILOG.J2CsMapping.Collections.IteratorAdapter(this.outer_IlrClassTranslation.methods.Values.GetEnumerator());
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override global::ILOG.J2CsMapping.Collections.IIterator GetSubIterator(object node) {
                // Lists are descended into; leaf method translations return null, so the iterator
                // treats them as values with no children.
                if (node is IList) {
                    IList mlist = (IList) node;
                    // Sorting happens in place on the stored list each time it is reached, so
                    // iteration also reorders the class's overloads.
                    ILOG.J2CsMapping.Collections.Collections.Sort(mlist, new IlrClassTranslation.MemberWithParameterTranslationComparator());
                    return new ILOG.J2CsMapping.Collections.IteratorAdapter(mlist.GetEnumerator());
                }
                return null;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C0(IlrClassTranslation ilrClassTranslation) {
                outer_IlrClassTranslation = ilrClassTranslation;
            }

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class MemberWithParameterTranslationComparator : System.Collections.IComparer {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual int Compare(object o1, object o2) {
                IlrMemberWithParametersTranslation m1 = (IlrMemberWithParametersTranslation)o1;
                IlrMemberWithParametersTranslation m2 = (IlrMemberWithParametersTranslation)o2;
                // Ordinal comparison gives the same order regardless of culture. Both arguments
                // must be member translations, or the cast throws.
                return string.CompareOrdinal(m1.GetSignature(), m2.GetSignature());
            }

        }

    }

}
