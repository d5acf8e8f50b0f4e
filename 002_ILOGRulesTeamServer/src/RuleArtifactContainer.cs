/*
 * Holds an ordered list of rule artifacts, a container descriptor whose RuleArtifactDescriptors
 * list is kept in step with that list, and an optional RuleModel. AddElement, RemoveElement and
 * UpdateElement pass changes to abstract hooks that subclasses implement, while the protected
 * internal add and remove methods edit both lists directly. Lookup is by reference, by Uuid, or by
 * name and package, each a linear scan.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer
{
    public abstract class RuleArtifactContainer
    {
        /// <summary>
        /// Supplies Folder, Name and FullName, and owns the descriptor list that is mirrored
        /// against _ruleArtifacts.
        /// </summary>
        private readonly RuleArtifactContainerDescriptor _descriptor;
        private readonly List<RuleArtifact> _ruleArtifacts;
        /// <summary>
        /// Null until ChangeRuleModel is called; no constructor sets it, so RuleModel and
        /// AddRuleElementToRuleModel depend on that call.
        /// </summary>
        private RuleModel _ruleModel;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void OnAddingElement(RuleArtifact artifact);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void OnRemovingElement(RuleArtifactDescriptor artifactDescriptor);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void OnUpdatingElement(RuleArtifact artifact);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetNewSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetModifiedSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetSynchronizedStatus(RuleArtifactDescriptor artifactDescriptor, int version);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void RemoveSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void CreateContent();

        protected RuleArtifactContainer(string name, string folder, RuleArtifactContainerType type)
        {
            _descriptor = new RuleArtifactContainerDescriptor(folder, name, type);
            _ruleArtifacts = new List<RuleArtifact>();
        }

        protected RuleArtifactContainer(RuleArtifactContainerDescriptor descriptor)
        {
            _descriptor = descriptor;
            _ruleArtifacts = new List<RuleArtifact>();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public List<RuleArtifact>.Enumerator GetEnumerator()
		{
			return _ruleArtifacts.GetEnumerator();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddRuleArtifact(RuleArtifact artifact)
		{
			// Adds to both lists so the descriptor list mirrors the artifacts; there is no
			// duplicate check, so adding twice stores two entries.
			_ruleArtifacts.Add(artifact);
			_descriptor.RuleArtifactDescriptors.Add(artifact.Descriptor);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public int Find(RuleArtifact ruleArtifact)
		{
			int result = -1;
			if (_ruleArtifacts.Count != 0)
			{
				result = _ruleArtifacts.IndexOf(ruleArtifact);
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual RuleArtifact Find(Guid id)
		{
			if (_ruleArtifacts.Count != 0)
			{
				foreach (RuleArtifact artifact in _ruleArtifacts)
				{
					if (artifact.Uuid == id)
					{
						return artifact;
					}
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RuleArtifact Find(string name, string package)
		{
			if (_ruleArtifacts.Count != 0)
			{
				foreach (RuleArtifact artifact in _ruleArtifacts)
				{
					if (artifact.Name == name && artifact.Package == package)
					{
						return artifact;
					}
				}
			}
			return null;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleArtifact GetRuleArtifact(int index)
		{
			return _ruleArtifacts[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Count
		{
            get
            {
			    return _ruleArtifacts.Count;
            }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void RemoveRuleArtifact(RuleArtifact artifact)
		{
			// Each List.Remove returns false when its item is absent, so one removal still happens
			// even if the other finds nothing.
			_ruleArtifacts.Remove(artifact);
			_descriptor.RuleArtifactDescriptors.Remove(artifact.Descriptor);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal List<RuleArtifact> RuleArtifacts
		{
			get { return _ruleArtifacts; }
		}

		public string Folder
		{
            get { return _descriptor.Folder; }
		}

		public string Name
		{
			get { return _descriptor.Name; }
		}

		public string FullName
		{
            get { return _descriptor.FullName;  }
		}

		public string ActualPath
		{
			get;
			set;
		}

		public RuleArtifactContainerDescriptor Descriptor
		{
			get { return _descriptor; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddElement(RuleArtifact artifact)
        {
            // Only calls the hook; the artifact reaches the lists only if the subclass adds it,
            // for example through AddRuleArtifact.
            OnAddingElement(artifact);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveElement(RuleArtifactDescriptor artifactDescriptor)
		{
			// The hook runs first, while the descriptor and artifact are still in both lists.
			OnRemovingElement(artifactDescriptor);
			_descriptor.RuleArtifactDescriptors.Remove(artifactDescriptor);
			// The artifact is matched by the descriptor's Uuid, not by reference, so a different
			// descriptor object with the same Uuid still removes it.
			RuleArtifact ruleArtifact = Find(artifactDescriptor.Uuid);
			if (ruleArtifact != null)
			{
				_ruleArtifacts.Remove(ruleArtifact);
			}
			// Fires whenever the list is empty afterwards, even if nothing was found to remove;
			// for example, removing the only artifact from a one-item container triggers
			// OnDeletedLastArtifact.
			if (_ruleArtifacts.Count == 0)
			{
				Descriptor.OnDeletedLastArtifact(this, Descriptor, artifactDescriptor);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateElement(RuleArtifact artifact)
		{
			OnUpdatingElement(artifact);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateElement(RuleArtifact source, RuleArtifactDescriptor target)
		{
			// Because the clone is changed, source keeps its own Descriptor; the hook receives the
			// clone carrying target.
			RuleArtifact clone = source.Clone();
			clone.Descriptor = target;
			OnUpdatingElement(clone);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[CLSCompliant(false)]
		public RuleModel RuleModel
		{
			get { return _ruleModel; }
		}

		[CLSCompliant(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void ChangeRuleModel(RuleModel newModel)
		{
			_ruleModel = newModel;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[CLSCompliant(false)]
        protected void AddRuleElementToRuleModel(ILOG.Rules.Model.RuleArtifact ruleElement, string message)
        {
	        // message is a composite format string: {0} receives the element Guid, {1} its
	        // FullName and {2} this container's FullName.
	        try
	        {
		        RuleModel.AddRuleArtifact(ruleElement);
	        }
	        catch (ArgumentException ex)
	        {
		        // ArgumentException is rethrown as TeamServerException with the original as inner
		        // exception; other exception types pass through unchanged.
		        throw new TeamServerException(
			        string.Format(
			        CultureInfo.CurrentUICulture,
			        message,
			        ruleElement.Guid,
			        ruleElement.FullName,
			        FullName), ex);
	        }	        
        }

		public override bool Equals(object obj)
		{
			bool result = obj != null && GetType() == obj.GetType();
			if (result)
			{
				RuleArtifactContainer other = (RuleArtifactContainer) obj;
				// The comparison ignores case under the invariant culture, so "Rules/A" and
				// "rules/a" compare equal.
				result = String.Compare(FullName, other.FullName, true, CultureInfo.InvariantCulture) == 0;
			}
			return result;
		}

		public override int GetHashCode()
		{
			return FullName.GetHashCode();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static RuleArtifactContainer Get(List<RuleArtifactContainer> col, string name)
		{
			foreach (RuleArtifactContainer artifactContainer in col)
			{
				// Uses case-sensitive ordinal equality on FullName and returns the first match, or
				// null.
				if (artifactContainer.FullName == name)
				{
					return artifactContainer;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool Contains(List<RuleArtifactContainer> col, RuleArtifactContainerDescriptor descriptor)
		{
			// Looks up by the descriptor's FullName only, so a container of a different type with
			// that name also counts.
			return Get(col, descriptor.FullName) != null;
		}
    }
}
