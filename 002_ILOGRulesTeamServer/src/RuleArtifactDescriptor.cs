/*
 * Describes one rule artifact by a Guid, a name, a package, its container and a synchronization
 * status, and offers list helpers that keep such descriptors unique. Identity rests on the Guid
 * alone: Equals and GetHashCode both use the "D" formatted Id string, so List.Contains and IndexOf
 * in UniqueAdd match descriptors by Guid only. UniqueAdd throws the nested Exception on a
 * duplicate, and UniqueAddRange applies it item by item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer
{
	/// <summary>
	/// Unique descriptor for a rule artifact (could be a project, a business entity, a method, etc).
	/// This artifact is identified by a guid. It is also located by a name (the name
	/// of the artifact), a package and the name of the rule project.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class RuleArtifactDescriptor
	{
		private Guid _identifier;

		private string _name;

		private string _package;

		private RuleArtifactContainerDescriptor _containerDescriptor;

		private SynchronizationStatusState _status;

		public RuleArtifactDescriptor()
		{
		}
        /// <summary>
        /// Starts the descriptor with Uninitialized status; the other overload takes an explicit
        /// status.
        /// </summary>
        [CLSCompliant(false)]
		public RuleArtifactDescriptor(
			Guid ruleGuid,
			string name,
			string package,
			RuleArtifactContainerDescriptor container,
			RuleArtifactType type)
			: this(ruleGuid, name, package, container, type, SynchronizationStatusState.Uninitialized)
		{
		}
        [CLSCompliant(false)]
		public RuleArtifactDescriptor(
			Guid ruleGuid,
			string name,
			string package,
			RuleArtifactContainerDescriptor container,
			RuleArtifactType type,
			SynchronizationStatusState status)
		{
			_identifier = ruleGuid;
			_name = name;
			_package = package;
			_containerDescriptor = container;
			_status = status;
			Type = type;
		}

		public string Id
		{
			get
			{
				// The invariant culture keeps this text identical everywhere, which matters
				// because Equals and GetHashCode compare this string.
				return _identifier.ToString("D", CultureInfo.InvariantCulture);
			}
		}

		public Guid Uuid
		{
			get 
			{
				return _identifier; 
			}
			// Changing the Guid changes the hash code, so a descriptor should not be re-identified
			// while it sits in a hashed collection.
			internal set 
			{ 
				_identifier = value;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public string Package
		{
			get
			{
				return _package;
			}
			set
			{
				_package = value;
			}
		}

		public string FullName
		{
			get
			{
				// For example, package "Billing" and name "Discount" give "Billing.Discount"; a
				// null or empty package yields the name alone.
				if (!string.IsNullOrEmpty(_package))
					return _package + "." + _name;
				else
					return _name;
			}
		}

		public RuleArtifactContainerDescriptor ContainerDescriptor
		{
			get { return _containerDescriptor; }
			set { _containerDescriptor = value; }
		}

        [CLSCompliant(false)]
        public RuleArtifactType Type { get; set; }

		/// <summary>
		/// Copies name, package, container and status from the given descriptor; the Guid, Type,
		/// Signature and OldVersion stay unchanged.
		/// </summary>
		public void Update(RuleArtifactDescriptor descriptor)
		{
			_name = descriptor.Name;
			_package = descriptor.Package;
			_containerDescriptor = descriptor.ContainerDescriptor;
			_status = descriptor.SynchronizationStatus;
		}

        [CLSCompliant(false)]
		public SynchronizationStatusState SynchronizationStatus
		{
			get	{ return _status; }
			set	{ _status = value; }
		}

		public bool IsNew
		{
			get
			{
				return (_status == SynchronizationStatusState.Created);
			}
		}

		public bool IsModified
		{
			get
			{
				// A newly created artifact also counts as modified.
				return IsNew || (_status == SynchronizationStatusState.Modified);
			}
		}

		public bool OldVersion { get; internal set; }

		public string Signature
		{
			get;
			set;
		}

		public override bool Equals(object obj)
		{
			bool result = false;
			if (obj != null
				&& obj.GetType() == this.GetType())
			{
				RuleArtifactDescriptor desc = (RuleArtifactDescriptor)obj;
				result = (this.Id == desc.Id);
			}
			return result;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public static void UniqueAdd(List<RuleArtifactDescriptor> col, RuleArtifactDescriptor descriptor)
		{
			// Contains and IndexOf use Equals, so a match means a descriptor with the same Guid,
			// even if its name differs.
			if (col.Contains(descriptor))
			{
				RuleArtifactDescriptor other = col[col.IndexOf(descriptor)];
				// Refers to the nested Exception type below, which hides System.Exception inside
				// this class.
				throw new Exception(string.Format(CultureInfo.CurrentUICulture,
												  TeamServerResources.GetString("RuleArtifactDescriptorArtifactAlreadyIxbeLixModel"),
												  descriptor.Id,
												  descriptor.FullName,
												  descriptor.ContainerDescriptor.FullName,
												  other.FullName,
												  other.ContainerDescriptor.FullName));
			}
			else
				col.Add(descriptor);
		}

		public static void UniqueAddRange(List<RuleArtifactDescriptor> col, List<RuleArtifactDescriptor> others)
		{
			// Items added before a duplicate remain in the list when the exception is thrown.
			foreach (RuleArtifactDescriptor others1 in others)
				UniqueAdd(col, others1);
		}

		public static bool Contains(List<RuleArtifactDescriptor> col, Guid uuid)
		{
			foreach (RuleArtifactDescriptor desc in col)
			{
				// Compares Guids directly in a linear scan, without building the Id string.
				if (desc.Uuid == uuid)
					return true;
			}

			return false;
		}

		public class Exception : ArgumentException
		{
			public Exception(string message) : base(message) {}
		}
	}
}
