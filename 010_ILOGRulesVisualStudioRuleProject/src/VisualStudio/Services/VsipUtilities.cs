using System;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// Helpers over the IDE's hierarchies, documents and source control.
	/// </summary>
	public static class VsipUtilities
	{
		private const uint RootItemId = VSConstants.VSITEMID_ROOT;

		private static object GetRootProperty(IVsHierarchy hierarchy, __VSHPROPID propid)
		{
			object value;
			if (hierarchy == null || Com.Failed(hierarchy.GetProperty(RootItemId, (int)propid, out value)))
			{
				return null;
			}
			return value;
		}

		private static Guid GetRootGuidProperty(IVsHierarchy hierarchy, __VSHPROPID propid)
		{
			Guid guid;
			if (hierarchy == null || Com.Failed(hierarchy.GetGuidProperty(RootItemId, (int)propid, out guid)))
			{
				return Guid.Empty;
			}
			return guid;
		}

		/// <summary>The project type GUID of a hierarchy.</summary>
		public static Guid GetProjectTypeGuid(IVsHierarchy hierarchy)
		{
			return GetRootGuidProperty(hierarchy, __VSHPROPID.VSHPROPID_TypeGuid);
		}

		/// <summary>The project instance GUID of a hierarchy.</summary>
		public static Guid GetProjectGuid(IVsHierarchy hierarchy)
		{
			return GetRootGuidProperty(hierarchy, __VSHPROPID.VSHPROPID_ProjectIDGuid);
		}

		/// <summary>The project name of a hierarchy.</summary>
		public static string GetProjectName(IVsHierarchy hierarchy)
		{
			return GetRootProperty(hierarchy, __VSHPROPID.VSHPROPID_Name) as string;
		}

		/// <summary>The project folder of a hierarchy, ending with a separator.</summary>
		public static string GetProjectDirectory(IVsHierarchy hierarchy)
		{
			string dir = GetRootProperty(hierarchy, __VSHPROPID.VSHPROPID_ProjectDir) as string;
			if (dir != null && !dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				dir += Path.DirectorySeparatorChar;
			}
			return dir;
		}

		/// <summary>The hierarchy of the solution's project with the given GUID, or null.</summary>
		public static IVsHierarchy GetHierarchyFromGuid(Guid projectGuid, IVsSolution solution)
		{
			IVsHierarchy hierarchy;
			if (solution == null || Com.Failed(solution.GetProjectOfGuid(ref projectGuid, out hierarchy)))
			{
				return null;
			}
			return hierarchy;
		}

		/// <summary>
		/// Whether the document is open in the IDE; gives its window frame.
		/// </summary>
		public static bool IsDocumentOpened(string file, IVsUIShellOpenDocument openDoc, out IVsWindowFrame frame)
		{
			frame = null;
			if (openDoc == null)
			{
				return false;
			}
			Guid logicalView = Guid.Empty;
			IVsUIHierarchy hierarchy;
			uint[] itemid = new uint[1];
			int open;
			int hr = openDoc.IsDocumentOpen(null, 0, file, ref logicalView, (uint)__VSIDOFLAGS.IDO_IgnoreLogicalView, out hierarchy, itemid, out frame, out open);
			return Com.Succeeded(hr) && open != 0;
		}

		/// <summary>
		/// Asks source control whether the files may be edited; true when they may.
		/// </summary>
		public static bool QueryEditFiles(ServiceProvider serviceProvider, string[] files, bool silentMode)
		{
			IVsQueryEditQuerySave2 queryEdit = serviceProvider.GetService(typeof(SVsQueryEditQuerySave)) as IVsQueryEditQuerySave2;
			if (queryEdit == null)
			{
				// No source control: every file that is not read-only may be edited.
				foreach (string file in files)
				{
					if (File.Exists(file) && (File.GetAttributes(file) & FileAttributes.ReadOnly) != 0)
					{
						return false;
					}
				}
				return true;
			}
			uint flags = silentMode ? (uint)tagVSQueryEditFlags.QEF_SilentMode : 0;
			uint verdict;
			uint moreInfo;
			int hr = queryEdit.QueryEditFiles(flags, files.Length, files, null, null, out verdict, out moreInfo);
			return Com.Succeeded(hr) && verdict == (uint)tagVSQueryEditResult.QER_EditOK;
		}
	}
}
