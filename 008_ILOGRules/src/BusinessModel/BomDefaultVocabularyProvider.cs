using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// <see cref="ResourceManager"/> based vocabulary provider.
	/// Use default ResourceManager for all business object model members unless they have an associated
	/// assembly and it contains resources. In that case use those resources.
	/// </summary>
	public class BomDefaultVocabularyProvider : IBomVocabularyProvider, IDisposable
	{
		/// <summary>
		/// Constructs a default ResourceManager-based vocabulary provider.
		/// </summary>
		/// <param name="model">
		/// business object model associated with this vocabulary provider.
		/// </param>
		public BomDefaultVocabularyProvider(BomModel model)
		{
			_model = model;
			_resMgrs = new ListDictionary();
		}

		~BomDefaultVocabularyProvider() {
			Dispose(false);
		}

		/// <summary>
		/// Set text for a member.
		/// </summary>
		/// <param name="member">
		/// <see cref="BomMember"/> to set text for.
		/// </param>
		/// <param name="text">
		/// Text to set.
		/// </param>
		public virtual void SetText(BomMember member, String text)
		{
			member.SetPropertyData(BomMemberProperties.DisplayTextProp, text);
		}

		/// <summary>
		/// Get text for a member.
		/// </summary>
		/// <param name="member">
		/// <see cref="BomMember"/> to get text for.
		/// </param>
		/// <returns>
		/// text coresponding to the given <see cref="BomMember"/>.
		/// </returns>
		public virtual String GetText(BomMember member)
		{
			ResourceManager rm = GetResourceManager(member);
			// With a null culture, ResourceManager uses the current UI culture; a missing key
			// falls back to the text stored on the member.
			String text = (rm != null) ? rm.GetString(member.UniqueName, _currentCulture) : null;
			if (text == null)
			{
				text = (String)member.GetPropertyData(BomMemberProperties.DisplayTextProp);
			}
			return text;
		}

		#region IBomVocabularyProvider Members

		void IBomVocabularyProvider.Clear()
		{
			foreach (ResourceManager rm in _resMgrs.Values)
			{
				if (rm != null)
				{
					rm.ReleaseAllResources();
				}
			}
			// The cache is emptied so each assembly's resource manager is created again on next
			// use.
			_resMgrs.Clear();
		}

		#endregion

		/// <summary>
		/// The culture for which the resources are localized.
		/// </summary>
		public CultureInfo CurrentCulture
		{
			get { return _currentCulture; }
			set { _currentCulture = value; }
		}

		private ResourceManager GetResourceManager(BomMember member)
		{
			Assembly asm = member.ModelAssembly;
			if (asm == null)
			{
				// Members without an assembly share the lazily created default manager.
				return DefaultResourceManager;
			}
			ResourceManager rm = (ResourceManager)_resMgrs[asm.FullName];
			// Assemblies without model resources are cached as null, and the Contains check stops
			// them from being scanned again.
			if (rm == null && !_resMgrs.Contains(asm.FullName))
			{
				rm = CreateResourceManager(asm);
				_resMgrs.Add(asm.FullName, rm);
			}
			return rm;
		}

		/// <summary>
		/// Default ResourceManager based on the base namespace of the <see cref="BomModel"/> associated with this provider.
		/// </summary>
		protected ResourceManager DefaultResourceManager
		{
			get
			{
				if (_defaultResourceManager == null)
				{
					_defaultResourceManager = CreateDefaultResourceManager();
				}
				return _defaultResourceManager;
			}
		}

		/// <summary>
		/// Creates and returns default resource manager.
		/// </summary>
		/// <returns>
		/// Default resource manager.
		/// </returns>
		protected virtual ResourceManager CreateDefaultResourceManager()
		{
			// Resource base name is this namespace plus ".Model" inside this assembly.
			String nsName = typeof(BomDefaultVocabularyProvider).Namespace + ".Model";
			return new ResourceManager(nsName, typeof(BomDefaultVocabularyProvider).Assembly);
		}

		/// <summary>
		/// Creates and returns resource manager for given assembly.
		/// </summary>
		/// <param name="asm">
		/// <see cref="Assembly"/> to create resource manager for.
		/// </param>
		/// <returns>
		/// Resource manager for given assembly or <code>null</code>.
		/// </returns>
		protected virtual ResourceManager CreateResourceManager(Assembly asm)
		{
			String resName = null;
			String[] resNames = asm.GetManifestResourceNames();
			for (int i = 0; i < resNames.Length; i++)
			{
				// The first manifest resource whose name ends with "Model.resources" is used, with
				// ".resources" removed to give the base name.
				if (resNames[i].EndsWith("Model.resources"))
				{
					resName = resNames[i].Substring(0, resNames[i].LastIndexOf(".resources"));
					break;
				}
			}
			if (resName == null)
			{
				return null;
			}
			return new ResourceManager(resName, asm);
		}

		#region IlrDisposable Members

		/// <summary>
		/// Releases all unmanaged ressources and performs other cleanup operations
		/// before the <see cref="BomDefaultVocabularyProvider"/> is reclaimed by garbage collection.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases all unmanaged ressources and performs other cleanup operations
		/// before the <see cref="BomDefaultVocabularyProvider"/> is reclaimed by garbage collection.
		/// </summary>
		/// <param name="disposing">
		/// Whether we're releasing managed resources.
		/// </param>
		protected virtual void Dispose(bool disposing) {
			if (!_disposed) {
				// Resource managers are released only on explicit disposal; the finalizer just
				// marks the provider as disposed.
				if (disposing) {
					((IBomVocabularyProvider)this).Clear();
				}
				_disposed = true;
			}
		}

		private bool _disposed;

		#endregion

		private BomModel _model;
		private IDictionary _resMgrs;
		private CultureInfo _currentCulture;
		private ResourceManager _defaultResourceManager;
	}
}
