using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer
{
	/// <summary>
	/// Class for a container descriptor.
	/// A container in the Rule Team Server is a generic name, representing an element such as:
	/// decision table, ruleset or a bal library folder.
	/// </summary>
	public sealed class RuleArtifactContainerDescriptor
	{
		/// <summary>
		/// Artifacts held by this container. The list is exposed directly and callers change it in
		/// place.
		/// </summary>
		private readonly List<RuleArtifactDescriptor> _descriptors;
		private string _publishingLanguage;
		private string _defaultPackage;

		private OnDeletedContainerLastArtifactCallback _onDeletedLastArtifactHandler;
		private OnModifiedPublishingStringCallback _onModifiedPublishingStringHandler;


		/// <summary>
		/// The folder.
		/// </summary>
		private string _folder;

		/// <summary>
		/// The event declaration called when deleting last artifact.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="args">
		/// The args.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public delegate void OnDeletedContainerLastArtifactCallback(object sender, RuleArtifactContainerDeleteLastArtifactEventArgs args);

		/// <summary>
		/// Occurs when onDeletedLastArtifactHandler.
		/// The event received when deleting last artifact in container.
		/// </summary>
		public event OnDeletedContainerLastArtifactCallback OnDeletedLastArtifactHandler
		{
			add
			{
				_onDeletedLastArtifactHandler += value;
			}
			remove
			{
				_onDeletedLastArtifactHandler -= value;
			}
		}


		/// <summary>
		/// The event declaration called when the container publish string has changed
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		public delegate void OnModifiedPublishingStringCallback(object sender);

		/// <summary>
		/// Occurs when onModifiedPublishingStringHandler.
		/// The event received when the container publish string has changed.
		/// </summary>
		public event OnModifiedPublishingStringCallback OnModifiedPublishingStringHandler
		{
			add
			{
				_onModifiedPublishingStringHandler += value;
			}
			remove
			{
				_onModifiedPublishingStringHandler -= value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="RuleArtifactContainerDescriptor"/> class.
		/// </summary>
		/// <param name="folder">
		/// The folder.
		/// </param>
		/// <param name="name">
		/// The name.
		/// </param>
		/// <param name="type">
		/// The type.
		/// </param>
		public RuleArtifactContainerDescriptor(string folder,
			string name, RuleArtifactContainerType type)
		{
			Folder = folder;
			Name = name;
			_descriptors = new List<RuleArtifactDescriptor>();
			Type = type;
			// The default package is never null; null becomes an empty string.
			_defaultPackage = string.Empty;
		}


		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="RuleArtifactContainerDescriptor"/> class.
		/// </summary>
		/// <param name="folder">
		/// The folder.
		/// </param>
		/// <param name="name">
		/// The name.
		/// </param>
		/// <param name="type">
		/// The type.
		/// </param>
		/// <param name="defaultPackage">
		/// The default package.
		/// </param>
		public RuleArtifactContainerDescriptor(string folder,
			string name, RuleArtifactContainerType type, string defaultPackage)
		{
			Folder = folder;
			Name = name;
			_descriptors = new List<RuleArtifactDescriptor>();
			Type = type;
			_defaultPackage = defaultPackage ?? string.Empty;
		}

		/// <summary>
		/// Gets or sets DefaultPackage.
		/// </summary>
		public string DefaultPackage
		{
			get
			{
				return _defaultPackage;
			}

			set
			{
				_defaultPackage = value ?? string.Empty;
			}
		}

		/// <summary>
		/// Gets Folder.
		/// </summary>
		public string Folder
		{
			get { return _folder; }
			[EditorBrowsable(EditorBrowsableState.Never)]
			set
			{
				_folder = value;
			}
		}


		/// <summary>
		/// Gets or sets Name.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets FullName.
		/// </summary>
		/// To know the fullname, one has to check the folder, if there is one, fullname will be
		/// folder+name, if not, fullname = name.
		public string FullName
		{
			get
			{
				// The folder is joined to the name without a separator, so "rules/" and "R" give
				// "rules/R". Folder must already end with its own separator.
				return !string.IsNullOrEmpty(Folder) ? Folder + Name : Name;
			}
		}

		/// <summary>
		/// Gets RuleArtifactDescriptors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<RuleArtifactDescriptor> RuleArtifactDescriptors
		{
			get { return _descriptors; }
		}

		/// <summary>
		/// Gets or sets PublishingLanguage.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string PublishingLanguage
		{
			get
			{
				return _publishingLanguage;
			}

			set
			{
				string oldValue = _publishingLanguage;
				_publishingLanguage = value;
				// Handlers run only on a real change; setting the same value again raises nothing.
				if (oldValue != value && _onModifiedPublishingStringHandler != null)
				{
					_onModifiedPublishingStringHandler(this);
				}
			}
		}


		/// <summary>
		/// Gets or sets Type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RuleArtifactContainerType Type { get; set; }


		/// <summary>
		/// Gets a value indicating whether AreRuleSetParameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AreRuleSetParameters { get; set; }

		/// <summary>
		/// Gets a value indicating whether AreUserSchemasModified.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AreUserSchemasModified { get; set; }

		/// <summary>
		/// Gets a value indicating whether IsBomModified.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsBomModified { get; set; }

		/// <summary>
		/// Override to see if this container descriptor equals to another object.
		/// This method will return true if the given object type is the same of
		/// container descriptor and the type is the same of the container descriptor's
		/// type and the FullName (<see cref="string"/>) is the same
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>Returns a boolean value saying whether the object equals to the container descriptor.</returns>
		public override bool Equals(object obj)
		{
			var equals = (obj != null && (GetType() == obj.GetType()));
			if (equals)
			{
				var descriptor = (RuleArtifactContainerDescriptor)obj;
				// Containers match when their types are equal and their full names are equal
				// ignoring case. The hash code lowercases for the same reason, so equal containers
				// hash alike.
				equals = (descriptor.Type == Type && String.Compare(FullName, descriptor.FullName, StringComparison.InvariantCultureIgnoreCase) == 0);
			}
			return equals;
		}

		/// <summary>
		/// Override to recover the object hash code.
		/// This method will return the hashcode of the container descriptor <see cref="string"/> FullName.
		/// </summary>
		/// <returns>The object hash code.</returns>
		public override int GetHashCode()
		{
			// Throws when FullName is null, that is, when both Folder and Name are null or empty
			// and Name is null.
			return FullName.ToLower(System.Globalization.CultureInfo.InvariantCulture).GetHashCode();
		}

		/// <summary>
		/// Called when deleting the last artifact from the collection.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="containerDescriptor">
		/// The container descriptor.
		/// </param>
		/// <param name="artifactDescriptor">
		/// The artifact descriptor.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void OnDeletedLastArtifact(object sender, RuleArtifactContainerDescriptor containerDescriptor, RuleArtifactDescriptor artifactDescriptor)
		{
			// Raised for the container passed as an argument, which need not be this one.
			if (_onDeletedLastArtifactHandler != null)
			{
				var args = new RuleArtifactContainerDeleteLastArtifactEventArgs(containerDescriptor, artifactDescriptor);
				_onDeletedLastArtifactHandler(sender, args);
			}
		}

		/// <summary>
		/// Creates a list of container descriptors based on a <see cref="List{RuleArtifactContainer}"/>, using
		/// for each container, container.descriptor.
		/// </summary>
		/// <param name="containers"> The collection of containers to put into the List.</param>
		/// <returns>A list of container descriptors based on a <see cref="List{RuleArtifactContainer}"/>, using.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static List<RuleArtifactContainerDescriptor> CreateList(List<RuleArtifactContainer> containers)
		{
			var list = new List<RuleArtifactContainerDescriptor>(containers.Count);
			foreach (var container in containers)
			{
				list.Add(container.Descriptor);
			}
			return list;
		}


		/// <summary>
		/// Retrieves the container descriptor with the given name.
		/// </summary>
		/// <param name="col"> A list of RuleArtifactContainerDescriptor.</param>
		/// <param name="name"> Name of the container descriptor to find. </param>
		/// <returns> The container descriptor whose name is the given one.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static RuleArtifactContainerDescriptor Get(List<RuleArtifactContainerDescriptor> col, string name)
		{
			foreach (RuleArtifactContainerDescriptor containerDescriptor in col)
			{
				// Unlike Equals, this lookup is case-sensitive and ignores the type; the first
				// match wins and null means not found.
				if (containerDescriptor.FullName == name)
					return containerDescriptor;
			}
			return null;
		}

	}

	/// <summary>
	/// <b>UI Use Only!! Not for public use.<br/></b>
	/// Base class for args used in the event <see cref="RuleArtifactContainerDescriptor.OnDeletedContainerLastArtifactCallback"/>.
	/// It holds the container descriptor that is a container folder, the ruleset, the decision table and the artifact descriptor
	/// of the artifact deleted.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RuleArtifactContainerDeleteLastArtifactEventArgs : EventArgs
	{
		private readonly RuleArtifactDescriptor _artifactDescriptor;
		private readonly RuleArtifactContainerDescriptor _containerDescriptor;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="RuleArtifactContainerDeleteLastArtifactEventArgs"/> class.
		/// </summary>
		/// <param name="containerDescriptor">
		/// The container descriptor.
		/// </param>
		/// <param name="artifactDescriptor">
		/// The artifact descriptor.
		/// </param>
		public RuleArtifactContainerDeleteLastArtifactEventArgs(RuleArtifactContainerDescriptor containerDescriptor, RuleArtifactDescriptor artifactDescriptor)
		{
			_containerDescriptor = containerDescriptor;
			_artifactDescriptor = artifactDescriptor;
		}

		/// <summary>
		/// Gets ArtifactDescritpro.
		/// </summary>
		public RuleArtifactDescriptor ArtifactDescritpro
		{
			get { return _artifactDescriptor; }
		}

		/// <summary>
		/// Gets ContainerDescriptor.
		/// </summary>
		public RuleArtifactContainerDescriptor ContainerDescriptor
		{
			get { return _containerDescriptor; }
		}
	}
}
