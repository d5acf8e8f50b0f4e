using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using ILOG.Rules.Brl.Converter;
using ILOG.Rules.Blx.Dom;
using ILOG.Rules.Dtx;
using ILOG.Rules.Parser;
using ILOG.Rules.Rfx;
using ILOG.Rules.Utilities;
using ILOG.Rules.VisualStudio.Services;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Refactor
{
  /// <summary>
  /// Rewrites rule documents after their environment changed. On a change of culture, each
  /// artifact's rule texts (a rule's body, a decision table's column texts, a ruleflow's texts in
  /// the business action language) are parsed in the artifact's culture and written again in the
  /// culture of the environment, which the artifact then takes. On a change of the artifacts the
  /// rules are written against, the texts are parsed with the parsers from before the change
  /// (the previous session) and written again with the current ones. On a change of GUIDs, the
  /// references to the old GUIDs are rewritten. An artifact with a text that does not parse
  /// stays as it is, and the parse errors are the result's errors. The registered tools say
  /// which texts each kind of artifact holds.
  /// </summary>
  public class RefactoringEngine
  {
    const string Definition = "ILOG/Rules/Brl/Bal60/bal";
    ILoaderEnvironment _environment;
    // The parsers of the current session, by culture.
    Dictionary<CultureInfo, RuleParser> _parsers;
    readonly List<RefactoringTool> _tools = new List<RefactoringTool>();

    public RefactoringEngine()
    {
      TreatLocaleAsInvariant = true;
    }

    public static RefactoringEngine CreateRefactoringEngine()
    {
      RefactoringEngine engine = new RefactoringEngine();
      engine.Register(new BlxRefactoringTool(engine));
      engine.Register(new RfxRefactoringTool(engine));
      engine.Register(new DtxRefactoringTool(engine));
      return engine;
    }

    public void Register(RefactoringTool tool)
    {
      _tools.Add(tool);
    }

    /// <summary>
    /// The parsers from before the change being refactored.
    /// </summary>
    public RefactoringSession PreviousSession { get; private set; } = new RefactoringSession();

    /// <summary>
    /// True when the documents of the namespace hold their artifacts alone and name no other
    /// artifact by its GUID.
    /// </summary>
    public bool IsStandalone(string namespaceURI)
    {
      return _tools.Exists(tool => tool.NamespaceURI == namespaceURI);
    }

    /// <summary>
    /// The file's document, brought to the latest schemas.
    /// </summary>
    public XmlDocument LoadFile(string file)
    {
      XmlDocument document = new XmlDocument();
      document.Load(file);
      PrepareRefactoring(document);
      return document;
    }

    /// <summary>
    /// Brings the file to the latest schemas, rewriting it when its namespace is an older one.
    /// </summary>
    public void PrepareRefactoring(string file)
    {
      XmlDocument document = new XmlDocument();
      document.Load(file);
      string namespaceURI = document.DocumentElement.NamespaceURI;
      PrepareRefactoring(document);
      if (document.DocumentElement.NamespaceURI != namespaceURI)
      {
        document.Save(file);
      }
    }

    public RefactoringResult Refactor(string file, RefactoringTask task)
    {
      return Refactor(LoadFile(file), task);
    }

    /// <summary>
    /// When set, the artifacts' Locale is not read: their texts count as written in the culture
    /// of the environment.
    /// </summary>
    public bool TreatLocaleAsInvariant { get; set; }

    /// <summary>
    /// Binds the engine to the environment that gives the target culture and the parsers.
    /// </summary>
    public virtual void Start(ILoaderEnvironment environment)
    {
      _environment = environment;
    }

    public virtual void Stop()
    {
      _environment = null;
    }

    /// <summary>
    /// Brings the document to the latest schemas, in place, so that its artifacts are found.
    /// </summary>
    public void PrepareRefactoring(XmlDocument document)
    {
      XmlRuleUtilities2.ConvertToLatestNamespaceURI(document);
    }

    /// <summary>
    /// Starts a session: its parsers are made once per culture and kept until its end.
    /// </summary>
    public void BeginSession()
    {
      _parsers = new Dictionary<CultureInfo, RuleParser>();
      PreviousSession = new RefactoringSession();
    }

    public void EndSession()
    {
      _parsers = null;
      if (!PreviousSession.Maintained)
      {
        PreviousSession = new RefactoringSession();
      }
    }

    public RefactoringResult Refactor(XmlDocument document, RefactoringTask task)
    {
      List<ErrorMessage> errors = new List<ErrorMessage>();
      bool changed = false;
      if (task.Reason == RefactoringReason.GuildsChanged)
      {
        Dictionary<Guid, Guid> map = ((ArtifactGuidsChangedEventArgs)task.Origin).ArtifactGuidMap;
        // The artifacts' own GUIDs were renewed before: the map's new GUIDs.
        changed = XmlRuleUtilities.CollectRuleArtifacts(document).Keys.Any(map.ContainsValue);
        foreach (XmlNode node in document.SelectNodes("//text() | //@*"))
        {
          Guid guid;
          if (Guid.TryParse(node.Value.Trim(), out guid) && map.TryGetValue(guid, out guid))
          {
            node.Value = guid.ToString();
            changed = true;
          }
        }
        return new RefactoringResult(document, changed) { Task = task };
      }
      CultureInfo target = _environment.CurrentCulture;
      foreach (XmlElement artifact in XmlRuleUtilities.SelectRuleArtifacts(document))
      {
        RefactoringTool tool = _tools.Find(t => t.ArtifactTag == artifact.LocalName);
        CultureInfo source = TreatLocaleAsInvariant ? target : artifact.GetRuleArtifactLocale();
        bool cultureChanged = task.Reason == RefactoringReason.CultureChanged;
        if (tool == null || (cultureChanged && source.Name == target.Name))
        {
          continue;
        }
        changed |= tool.Refactor(artifact, source, cultureChanged ? target : source, task.Reason == RefactoringReason.ArtifactChanged, errors);
      }
      return new RefactoringResult(document, changed) { Errors = errors, Task = task };
    }

    /// <summary>
    /// The text written in the target culture, or null, with the errors added, when it does not
    /// parse in the source culture.
    /// </summary>
    internal string Translate(string text, RuleParser sourceParser, CultureInfo target, string name, List<ErrorMessage> errors)
    {
      SimpleParserInput input = new SimpleParserInput(text, true);
      sourceParser.Parse(input, true);
      if (!input.IsSyntaxValid || input.SyntaxTree == null)
      {
        foreach (RuleParsingError error in input.Errors ?? new List<RuleParsingError>())
        {
          errors.Add(new ErrorMessage(ErrorMessageSeverity.Error, name, error.Message));
        }
        errors.Add(new ErrorMessage(ErrorMessageSeverity.Error, name, text));
        return null;
      }
      RuleParser parser = GetParser(target);
      return new IlrBRLConverter(parser.BrlParser.GetVocabulary(target), parser.BrlParser.GetDefinition()).Convert(input.SyntaxTree);
    }

    internal RuleParser GetParser(CultureInfo culture)
    {
      RuleParser parser;
      if (_parsers == null || !_parsers.TryGetValue(culture, out parser))
      {
        parser = _environment.GetRuleParser(culture, Definition);
        if (_parsers != null)
        {
          _parsers[culture] = parser;
        }
      }
      return parser;
    }
  }
}
