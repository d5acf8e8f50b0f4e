/*
 * Checks a ruleflow XML element and reports each problem as an ErrorMessage through
 * ValidationEvent. Validate reads the element into a ruleflow model and has an ErrorManager
 * collect the checker's errors. Each error gets a position, a severity and a numeric code from
 * RfxErrorCodes. The validator is also the checker's environment: its callbacks read _env and
 * _rfModel, which are set at the start of Validate and cleared at its end, so they only work while
 * Validate runs. When TreatIrlCodeAsError is set, each element marked Language="irl" also yields
 * an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Rf.Check;
using ILOG.Rules.Rf.Model;
using ILOG.Rules.Rf.Model.IO;
using ILOG.Rules.Utilities;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Compilers.Rfx
{
	public class RfxValidator : IValidator, IlrRFEnvironment
	{

		/// <summary>
		/// Subscribers of ValidationEvent; null while nobody is subscribed.
		/// </summary>
		private EventHandler<ValidationEventArgs> fr;
		/// <summary>
		/// Holds the model under validation only during Validate; GetRFModelFromUUID returns it.
		/// </summary>
		private IlrRFModel _rfModel;

		/// <summary>
		/// Set only during Validate; the parser, vocabulary and UUID callbacks read it, so they
		/// fail outside a Validate call.
		/// </summary>
		private CompilerEnvironment _env;

		/// <summary>
		/// Error manager that takes its locale from the ruleflow element being validated.
		/// </summary>
		private sealed class ErrorManager : IlrRFErrorManager
		{

			private readonly XmlElement _ruleflow;

			public ErrorManager(IlrRFEnvironment env, XmlElement ruleflow) : base(env)
			{
				_ruleflow = ruleflow;
			}

			public override ILOG.J2CsMapping.Collections.Generics.ISet<string> GetCategoryFilter()
			{
				// A new set is built on each call and holds only the any-category name.
				ILOG.J2CsMapping.Collections.Generics.ISet<string> categoryFilter = new HashedSet<string>();
				categoryFilter.Add(IlrCategoryManager.ANY_CATEGORY_NAME);
				return categoryFilter;
			}

			public override CultureInfo GetLocale()
			{
				// The locale comes from the ruleflow element given at construction, not from the
				// current thread culture.
				return XmlRuleUtilities.GetRuleArtifactLocale(_ruleflow);
			}
		}

		/// <summary>
		/// Fired when compilation produces a warning or an error.
		/// </summary>
		public event EventHandler<ValidationEventArgs> ValidationEvent
		{
			// Lock-free subscribe: combine with a snapshot of fr, and publish only if fr still
			// equals that snapshot. If another thread changed fr in between, CompareExchange
			// returns the newer list and the loop combines again, so no subscription is lost.
			add
			{
				EventHandler<ValidationEventArgs> prevEvent;
				EventHandler<ValidationEventArgs> curEvent = fr;
				do
				{
					prevEvent = curEvent;
					EventHandler<ValidationEventArgs> newEvent = (EventHandler<ValidationEventArgs>)Delegate.Combine(prevEvent, value);
					curEvent = System.Threading.Interlocked.CompareExchange(ref fr, newEvent, prevEvent);
				} while ( curEvent != prevEvent );
			}
			// Same retry loop as add; removing a handler that is not subscribed leaves the list as
			// it was.
			remove
			{
				EventHandler<ValidationEventArgs> prevEvent;
				EventHandler<ValidationEventArgs> curEvent = fr;
				do
				{
					prevEvent = curEvent;
					EventHandler<ValidationEventArgs> newEvent = (EventHandler<ValidationEventArgs>)Delegate.Remove(prevEvent, value);
					curEvent = System.Threading.Interlocked.CompareExchange( ref fr, newEvent, prevEvent);
				} while ( curEvent != prevEvent );
			}
		}

		public RfxValidator()
		{
			// The IRL check is on unless a caller turns it off.
			TreatIrlCodeAsError = true;
		}

		/// <summary>
		/// Raises a <see cref="ValidationEvent"/> when IRL is detected in the ruleflow.
		/// </summary>
		public bool TreatIrlCodeAsError { get; set; }

		public void Validate(CompilerEnvironment env, XmlElement input)
		{
			var unmarshaller = new IlrRFModelXmlReader();
			// _env must be set before the model is read and checked, because the checker calls
			// back into this environment.
			_env = env;

			_rfModel = unmarshaller.ReadRFModel(input);

			IlrRFErrorManager errMgr = new ErrorManager(this, input);

			var ruleflowErrors = errMgr.GetAllErrors(_rfModel, true);
			foreach (var rfError in ruleflowErrors)
			{
				// When the source is not a model element, Origin stays empty and no position can
				// be computed.
				var rule = rfError.GetSource() as IlrRFModelElement;
				var tagId = rule == null ? string.Empty : rule.GetID();
				
				var message = new ErrorMessage();
				// Without a source element or marker, the message is the checker's own text in the
				// current UI culture, at line, column and length 0.
				if (rule == null || rfError.GetMarker() == null)
				{
					message.MessageText = rfError.GetMessage(CultureInfo.CurrentUICulture);
					message.Line = 0;
					message.Column = 0;
					message.Length = 0;
				}
				else
				{
					// The marker is located in the text the error refers to (a body, or a task's
					// initial or final actions) to get line, column and length.
					var parsingError = new DefaultRuleParsingError(rfError.GetMarker());
					var sourceText = GetSourceText(rfError, rule);
					message.MessageText = parsingError.Message;
					var loc = parsingError.GetTextLocation(sourceText);
					message.Line = loc.Line;
					message.Column = loc.Column;
					message.Length = parsingError.Length;
				}

				// A level outside these three leaves Severity at its default value.
				switch (rfError.GetLevel())
				{
				case IlrRFError.Level.ERROR:
					message.Severity = ErrorMessageSeverity.Error;
					break;
				case IlrRFError.Level.MESSAGE:
					message.Severity = ErrorMessageSeverity.Info;
					break;
				case IlrRFError.Level.WARNING:
					message.Severity = ErrorMessageSeverity.Warning;
				break;
				}

				message.Origin = tagId;
				message.Code = RfxErrorCodes.FromMessageKey(rfError.GetMessageKey());
				OnValidationEvent(new ValidationEventArgs(message));
			}
			
			// Selects every descendant element whose Language attribute equals "irl", at any depth
			// below the ruleflow element.
			if (TreatIrlCodeAsError)
			{
				var ns = new XmlNamespaceManager(input.OwnerDocument.NameTable);
				ns.AddNamespace("ns", input.NamespaceURI);
				var nodes = input.SelectNodes("descendant::*[attribute::Language=\"irl\"]", ns);
				foreach (XmlElement xe in nodes.Cast<XmlElement>())
				{
					// The Identifier of the element that owns the IRL property becomes the Origin,
					// and the message names the property element.
					var parent = (XmlElement) xe.ParentNode;
					var tagId = parent.GetAttribute("Identifier");
					var message = new ErrorMessage
					{
						MessageText = string.Format("The property '{0}' has been written in a language that is not supported.", xe.Name),
						Origin = tagId,
						Code = RfxErrorCodes.UnsupportedLanguage,
						Severity = ErrorMessageSeverity.Error
					};
					OnValidationEvent(new ValidationEventArgs(message));
				}
			}
			// Cleared so no callback can use a finished validation's environment or model, and so
			// the validator does not keep them alive.
			_env = null;
			_rfModel = null;
		}

		/// <summary>
		/// Picks the text that an error's marker points into. For a generic task, the error's third
		/// argument, which must be a string, chooses the initial or final actions. Any other value
		/// falls through to the body. Any element that reaches the cast must implement
		/// IlrRFBodyable, or an InvalidCastException is thrown. A missing body gives an empty
		/// string.
		/// </summary>
		private static string GetSourceText(IlrRFError rfError, IlrRFModelElement e)
		{
			if (e == null)
				return string.Empty;

			var task = e as IlrRFGenericTask;
			if (task != null)
			{
				var args = rfError.GetArgs();
				switch ((string) args[2])
				{
				case "InitialActions":
					return task.GetInitialActions().GetText();
				case "FinalActions":
					return task.GetFinalActions().GetText();
				}
			}
			var bodyableE = (IlrRFBodyable) e;
			var body = bodyableE.GetBody();
			return body != null ? body.GetText() : string.Empty;
		}

		/// <summary>
		/// Does nothing when there are no subscribers; each handler receives this validator as
		/// sender.
		/// </summary>
		protected virtual void OnValidationEvent(ValidationEventArgs args)
		{
			if (fr != null)
			{
				fr(this, args);
			}
		}

		/// <summary>
		/// Maps a body kind to a grammar path: SELECT uses the select grammar, while SIMPLE and IRL
		/// both use the BAL grammar. Any other kind passes a null path to the environment. It needs
		/// _env, so it only works during Validate.
		/// </summary>
		private RuleParser GetParser(IlrRFBodyKind kind, CultureInfo locale)
		{
			string correctMarker = null;
			
			switch (kind)
			{
			case IlrRFBodyKind.SELECT:
				correctMarker = "ILOG/Rules/Rf/Balselect/select";
				break;
			case IlrRFBodyKind.SIMPLE:
				correctMarker = "ILOG/Rules/Brl/Bal60/bal";
				break;
			case IlrRFBodyKind.IRL:
				correctMarker = "ILOG/Rules/Brl/Bal60/bal";
				break;
			}

			return _env.GetRuleParser(locale, correctMarker);
		}

		#region IlrRFEnvironment implementation

		string IlrRFEnvironment.GetDisplayName(string key)
		{
			// The members that throw NotSupportedException must not be reached by the checker
			// while this validator runs.
			throw new NotSupportedException();
		}

		string IlrRFEnvironment.GetFQNFromUUID(string uuid)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns the id itself as the label when it matches a compiler input's Guid, otherwise
		/// null. A string that is not a GUID makes the Guid constructor throw FormatException.
		/// </summary>
		string IlrRFEnvironment.GetLabelFromUUID(string uuid)
		{
			// uuids are label in our case
			return _env.CompilerInputs.Any(p => p.Guid == new Guid(uuid)) ? uuid : null;
		}

		object IlrRFEnvironment.GetLock()
		{
			// No lock object is supplied to the checker.
			return null;
		}

		Logger IlrRFEnvironment.GetLogger()
		{
			throw new NotSupportedException();
		}

		IlrBRLEarleyParser IlrRFEnvironment.GetParser(IlrRFBodyKind kind, CultureInfo locale)
		{
			return GetParser(kind, locale).BrlParser;
		}

		IlrRFModel IlrRFEnvironment.GetRFModelFromUUID(string ruleflowUuid)
		{
			// When any artifact has this Guid, the single model being validated is returned,
			// whichever artifact matched; null or empty ids give null.
			bool isValid = !string.IsNullOrEmpty(ruleflowUuid) && _env.Artifacts.Any(p => p.Guid == new Guid(ruleflowUuid));
			if (!isValid)
				return null;

			return _rfModel;
		}

		IlrBRLVariableProvider IlrRFEnvironment.GetVariableProvider(IlrRFBodyKind kind, CultureInfo locale)
		{
			return GetParser(kind, locale).VariableProvider;
		}

		IlrVocabulary IlrRFEnvironment.GetVocabulary(CultureInfo locale)
		{
			// The vocabulary always comes from the BAL grammar's parser, whatever the body kind.
			return _env.GetRuleParser(locale, "ILOG/Rules/Brl/Bal60/bal").BrlParser.GetVocabulary();
		}

		bool IlrRFEnvironment.IsValidScopeReference(string uuid)
		{
			// A scope reference is valid exactly when the label lookup finds a matching compiler
			// input.
			return !string.IsNullOrEmpty(((IlrRFEnvironment)this).GetLabelFromUUID(uuid));
		}

		#endregion
	}

	/// <summary>
	/// Maps checker message keys to stable numeric codes, grouped by tens: 1–2 empty tasks, 10–14
	/// parsing, 20–23 transitions, 30–35 start/stop, 40–43 connectivity, 50–51 references, 60–66
	/// forks, 70 IRL.
	/// </summary>
	public static class RfxErrorCodes
	{
		/// <summary>
		/// Returned for any message key that is not recognised.
		/// </summary>
		public const int Unspecified = 1000;

		public const int EmptyRuleTask = 1;
		public const int EmptyActionTask = 2;

		public const int ParsingError = 10;
		public const int InitialActionsParsingError = 11;
		public const int FinalActionsParsingError = 12;
		public const int DynamicSelectParsingError = 13;
		public const int TransitionGuardParsingError = 14;

		public const int TransitionMissingSource = 20;
		public const int TransitionMissingTarget = 21;
		public const int TransitionMissingGuard = 22;
		public const int TransitionGuardWithoutElse = 23;

		public const int MissingStartNode = 30;
		public const int MissingStopNode = 31;
		public const int DuplicatedStartNode = 32;
		public const int DuplicatedStopNode = 33;
		public const int TransitionToStart = 34;
		public const int TransitionFromStop = 35;

		public const int NodeNotConnectedToStart = 40;
		public const int NodeNotConnectedToStop = 41;
		public const int NodeMissingIncomingLink = 42;
		public const int NodeMissingOutgoingLink = 43;

		public const int UnresolvedSubflowReference = 50;
		public const int InvalidScopeReference = 51;

		public const int ForbiddenGuardOnFork = 60;
		public const int InconsistentForkJoin = 61;
		public const int UnexpectedForkNode = 62;
		public const int UnexpectedJoinNode = 63;
		public const int InsufficientLinkOnFork = 64;
		public const int InvalidLinkOnFork = 65;
		public const int MalformedFork = 66;

	    public const int UnsupportedLanguage = 70;


		/// <summary>
		/// Keys that start with the BAL parsing-error prefix are split by suffix. For example, a
		/// key ending in "InitialActions" gives 11, and one ending in "Select" gives 13. A prefixed
		/// key with no known suffix gives 10. All comparisons are case-sensitive, and a null key
		/// throws.
		/// </summary>
		public static int FromMessageKey(string messageKey)
		{
			if (messageKey.StartsWith("Ruleflow.checker.balParsingError"))
			{
				if (messageKey.EndsWith("InitialActions"))
				{
					return InitialActionsParsingError;
				}

				if (messageKey.EndsWith("FinalActions"))
				{
					return FinalActionsParsingError;
				}

				if (messageKey.EndsWith("Select"))
				{
					return DynamicSelectParsingError;
				}

				if (messageKey.EndsWith("Conditions"))
				{
					return TransitionGuardParsingError;
				}

				return ParsingError;
			}

			switch (messageKey)
			{
			case "Ruleflow.checker.emptyRuleTask":
				return EmptyRuleTask;
			case "Ruleflow.checker.emptyActionTask":
				return EmptyActionTask;
			case "Ruleflow.checker.missingSource":
				return TransitionMissingSource;
			case "Ruleflow.checker.missingTarget":
				return TransitionMissingTarget;
			case "Ruleflow.checker.missingGuard":
				return TransitionMissingGuard;
			case "Ruleflow.checker.guardWithoutElse":
				return TransitionGuardWithoutElse;
			case "Ruleflow.checker.missingStartNode":
				return MissingStartNode;
			case "Ruleflow.checker.missingStopNode":
				return MissingStopNode;
			case "Ruleflow.checker.transitionToStart":
				return TransitionToStart;
			case "Ruleflow.checker.transitionFromStop":
				return TransitionFromStop;
			case "Ruleflow.checker.notConnectedToStop":
				return NodeNotConnectedToStop;
			case "Ruleflow.checker.missingIncomingLink":
				return NodeMissingIncomingLink;
			case "Ruleflow.checker.missingOutgoingLink":
				return NodeMissingOutgoingLink;
			// Two spellings of the key both map to DuplicatedStartNode.
			case "Ruleflow.checker.duplicatedStartNodes":
			case "Ruleflow.checker.duplicateStartNode":
				return DuplicatedStartNode;
			case "Ruleflow.checker.duplicateStopNode":
				return DuplicatedStopNode;
			case "Ruleflow.checker.disconnectedNode":
				return NodeNotConnectedToStart;
			case "Ruleflow.checker.unresolvedSubflowReference":
				return UnresolvedSubflowReference;
			case "Ruleflow.checker.forbiddenGuardOnFork":
				return ForbiddenGuardOnFork;
			case "Ruleflow.checker.inconsistentForkJoin":
				return InconsistentForkJoin;
			case "Ruleflow.checker.unexpectedForkNode":
				return UnexpectedForkNode;
			case "Ruleflow.checker.unexpectedJoinNode":
				return UnexpectedJoinNode;
			case "Ruleflow.checker.insufficientLinkOnForkNode":
				return InsufficientLinkOnFork;
			case "Ruleflow.checker.invalidLinkOnForkNode":
				return InvalidLinkOnFork;
			case "Ruleflow.checker.malformedFork":
				return MalformedFork;
			case "Ruleflow.checker.invalidScopeReference":
				return InvalidScopeReference;
			default:
				return Unspecified;
			}
		}

		/// <summary>
		/// True only for codes 42 and 43, the missing incoming and outgoing link errors.
		/// </summary>
		public static bool IsRedundantError(int code)
		{
			return code == NodeMissingIncomingLink || code == NodeMissingOutgoingLink;
		}
	}

}
