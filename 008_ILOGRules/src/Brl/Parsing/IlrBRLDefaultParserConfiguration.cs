using System;
using System.Collections.Generic;
using System.IO;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing.Parser;
using ILOG.Rules.Brl.Parsing.Parser.Earley;
using ILOG.Rules.Brl.Semantic;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// The usual parser configuration: decorating, with automatic variables, no processors; it
	/// keeps the markers and the result of its last parse.
	/// </summary>
	public class IlrBRLDefaultParserConfiguration : IlrBRLParserConfigurationDef, IlrParserProcessor, IlrBRLParserConfigurationDef2
	{
		/// <summary>
		/// The getters hand out these live collections, so callers add extension properties and
		/// processors through them.
		/// </summary>
		private readonly Dictionary<string, object> _extensionProperties = new Dictionary<string, object>();
		private readonly List<IlrEarleyParser.Processor> _postProcessors = new List<IlrEarleyParser.Processor>();
		private readonly List<IlrBRL.SyntaxTreeProcessor> _syntaxTreeProcessors = new List<IlrBRL.SyntaxTreeProcessor>();
		private readonly List<IlrBRLMarker> _markers = new List<IlrBRLMarker>();
		private IlrBRLVariableProvider _variableProvider;
		private IlrBRLMarkerFilter _markerFilter;
		private IlrBRLSemanticContext.SyntaxTreeListener _listener;
		private bool _reportingErrors;
		private object _result;
		private Exception _abortCause;

		public IDictionary<string, object> GetExtensionProperties()
		{
			return _extensionProperties;
		}

		public IlrBRLMarkerFilter GetMarkerFilter()
		{
			return _markerFilter;
		}

		public void SetMarkerFilter(IlrBRLMarkerFilter markerFilter)
		{
			_markerFilter = markerFilter;
		}

		public IList<IlrEarleyParser.Processor> GetPostProcessors()
		{
			return _postProcessors;
		}

		public IList<IlrBRL.SyntaxTreeProcessor> GetSyntaxTreeProcessors()
		{
			return _syntaxTreeProcessors;
		}

		/// <summary>Replaces the processors run on each syntax tree built.</summary>
		public void SetSyntaxTreeProcessors(params IlrBRL.SyntaxTreeProcessor[] processors)
		{
			// Cleared first, so an empty call leaves no processors. A null array throws after the
			// clear and leaves the list empty.
			_syntaxTreeProcessors.Clear();
			_syntaxTreeProcessors.AddRange(processors);
		}

		public IlrBRLSemanticContext.SyntaxTreeListener GetSyntaxTreeListener()
		{
			return _listener;
		}

		public void SetSyntaxTreeListener(IlrBRLSemanticContext.SyntaxTreeListener listener)
		{
			_listener = listener;
		}

		public IlrBRLVariableProvider GetVariableProvider()
		{
			return _variableProvider;
		}

		public void SetVariableProvider(IlrBRLVariableProvider variableProvider)
		{
			_variableProvider = variableProvider;
		}

		public bool IsDecorating()
		{
			// Fixed settings: always decorating, using automatic variables, never in pattern mode,
			// with no setters to change them.
			return true;
		}

		public bool IsReportingErrors()
		{
			return _reportingErrors;
		}

		public void SetReportingErrors(bool reportingErrors)
		{
			_reportingErrors = reportingErrors;
		}

		public bool PatternModeEnabled()
		{
			return false;
		}

		public bool UseAutomaticVariables()
		{
			return true;
		}

		/// <summary>The markers of the last parse.</summary>
		public IList<IlrBRLMarker> GetMarkers()
		{
			// This is the live list, cleared again when the next parse starts.
			return _markers;
		}

		/// <summary>The result of the last parse (a syntax tree or null).</summary>
		public object GetResult()
		{
			return _result;
		}

		/// <summary>The failure of the last parse, or null.</summary>
		public Exception GetAbortCause()
		{
			return _abortCause;
		}

		public void StartParsing(IlrParser parser, TextReader input)
		{
			// Clears markers, result and failure, so each parse reports only its own.
			_markers.Clear();
			_result = null;
			_abortCause = null;
		}

		public void ReportErrors(IlrErrorReporter reporter)
		{
			// Markers already added through MarkerAdded are not listed twice; the check uses
			// Equals.
			foreach (IlrBRLMarker marker in reporter.GetMarkers())
				if (!_markers.Contains(marker))
					_markers.Add(marker);
		}

		public void StopParsing(object res)
		{
			// An aborted parse may never get here, and its result then stays null from
			// StartParsing.
			_result = res;
		}

		public void ParsingAborted(Exception t)
		{
			_abortCause = t;
		}

		public void MarkerAdded(IlrBRLMarker marker)
		{
			// Added without a duplicate check, so the same marker reported twice here appears
			// twice.
			_markers.Add(marker);
		}
	}
}
