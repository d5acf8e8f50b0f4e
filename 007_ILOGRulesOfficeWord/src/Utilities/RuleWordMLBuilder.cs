namespace ILOG.Rules.Office.Word.Utilities {

  using System.Collections.Generic;
  using System.Xml;
  using ILOG.Rules.Blx.Office;
  using ILOG.Rules.BusinessModel;
  using ILOG.Rules.Parser;

  /// <summary>
  /// Writes the text of a rule into the WordprocessingML of its body control: one paragraph a
  /// line, a run a token, tabs as <b>w:tab</b>; with syntax highlighting, each token run has the
  /// character style of its syntax (RuleBodyKeyword, RuleBodyLiteral...).
  /// </summary>
  internal class RuleWordMLBuilder {

    private readonly RuleParser _parser;

    /// <param name="parser">The parser giving the syntax of the text; none, no syntax styles.</param>
    public RuleWordMLBuilder(RuleParser parser) {
      _parser = parser;
      NewLineDelimiter = '\r';
    }

    /// <summary>The character that ends a line of the rule text.</summary>
    public char NewLineDelimiter { get; set; }

    /// <summary>Whether the runs get the character styles of their syntax.</summary>
    public bool HighlightSyntax { get; set; }

    /// <summary>
    /// Replaces the content of the rule body control under the rule control by the rule text.
    /// The paragraph and run properties of the body's first paragraph are kept for the new ones.
    /// </summary>
    public void UpdateRuleBody(XmlElement ruleControl, string ruleText, IEnumerable<RuleTextRegion> errors) {
      XmlElement bodyControl = ruleControl.SelectRuleBody();
      if (bodyControl == null) return;
      XmlDocument document = ruleControl.OwnerDocument;
      XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
      namespaces.AddNamespace("w", WordDocumentUtilities.WordMLNamespace);
      XmlElement content = (XmlElement)bodyControl.SelectSingleNode("w:sdtContent", namespaces);
      XmlNode paragraphProperties = content.SelectSingleNode("w:p/w:pPr", namespaces);
      XmlNode runProperties = content.SelectSingleNode(".//w:r/w:rPr", namespaces);
      while (content.HasChildNodes) {
        content.RemoveChild(content.FirstChild);
      }

      ruleText = ruleText ?? string.Empty;
      RuleTextTokenBuilderModes modes = RuleTextTokenBuilderModes.Formatting;
      SimpleParserInput input = null;
      if (HighlightSyntax && _parser != null) {
        input = new SimpleParserInput(ruleText);
        _parser.Parse(input, true);
        if (input.SyntaxTree != null) {
          modes |= RuleTextTokenBuilderModes.Syntax;
        }
      }
      if (errors != null) {
        modes |= RuleTextTokenBuilderModes.Errors;
      }
      RuleTextTokenBuilder builder = new RuleTextTokenBuilder { NewLineDelimiter = NewLineDelimiter };
      IList<RuleTextToken> tokens = builder.BuildTokens(ruleText, input != null ? input.SyntaxTree : null, errors, modes);

      XmlElement paragraph = AppendParagraph(content, paragraphProperties);
      foreach (RuleTextToken token in tokens) {
        if (token.Kind == RuleTextTokenKind.NewLine) {
          paragraph = AppendParagraph(content, paragraphProperties);
          continue;
        }
        XmlElement run = AppendWElement(paragraph, "r");
        XmlElement properties = runProperties != null ? (XmlElement)run.AppendChild(runProperties.CloneNode(true)) : null;
        if (HighlightSyntax && token.StyleName != null) {
          properties = properties ?? AppendWElement(run, "rPr");
          XmlElement style = (XmlElement)properties.PrependChild(document.CreateElement("w", "rStyle", WordDocumentUtilities.WordMLNamespace));
          style.SetAttribute("val", WordDocumentUtilities.WordMLNamespace, RuleTextToken.MapBrlStyle(token.StyleName));
        }
        if (token.Kind == RuleTextTokenKind.Tab) {
          AppendWElement(run, "tab");
        } else {
          XmlElement text = AppendWElement(run, "t");
          text.SetAttribute("xml:space", "preserve");
          text.InnerText = token.GetText(ruleText);
        }
      }
    }

    private static XmlElement AppendParagraph(XmlElement content, XmlNode paragraphProperties) {
      XmlElement paragraph = AppendWElement(content, "p");
      if (paragraphProperties != null) {
        paragraph.AppendChild(paragraphProperties.CloneNode(true));
      }
      return paragraph;
    }

    private static XmlElement AppendWElement(XmlElement parent, string localName) {
      return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement("w", localName, WordDocumentUtilities.WordMLNamespace));
    }
  }
}
