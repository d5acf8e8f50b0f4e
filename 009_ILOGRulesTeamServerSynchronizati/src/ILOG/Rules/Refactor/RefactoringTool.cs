using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using ILOG.Rules.Parser;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Refactor
{
  /// <summary>
  /// Refactors one kind of rule artifact for an engine: knows its documents and which of its
  /// elements hold texts in the business action language.
  /// </summary>
  public abstract class RefactoringTool
  {
    protected RefactoringTool(RefactoringEngine engine)
    {
      Engine = engine;
    }

    public RefactoringEngine Engine { get; private set; }

    /// <summary>
    /// The namespace of the tool's documents, in the latest schemas.
    /// </summary>
    public abstract string NamespaceURI { get; }

    /// <summary>
    /// The local name of the tool's artifact elements.
    /// </summary>
    public abstract string ArtifactTag { get; }

    protected abstract bool IsRuleText(XmlElement artifact, XmlElement element);

    /// <summary>
    /// Parses the artifact's texts in the source culture (with the previous session's parser when
    /// asked and there is one) and writes them again in the target culture, which the artifact
    /// then takes. True when the artifact changed; it stays as it is when a text does not parse.
    /// </summary>
    public bool Refactor(XmlElement artifact, CultureInfo source, CultureInfo target, bool previousParser, List<ErrorMessage> errors)
    {
      RuleParser parser = (previousParser ? Engine.PreviousSession.GetRuleParser(source) : null) ?? Engine.GetParser(source);
      List<XmlElement> texts = artifact.SelectNodes(".//*").Cast<XmlElement>().Where(element => IsRuleText(artifact, element)).ToList();
      List<string> translations = texts.Select(text => Engine.Translate(text.InnerText, parser, target, XmlRuleUtilities.GetRuleArtifactFullName(artifact), errors)).ToList();
      if (translations.Contains(null))
      {
        return false;
      }
      bool changed = source.Name != target.Name;
      for (int i = 0; i < texts.Count; i++)
      {
        changed |= texts[i].InnerText != translations[i];
        // A text kept in a CDATA section (a rule's Body) stays in one.
        XmlCDataSection data = texts[i].FirstChild as XmlCDataSection;
        if (data != null)
        {
          data.Data = translations[i];
        }
        else
        {
          texts[i].InnerText = translations[i];
        }
      }
      if (source.Name != target.Name)
      {
        artifact.SetRuleArtifactLocale(target);
      }
      return changed;
    }
  }
}
