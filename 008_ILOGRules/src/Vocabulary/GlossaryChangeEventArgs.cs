/*
 * Carries the details of a glossary change: the kind of action, the term it concerns and, for a
 * property change, the property name. The three public constructors all go through one private
 * constructor, which fixes the combination of values for each case.
 */
using System;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Vocabulary
{
    /// <include file='Documentation/ILOG.Rules.Vocabulary.API.xml' path='ILOG.Rules.Vocabulary.GlossaryChangeEventArgs/Overview/*'/>
    public class GlossaryChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The fields are readonly and set only in the private constructor, so an instance doesn't
        /// change after creation.
        /// </summary>
        readonly GlossaryChangeAction _action;
        readonly IlrTerm _term;
        readonly string _propertyName;

        /// <include file='Documentation/ILOG.Rules.Vocabulary.API.xml' path='ILOG.Rules.Vocabulary.GlossaryChangeEventArgs/Constructors/Constructor/*'/>
        public GlossaryChangeEventArgs()
            : this(GlossaryChangeAction.Refresh, (IlrTerm)null, null)
        {
        }

        /// <include file='Documentation/ILOG.Rules.Vocabulary.API.xml' path='ILOG.Rules.Vocabulary.GlossaryChangeEventArgs/Constructors/Constructor/*'/>
        public GlossaryChangeEventArgs(IlrTerm term, GlossaryChangeAction action)
            : this(action, term, null)
        {
        }

        /// <include file='Documentation/ILOG.Rules.Vocabulary.API.xml' path='ILOG.Rules.Vocabulary.GlossaryChangeEventArgs/Constructors/Constructor/*'/>
        public GlossaryChangeEventArgs(IlrTerm term, string propertyName)
            : this(GlossaryChangeAction.TermPropertyChanged, term, propertyName)
        {
        }

        /// <summary>
        /// Every public constructor delegates here.
        /// </summary>
        GlossaryChangeEventArgs(GlossaryChangeAction action, IlrTerm term, string propertyName)
        {
            _action = action;
            _term = term;
            _propertyName = propertyName;
        }

        /// <include file='Documentation/ILOG.Rules.Vocabulary.API.xml' path='ILOG.Rules.Vocabulary.GlossaryChangeEventArgs/Properties/Action/*'/>
        public GlossaryChangeAction Action
        {
            get { return _action; }
        }

        /// <include file='Documentation/ILOG.Rules.Vocabulary.API.xml' path='ILOG.Rules.Vocabulary.GlossaryChangeEventArgs/Properties/Term/*'/>
        public IlrTerm Term
        {
            get { return _term; }
        }

        /// <include file='Documentation/ILOG.Rules.Vocabulary.API.xml' path='ILOG.Rules.Vocabulary.GlossaryChangeEventArgs/Properties/PropertyName/*'/>
        public string PropertyName
        {
            // Non-null only when the property-name constructor supplied one.
            get { return _propertyName; }
        }
    }
}
