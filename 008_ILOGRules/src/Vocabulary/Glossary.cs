using System;
using System.IO;
using System.Collections;

using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Event;
using ILOG.Rules.Vocabulary.Model.Impl;

namespace ILOG.Rules.Vocabulary
{
    /// <summary>
    /// Represents a business term glossary.
    /// </summary>
    public class Glossary : IlrGlossary, IlrNotifier
    {
        /// <summary>
        /// Every term operation is delegated here; Clear swaps this instance for a fresh one while
        /// keeping its listeners.
        /// </summary>
        private IlrGlossary _impl;
        private IlrListener _internalListener;
        private EventHandler<GlossaryChangeEventArgs> _glossaryChanged;
        /// <summary>
        /// Nesting depth of BeginUpdate/EndUpdate; while above zero the internal listener is
        /// detached, so per-term events are not raised.
        /// </summary>
        private int _updateCount;
        /// <summary>
        /// Set while a term is re-keyed so the remove and add it triggers do not raise their own
        /// events.
        /// </summary>
        private bool _internalChange;

        /// <summary>
        /// Creates a new empty glossary.
        /// </summary>
        public Glossary()
            : this(new IlrGlossaryImpl())
        { }

        /// <summary>
        /// Creates a glossary using the specified implementation.
        /// </summary>
        /// <param name="glossary">The glossary impl terms are mapped to.</param>
        public Glossary(IlrGlossary glossary)
        {
            _impl = glossary;
        }

        /// <summary>
        /// Clears this glossary.
        /// This method can be used to reset the state of the glossary.
        /// </summary>
        public void Clear()
        {
            // Make sure that the GlossaryChanged event is sent after this call.
            try
            {
                // Raising the count first detaches the internal listener from the old impl before
                // it is dropped.
                BeginUpdate();

                // Save any Notifier listeners.
                IList listeners = null;

                if (_impl != null)
                {
                    // The old impl's listeners are copied onto the new one, so outside subscribers
                    // survive a Clear.
                    listeners = ((IlrNotifier)_impl).GetListeners();
                }

                // Replace old impl with a new one.
                _impl = new IlrGlossaryImpl();

                // Transfer listeners to a new implementation.
                if (listeners != null)
                {
                    foreach (IlrListener listener in listeners)
                    {
                        ((IlrNotifier)_impl).AddListener(listener);
                    }
                }
            }
            finally
            {
                // In finally so the single GlossaryChanged event is raised, and the listener
                // re-attached to the new impl, even if the swap throws.
                EndUpdate();
            }
        }

        /// <summary>
        /// Issued when a glossary changes.
        /// </summary>
        public event EventHandler<GlossaryChangeEventArgs> GlossaryChanged
        {
            add
            {
                this._glossaryChanged += value;
                // The internal listener is attached only while someone subscribes, so an
                // unobserved glossary adds no listener to the impl.
                UpdateInternalListener();
            }
            remove
            {
                this._glossaryChanged -= value;
                UpdateInternalListener();
            }
        }

        /// <summary>
        /// Keeps the rule: the internal listener is on the impl only when there are subscribers and
        /// no update is in progress.
        /// </summary>
        private void UpdateInternalListener()
        {
            if (_glossaryChanged != null && _updateCount == 0)
            {
                if (_internalListener == null)
                {
                    _internalListener = new InternalListener(this);
                    ((IlrNotifier)_impl).AddListener(_internalListener);
                }
            }
            else
            {
                if (_internalListener != null)
                {
                    ((IlrNotifier)_impl).RemoveListener(_internalListener);
                    _internalListener = null;
                }
            }
        }

        /// <summary>
        /// Begin a set of updates on the glossary.
        /// GlossaryChanged events will not be thrown until after EndUpdate is called.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest; only the outermost EndUpdate raises the event.
            ++_updateCount;
            UpdateInternalListener();
        }

        /// <summary>
        /// End a set of updates on the glossary.
        /// </summary>
        public void EndUpdate()
        {
            // An unmatched EndUpdate leaves the count at zero and raises nothing.
            if (_updateCount > 0)
            {
                --_updateCount;
                if (_updateCount == 0)
                {
                    if (_glossaryChanged != null)
                    {
                        // One event with no term or action stands for every change made during the
                        // update.
                        _glossaryChanged(this, new GlossaryChangeEventArgs());
                    }
                    // Re-attached only after the event is raised, once the count is back at zero.
                    UpdateInternalListener();
                }
            }
            else
            {
                _updateCount = 0;
            }
        }

