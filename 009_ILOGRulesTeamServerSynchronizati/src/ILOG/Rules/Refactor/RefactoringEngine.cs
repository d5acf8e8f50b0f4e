using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using ILOG.Rules.Brl.Converter;
using ILOG.Rules.Parser;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Refactor
{
  /// <summary>
  /// Rewrites rule documents after their environment changed. On a change of culture, each
  /// artifact's rule texts (a rule's body, a decision table's column texts, a ruleflow's texts in
  /// the business action language) are parsed in the artifact's culture and written again in the
  /// culture of the environment, which the artifact then takes. An artifact with a text that does
  /// not parse stays as it is, and the parse errors are the result's errors.
  /// </summary>
  public class RefactoringEngine
  {
    const string Definition = "ILOG/Rules/Brl/Bal60/bal";
    ILoaderEnvironment _environment;
    // The parsers of the current session, by culture.
    Dictionary<CultureInfo, RuleParser> _parsers;

    public RefactoringEngine()
    {
      TreatLocaleAsInvariant = true;
    }

    public static RefactoringEngine CreateRefactoringEngine()
    {
      return new RefactoringEngine();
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
    }

    public void EndSession()
    {
      _parsers = null;
    }

    public RefactoringResult Refactor(XmlDocument document, RefactoringTask task)
    {
      List<ErrorMessage> errors = new List<ErrorMessage>();
      bool changed = false;
      CultureInfo target = _environment.CurrentCulture;
      foreach (XmlElement artifact in XmlRuleUtilities.SelectRuleArtifacts(document))
      {
        CultureInfo source = TreatLocaleAsInvariant ? target : artifact.GetRuleArtifactLocale();
        if (task.Reason != RefactoringReason.CultureChanged || source.Name == target.Name)
        {
          continue;
        }
        List<XmlElement> texts = new List<XmlElement>();
        foreach (XmlElement element in artifact.SelectNodes(".//*"))
        {
          if ((element.LocalName == "Body" && element.ParentNode == artifact && artifact.LocalName == "Rule")
              || (element.LocalName == "Text" && element.ParentNode.LocalName == "ExpressionDefinition")
              || element.GetAttribute("Language") == "bal")
          {
            texts.Add(element);
          }
        }
        List<string> translations = new List<string>();
        foreach (XmlElement text in texts)
        {
          translations.Add(Translate(text.InnerText, source, target, XmlRuleUtilities.GetRuleArtifactFullName(artifact), errors));
        }
        if (translations.Contains(null))
        {
          continue;
        }
        for (int i = 0; i < texts.Count; i++)
        {
          texts[i].InnerText = translations[i];
        }
        artifact.SetRuleArtifactLocale(target);
        changed = true;
      }
      return new RefactoringResult(document, changed) { Errors = errors };
    }

    /// <summary>
    /// The text written in the target culture, or null, with the errors added, when it does not
    /// parse in the source culture.
    /// </summary>
    string Translate(string text, CultureInfo source, CultureInfo target, string name, List<ErrorMessage> errors)
    {
      SimpleParserInput input = new SimpleParserInput(text, true);
      GetParser(source).Parse(input, true);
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

    RuleParser GetParser(CultureInfo culture)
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
