using System;
using System.IO;

namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// A reference of the project: an assembly, or the output of another project.
	/// </summary>
	public class ProjectReferenceItem : Item
	{
		private readonly ReferenceType _referenceType;
		private readonly string _path;

		/// <param name="path">The assembly's path, or the referenced project's output file.</param>
		public ProjectReferenceItem(BaseHierarchy hierarchy, ReferenceType referenceType, string path)
			: base(hierarchy)
		{
			_referenceType = referenceType;
			_path = path;
		}

		public ReferenceType ReferenceType
		{
			get { return _referenceType; }
		}

		public override string Name
		{
			get { return _path; }
		}

		public override string Caption
		{
			get { return Path.GetFileNameWithoutExtension(_path); }
		}

		/// <summary>The path of the referenced assembly.</summary>
		public string AssemblyPath
		{
			get { return _path; }
		}

		/// <summary>The key output (built assembly) of the referenced project.</summary>
		public string GetProjectKeyOutput()
		{
			return _path;
		}
	}
}
