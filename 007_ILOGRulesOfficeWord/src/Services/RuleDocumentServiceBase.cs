using System.Diagnostics;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Services;

namespace ILOG.Rules.Office.Word.Services
{
	/// <summary>
	/// The base class used to share some common behaviour between all document services <code>RuleDocumentServiceBase</code>.
	/// </summary>
	[RsoVersionInfo("$Id: RuleDocumentServiceBase.cs 46907 2012-09-03 09:31:10Z jdoe $")]
	public abstract class RuleDocumentServiceBase : IRsoService
	{
		private readonly RuleDocumentManager _docManager;
		private TraceSwitch _traceSwitch;

		/// <summary>The value passed for omitted optional COM arguments.</summary>
		protected static object missing = System.Type.Missing;

		/// <summary>
        /// Register the service.
        /// </summary>
		public abstract void Register();

		/// <summary>
		/// Dispose
		/// </summary>
		protected abstract void Dispose(bool disposing);

		/// <summary>
		/// Constructor for RuleDocumentService
		/// </summary>
		/// <param name="docManager">the associated document manager</param>
		protected RuleDocumentServiceBase(RuleDocumentManager docManager)
		{
			_docManager = docManager;
		}

        /// <summary>
        /// Gets the document manager associated to this service.
        /// </summary>
		public RuleDocumentManager DocumentManager
		{
			get { return _docManager; }
		}

		/// <summary>
        /// Perform the disposing of this service.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

		/// <summary>
		/// The default tracing level is <code>TraceLevel.Info</code>.
		/// </summary>
		protected virtual TraceLevel TraceLevel { get { return TraceLevel.Info; } }

		/// <summary>
		/// Returns a trace switch used to trace activity in a given service. 
		/// The trace switch is instanciated lazily.
		/// </summary>
		protected TraceSwitch TraceSwitch
		{
			// Named after the concrete service type, so each subclass gets its own switch at the
			// level it overrides.
			get
			{
				if (_traceSwitch == null)
					_traceSwitch = _docManager.AddIn.WordOptions.CreateTraceSwitch(GetType().Name, TraceLevel);
				return _traceSwitch;
			}
		}
	}
}
