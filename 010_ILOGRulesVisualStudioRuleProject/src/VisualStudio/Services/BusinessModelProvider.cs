using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.VisualStudio.Hierarchy;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The business object model of one project: its .bmx files loaded into one <see cref="BomModel"/>,
	/// loaded again when a .bmx item is added, removed, renamed or saved.
	/// </summary>
	public class BusinessModelProvider : IBusinessModelProvider, IVsHierarchyEvents
	{
		private readonly BaseHierarchy _hierarchy;
		private readonly Dictionary<string, BomModel> _localizedModels = new Dictionary<string, BomModel>();
		private readonly uint _cookie;
		private BomModel _model;

		public BusinessModelProvider(BaseHierarchy hierarchy)
		{
			_hierarchy = hierarchy;
			_model = LoadModel(null);
			hierarchy.AdviseHierarchyEvents(this, out _cookie);
		}

		public BomModel Model
		{
			get { return _model; }
		}

		/// <summary>
		/// The model in the given culture, loaded once for each culture: a localizable model takes the
		/// culture as its language, another the culture's boot vocabulary.
		/// </summary>
		public BomModel GetLocalizedModel(CultureInfo culture)
		{
			BomModel model;
			if (!_localizedModels.TryGetValue(culture.Name, out model))
			{
				model = LoadModel(culture);
				_localizedModels[culture.Name] = model;
			}
			return model;
		}

		public event EventHandler<BusinessModelChangedEventArgs> ModelChanged;

		/// <summary>Stops following the project's items.</summary>
		internal void Close()
		{
			_hierarchy.UnadviseHierarchyEvents(_cookie);
		}

		/// <summary>
		/// Loads the model again when the item is a .bmx file of the project: a reload when the item
		/// was added, removed or renamed; an edit of the model when its file was saved in the IDE.
		/// </summary>
		internal int OnItemChanged(uint itemid, bool saved)
		{
			if (IsModelFile(_hierarchy.GetItem(itemid)))
			{
				if (!saved)
				{
					OnModelChanged(BusinessModelChangedReason.ReloadModel, BusinessModelChanges.None);
				}
				_model = LoadModel(null);
				_localizedModels.Clear();
				OnModelChanged(saved ? BusinessModelChangedReason.Modified : BusinessModelChangedReason.RelaodModelFinish, BusinessModelChanges.Structure);
			}
			return VSConstants.S_OK;
		}

		private void OnModelChanged(BusinessModelChangedReason reason, BusinessModelChanges changes)
		{
			if (ModelChanged != null)
			{
				ModelChanged(this, new BusinessModelChangedEventArgs(reason, changes));
			}
		}

		private BomModel LoadModel(CultureInfo culture)
		{
			BomModel model = new BomModel();
			LoadModelFiles(model, _hierarchy.RootItem);
			if (culture != null && model.Localizable)
			{
				model.Language = culture;
			}
			else if (culture != null)
			{
				BomUtilities.ImportBootVocabulary(model, culture);
			}
			return model;
		}

		/// <summary>Loads the .bmx files of the tree below the item, a removed item being out of it.</summary>
		private static void LoadModelFiles(BomModel model, Item parent)
		{
			for (Item item = parent.FirstChild; item != null; item = item.NextSibling)
			{
				if (IsModelFile(item))
				{
					model.LoadModel(item.Name);
				}
				LoadModelFiles(model, item);
			}
		}

		private static bool IsModelFile(Item item)
		{
			return item is ProjectFileItem && string.Equals(Path.GetExtension(item.Name), ".bmx", StringComparison.OrdinalIgnoreCase);
		}

		#region IVsHierarchyEvents

		public int OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
		{
			return OnItemChanged(itemidAdded, false);
		}

		public int OnItemDeleted(uint itemid)
		{
			return OnItemChanged(itemid, false);
		}

		public int OnPropertyChanged(uint itemid, int propid, uint flags)
		{
			return propid == ProjectFileItem.DocumentMovedPropertyId ? OnItemChanged(itemid, false) : VSConstants.S_OK;
		}

		public int OnItemsAppended(uint itemidParent) { return VSConstants.S_OK; }
		public int OnInvalidateItems(uint itemidParent) { return VSConstants.S_OK; }
		public int OnInvalidateIcon(IntPtr hicon) { return VSConstants.S_OK; }

		#endregion
	}
}
