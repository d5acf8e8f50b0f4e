/*
 * Keeps the value list of a run-time enum's domain and grows it one static reference at a time.
 * The list handed to the constructor is stored by reference, so the caller and this domain share
 * it. Both AddStaticReference overloads create the list if it is missing, then append a new
 * reference built with the domain's object model. GetStaticReferences returns a fresh list only
 * when every value is a static reference.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using ArrayList = System.Collections.ArrayList;
    using IList = System.Collections.IList;
    using IlrEditorBrowsable = System.ComponentModel.EditorBrowsableAttribute;
    using IlrEditorBrowsableState = System.ComponentModel.EditorBrowsableState;
    using Collections = ILOG.J2CsMapping.Collections.Collections;

    /// <summary>
    /// Domain for enums created at run-time.
    /// </summary>
    ///
    [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
    public class IlrDynamicEnumeratedDomain : IlrDynamicDomain, IlrEnumeratedDomain
    {
        /// <summary>
        /// Null until the first AddStaticReference call when the constructor was given null.
        /// </summary>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        IList values;

        /// <summary>
        /// Create a new dynamic enumerated domain with specific values.
        /// </summary>
        /// <param name="values">The enum values of the domain.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicEnumeratedDomain(IList values)
        {
            this.values = values;
        }

        /// <summary>
        /// Return the list of values.
        /// </summary>
        /// <returns>The list of values.</returns>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public virtual IList GetValues()
        {
            return values;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override IList GetStaticReferences()
        {
            if (values == null)
            {
                // A missing list yields null, not an empty list.
                return null;
            }
            else
            {
                ArrayList result = new ArrayList();
                foreach (object v in values)
                {
                    if (v is IlrStaticReference)
                    {
                        Collections.Add(result, v);
                    }
                    else
                    {
                        // One non-reference value voids the whole result, even after earlier
                        // matches: [ref A, ref B, 3] gives null, while [ref A, ref B] gives a new
                        // two-item list.
                        return null;
                    }
                }
                return result;
            }
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override IlrDynamicStaticReference AddStaticReference(string name)
        {
            if (values == null)
                values = new ArrayList();
            IlrDynamicStaticReference staticRef = 
                new IlrDynamicStaticReference(GetObjectModel(), name);
            // Names are not checked for duplicates, so adding the same name twice appends two
            // separate references.
            Collections.Add(values, staticRef);

            return staticRef;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicStaticReference AddStaticReference(string name,
                                                            string peerExpression)
        {
            if (values == null)
                values = new ArrayList();
            // Same as the one-argument overload, except that the peer expression is also passed to
            // the new reference.
            IlrDynamicStaticReference staticRef = 
                new IlrDynamicStaticReference(GetObjectModel(),
                                              name,
                                              peerExpression);
            Collections.Add(values, staticRef);

            return staticRef;
        }
    }
}
