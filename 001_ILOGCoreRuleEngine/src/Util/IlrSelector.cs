namespace ILOG.CoreRuleEngine.Util {
    
    using System;
    using System.Collections;
    using System.Reflection;
    using System.ComponentModel;
    
    /// <summary>This class defines instances that can be set to accept or reject an object.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSelector {
        
        internal IDictionary methods;
        
        /// <summary>Creates an object that can indicate if it accepts some visited objects.</summary>
        public IlrSelector() {
            // Filled through IlrVisitor.GetMethod during IsAccepted; one table per selector
            // instance.
            this.methods = new Hashtable();
        }
        
        /// <summary>
        /// Tests if all a given <c>collection</c> of objects are accepted by this
        /// selector.
        /// </summary>
        /// <param name="collection">Objects to test for acceptance.</param>
        /// <returns>
        /// <c>true</c> if all the objects in the collection are accepted;
        /// <c>false</c> otherwise.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AreAccepted(ICollection collection) {
            // A null collection is treated like an empty one: both yield true, since no element
            // fails.
            if (collection == null) {
                return true;
            }
            foreach (object o in collection) {
                // Stops at the first rejected element, so later elements are never tested.
                if (!IsAccepted(o)) {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Tests if an object is accepted by this selector.
        /// </summary>
        /// <remarks>
        /// <para>This method tests the dynamic type of the parameter object and tries
        /// to apply the <code>Accepts(o);</code> method for every class in the
        /// hierarchy, starting from the runtime class, up to
        /// <see cref="IlrSelector" />. 
        /// The first method applies, and its result is the value of the method,
        /// <code>false</code> being the default.
        /// </para>
        /// <para>
        /// When using this method, it is not necesary to test the type of the
        /// object examined inside the <code>Accept(Object)</code> method. The
        /// method dispatches to the appropriate overloaded method automatically.
        /// </para>
        /// </remarks>
        /// <param name="o">Object to test for acceptance.
        /// </param>
        /// <returns> <code>true</code> if <code>o</code> is accepted;
        /// <code>false</code> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsAccepted(object o) {
            // Null has no runtime type to dispatch on and is always rejected, before any overload
            // is consulted.
            if (o == null) {
                return false;
            }
            // IlrVisitor.GetMethod is given this selector's runtime type, the argument's runtime
            // type and the methods table, so overloads declared in subclasses are found and the
            // dictionary is available as a cache keyed across calls on this instance.
            MethodInfo method = IlrVisitor.GetMethod(GetType(), "Accepts", o.GetType(), this.methods);
            if (method == null) {
                // With no matching overload found, the plain Accepts(object) is used; unless a
                // subclass overrides it, that returns false.
                return Accepts(o);
            }
            try {
                // The reflected call returns a boxed bool, so an overload named Accepts with
                // another return type would throw InvalidCastException here, which none of the
                // handlers below catch.
                return ((bool)(method.Invoke(this, new object[] {o})));
            }
            catch (System.MemberAccessException e) {
                System.Console.Error.WriteLine(e.StackTrace);
            }
            catch (System.ArgumentException e) {
                System.Console.Error.WriteLine(e.StackTrace);
            }
            catch (TargetInvocationException e) {
                // The reference test avoids printing the same exception twice when the inner
                // exception is the wrapper itself; a null InnerException passes this test and
                // would then throw on the next line.
                if (!object.ReferenceEquals(e.InnerException, e)) {
                    System.Console.Error.WriteLine(e.InnerException.StackTrace);
                }
                else {
                    System.Console.Error.WriteLine(e.StackTrace);
                }
            }
            // Every caught failure is reported to standard error and then treated as a rejection,
            // so callers never see these exceptions.
            return false;
        }
        
        /// <summary>
        /// Tests if <code>o</code> is accepted by this selector.
        /// </summary>
        /// <param name="o">Object to test for acceptance</param>
        /// <returns> <code>true</code> if <code>o</code> is accepted;
        /// <code>false</code> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool Accepts(object o) {
            return false;
        }
        
        /// <summary>
        /// A selector that is the inverse of other selector.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Not : IlrSelector {
            
            /// <summary>
            /// The other selector.
            /// </summary>
            public IlrSelector selector;
            /// Creates a selector which accepts the objects rejected by
            /// <c>selector</c>.
            public Not(IlrSelector selector) {
                // The argument is stored as given; a null selector fails only later, when
                // IsAccepted is called.
                this.selector = selector;
            }
            
            /// <summary>
            /// Tests if this selector accepts <c>o</c>.
            /// </summary>
            /// <param name="o">Object to test for acceptance.</param>
            /// <returns>
            /// <c>true</c> if the selector does not accept <c>o</c>;
            /// <c>false</c> otherwise.
            /// </returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool IsAccepted(object o) {
                // Negates the wrapped selector's full IsAccepted, so null, which the base rejects,
                // is accepted here unless the wrapped selector overrides null handling.
                return !this.selector.IsAccepted(o);
            }
        }
        
        /// <summary>
        /// A selector that is the disjunction of other selectors
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Or : IlrSelector {
            
            /// <summary>
            /// First selector.
            /// </summary>
            public IlrSelector firstSelector;
            /// <summary>
            /// Second selector.
            /// </summary>
            public IlrSelector secondSelector;
            /// Creates a selector that accepts objects accepted by the selector
            /// <c>firstSelector</c> or by the selector <c>secondSelector</c>.
            public Or(IlrSelector firstSelector, IlrSelector secondSelector) {
                this.firstSelector = firstSelector;
                this.secondSelector = secondSelector;
            }
            
            /// <summary>
            /// Tests if this selector accepts a given object.
            /// </summary>
            /// <param name="o">Object to test for acceptance.</param>
            /// <returns>
            /// <c>true</c> if the given object, <c>o</c>, is accepted, <c>false</c> otherwise.
            /// </returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool IsAccepted(object o) {
                // Short-circuits: the second selector is consulted only when the first rejects, so
                // its side effects and errors depend on that order.
                return this.firstSelector.IsAccepted(o) || this.secondSelector.IsAccepted(o);
            }
        }
        
        /// <summary>
        /// A selector that is the conjunction of other.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class And : IlrSelector {
            
            /// <summary>
            /// First selector.
            /// </summary>
            public IlrSelector firstSelector;
            /// <summary>
            /// Second selector.
            /// </summary>
            public IlrSelector secondSelector;
            /// Creates a selector that accepts objects accepted by both selectors
            /// <c>firstSelector</c> and <c>secondSelector</c>.
            public And(IlrSelector firstSelector, IlrSelector secondSelector) {
                this.firstSelector = firstSelector;
                this.secondSelector = secondSelector;
            }
            
            /// <summary>
            /// Tests if this selector accepts a given object.
            /// </summary>
            /// <param name="o">Object to test for acceptance.</param>
            /// <returns>
            /// <c>true</c> if the given object, <c>o</c>, is accepted; <c>false</c> otherwise.
            /// </returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool IsAccepted(object o) {
                // Short-circuits: the second selector is consulted only when the first accepts;
                // both must accept for the result to be true.
                return this.firstSelector.IsAccepted(o) && this.secondSelector.IsAccepted(o);
            }
        }
    }
}
