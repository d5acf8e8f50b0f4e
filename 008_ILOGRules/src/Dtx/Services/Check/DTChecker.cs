namespace ILOG.Rules.Dtx.Services.Check
{
    /// <summary>
    /// Decision Table Checker.
    /// <p>A DTChecker is used by a <see cref="DTCheckService"/> to check a <see cref="DTDocument"/>.</p>
    /// </summary>
    public abstract class DTChecker
    {
        /// <summary>
        /// The check service bound to this checker.
        /// </summary>
        /// <value>
        /// The check service.
        /// </value>
        public DTCheckService CheckService
        {
            get { return _checkService; }
            // Handlers are always detached from the previous service before rebinding. They are
            // attached to the new one only when its check mode is not Off.
            internal set
            {
                if (_checkService != null)
                {
                    RemoveEventHandlers();
                }

                _checkService = value;

                if (_checkService != null && _checkService.CheckMode != DTCheckMode.None)
                {
                    AddEventHandlers();
                }
            }
        }

        /// <summary>
        /// The decision table document for this checker.
        /// </summary>
        public DTDocument Document
        {
            // This throws if no check service has been bound yet.
            get { return _checkService.Document; }
        }

        /// <summary>
        /// Update the check for the whole document.
        /// </summary>
        public abstract void UpdateCheck();

        /// <summary>
        /// Detaches unconditionally and reattaches only if checking is on, so handlers are never
        /// registered twice.
        /// </summary>
        internal void OnCheckModeChanged()
        {
            // RemoveEventHandlers runs even when the handlers were never added. Implementations
            // must therefore tolerate removing unsubscribed handlers.
            RemoveEventHandlers();

            if (_checkService.CheckMode != DTCheckMode.None)
            {
                AddEventHandlers();
            }
        }

        /// <summary>
        /// Add event handlers for this checker.
        /// </summary>
        protected abstract void AddEventHandlers();

        /// <summary>
        /// Remove event handlers from this checker.
        /// </summary>
        protected abstract void RemoveEventHandlers();

        /// <summary>
        /// Mark document as checked for this checker.
        /// </summary>
        protected void MarkDocumentChecked()
        {
            // Marking the body element stands for the whole document having been checked.
            MarkElementChecked(Document.BodyElement);
        }

        /// <summary>
        /// Mark specified element as checked for this checker.
        /// </summary>
        /// <param name="element">
        /// Element to mark as checked.
        /// </param>
        protected void MarkElementChecked(DTElement element)
        {
            CheckService.CheckedElements.Add(element);
        }

        private DTCheckService _checkService;
    }
}
