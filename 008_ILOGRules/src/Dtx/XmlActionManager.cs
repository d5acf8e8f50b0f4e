using System;
using System.Collections.Generic;
using System.Xml;

namespace ILOG.Rules.Dtx
{
    /// <summary>
    /// Records the changes made to a document (nodes inserted, removed or changed) while it is
    /// enabled, so that they can be reviewed or replayed by an editor.
    /// </summary>
    public class XmlActionManager : IDisposable
    {
        private XmlDocument _document;
        private readonly List<XmlNodeChangedEventArgs> _actions = new List<XmlNodeChangedEventArgs>();

        public XmlActionManager()
        {
            Enabled = true;
        }

        /// <summary>
        /// The document whose changes are recorded.
        /// </summary>
        public XmlDocument Document
        {
            get { return _document; }
            set
            {
                Detach();
                _document = value;
                if (_document != null)
                {
                    _document.NodeInserted += OnChanged;
                    _document.NodeRemoved += OnChanged;
                    _document.NodeChanged += OnChanged;
                }
            }
        }

        /// <summary>
        /// False while changes are made that must not be recorded.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// The changes recorded, oldest first.
        /// </summary>
        public IList<XmlNodeChangedEventArgs> Actions
        {
            get { return _actions.AsReadOnly(); }
        }

        private void OnChanged(object sender, XmlNodeChangedEventArgs e)
        {
            if (Enabled)
            {
                _actions.Add(e);
            }
        }

        private void Detach()
        {
            if (_document != null)
            {
                _document.NodeInserted -= OnChanged;
                _document.NodeRemoved -= OnChanged;
                _document.NodeChanged -= OnChanged;
            }
        }

        public void Dispose()
        {
            Detach();
            _document = null;
            _actions.Clear();
        }
    }
}