        /// <summary>
        /// Notifies this object of a model change.
        /// </summary>
        /// <param name="notification">The notification to send.</param>
        private void NotifyChanged(IlrNotification notification)
        {
            // Suppresses the remove and add made below while a term is re-keyed.
            if (_internalChange)
            {
                return;
            }
            // Feature and event type codes are compared as raw numbers; the branches map them to
            // added, removed and property-changed events.
            if (notification.GetFeatureID() == 121)
            {
                if (notification.GetEventType() == 1)
                {
                    // Called without a null check; this relies on the internal listener being
                    // attached only while there are subscribers.
                    this._glossaryChanged(this,
                            new GlossaryChangeEventArgs((IlrTerm)notification.GetNewValue(), GlossaryChangeAction.TermAdded));
                }
                else if (notification.GetEventType() == 3)
                {
                    this._glossaryChanged(this, new GlossaryChangeEventArgs((IlrTerm) notification
                            .GetOldValue(), GlossaryChangeAction.TermRemoved));
                }
            }
            else if (notification.GetFeatureID() == 132)
            {
                if (notification.GetEventType() == 1)
                {
                    IlrTerm_Constants.TermProperty property = (IlrTerm_Constants.TermProperty) notification.GetNewValue();
                    this._glossaryChanged(this, new GlossaryChangeEventArgs((IlrTerm) notification
                            .GetNotifier(), property.GetKey()));
                }
            }
            else if (notification.GetFeatureID() == 131)
            {
                // Only send the event for the Id property being the actual setter,
                // otherwise we would receive multiple notifications.
                if (notification.GetEventType() == 5)
                {
                    IlrTerm term = (IlrTerm)notification.GetNotifier();
                    try
                    {
                        // The term is removed and added back so the impl files it under its new
                        // identifier.
                        _internalChange = true;
                        _impl.RemoveTerm(term);
                        _impl.AddTerm(term);
                    }
                    finally
                    {
                        _internalChange = false;
                    }
                    // Raised after the flag is reset, so handlers see the re-added term and their
                    // own changes are not suppressed.
                    _glossaryChanged(this,
                            new GlossaryChangeEventArgs(term, null));
                }
            }
        }

        #region IlrGlossary Members

        /// <summary>
        /// Returns the set of identifiers of all terms in the glossary.
        /// </summary>
        /// <returns>The set of identifiers of all terms in the glossary.</returns>
        public ISet IdSet()
        {
            return _impl.IdSet();
        }

        /// <summary>
        /// Returns an unmodifiable collection of all the terms in this glossary.
        /// </summary>
        /// <returns>An unmodifiable collection of all the terms in this glossary.</returns>
        public ISet TermSet()
        {
            return _impl.TermSet();
        }

        /// <summary>
        /// Returns the number of terms in this glossary.
        /// </summary>
        /// <returns>The number of terms in this glossary.</returns>
        public int GetTermCount()
        {
            return _impl.GetTermCount();
        }

        /// <summary>
        /// Adds a new term to this glossary.
        /// </summary>
        /// <param name="term">The term to add to the glossary.</param>
        /// <returns>true if this glossary did not already contain the specified element.</returns>
        public bool AddTerm(IlrTerm term)
        {
            return _impl.AddTerm(term);
        }

        /// <summary>
        /// Removes a term from this glossary.
        /// </summary>
        /// <param name="term">The term to be removed from the glossary.</param>
        /// <returns>true if this glossary contained the specified element.</returns>
        public bool RemoveTerm(IlrTerm term)
        {
            return _impl.RemoveTerm(term);
        }

        /// <summary>
        /// Returns true if this glossary contains the specified term.
        /// </summary>
        /// <param name="term">The term whose presence in this glossary is to be tested.</param>
        /// <returns>true if this glossary contains the specified term.</returns>
        public bool ContainTerm(IlrTerm term)
        {
            return _impl.ContainTerm(term);
        }

        /// <summary>
        /// Returns a term with this label if any.
        /// </summary>
        /// <param name="termLabel">The lookup key.</param>
        /// <returns>A term with this label if any.</returns>
        public IlrTerm GetTerm(string termLabel)
        {
            return _impl.GetTerm(termLabel);
        }

        /// <summary>
        /// Reads a glossary from a stream. Not supported.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Read(Stream stream)
        {
            // Serialization is not available through this wrapper; both stream methods always
            // throw.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes this glossary to a stream. Not supported.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Write(Stream stream)
        {
            throw new NotSupportedException();
        }

        #endregion
        #region IlrNotifier Members

        /// <summary>
        /// Returns the notifier's listeners.
        /// </summary>
        /// <returns>The notifier's listeners.</returns>
        IList IlrNotifier.GetListeners()
        {
            return ((IlrNotifier)_impl).GetListeners();
        }

        /// <summary>
        /// Adds a listener to this notifier.
        /// </summary>
        /// <param name="listener">The listener to add.</param>
        void IlrNotifier.AddListener(IlrListener listener)
        {
            ((IlrNotifier)_impl).AddListener(listener);
        }

        /// <summary>
        /// Removes a listener from this notifier.
        /// </summary>
        /// <param name="listener">The listener to remove.</param>
        void IlrNotifier.RemoveListener(IlrListener listener)
        {
            ((IlrNotifier)_impl).RemoveListener(listener);
        }

        /// <summary>
        /// Notifies the change to all listeners of this notifier.
        /// </summary>
        /// <param name="notification">The notification to send.</param>
        void IlrNotifier.Notify(IlrNotification notification)
        {
            ((IlrNotifier)_impl).Notify(notification);
        }

        #endregion

        /// <summary>
        /// Forwards impl notifications to the owning glossary, which can then raise events or skip
        /// them.
        /// </summary>
        private class InternalListener : IlrListener
        {
            private readonly Glossary _glossary;
            public InternalListener(Glossary glossary)
            {
                _glossary = glossary;
            }

            public void NotifyChanged(IlrNotification notification)
            {
                _glossary.NotifyChanged(notification);
            }
        }
    }
}
