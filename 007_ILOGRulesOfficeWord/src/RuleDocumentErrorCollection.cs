using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ILOG.Views.Windows.Forms;

namespace ILOG.Rules.Office.Word {
    /// <summary>
    /// A <see cref="ITreeModel"/> interface that exposes a list of
    /// <see cref="RuleDocumentError"/> objects.
    /// </summary>
    internal class RuleDocumentErrorCollection : ITreeModel, ICollection<RuleDocumentError> {
        private int _updateCount;

        public void Clear() {
            _errors.Clear();
            _artifacts.Clear();
            if (!InUpdate && _treeModelChanged != null) {
                _treeModelChanged(this, new TreeModelChangeEventArgs());
            }
        }

        /// <summary>
        /// Adds an artifact and its listed errors. Artifact will be cleared beforehand.
        /// </summary>
        public void AddRange(RuleDocumentArtifact artifact, IEnumerable<RuleDocumentError> errors) {
            try {
                // Clear and the additions below are batched so the tree is told of the change
                // once, by EndUpdate in the finally block, even if adding throws.
                BeginUpdate();
                // Replacing an artifact's errors drops its earlier ones first, so repeated
                // validation does not pile up duplicates. A null artifact is never cleared this
                // way and is still added to the set.
                if (artifact != null && _artifacts.Contains(artifact)) {
                    Clear(artifact);
                }
                _artifacts.Add(artifact);
                _errors.AddRange(errors);
            }
            finally {
                EndUpdate();
            }
        }

        /// <summary>
        /// Clears all errors related to the given artifact.
        /// </summary>
        /// <param name="artifact">The artifact to clear errors for. Cannot be null.</param>
        public void Clear(RuleDocumentArtifact artifact) {
            Clear(artifact, null);
        }
        /// <summary>
        /// Clears all errors related to the given artifact.
        /// </summary>
        /// <param name="artifact">The artifact to clear errors for. Cannot be null.</param>
        /// <param name="filter">Only errors that match the filter will be removed ignored. Can be null to clear all.</param>
        private void Clear(RuleDocumentArtifact artifact, Func<RuleDocumentError, bool> filter) {
            // Counts matching errors that the filter kept; the artifact stays in the set while any
            // of them remain.
            int ignored = 0;
            bool fModified = false;
            // Walks backwards so that RemoveAt does not shift the indices still to be visited.
            for (int i = Count - 1; i >= 0; i--) {
                RuleDocumentError error = _errors[i];
                if (error.Artifact == artifact) {
                    if (filter == null || filter(error)) {
                        _errors.RemoveAt(i);
                        fModified = true;
                    }
                    else {
                        ignored++;
                    }
                }
            }
            
            // Notify tree
            
            if (!fModified) {
                return;
            }
            if (ignored == 0) {
                _artifacts.Remove(artifact);
            }
            if (!InUpdate && _treeModelChanged != null) {
                _treeModelChanged(this, new TreeModelChangeEventArgs());
            }
        }

        /// <summary>
        /// Reinitializes the collection with a set objects.
        /// The set of artifact is reset to the set of artifacts of the RuleDocumentErrors.
        /// </summary>
        /// <param name="errors">The new set of RuleDocumentError. Can be empty to clear.</param>
        ///  <remarks>
        /// This method may raise the event to update UI.
        /// </remarks> 
       public void SetErrors(IEnumerable<RuleDocumentError> errors) {
            // Rebuilds the artifact set from the errors themselves, skipping errors with no
            // artifact.
            _artifacts.Clear();
            _errors.Clear();
            _errors.AddRange(errors);
            // The sequence is enumerated a second time here, so it has to give the same items on
            // each pass.
            foreach (RuleDocumentError error in errors) {
                if (error.Artifact != null) {
                    _artifacts.Add(error.Artifact);
                }
            }
            if (!InUpdate && _treeModelChanged!=null) {
                _treeModelChanged(this, new TreeModelChangeEventArgs());
            } 
        }

        public int Count {
            get { return _errors.Count; }
        }

        /// <summary>
        /// Get the errors associated to a given artifact.
        /// </summary>
        /// <param name="artifact">the artifact whose errors are searched</param>
        /// <returns>the RuleDocumentErrors associated to the given artifact</returns>
        public IEnumerable<RuleDocumentError> SelectErrors(RuleDocumentArtifact artifact) {
            // Matches by reference, and a null artifact selects the errors that have none.
            return this.Where((error) => error.Artifact == artifact);
        }

        // Maintains a counter so that updates can be nested.
        // Wrapping code in BeginUpdate/EndUpdate maintains the tree updated only once
        // and notify, once.
        protected bool InUpdate {
            get {
                return _updateCount > 0;
            }
        }

        public void BeginUpdate() {
            _updateCount++;
        }

        public void EndUpdate() {
            // An unmatched EndUpdate is ignored rather than driving the counter negative. Only the
            // outermost EndUpdate raises the change event.
            if (_updateCount > 0) {
                _updateCount--;
                if (_updateCount == 0 && _treeModelChanged != null) {
                    _treeModelChanged(this, new TreeModelChangeEventArgs());
                }
            }
            else {
                _updateCount = 0;
            }
        }

        // ITreeModel interface
        public event TreeModelChangeEventHandler TreeModelChanged {
            add { _treeModelChanged += value; }
            remove { _treeModelChanged -= value; }
        }
        TreeModelChangeEventHandler _treeModelChanged;
        /// <summary>
        /// The tree is flat: the null root holds every error, and errors have no children.
        /// </summary>
        object ITreeModel.GetChild(object node, int index) {
            if (node != null) return null;  // only root node
            return _errors[index];
        }
        int ITreeModel.GetChildCount(object node) {
            if (node != null) return 0;  // only root node
            return _errors.Count;
        }
        bool ITreeModel.IsLeaf(object node) {
            return (node != null);
        }
        object ITreeModel.GetParent(object node) {
            return null;
        }
        int ITreeModel.GetIndexOfChild(object parent, object child) {
            RuleDocumentError error = child as RuleDocumentError;
            // Only direct children of the root have an index; anything else gives -1.
            if (parent != null || error == null) return -1;
            return _errors.IndexOf(error);
        }
        bool ITreeModel.Contains(object node) {
            return (((ITreeModel)this).GetIndexOfChild(null, node) >= 0);
        }

        public IEnumerator<RuleDocumentError> GetEnumerator() {
            return _errors.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
        /// <summary>
        /// Additions go through AddRange or SetErrors so that the artifact set stays in step with
        /// the errors.
        /// </summary>
        void ICollection<RuleDocumentError>.Add(RuleDocumentError error) {
            throw new NotSupportedException();
        }
        bool ICollection<RuleDocumentError>.Contains(RuleDocumentError error) {
            return _errors.Contains(error);
        }
        void ICollection<RuleDocumentError>.CopyTo(RuleDocumentError[] array, int arrayIndex) {
            _errors.CopyTo(array, arrayIndex);
        }
        bool ICollection<RuleDocumentError>.Remove(RuleDocumentError item) {
            throw new NotSupportedException();
        }
        bool ICollection<RuleDocumentError>.IsReadOnly {
            get { return false; }
        }


        private readonly HashSet<RuleDocumentArtifact> _artifacts = new HashSet<RuleDocumentArtifact>();
        private readonly List<RuleDocumentError> _errors = new List<RuleDocumentError>();
    }
}
