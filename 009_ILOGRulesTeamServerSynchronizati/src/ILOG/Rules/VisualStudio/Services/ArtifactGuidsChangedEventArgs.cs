using System;
using System.Collections.Generic;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// Rule artifacts got new GUIDs: the map from each old GUID to its new one.
	/// </summary>
	public class ArtifactGuidsChangedEventArgs : EventArgs
	{
		private readonly Dictionary<Guid, Guid> _artifactGuidMap = new Dictionary<Guid, Guid>();

		public Dictionary<Guid, Guid> ArtifactGuidMap
		{
			get { return _artifactGuidMap; }
		}
	}
}
