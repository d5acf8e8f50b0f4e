/*
 * Holds a parsed rule: its name tokens and braces, the when, then and else tokens with their
 * braces, the condition list, the then and else action lists, an optional priority and its
 * properties. The parser fills it through AddCondition, AddAction, AddElseAction and SetPriority.
 * ExploreFirstPass then registers an empty rule factory and declares the rule's blocks, and
 * ExploreSecondPass fills that factory with properties, conditions, priority and actions. Each
 * explore step sets the parser's currentParsedSection and resets it to -1. MakeSupport and
 * MakeBlockSupport build the source zone records used for error reporting.
 */
using System;
using System.Collections;
using System.ComponentModel;


using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <summary> 
  /// End users must not use this class. 
  /// </summary> 

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrRuleDefinition : IlrArtifactDefinition, IlrConditionContainer
  {
    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token packetToken;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token whenToken;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token elseToken;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token obrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token cbrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token whenObrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token whenCbrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token thenToken;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token thenObrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token thenCbrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token elseObrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Token elseCbrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ArrayList conditions;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ArrayList thenpart;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ArrayList elsepart;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrExpression priority;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrPropertyDefinition properties;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrRuleDefinition(Token keyword, Token[] ruleNameTokens, IlrPackageDefinition pkgDef) :
    base(keyword, ruleNameTokens, pkgDef)
    {
      // The condition list always exists, possibly empty. The then and else lists stay null until
      // the first action of that part is added, so readers must check for null.
      properties = new IlrPropertyDefinition();
      elsepart = null;
      thenpart = null;
      conditions = new ArrayList(3);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void SetPriority(IlrExpression priority)
    {
      this.priority = priority;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddCondition(IlrConditionExpression condition)
    {
      conditions.Add(condition);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void AddAction(IlrActionExpression action)
    {
      if (thenpart == null)
      {
        thenpart = new ArrayList();
      }
      thenpart.Add(action);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void AddElseAction(IlrActionExpression action)
    {
      if (elsepart == null)
      {
        elsepart = new ArrayList();
      }
      elsepart.Add(action);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
    {
      // Starts from the rule's keyword zones and adds the rule name as an action zone. It then
      // raises the nesting level around every then and else action, so their zones are recorded
      // one level deeper, and lowers it again before returning.
      IlrRuleSourceSupport support = (IlrRuleSourceSupport)MakeSupport(parser);
      support.AddActionZone(MakeNameSourceZone(parser));
      support.IncrementLevel();

      // n is reused for both lists; with no actions at all, only the name zone is added.
      int n = 0;

      if (thenpart != null)
      {
        n = thenpart.Count;
        for (int i = 0; i < n; i++)
        {
          IlrActionExpression action = (IlrActionExpression)thenpart[i];
          action.BuildSupport(parser, support);
        }
      }
      if (elsepart != null)
      {
        n = elsepart.Count;
        for (int i = 0; i < n; i++)
        {
          IlrActionExpression action = (IlrActionExpression)elsepart[i];
          action.BuildSupport(parser, support);
        }
      }
      support.DecrementLevel();
      return support;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
    {
      string ruleFQName = fqName;

      IlrSourceZone ruleKeyword = parser.MakeSourceZone(keyword);
      // The when, then and else keyword zones stay null when the rule has no such token.
      IlrSourceZone whenKeyword = null;
      IlrSourceZone thenKeyword = null;
      IlrSourceZone elseKeyword = null;

      if (whenToken != null)
      {
        whenKeyword = parser.MakeSourceZone(whenToken);
      }

      if (thenToken != null)
      {
        thenKeyword = parser.MakeSourceZone(thenToken);
      }

      if (elseToken != null)
      {
        elseKeyword = parser.MakeSourceZone(elseToken);
      }

      IlrRuleSourceSupport support = new IlrRuleSourceSupport(
                                              keyword.image,
                                              ruleKeyword,
                                              ruleFQName,
                                              whenKeyword,
                                              thenKeyword,
                                              elseKeyword
                                             );
      return support;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ExploreFirstPass(IlrRulesetParser parser)
    {
      // When package declarations are allowed, a short name containing a dot is reported and
      // nothing is registered, so ExploreSecondPass later finds no factory and returns early.
      if (parser.allowPackageDeclaration && shortName.IndexOf('.') != -1)
      {
        IlrSourceSupport support = MakeSupport(parser);
        parser.NameWithDotErrorMessage(
          shortName, "rule", GetLastNameToken(), support);
      }
      else
      {
        IlrRuleFactory ruleFactory = parser.GetRule(packageDefinition.name, shortName);

        // If a rule with this short name is already registered in this package, an error is
        // reported on the last name token and this definition stops here, leaving the earlier rule
        // in place.
        if (ruleFactory != null)
        {
          IlrSourceSupport support = MakeSupport(parser);
          string message = IlrMessages.Format("messages.Rule.21", shortName);
          IlrSourceZone zone = parser.MakeSourceZone(GetLastNameToken());
          IlrParserError error = new IlrParserError(zone, message, support, this);
          parser.reporter.InsertError(error);
          return;
        }

        IlrPackageFactory packageFactory = parser.GetPackage(packageDefinition.name);

        // The factory is created empty and registered now, so the second pass, and the duplicate
        // check of later definitions, can find it by package and short name.
        ruleFactory = new IlrRuleFactory(parser.reflect, packageFactory, shortName);
        parser.AddRule(ruleFactory);

        // When the closing brace is missing, the opening brace stands in as the end, and the last
        // argument tells the parser whether the closing brace was present. For example, a rule cut
        // off after its opening brace is declared from keyword to obrace with false.
        Token theCbrace = (cbrace != null) ? cbrace : obrace;

        parser.DeclareRule(shortName, keyword, theCbrace,
                            obrace, theCbrace, (cbrace != null));

        // The priority block runs from the opening brace to the when token, or to the opening
        // brace itself when there is no when part.
        Token endParamToken = (whenToken != null) ? whenToken : obrace;

        parser.DeclareRulePriorityBlock(obrace, endParamToken, (whenToken != null));

        // Each code block uses the same fallback: a missing closing brace is replaced by the
        // opening one and flagged false.
        Token whenCbraceResult = (whenCbrace != null) ? whenCbrace : whenObrace;

        parser.DeclareRuleCodeBlock(whenToken, whenObrace, whenCbraceResult,
                                    RuleParameterHandler.RULE_PART, (whenCbrace != null)
        );

        Token thenCbraceResult = (thenCbrace != null) ? thenCbrace : thenObrace;

        parser.DeclareRuleCodeBlock(thenToken, thenObrace, thenCbraceResult,
                                    RuleParameterHandler.ACTION_PART, (thenCbrace != null)
        );

        Token elseCbraceResult = (elseCbrace != null) ? elseCbrace : elseObrace;

        parser.DeclareRuleCodeBlock(elseToken, elseObrace, elseCbraceResult,
                                    RuleParameterHandler.ELSE_PART, (elseCbrace != null)
        );
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ExploreSecondPass(IlrRulesetParser parser)
    {
      IlrRuleFactory rule = parser.GetRule(packageDefinition.name, this.shortName);

      if (rule == null)
      {
        // the rule cannot be created, only errors will be displayed
        // otherwise an exception might be thrown

        return;
      }

      // The packet name is the packet token's text, or null when no packet was given.
      string p = packetToken == null ? null : packetToken.image;

      rule.packetName = p;
      rule.formalComment = comments;
      IlrRuleExplorer explorer = new IlrRuleExplorer(parser, rule);
      // Properties are explored before the defaults below, so values the rule sets explicitly are
      // seen by the checks that follow.
      properties.ExploreForRule(explorer);

      ILOG.Rules.PropertyList pptyList = rule.GetProperties();

      string pkgProperty = "ilog.rules.package";
      string pkgValue = rule.GetPackage().name;
      // The package property is set to the rule's package name when absent. When present, it must
      // equal that name; otherwise an error on the rule keyword is reported with both values, and
      // a null value counts as a mismatch.
      bool used = (pptyList.Dictionary.Contains(pkgProperty));

      if (!used)
      {
        pptyList.Put(pkgProperty, pkgValue, true);
      }
      else
      {
        string propValue = pptyList.GetString(pkgProperty, null);

        if (propValue == null || !propValue.Equals(pkgValue))
        {
          IlrSourceSupport support = MakeSupport(parser);
          string message = IlrMessages.Format("messages.Rule.23", propValue, pkgValue);
          IlrSourceZone zone = parser.MakeSourceZone(keyword);
          IlrParserError error = new IlrParserError(zone, message, support, this);
          error.errorPlace = 5;
          parser.reporter.InsertError(error);
        }
      }

      // The group property defaults to the rule's name but is left untouched when the rule already
      // sets it.
      pkgProperty = "ilog.rules.group";
      used = (pptyList.Dictionary.Contains(pkgProperty));

      string pkgValue2 = rule.name;

      if (!used)
      {
        pptyList.Put(pkgProperty, pkgValue2);
      }

      // Exploration mirrors the blocks declared in the first pass. Each part's block is opened
      // before that part is explored and closed with EndCodeBlock afterwards, and only when its
      // opening brace exists, so the parser's block nesting stays balanced.
      if (obrace != null)
      {
        parser.DeclareRuleExploration(this.shortName);
      }
      if (whenObrace != null)
      {
        parser.DeclareRuleCodeBlockExploration(RuleParameterHandler.RULE_PART);
      }

      ExploreConditions(explorer);

      if (whenObrace != null)
      {
        parser.EndCodeBlock();
      }

      // The priority is explored between the condition and action parts, outside any code block.
      ExplorePriority(explorer);

      if (thenObrace != null)
      {
        parser.DeclareRuleCodeBlockExploration(RuleParameterHandler.ACTION_PART);
      }

      ExploreActions(explorer);

      if (thenObrace != null)
      {
        parser.EndCodeBlock();
      }

      // Without an else part, the rule block is closed and ruleset variables are removed here, so
      // the else handling below runs only for rules with an else token.
      if (this.elseToken == null)
      {
        if (obrace != null)
        {
          parser.EndCodeBlock();
          parser.EndElement();
        }

        explorer.RemoveRulesetVariables();

        explorer = null;
        return;
      }

      // An else part requires the last condition to be an evaluate expression. Otherwise an error
      // is placed on the else token, but the else actions are still explored.
      rule.UseElse(true);

      int len = conditions.Count;

      // With no conditions at all, this check reports nothing.
      if (len > 0)
      {
        object cond = conditions[len - 1];
        if (!(cond is IlrEvaluateExpression))
        {
          IlrSourceSupport support = MakeSupport(parser);
          string message = IlrMessages.GetMessage("messages.Rule.16");
          IlrSourceZone zone = parser.MakeSourceZone(this.elseToken);
          IlrParserError error = new IlrParserError(zone, message, support, this);
          error.errorPlace = RuleParameterHandler.RULE_PART;
          parser.reporter.InsertError(error);
        }
      }

      if (elseObrace != null)
      {
        parser.DeclareRuleCodeBlockExploration(RuleParameterHandler.ELSE_PART);
      }

      ExploreElseActions(explorer);

      if (elseObrace != null)
      {
        parser.EndCodeBlock();
      }

      if (obrace != null)
      {
        parser.EndCodeBlock();
        parser.EndElement();
      }

      // Ruleset variables are removed only after both action parts, which share the same explorer.
      explorer.RemoveRulesetVariables();

      explorer = null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ExploreConditions(IlrRuleExplorer explorer)
    {
      IlrRulesetParser parser = explorer.parser;
      // Sets the current section so errors raised while exploring conditions carry it; it is reset
      // to -1 at the end.
      parser.currentParsedSection = RuleParameterHandler.RULE_PART;
      int n = conditions.Count;

      IlrConditionExpression pattern;
      int count = 0;
      for (int i = 0; i < n; i++)
      {
        pattern = (IlrConditionExpression)conditions[i];
        // A condition that explores to null is dropped without stopping the loop.
        IlrCondition condition = pattern.Explore(explorer);

        if (condition != null)
        {
          explorer.rule.AddCondition(condition);

          // Only non-evaluate conditions count toward the warning. For example, 21 object
          // conditions plus any number of evaluate tests emit it, while exactly 20 do not.
          if (!(condition is IlrEvaluateCondition))
          {
            count++;
          }
        }
      }
      // If there are more than twenty objects in the rule,
      // a warning message is emitted.
      int thresholdVarNbWarn = 20;

      if (count > thresholdVarNbWarn)
      {
        IlrSourceSupport support = MakeSupport(parser);
        string message = IlrMessages.Format("messages.Rule.12", fqName, thresholdVarNbWarn);
        IlrSourceZone zone = parser.MakeSourceZone(GetLastNameToken());
        IlrParserError error = new IlrParserError(zone, message, support, this);
        error.errorPlace = parser.currentParsedSection;
        parser.reporter.InsertError(error);
      }
      parser.currentParsedSection = -1;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ExplorePriority(IlrRuleExplorer explorer)
    {
      // Without a priority expression, nothing is set on the rule and the section is left
      // unchanged.
      if (this.priority == null)
      {
        return;
      }
      IlrRulesetParser parser = explorer.parser;
      parser.currentParsedSection = 13;
      // The priority is typed inside the priority class scope and a marked variable stack frame,
      // and both are closed before the result is checked.
      explorer.BeginClassScope(parser.priorityClass);
      IlrObjectStack.Mark mark = explorer.variableStack.BeginMark("rule priority");
      IlrValue value = priority.GetValue(explorer);
      explorer.variableStack.EndMark(mark);

      explorer.EndClassScope();
      // The value must be numeric. An untyped value reports its own errors, a non-numeric one gets
      // a typing error, and only a number is stored as the rule priority.
      if (value == null)
      {
        priority.InsertErrors(parser);
      }
      else if (!value.GetReflectType().IsNumber())
      {
        string message = IlrMessages.GetMessage("messages.Typing.30");
        priority.MakeError(parser, message);
        priority.InsertErrors(parser);
      }
      else
      {
        explorer.rule.priority = value;
      }
      parser.currentParsedSection = -1;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ExploreActions(IlrRuleExplorer explorer)
    {
      IlrRulesetParser parser = explorer.parser;
      parser.currentParsedSection = RuleParameterHandler.ACTION_PART;
      // BeginRuleActions and EndRuleActions bracket every action. When the then block has an
      // opening brace, the instance value is declared to the parser first.
      explorer.BeginRuleActions();

      if (thenObrace != null)
      {
        explorer.parser.DeclareInstanceValue(explorer.GetInstanceValue());
      }

      if (thenpart != null)
      {
        int n = thenpart.Count;

        for (int i = 0; i < n; i++)
        {
          IlrActionExpression action = (IlrActionExpression)thenpart[i];
          IlrStatement statement = action.Explore(explorer);

          // Actions that explore to null are skipped; the rest are added in source order.
          if (statement != null)
          {
            explorer.rule.AddStatement(statement);
          }
        }
      }
      explorer.EndRuleActions();
      parser.currentParsedSection = -1;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ExploreElseActions(IlrRuleExplorer explorer)
    {
      // Same steps as ExploreActions, but the statements go to the rule's else list and the
      // instance value depends on the else brace.
      IlrRulesetParser parser = explorer.parser;
      parser.currentParsedSection = RuleParameterHandler.ACTION_PART;
      explorer.BeginRuleActions();

      if (elseObrace != null)
      {
        parser.DeclareInstanceValue(explorer.GetInstanceValue());
      }

      if (elsepart != null)
      {
        int n = elsepart.Count;

        for (int i = 0; i < n; i++)
        {
          IlrActionExpression action = (IlrActionExpression)elsepart[i];
          IlrStatement statement = action.Explore(explorer);

          if (statement != null)
          {
            explorer.rule.AddElseStatement(statement);
          }
        }
      }
      explorer.EndRuleActions();
      parser.currentParsedSection = -1;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string KindToString()
    {
      return "rule";
    }
  }
}
