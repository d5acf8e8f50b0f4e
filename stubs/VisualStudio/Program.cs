// The host example: loads the rule project package into the in-memory IDE and says what happened; opens
// the project given, and builds it when "build" follows, as the IDE's Build command does, or synchronizes it when
// "publish" or "update" follows, as a click on the project's menu does.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.VisualStudio.RuleProject.Synchronization;

namespace VisualStudioHost
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			// The package reports a refused licence in a message box; the host answers it as a user
			// would, after printing its title.
			Timer answer = new Timer();
			answer.Interval = 200;
			answer.Tick += delegate
			{
				foreach (Form box in new List<Form>(EnumerateForms()))
				{
					Console.WriteLine("Message box: " + box.Text);
					box.Close();
				}
			};
			answer.Start();

			Host host = new Host();
			int hr;
			ILOG.Rules.VisualStudio.RuleProject.Package package = host.LoadPackage(out hr);
			answer.Stop();
			Console.WriteLine("Licence: " + (package.LicenseChecker.HasAccess ? "granted" : "refused: " + package.LicenseChecker.ErrorMessages));
			Console.WriteLine("SetSite: 0x" + hr.ToString("X8"));
			Console.WriteLine("Rule project type registered: " + (host.RegisterProjectTypes.GetFactory(NativePackage.RuleProjectGuid) != null));
			Console.WriteLine("Services proffered: " + host.ServiceProvider.ProfferedServices.Count);
			IVsHierarchy project = args.Length > 0 ? OpenProject(host, System.IO.Path.GetFullPath(args[0])) : null;
			if (project != null && Array.IndexOf(args, "build", 1) > 0)
			{
				Build(host, project);
			}
			string command = Array.Find(args, a => a == "publish" || a == "update");
			if (project != null && command != null)
			{
				Synchronize(project, command);
			}
			package.Close();
			return 0;
		}

		/// <summary>
		/// Opens a project file through the solution (which asks the registered project factory), as the IDE does, and lists its items.
		/// </summary>
		/// <returns>The project opened, or null.</returns>
		private static IVsHierarchy OpenProject(Host host, string file)
		{
			IVsProjectFactory factory = host.RegisterProjectTypes.GetFactory(NativePackage.RuleProjectGuid);
			if (factory == null)
			{
				Console.WriteLine("Not opened, no project type is registered for rule projects: " + file);
				return null;
			}
			int canCreate;
			factory.CanCreateProject(file, 0, out canCreate);
			if (canCreate == 0)
			{
				Console.WriteLine("Not a rule project: " + file);
				return null;
			}
			Guid type = NativePackage.RuleProjectGuid;
			Guid iid = typeof(IVsHierarchy).GUID;
			IntPtr pointer;
			int hr = host.Solution.CreateProject(ref type, file, System.IO.Path.GetDirectoryName(file), System.IO.Path.GetFileNameWithoutExtension(file), 0, ref iid, out pointer);
			if (hr != VSConstants.S_OK)
			{
				Console.WriteLine("CreateProject: 0x" + hr.ToString("X8"));
				return null;
			}
			IVsHierarchy hierarchy = (IVsHierarchy)Marshal.GetObjectForIUnknown(pointer);
			Marshal.Release(pointer);
			object name;
			hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_Name, out name);
			Console.WriteLine("Project: " + name);
			PrintItems(hierarchy, VSConstants.VSITEMID_ROOT, "  ");
			return hierarchy;
		}

		/// <summary>
		/// Builds the project as the IDE's Build command does; prints the Build pane and the error list.
		/// </summary>
		private static void Build(Host host, IVsHierarchy project)
		{
			int hr = host.BuildManager.StartSimpleUpdateProjectConfiguration(project, null, null, (uint)VSSOLNBUILDUPDATEFLAGS.SBF_OPERATION_BUILD, 0, 0);
			Console.Write(host.BuildManager.BuildPane.Text);
			Console.WriteLine("Build: " + (hr != VSConstants.S_OK ? "0x" + hr.ToString("X8") : host.BuildManager.LastBuildSucceeded == true ? "succeeded" : "failed"));
			foreach (List<string> tasks in host.ErrorList.Tasks.Values)
			{
				foreach (string task in tasks)
				{
					Console.WriteLine("Error list: " + task);
				}
			}
		}

		/// <summary>
		/// Sends the project node the synchronization command named ("publish" or "update"), as a click on its menu does: the
		/// package opens its synchronization wizard.
		/// </summary>
		private static void Synchronize(IVsHierarchy project, string command)
		{
			Guid group = NativePackage.CommandGroupGuid;
			uint id = command == "update" ? SynchronizationCommands.Update : SynchronizationCommands.Publish;
			int hr = ((IVsUIHierarchy)project).ExecCommand(VSConstants.VSITEMID_ROOT, ref group, id, 0, IntPtr.Zero, IntPtr.Zero);
			Console.WriteLine("Command " + command + ": 0x" + hr.ToString("X8"));
		}

		private static void PrintItems(IVsHierarchy hierarchy, uint parent, string indent)
		{
			object child;
			hierarchy.GetProperty(parent, (int)__VSHPROPID.VSHPROPID_FirstChild, out child);
			for (uint id = Convert.ToUInt32(child); id != VSConstants.VSITEMID_NIL; )
			{
				object caption;
				hierarchy.GetProperty(id, (int)__VSHPROPID.VSHPROPID_Caption, out caption);
				Console.WriteLine(indent + caption);
				PrintItems(hierarchy, id, indent + "  ");
				object next;
				hierarchy.GetProperty(id, (int)__VSHPROPID.VSHPROPID_NextSibling, out next);
				id = Convert.ToUInt32(next);
			}
		}

		private static IEnumerable<Form> EnumerateForms()
		{
			foreach (Form form in Application.OpenForms)
			{
				yield return form;
			}
		}
	}
}
