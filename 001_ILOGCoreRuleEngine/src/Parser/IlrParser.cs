using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Resources;
using K = ILOG.CoreRuleEngine.Parser.IlrParserConstants_Constants;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Recursive-descent parser of the rule language. It reads tokens from an
    /// IlrParserTokenManager and builds the syntax tree (definitions, conditions, actions,
    /// expressions) that IlrRuleExplorer turns into factories. Definitions are registered with the
    /// driver (IlrRulesetParser) as they are read. A syntax error raises a ParseException whose
    /// currentToken is the last token consumed; inside a ruleset the error is reported and parsing
    /// resumes at the next definition keyword.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrParser
    {
        /// <summary>Kinds of the symbols that have no named constant in the token table.</summary>
        private const int PLUS = 139, MINUS = 140, LT = 142, GT = 143, STAR = 144, ASSIGN = 145, COLON = 146,
            ANDAND = 147, OROR = 148, BANG = 149, EQ = 150, NE = 151, LE = 152, GE = 153, SLASH = 154, REM = 155,
            STARASSIGN = 156, SLASHASSIGN = 157, REMASSIGN = 158, PLUSASSIGN = 159, MINUSASSIGN = 160;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrParserTokenManager token_source;

        /// <summary>The last token consumed.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token token;

        /// <summary>The keyword of the task being read, or null.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token lastCommonTaskToken;

        /// <summary>The driver that receives the definitions.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrRulesetParser rulesetParser;

        /// <summary>Position of the next flow node in its task's action zones.</summary>
        private int flowIndex;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrParser(IlrRulesetParser parser, IlrCharStream stream)
        {
            rulesetParser = parser;
            token_source = new IlrParserTokenManager(stream);
            token = new Token();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReInit(IlrCharStream stream)
        {
            token_source.ReInit(stream);
            token = new Token();
        }

        #region Tokens

        /// <summary>Returns the i-th token ahead (1 is the next one).</summary>
        private Token LA(int i)
        {
            Token t = token;
            for (; i > 0; i--)
            {
                if (t.next == null)
                    t.next = token_source.GetNextToken();
                t = t.next;
            }
            return t;
        }

        private int Kind(int i)
        {
            return LA(i).kind;
        }

        private bool Is(int kind)
        {
            return LA(1).kind == kind;
        }

        private Token Next()
        {
            return token = LA(1);
        }

        private Token Accept(int kind)
        {
            return Is(kind) ? Next() : null;
        }

        private Token Expect(int kind)
        {
            if (!Is(kind))
                throw Error(kind);
            return Next();
        }

        private ParseException Error(params int[] kinds)
        {
            int[][] sequences = new int[kinds.Length][];
            for (int i = 0; i < kinds.Length; i++)
                sequences[i] = new int[] { kinds[i] };
            LA(1);
            return new ParseException(token, sequences, K.tokenImage);
        }

        /// <summary>Keywords that can never name a class, member, variable or rule.</summary>
        private static bool IsReserved(int kind)
        {
            switch (kind)
            {
                case K.NEW: case K.NOT: case K.EXISTS: case K.COLLECT: case K.LOGICAL: case K.EVENT:
                case K.UNTIL: case K.EVALUATE: case K.BIND: case K.VAR: case K.RETURN: case K.BREAK:
                case K.CONTINUE: case K.IF: case K.ELSE: case K.TIMEOUT: case K.INSTANCEOF:
                case K.TYPEOF: case K.TIMEOF: case K.THROW: case K.TRY: case K.CATCH: case K.FINALLY:
                case K.UNKNOWN: case K.KNOWN: case K.SWITCH: case K.CASE: case K.FORK: case K.GOTO:
                case K.INSTANCES: case K.HASHER: case K.NULL: case K.TRUE: case K.FALSE:
                    return true;
            }
            return false;
        }

        /// <summary>An identifier, a protected identifier or a keyword used as a name.</summary>
        private bool IsName(int i)
        {
            int kind = Kind(i);
            return kind == K.IDENTIFIER || kind == K.PROTECTED_IDENTIFIER
                || (kind >= K.NEW && kind <= K.ALL && !IsReserved(kind));
        }

        private Token Name()
        {
            if (!IsName(1))
                throw Error(K.IDENTIFIER);
            Token t = Next();
            if (t.kind == K.PROTECTED_IDENTIFIER)
                t.image = t.image.Substring(1);
            return t;
        }

        /// <summary>A variable "?name", whose image loses its "?".</summary>
        private Token Variable()
        {
            Token t = Expect(K.VARIABLE);
            t.image = t.image.Substring(1);
            return t;
        }

        /// <summary>A name or a variable, as in declarations and bindings.</summary>
        private Token VariableOrName()
        {
            return Is(K.VARIABLE) ? Variable() : Name();
        }

        /// <summary>A copy of the token with another image (for unquoted strings).</summary>
        private static Token WithImage(Token t, string image)
        {
            Token c = Token.NewToken(t.kind);
            c.image = image;
            c.beginLine = t.beginLine;
            c.beginColumn = t.beginColumn;
            c.endLine = t.endLine;
            c.endColumn = t.endColumn;
            c.next = t.next;
            return c;
        }

        /// <summary>The last formal comment before the token, or null.</summary>
        private static Token FormalComment(Token t)
        {
            for (Token s = t == null ? null : t.specialToken; s != null; s = s.specialToken)
            {
                if (s.kind == K.FORMAL_COMMENT)
                    return s;
            }
            return null;
        }

        #endregion

        #region Entry points

        /// <summary>Reads a whole ruleset; the definitions go to the driver.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RulesetDefinition(IlrRulesetParser parser)
        {
            rulesetParser = parser;
            while (!Is(K.EOF))
            {
                try
                {
                    Definition();
                }
                catch (ParseException e)
                {
                    parser.reporter.InsertException(parser, e);
                    if (parser.currentDefinition != null)
                        parser.currentDefinition.lastTokenRead = token;
                    parser.currentDefinition = null;
                    Recover();
                }
            }
        }

        /// <summary>Skips to the next token that starts a definition.</summary>
        private void Recover()
        {
            Next();
            while (true)
            {
                switch (Kind(1))
                {
                    case K.EOF: case K.RULE: case K.FUNCTION: case K.RULETASK: case K.FLOWTASK:
                    case K.FUNCTIONTASK: case K.SETUP: case K.IMPORT: case K.USING: case K.PACKAGE:
                    case K.RULESET: case K.VARIABLES:
                        return;
                }
                Next();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExpression ExpressionEof()
        {
            IlrExpression e = Expression();
            Expect(K.EOF);
            return e;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void StatementBlockEof(ArrayList statements)
        {
            while (!Is(K.EOF))
                statements.Add(Statement());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTestExpression TestExpression()
        {
            return OrTest();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRuleDefinition ParseRuleDefinition()
        {
            IlrRuleDefinition def = Rule(null);
            Expect(K.EOF);
            return def;
        }

        #endregion

        #region Definitions

        private void Definition()
        {
            IlrRulesetParser rp = rulesetParser;
            switch (Kind(1))
            {
                case K.RULESET:
                    RulesetHeader();
                    return;
                case K.IMPORT:
                case K.USING:
                    Import();
                    return;
                case K.USE:
                    // A use clause names rules, tasks, functions or variables of another package,
                    // which the explorer also finds by their qualified names.
                    Next();
                    DottedName(true, true);
                    Expect(K.SEMICOLON);
                    return;
                case K.PACKAGE:
                    Package();
                    return;
                case K.RULE:
                    Rule(rp.currentPackage);
                    return;
                case K.FUNCTION:
                    Function();
                    return;
                case K.SETUP:
                    Setup();
                    return;
                case K.VARIABLES:
                    Next();
                    Expect(K.LBRACE);
                    while (Accept(K.RBRACE) == null)
                        RulesetVariable(1);
                    return;
                case K.RULETASK:
                case K.FUNCTIONTASK:
                case K.FLOWTASK:
                    Task();
                    return;
                case K.PROPERTYDEF:
                    PropertyTyping();
                    return;
                case K.HIERARCHY:
                    Hierarchy();
                    return;
                case K.OVERRIDING:
                    Overriding();
                    return;
                case K.SEMICOLON:
                    Next();
                    return;
                case K.RBRACE:
                    if (rp.currentPackage != null && rp.currentPackage.open != null && rp.currentPackage.close == null)
                    {
                        rp.currentPackage.close = Next();
                        rp.currentPackage.lastTokenRead = token;
                        rp.SetToDefaultPackage();
                        return;
                    }
                    break;
            }
            throw Error(K.RULE, K.FUNCTION, K.RULETASK, K.FLOWTASK, K.FUNCTIONTASK, K.SETUP, K.IMPORT, K.PACKAGE, K.RULESET);
        }

        /// <summary>Starts a definition: comments, current definition of the driver.</summary>
        private void Begin(IlrDefinition def)
        {
            Token comment = FormalComment(def.keyword);
            if (comment != null)
                def.SetComments(comment);
            rulesetParser.currentDefinition = def;
        }

        private void End(IlrDefinition def)
        {
            def.lastTokenRead = token;
            rulesetParser.EndDefinition();
        }

        /// <summary>
        /// ruleset name [;] or ruleset name { property p = v; in|out|inout Type name [= v];
        /// instances(Type) = v | { v, ... }; hasher(Type var) = expr [{ property p = v; }]; }
        /// </summary>
        private void RulesetHeader()
        {
            IlrRulesetParser rp = rulesetParser;
            Token keyword = Next();
            IlrPropertyDefinition def = new IlrPropertyDefinition(keyword, TypeName());
            Begin(def);
            rp.AddDefinition(def);
            if (Accept(K.LBRACE) != null)
            {
                while (Accept(K.RBRACE) == null)
                {
                    rp.currentDefinition = def;
                    switch (Kind(1))
                    {
                        case K.PROPERTY:
                            def.AddProperty(Property());
                            break;
                        case K.IN:
                            RulesetVariable(2);
                            break;
                        case K.OUT:
                            RulesetVariable(4);
                            break;
                        case K.INOUT:
                            RulesetVariable(6);
                            break;
                        case K.INSTANCES:
                            ClassInstances();
                            break;
                        case K.HASHER:
                            Hasher();
                            break;
                        default:
                            RulesetVariable(1);
                            break;
                    }
                }
            }
            Accept(K.SEMICOLON);
            End(def);
        }

        /// <summary>[in|out|inout] Type name [= value]; the modifier is 2, 4, 6 for in, out, inout, 1 for a variable.</summary>
        private void RulesetVariable(int modifier)
        {
            IlrRulesetParser rp = rulesetParser;
            Token keyword = modifier != 1 ? Next() : LA(1);
            IlrTypeExpression type = Type();
            Token name = VariableOrName();
            Token equal = Accept(ASSIGN);
            IlrExpression value = equal != null ? Expression() : null;
            Token end = Expect(K.SEMICOLON);
            // Parameters (in, out, inout) belong to the ruleset, other variables to the current package.
            IlrPackageDefinition pkg = modifier != 1 ? null : rp.currentPackage;
            IlrRulesetVariableDefinition def = new IlrRulesetVariableDefinition(keyword, end, name, type, modifier, pkg);
            def.equalToken = equal;
            if (value != null)
                def.parameterBindExp = new IlrBindExpression(type, end, name, value);
            Begin(def);
            if (pkg == null)
                rp.AddDefinition(def);
            else
                rp.AddDefinitionToCurrentPackage(def);
            End(def);
        }

        /// <summary>instances(Type) = value; or instances(Type) = { v, ... };</summary>
        private void ClassInstances()
        {
            Token keyword = Next();
            Expect(K.LPAREN);
            IlrClassInstancesDefinition def = new IlrClassInstancesDefinition(keyword, Type());
            Expect(K.RPAREN);
            Expect(ASSIGN);
            if (Accept(K.LBRACE) != null)
            {
                if (!Is(K.RBRACE))
                {
                    do
                        def.AddInstance(Expression());
                    while (Accept(K.COMMA) != null);
                }
                Expect(K.RBRACE);
            }
            else
                def.SetInstances(Expression());
            Expect(K.SEMICOLON);
            Begin(def);
            rulesetParser.AddDefinitionToCurrentPackage(def);
            End(def);
        }

        /// <summary>hasher(Type var) = expr [{ property p = v; ... }];</summary>
        private void Hasher()
        {
            Token keyword = Next();
            Expect(K.LPAREN);
            IlrTypeExpression type = Type();
            Token variable = VariableOrName();
            Expect(K.RPAREN);
            Expect(ASSIGN);
            IlrHasherDefinition def = new IlrHasherDefinition(keyword, type, variable, Expression());
            if (Accept(K.LBRACE) != null)
            {
                while (Accept(K.RBRACE) == null)
                {
                    Expect(K.PROPERTY);
                    Token id = Name();
                    Expect(ASSIGN);
                    def.AddProperty(id, Constant());
                    Expect(K.SEMICOLON);
                }
            }
            Expect(K.SEMICOLON);
            Begin(def);
            rulesetParser.AddDefinitionToCurrentPackage(def);
            End(def);
        }

        /// <summary>
        /// property name = literal | Type [string] | { Type.FIELD, ... };
        /// </summary>
        private IlrPropertyDefinition.Element Property()
        {
            Token keyword = Expect(K.PROPERTY);
            IlrSimpleTypeExpression name = TypeName();
            Expect(ASSIGN);
            IlrPropertyDefinition.Element el;
            if (Accept(K.LBRACE) != null)
            {
                ArrayList values = new ArrayList();
                if (!Is(K.RBRACE))
                {
                    do
                        values.Add(TypeName());
                    while (Accept(K.COMMA) != null);
                }
                Expect(K.RBRACE);
                el = new IlrPropertyDefinition.Element(keyword, name, values);
            }
            else if (IsName(1))
            {
                IlrTypeExpression type = Type();
                Token value = null;
                if (Is(K.STRING_LITERAL))
                {
                    Token s = Next();
                    value = WithImage(s, (string) StringValue(s));
                }
                el = new IlrPropertyDefinition.Element(keyword, name, type, value);
            }
            else
                el = new IlrPropertyDefinition.Element(keyword, name, Constant());
            Expect(K.SEMICOLON);
            return el;
        }

        /// <summary>import a.b.C; import a.b.*; using a.b;</summary>
        private void Import()
        {
            IlrRulesetParser rp = rulesetParser;
            Token keyword = Next();
            IlrSimpleTypeExpression type = TypeName();
            bool all = keyword.kind == K.USING;
            if (Is(K.DOT) && Kind(2) == STAR)
            {
                Next();
                Next();
                all = true;
            }
            Expect(K.SEMICOLON);
            IlrImportDefinition def = new IlrImportDefinition(keyword, type, rp.currentPackage);
            def.importAll = all;
            Begin(def);
            rp.AddDefinitionToCurrentPackage(def);
            End(def);
        }

        /// <summary>package a.b; or package a.b { definitions }</summary>
        private void Package()
        {
            IlrRulesetParser rp = rulesetParser;
            Token keyword = Next();
            IlrSimpleTypeExpression name = TypeName();
            Token open = Accept(K.LBRACE);
            if (open == null)
                Expect(K.SEMICOLON);
            IlrPackageDefinition def = rp.CreatePackageDefinition(keyword, name, open);
            Token comment = FormalComment(keyword);
            if (comment != null)
                def.SetComments(comment);
            rp.currentPackage = def;
        }

        /// <summary>
        /// rule name { [property p = v;] [packet = name;] [priority = expr;] when { conditions }
        /// then { actions } [else { actions }] }
        /// </summary>
        private IlrRuleDefinition Rule(IlrPackageDefinition pkg)
        {
            IlrRulesetParser rp = rulesetParser;
            Token keyword = Expect(K.RULE);
            IlrRuleDefinition def = new IlrRuleDefinition(keyword, DottedName(false, true), pkg);
            Begin(def);
            if (pkg != null)
                rp.AddDefinitionToCurrentPackage(def);
            def.obrace = Expect(K.LBRACE);
            while (!Is(K.WHEN))
            {
                if (Is(K.PROPERTY))
                    def.properties.AddProperty(Property());
                else if (Accept(K.PACKET) != null)
                {
                    Expect(ASSIGN);
                    def.packetToken = Name();
                    Expect(K.SEMICOLON);
                }
                else if (Accept(K.PRIORITY) != null)
                {
                    Expect(ASSIGN);
                    def.SetPriority(Expression());
                    Expect(K.SEMICOLON);
                }
                else
                    throw Error(K.PROPERTY, K.PACKET, K.PRIORITY, K.WHEN);
            }
            def.whenToken = Next();
            def.whenObrace = Expect(K.LBRACE);
            while (!Is(K.RBRACE))
                Condition(def);
            def.whenCbrace = Next();
            def.thenToken = Expect(K.THEN);
            def.thenObrace = Expect(K.LBRACE);
            while (!Is(K.RBRACE))
                def.AddAction(Statement());
            def.thenCbrace = Next();
            if (Is(K.ELSE))
            {
                def.elseToken = Next();
                def.elseObrace = Expect(K.LBRACE);
                while (!Is(K.RBRACE))
                    def.AddElseAction(Statement());
                def.elseCbrace = Next();
            }
            def.cbrace = Expect(K.RBRACE);
            End(def);
            return def;
        }

        /// <summary>function ReturnType name(Type arg, ...) { actions }</summary>
        private void Function()
        {
            IlrRulesetParser rp = rulesetParser;
            Token keyword = Next();
            IlrTypeExpression returnType = Type();
            IlrFunctionDefinition def = new IlrFunctionDefinition(keyword, DottedName(false, true), returnType, rp.currentPackage);
            Begin(def);
            rp.AddDefinitionToCurrentPackage(def);
            Expect(K.LPAREN);
            if (!Is(K.RPAREN))
            {
                do
                {
                    IlrTypeExpression type = Type();
                    def.AddArgument(new IlrFunctionArgExpression(VariableOrName(), type));
                }
                while (Accept(K.COMMA) != null);
            }
            Expect(K.RPAREN);
            def.obrace = Expect(K.LBRACE);
            while (!Is(K.RBRACE))
                def.AddAction(Statement());
            def.cbrace = Next();
            End(def);
        }

        /// <summary>setup { actions }</summary>
        private void Setup()
        {
            IlrRulesetParser rp = rulesetParser;
            IlrSetupDefinition def = new IlrSetupDefinition(Next(), rp.currentPackage);
            Begin(def);
            rp.AddDefinitionToCurrentPackage(def);
            def.obrace = Expect(K.LBRACE);
            while (!Is(K.RBRACE))
                def.actions.Add(Statement());
            def.cbrace = Next();
            End(def);
        }

        /// <summary>propertydefinition { Type name; ... }</summary>
        private void PropertyTyping()
        {
            IlrPropertyTypingDefinition def = new IlrPropertyTypingDefinition(Next());
            Begin(def);
            def.obrace = Expect(K.LBRACE);
            while (!Is(K.RBRACE))
            {
                IlrTypeExpression type = Type();
                IlrSimpleTypeExpression property = TypeName();
                def.AddPropertyDeclaration(type, property, Expect(K.SEMICOLON));
            }
            def.cbrace = Next();
            rulesetParser.SetPropertyTypingDefinition(def);
            End(def);
        }

        /// <summary>hierarchy name { "root" { "child" { ... } ... } }</summary>
        private void Hierarchy()
        {
            Token keyword = Next();
            IlrSimpleTypeExpression name = TypeName();
            Expect(K.LBRACE);
            IlrHierarchicalPropertyNodeExpression root = new IlrHierarchicalPropertyNodeExpression(HierarchyNodeName(), null);
            IlrHierarchicalPropertyDefinition def = new IlrHierarchicalPropertyDefinition(keyword, name, root);
            Begin(def);
            HierarchyChildren(root);
            Expect(K.RBRACE);
            rulesetParser.AddHierarchicalProperty(def);
            End(def);
        }

        private Token HierarchyNodeName()
        {
            Token t = Expect(K.STRING_LITERAL);
            return WithImage(t, (string) StringValue(t));
        }

        private void HierarchyChildren(IlrHierarchicalPropertyNodeExpression node)
        {
            if (Accept(K.LBRACE) == null)
                return;
            while (Accept(K.RBRACE) == null)
            {
                IlrHierarchicalPropertyNodeExpression child = new IlrHierarchicalPropertyNodeExpression(HierarchyNodeName(), null);
                node.AddChild(child);
                HierarchyChildren(child);
            }
        }

        /// <summary>overriding { group overrides group, ...; ... }</summary>
        private void Overriding()
        {
            IlrRuleOverridingDefinition def = new IlrRuleOverridingDefinition(Next());
            Begin(def);
            Expect(K.LBRACE);
            while (Accept(K.RBRACE) == null)
            {
                Token left = Name();
                Expect(K.OVERRIDES);
                ArrayList right = new ArrayList();
                do
                    right.Add(Name());
                while (Accept(K.COMMA) != null);
                Expect(K.SEMICOLON);
                def.AddOverridingDeclaration(left, right);
            }
            rulesetParser.AddDefinitionToCurrentPackage(def);
            End(def);
        }

        #endregion

        #region Tasks

        /// <summary>
        /// ruletask|functiontask|flowtask name { initialaction {...} finalaction {...}
        /// property p = v; completionflag = expr; ordering = dynamic|literal|sorted;
        /// firing = rule|allrules; firinglimit = n; algorithm = default|sequential;
        /// body ...; scope ...; agendafilter = ...; iterator = expr; matchedclasses = expr | [=] { Type, ... }; }
        /// </summary>
        private void Task()
        {
            IlrRulesetParser rp = rulesetParser;
            IlrPackageDefinition pkg = rp.currentPackage;
            Token keyword = Next();
            lastCommonTaskToken = keyword;
            int type = keyword.kind == K.RULETASK ? IlrTaskDefinition.Type.RULE
                : keyword.kind == K.FUNCTIONTASK ? IlrTaskDefinition.Type.FUNCTION : IlrTaskDefinition.Type.FLOW;
            IlrTaskDefinition def = new IlrTaskDefinition(keyword, DottedName(false, true), type, pkg);
            Begin(def);
            def.obrace = Expect(K.LBRACE);
            while (!Is(K.RBRACE))
            {
                Token t = LA(1);
                switch (t.kind)
                {
                    case K.INITIALACTION:
                        def.tinitialactions = Next();
                        def.SetInitialActions(TaskFunction(t, out def.initialactionsobrace, out def.initialactionscbrace));
                        break;
                    case K.FINALACTION:
                        def.tfinalactions = Next();
                        def.SetFinalActions(TaskFunction(t, out def.finalactionsobrace, out def.finalactionscbrace));
                        break;
                    case K.PROPERTY:
                        def.properties.AddProperty(Property());
                        break;
                    case K.COMPLETIONFLAG:
                        def.tcompletionflag = TaskSetting();
                        def.SetCompletionFlag(Expression());
                        Expect(K.SEMICOLON);
                        break;
                    case K.ORDERING:
                        def.tordering = TaskSetting();
                        def.SetOrdering(TaskChoice("dynamic", "literal", "sorted"));
                        break;
                    case K.FIRING:
                        def.tfiring = TaskSetting();
                        def.SetFiring(TaskChoice("rule", "allrules"));
                        break;
                    case K.FIRINGLIMIT:
                        def.tfiringLimit = TaskSetting();
                        def.SetFiringLimit(int.Parse(Expect(K.INTEGER_LITERAL).image, CultureInfo.InvariantCulture));
                        Expect(K.SEMICOLON);
                        break;
                    case K.ALGORITHM:
                        def.talgorithm = TaskSetting();
                        def.SetAlgorithm(TaskChoice("default", "sequential"));
                        break;
                    case K.BODY:
                        def.tbody = Next();
                        TaskBody(def, pkg);
                        break;
                    case K.SCOPE:
                        def.tScope = Next();
                        Accept(ASSIGN);
                        if (Is(K.LBRACE))
                        {
                            Token open, close;
                            ArrayList[] lists = RuleList(out open, out close);
                            def.SetScope(lists[0], lists[1], lists[2], lists[3]);
                        }
                        else
                        {
                            Name();
                            def.SetRulesetAsScope();
                            Expect(K.SEMICOLON);
                        }
                        break;
                    case K.AGENDAFILTER:
                        def.tagendafilter = TaskSetting();
                        if (Is(K.FILTER) && Kind(2) == K.LPAREN)
                        {
                            Next();
                            Expect(K.LPAREN);
                            Token variable = VariableOrName();
                            Expect(K.RPAREN);
                            def.SetAgendaFilter(variable, Block(out def.filterobrace, out def.filtercbrace));
                        }
                        else
                        {
                            def.SetAgendaFilter(Expression());
                            Expect(K.SEMICOLON);
                        }
                        break;
                    case K.ITERATOR:
                        def.titerator = TaskSetting();
                        def.SetIterator(Expression());
                        Expect(K.SEMICOLON);
                        break;
                    case K.MATCHEDCLASSES:
                        if (Kind(2) == ASSIGN && Kind(3) != K.LBRACE)
                        {
                            def.tmatchOn = TaskSetting();
                            def.SetMatchOnExpr(Expression());
                        }
                        else
                        {
                            Token matched = Next();
                            Accept(ASSIGN);
                            Expect(K.LBRACE);
                            ArrayList classes = new ArrayList();
                            if (!Is(K.RBRACE))
                            {
                                do
                                    classes.Add(Type());
                                while (Accept(K.COMMA) != null);
                            }
                            Expect(K.RBRACE);
                            def.SetMatchOnClasses(matched, classes);
                        }
                        Expect(K.SEMICOLON);
                        break;
                    default:
                        throw Error(K.BODY, K.PROPERTY, K.INITIALACTION, K.FINALACTION, K.ORDERING, K.FIRING, K.FIRINGLIMIT,
                            K.ALGORITHM, K.SCOPE, K.AGENDAFILTER, K.ITERATOR, K.MATCHEDCLASSES, K.COMPLETIONFLAG, K.RBRACE);
                }
            }
            def.cbrace = Next();
            Accept(K.SEMICOLON);
            if (pkg.taskset == null)
                rp.CreateTasksetDefinition(pkg);
            pkg.taskset.AddTask(def);
            if (def.flow != null)
                pkg.taskset.AddFlow(def.flow);
            lastCommonTaskToken = null;
            End(def);
        }

        /// <summary>Reads "keyword =" of a task setting and returns the keyword.</summary>
        private Token TaskSetting()
        {
            Token t = Next();
            Expect(ASSIGN);
            return t;
        }

        /// <summary>Reads one of the given words and ";", and returns its index.</summary>
        private int TaskChoice(params string[] words)
        {
            int i = IsName(1) ? Array.IndexOf(words, LA(1).image) : -1;
            if (i < 0)
                throw Error(K.IDENTIFIER);
            Next();
            Expect(K.SEMICOLON);
            return i;
        }

        /// <summary>An action block read as a function without name and arguments.</summary>
        private IlrFunctionDefinition TaskFunction(Token keyword, out Token obrace, out Token cbrace)
        {
            IlrFunctionDefinition f = new IlrFunctionDefinition(keyword, new Token[0], null, rulesetParser.currentPackage);
            foreach (IlrActionExpression action in Block(out obrace, out cbrace))
                f.AddAction(action);
            f.obrace = obrace;
            f.cbrace = cbrace;
            return f;
        }

        /// <summary>
        /// Rule task: body [=] { names } | body = select|dynamicselect (?r) { actions } [in expr;].
        /// Function task: body { actions }. Flow task: body { flow }.
        /// </summary>
        private void TaskBody(IlrTaskDefinition def, IlrPackageDefinition pkg)
        {
            switch (def.type)
            {
                case IlrTaskDefinition.Type.FUNCTION:
                    def.SetFunction(TaskFunction(def.tbody, out def.bodyobrace, out def.bodycbrace));
                    return;
                case IlrTaskDefinition.Type.FLOW:
                    IlrFlowDefinition flow = new IlrFlowDefinition(def.tbody, rulesetParser.reflect, pkg);
                    def.SetFlow(flow);
                    def.bodyobrace = Expect(K.LBRACE);
                    flowIndex = 0;
                    IlrFlowNodeExpression root;
                    FlowBlock(flow, null, out root);
                    flow.SetRoot(root);
                    def.bodycbrace = Expect(K.RBRACE);
                    return;
            }
            Accept(ASSIGN);
            if (Is(K.SELECT) || Is(K.DYNSELECT))
            {
                def.selectKeyword = Next();
                def.dynamicBody = def.selectKeyword.kind == K.DYNSELECT;
                def.bodyopar = Expect(K.LPAREN);
                if (!Is(K.RPAREN))
                    def.SetSelectorVariable(VariableOrName());
                def.bodycpar = Expect(K.RPAREN);
                def.SetComputeRuleInfos(Block(out def.bodyobrace, out def.bodycbrace));
                if (Accept(K.IN) != null)
                {
                    def.SetDomainExpression(Expression());
                    Expect(K.SEMICOLON);
                }
            }
            else
            {
                ArrayList[] lists = RuleList(out def.bodyobrace, out def.bodycbrace);
                def.SetRules(lists[0], lists[1], lists[2], lists[3]);
            }
        }

        /// <summary>
        /// { name, pkg.*, *, group("name"), ... } [;]: returns the rules, the packages, the
        /// groups and all of them in order.
        /// </summary>
        private ArrayList[] RuleList(out Token open, out Token close)
        {
            ArrayList rules = new ArrayList(), packages = new ArrayList(), groups = new ArrayList(), all = new ArrayList();
            open = Expect(K.LBRACE);
            while (!Is(K.RBRACE))
            {
                IlrSimpleTypeExpression entry;
                if (Is(STAR))
                {
                    entry = new IlrSimpleTypeExpression(new Token[] { Next() });
                    packages.Add(entry);
                }
                else if (Is(K.GROUP) && Kind(2) == K.LPAREN)
                {
                    Next();
                    Expect(K.LPAREN);
                    Token name = Expect(K.STRING_LITERAL);
                    entry = new IlrSimpleTypeExpression(new Token[] { WithImage(name, (string) StringValue(name)) });
                    Expect(K.RPAREN);
                    groups.Add(entry);
                }
                else
                {
                    ArrayList tokens = new ArrayList();
                    tokens.Add(Name());
                    bool isPackage = false;
                    while (Accept(K.DOT) != null)
                    {
                        if (Accept(STAR) != null)
                        {
                            isPackage = true;
                            break;
                        }
                        tokens.Add(Name());
                    }
                    entry = new IlrSimpleTypeExpression((Token[]) tokens.ToArray(typeof(Token)));
                    (isPackage ? packages : rules).Add(entry);
                }
                all.Add(entry);
                if (Accept(K.COMMA) == null)
                    break;
            }
            close = Expect(K.RBRACE);
            Accept(K.SEMICOLON);
            return new ArrayList[] { rules, packages, groups, all };
        }

        #endregion

        #region Flows

        /// <summary>
        /// Reads the nodes of a flow block up to its closing brace. Each node follows the one before
        /// it (a split node is followed through its join node). The first node of the top block is
        /// the root. Returns the node (or join node) that ends the block, or null if it is empty;
        /// the caller links it to what comes next.
        /// </summary>
        private IlrFlowNodeExpression FlowBlock(IlrFlowDefinition flow, IlrSplitNodeExpression scope, out IlrFlowNodeExpression first)
        {
            IlrFlowNodeExpression last = null;
            first = null;
            while (!Is(K.RBRACE))
            {
                IlrFlowNodeExpression node = FlowNode(flow, scope);
                if (first == null)
                    first = node;
                else
                    last.AddOutputNode(node);
                last = node.IsSplitNode() ? ((IlrSplitNodeExpression) node).joinNode : node;
            }
            return last;
        }

        /// <summary>
        /// One flow node: [label:] task; | if (test) {..} [else {..}] | switch (expr) { case c: {..}
        /// default: {..} } | while (test) {..} | fork {..} &amp;&amp; {..} | goto label; | break; |
        /// continue;
        /// </summary>
        private IlrFlowNodeExpression FlowNode(IlrFlowDefinition flow, IlrSplitNodeExpression scope)
        {
            Token[] label = null;
            if (IsName(1) && Kind(2) == COLON)
            {
                label = new Token[] { Name() };
                Next();
            }
            IlrFlowNodeExpression node;
            Token keyword = LA(1);
            int index = flowIndex++;
            switch (keyword.kind)
            {
                case K.IF:
                {
                    Next();
                    Token opar = Expect(K.LPAREN);
                    IlrTestExpression test = OrTest();
                    Token cpar = Expect(K.RPAREN);
                    IlrTaskIfNodeExpression ifNode = label == null ? new IlrTaskIfNodeExpression(flow, keyword, opar, cpar)
                        : new IlrTaskIfNodeExpression(flow, label, keyword, opar, cpar);
                    ifNode.SetTest(test);
                    Start(ifNode, flow, scope, label, index);
                    ArrayList branches = new ArrayList();
                    branches.Add(FlowBranch(flow, ifNode));
                    branches.Add(Accept(K.ELSE) != null ? FlowBranch(flow, ifNode) : null);
                    IlrTaskJoinNodeExpression join = CloseSplit(flow, ifNode, branches);
                    ifNode.SetTrueNode(((IlrFlowNodeExpression[]) branches[0])[0] ?? join);
                    ifNode.SetFalseNode(branches[1] == null ? join : ((IlrFlowNodeExpression[]) branches[1])[0] ?? join);
                    return ifNode;
                }
                case K.WHILE:
                {
                    Next();
                    Token opar = Expect(K.LPAREN);
                    IlrTestExpression test = OrTest();
                    Token cpar = Expect(K.RPAREN);
                    IlrTaskWhileNodeExpression whileNode = label == null ? new IlrTaskWhileNodeExpression(flow, keyword, opar, cpar)
                        : new IlrTaskWhileNodeExpression(flow, keyword, label, opar, cpar);
                    whileNode.SetTestExpression(test);
                    Start(whileNode, flow, scope, label, index);
                    ArrayList branches = new ArrayList();
                    branches.Add(FlowBranch(flow, whileNode));
                    IlrTaskJoinNodeExpression join = CloseSplit(flow, whileNode, branches);
                    whileNode.AddOutputNode(((IlrFlowNodeExpression[]) branches[0])[0] ?? join);
                    return whileNode;
                }
                case K.FORK:
                {
                    Next();
                    IlrTaskForkNodeExpression fork = label == null ? new IlrTaskForkNodeExpression(flow, keyword)
                        : new IlrTaskForkNodeExpression(flow, keyword, label);
                    Start(fork, flow, scope, label, index);
                    ArrayList branches = new ArrayList();
                    do
                        branches.Add(FlowBranch(flow, fork));
                    while (Accept(ANDAND) != null);
                    IlrTaskJoinNodeExpression join = CloseSplit(flow, fork, branches);
                    foreach (IlrFlowNodeExpression[] branch in branches)
                        fork.AddOutputNode(branch[0] ?? join);
                    return fork;
                }
                case K.SWITCH:
                {
                    Next();
                    Token opar = Expect(K.LPAREN);
                    IlrExpression value = Expression();
                    Token cpar = Expect(K.RPAREN);
                    IlrTaskSwitchNodeExpression switchNode = label == null ? new IlrTaskSwitchNodeExpression(flow, keyword, opar, cpar)
                        : new IlrTaskSwitchNodeExpression(flow, label, keyword, opar, cpar);
                    switchNode.SetExpression(value);
                    Start(switchNode, flow, scope, label, index);
                    Expect(K.LBRACE);
                    ArrayList branches = new ArrayList(), values = new ArrayList();
                    while (Accept(K.RBRACE) == null)
                    {
                        if (Accept(K.DEFLT) != null)
                            values.Add(null);
                        else
                        {
                            Expect(K.CASE);
                            values.Add(Constant().value_ren);
                        }
                        Expect(COLON);
                        branches.Add(FlowBranch(flow, switchNode));
                    }
                    IlrTaskJoinNodeExpression join = CloseSplit(flow, switchNode, branches);
                    for (int i = 0; i < branches.Count; i++)
                    {
                        IlrFlowNodeExpression target = ((IlrFlowNodeExpression[]) branches[i])[0] ?? join;
                        if (values[i] == null)
                            switchNode.SetDefaultNode(target);
                        else
                            switchNode.SetCaseNode((IlrConstantValue) values[i], target);
                    }
                    return switchNode;
                }
                case K.GOTO:
                case K.BREAK:
                case K.CONTINUE:
                {
                    Next();
                    Token[] target = keyword.kind == K.GOTO ? new Token[] { Name() } : null;
                    int kind = keyword.kind == K.GOTO ? IlrTaskGotoNodeExpression.Goto
                        : keyword.kind == K.BREAK ? IlrTaskGotoNodeExpression.Break : IlrTaskGotoNodeExpression.Continue;
                    node = new IlrTaskGotoNodeExpression(flow, keyword, target, kind, Expect(K.SEMICOLON));
                    flow.RecordGotoNode((IlrTaskGotoNodeExpression) node);
                    break;
                }
                default:
                {
                    Token[] task = DottedName(false, true);
                    Token end = Expect(K.SEMICOLON);
                    node = label == null ? new IlrTaskInstanceExpression(flow, task, end) : new IlrTaskInstanceExpression(flow, label, task, end);
                    break;
                }
            }
            Start(node, flow, scope, label, index);
            return node;
        }

        /// <summary>Places a node in its scope and registers its label.</summary>
        private static void Start(IlrFlowNodeExpression node, IlrFlowDefinition flow, IlrSplitNodeExpression scope, Token[] label, int index)
        {
            node.scope = scope;
            node.SetFlowIndex(index);
            if (scope != null)
                node.flowLevel = scope.flowLevel + 1;
            if (label != null && node.GetName() != null)
                flow.AddNamedNode(node);
        }

        /// <summary>{ nodes }: returns { first node, last node } of the branch (null when empty).</summary>
        private IlrFlowNodeExpression[] FlowBranch(IlrFlowDefinition flow, IlrSplitNodeExpression split)
        {
            Expect(K.LBRACE);
            IlrFlowNodeExpression first;
            IlrFlowNodeExpression last = FlowBlock(flow, split, out first);
            Expect(K.RBRACE);
            return new IlrFlowNodeExpression[] { first, last };
        }

        /// <summary>Creates the join node of a split; the end of each branch leads to it.</summary>
        private IlrTaskJoinNodeExpression CloseSplit(IlrFlowDefinition flow, IlrSplitNodeExpression split, ArrayList branches)
        {
            split.Close(flow, token);
            IlrTaskJoinNodeExpression join = split.joinNode;
            join.scope = split.scope;
            join.flowLevel = split.flowLevel;
            foreach (IlrFlowNodeExpression[] branch in branches)
            {
                if (branch != null && branch[1] != null)
                    branch[1].AddOutputNode(join);
            }
            return join;
        }

        #endregion

        #region Conditions

        /// <summary>
        /// A rule condition: [?v:] [event] Type(tests) [from|in expr]; | not ...; | exists ...; |
        /// [?v:] collect [(expr)] Type(tests) [from|in expr] [where (tests)]; | evaluate (tests); |
        /// [?v:] wait [logical] [until] [expr] ( ; | { class conditions } )
        /// </summary>
        private void Condition(IlrConditionContainer container)
        {
            Token variable = null;
            if (Is(K.VARIABLE) && Kind(2) == COLON)
            {
                variable = Variable();
                Next();
            }
            Token t = LA(1);
            switch (t.kind)
            {
                case K.NOT:
                case K.EXISTS:
                    if (variable != null)
                        throw Error(K.IDENTIFIER);
                    Next();
                    container.AddCondition(ClassCondition(t.kind));
                    Expect(K.SEMICOLON);
                    return;
                case K.EVALUATE:
                {
                    Next();
                    Token opar = Expect(K.LPAREN);
                    IlrEvaluateExpression evaluate = new IlrEvaluateExpression(t, Tests(K.RPAREN));
                    evaluate.opar = opar;
                    evaluate.cpar = Expect(K.RPAREN);
                    Expect(K.SEMICOLON);
                    container.AddCondition(evaluate);
                    return;
                }
                case K.COLLECT:
                {
                    Next();
                    IlrExpression collector = null;
                    if (Accept(K.LPAREN) != null)
                    {
                        collector = Expression();
                        Expect(K.RPAREN);
                    }
                    IlrCollectExpression collect = new IlrCollectExpression(collector, ClassCondition(K.COLLECT), null);
                    if (variable != null)
                        collect.SetObjectBinding(variable);
                    if (Accept(K.WHERE) != null)
                    {
                        collect.whereOPar = Expect(K.LPAREN);
                        collect.SetTests(Tests(K.RPAREN));
                        collect.whereCPar = Expect(K.RPAREN);
                    }
                    Expect(K.SEMICOLON);
                    container.AddCondition(collect);
                    return;
                }
                case K.WAIT when Kind(2) != K.LPAREN:
                {
                    Next();
                    IlrTimeExpression wait = new IlrTimeExpression(t, Accept(K.LOGICAL));
                    if (variable != null)
                        wait.SetObjectBinding(variable);
                    bool until = Accept(K.UNTIL) != null;
                    if (!Is(K.SEMICOLON) && !Is(K.LBRACE))
                        wait.SetTime(until, Additive());
                    if (Accept(K.LBRACE) != null)
                    {
                        while (Accept(K.RBRACE) == null)
                            Condition(wait);
                        Accept(K.SEMICOLON);
                    }
                    else
                        Expect(K.SEMICOLON);
                    container.AddCondition(wait);
                    return;
                }
            }
            IlrSimpleClassExpression simple = (IlrSimpleClassExpression) ClassCondition(0);
            if (variable != null)
                simple.SetObjectBinding(variable);
            Expect(K.SEMICOLON);
            container.AddCondition(simple);
        }

        /// <summary>[event] Type ( tests ) [from|in expr]</summary>
        private IlrClassExpression ClassCondition(int kind)
        {
            Token evt = Accept(K.EVENT);
            IlrTypeExpression type = Type();
            Token opar = Expect(K.LPAREN);
            IlrAndExpression tests = Tests(K.RPAREN);
            IlrClassExpression c = kind == K.NOT ? new IlrNotClassExpression(type, tests)
                : kind == K.EXISTS ? new IlrExistsClassExpression(type, tests)
                : kind == K.COLLECT ? new IlrCollectElementExpression(type, tests)
                : (IlrClassExpression) new IlrSimpleClassExpression(type, tests);
            c.eventKeyword = evt;
            c.opar = opar;
            c.cpar = Expect(K.RPAREN);
            if (Is(K.FROM) || Is(K.IN))
            {
                c.enumeratorClause = Next();
                c.enumerator = Expression();
            }
            return c;
        }

        /// <summary>Tests and bindings "?v: expr" separated by ";" or "," up to the given token.</summary>
        private IlrAndExpression Tests(int end)
        {
            IlrAndExpression and = new IlrAndExpression();
            while (!Is(end))
            {
                if (Is(K.VARIABLE) && Kind(2) == COLON)
                {
                    IlrVariableExpression variable = new IlrVariableExpression(Variable());
                    Next();
                    and.tests.Add(new IlrBindingExpression(variable, Expression()));
                }
                else
                    and.tests.Add(OrTest());
                if (Accept(K.SEMICOLON) == null && Accept(K.COMMA) == null)
                    break;
            }
            return and;
        }

        #endregion

        #region Statements

        /// <summary>{ actions }: returns the actions and the braces.</summary>
        private ArrayList Block(out Token obrace, out Token cbrace)
        {
            ArrayList actions = new ArrayList();
            obrace = Expect(K.LBRACE);
            while (!Is(K.RBRACE))
                actions.Add(Statement());
            cbrace = Next();
            return actions;
        }

        /// <summary>The body of a block statement: { actions } or a single action.</summary>
        private void Body(IlrActionBlockExpression block)
        {
            if (Is(K.LBRACE))
            {
                block.obrace = Next();
                block.beginToken = block.obrace;
                while (!Is(K.RBRACE))
                    block.AddAction(Statement());
                block.Close(Next());
            }
            else
                block.AddAction(Statement());
        }

        /// <summary>Tells whether a declaration "Type name" starts here.</summary>
        private bool IsDeclaration()
        {
            int i = 1;
            if (!IsName(i))
                return false;
            for (i++; Kind(i) == K.DOT && IsName(i + 1); i += 2)
            {
            }
            if (Kind(i) == LT)
            {
                for (int depth = 0; ; i++)
                {
                    int kind = Kind(i);
                    if (kind == LT)
                        depth++;
                    else if (kind == GT && --depth == 0)
                        break;
                    else if (kind != K.DOT && kind != K.COMMA && kind != K.QMARK && !IsName(i))
                        return false;
                }
                i++;
            }
            for (; Kind(i) == K.LBRACKET && Kind(i + 1) == K.RBRACKET; i += 2)
            {
            }
            if (Kind(i) != K.VARIABLE && !IsName(i))
                return false;
            int after = Kind(i + 1);
            return after == ASSIGN || after == K.SEMICOLON || after == K.IN || after == K.COMMA;
        }

        /// <summary>One action or statement.</summary>
        private IlrActionExpression Statement()
        {
            Token t = LA(1);
            int next = Kind(2);
            bool keyword = next != ASSIGN && next != K.DOT && next != K.LBRACKET && next != K.SEMICOLON
                && next != K.INCR && next != K.DECR && (next < STARASSIGN || next > MINUSASSIGN);
            switch (t.kind)
            {
                case K.ASSERT:
                case K.INSERT:
                    if (keyword)
                        return Assert();
                    break;
                case K.RETRACT:
                    if (keyword)
                    {
                        Next();
                        IlrExpression obj = Expression();
                        return new IlrRetractExpression(t, Expect(K.SEMICOLON), obj);
                    }
                    break;
                case K.UPDATE:
                    if (keyword)
                    {
                        Next();
                        bool refresh = Refresh();
                        IlrExpression obj = Expression();
                        return new IlrUpdateExpression(t, Expect(K.SEMICOLON), obj, refresh);
                    }
                    break;
                case K.MODIFY:
                case K.APPLY:
                    if (keyword)
                    {
                        Next();
                        bool refresh = t.kind == K.MODIFY && Refresh();
                        IlrExpression obj = Expression();
                        Token obrace, cbrace;
                        ArrayList actions = Block(out obrace, out cbrace);
                        Token semi = Accept(K.SEMICOLON);
                        return t.kind == K.MODIFY ? new IlrModifyExpression(t, obrace, cbrace, semi, obj, actions, refresh)
                            : new IlrApplyExpression(t, obrace, cbrace, semi, obj, actions);
                    }
                    break;
                case K.EXECUTE:
                    if (next == K.LBRACE)
                    {
                        Next();
                        Token obrace, cbrace;
                        ArrayList actions = Block(out obrace, out cbrace);
                        return new IlrExecuteExpression(t, obrace, cbrace, Accept(K.SEMICOLON), actions);
                    }
                    break;
                case K.TIMEOUT:
                {
                    Next();
                    Token label = Name();
                    Token obrace, cbrace;
                    ArrayList actions = Block(out obrace, out cbrace);
                    return new IlrTimeOutExpression(t, obrace, cbrace, Accept(K.SEMICOLON), label, actions);
                }
                case K.BIND:
                case K.VAR:
                {
                    Next();
                    Token variable = VariableOrName();
                    Expect(ASSIGN);
                    IlrExpression value = Expression();
                    return new IlrBindExpression(t, Expect(K.SEMICOLON), variable, value);
                }
                case K.IF:
                {
                    Next();
                    IlrIfElseExpression ifElse = new IlrIfElseExpression(t);
                    ifElse.opar = Expect(K.LPAREN);
                    ifElse.SetTest(OrTest());
                    ifElse.cpar = Expect(K.RPAREN);
                    Body(ifElse);
                    if (Is(K.ELSE))
                    {
                        ifElse.SetElsePart(Next());
                        Body(ifElse.elsePart);
                    }
                    return ifElse;
                }
                case K.WHILE:
                    if (next == K.LPAREN)
                    {
                        // A while loop is a for loop with a test only.
                        Next();
                        IlrForExpression loop = new IlrForExpression(t);
                        loop.opar = Expect(K.LPAREN);
                        loop.SetTest(OrTest());
                        loop.cpar = Expect(K.RPAREN);
                        Body(loop);
                        return loop;
                    }
                    break;
                case K.FOR:
                    if (next == K.LPAREN)
                        return For();
                    break;
                case K.FOREACH:
                    if (next == K.LPAREN)
                    {
                        Next();
                        IlrForeachExpression loop = new IlrForeachExpression(t);
                        loop.opar = Expect(K.LPAREN);
                        IlrTypeExpression type = Type();
                        loop.initBlock = new IlrForeachBlockExpression(type, VariableOrName());
                        Expect(K.IN);
                        loop.initBlock.SetCollectionExpression(Expression());
                        loop.cpar = Expect(K.RPAREN);
                        Body(loop);
                        return loop;
                    }
                    break;
                case K.TRY:
                {
                    Next();
                    IlrTryCatchFinallyExpression tryCatch = new IlrTryCatchFinallyExpression(t);
                    Body(tryCatch);
                    ArrayList catches = new ArrayList();
                    while (Is(K.CATCH))
                    {
                        Token keywordCatch = Next();
                        Expect(K.LPAREN);
                        IlrTypeExpression type = Type();
                        IlrFunctionArgExpression arg = new IlrFunctionArgExpression(VariableOrName(), type);
                        Expect(K.RPAREN);
                        Token obrace, cbrace;
                        ArrayList actions = Block(out obrace, out cbrace);
                        catches.Add(new IlrCatchBlockExpression(keywordCatch, obrace, cbrace, null, actions, arg));
                    }
                    tryCatch.SetCatchPart(catches);
                    if (Is(K.FINALLY))
                    {
                        Token keywordFinally = Next();
                        Token obrace, cbrace;
                        ArrayList actions = Block(out obrace, out cbrace);
                        tryCatch.SetFinallyPart(new IlrFinallyBlockExpression(keywordFinally, obrace, cbrace, null, actions));
                    }
                    return tryCatch;
                }
                case K.RETURN:
                {
                    Next();
                    IlrExpression value = Is(K.SEMICOLON) ? null : Expression();
                    return new IlrReturnExpression(t, Expect(K.SEMICOLON), value);
                }
                case K.THROW:
                {
                    Next();
                    IlrExpression value = Expression();
                    return new IlrThrowExpression(t, Expect(K.SEMICOLON), value);
                }
                case K.BREAK:
                    Next();
                    return new IlrBreakExpression(t, Expect(K.SEMICOLON));
                case K.CONTINUE:
                    Next();
                    return new IlrContinueExpression(t, Expect(K.SEMICOLON));
            }
            return SimpleStatement(true);
        }

        /// <summary>An optional "refresh" word before the object of update and modify.</summary>
        private bool Refresh()
        {
            if (Is(K.IDENTIFIER) && LA(1).image == "refresh" && Kind(2) != K.LBRACE && Kind(2) != K.SEMICOLON && Kind(2) != K.DOT)
            {
                Next();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A declaration "Type name [= expr]", an assignment "target op expr" or an expression
        /// "call(...)", "x++"; with terminated, followed by ";".
        /// </summary>
        private IlrActionExpression SimpleStatement(bool terminated)
        {
            if (IsDeclaration())
            {
                IlrTypeExpression type = Type();
                Token variable = VariableOrName();
                IlrExpression value = Accept(ASSIGN) != null ? Expression() : null;
                Token end = terminated ? Expect(K.SEMICOLON) : (value != null ? value.GetEndToken() : variable);
                return new IlrBindExpression(type, end, variable, value);
            }
            IlrExpression left = Unary();
            int kind = Kind(1);
            int op = kind == ASSIGN ? IlrAssignment.SIMPLE_ASSIGN
                : kind == PLUSASSIGN ? IlrAssignment.ADD_ASSIGN
                : kind == MINUSASSIGN ? IlrAssignment.SUBTRACT_ASSIGN
                : kind == STARASSIGN ? IlrAssignment.MULTIPLY_ASSIGN
                : kind == SLASHASSIGN ? IlrAssignment.DIVIDE_ASSIGN
                : kind == REMASSIGN ? IlrAssignment.REMAINDER_ASSIGN : 0;
            if (op != 0)
            {
                Next();
                IlrExpression right = Expression();
                return new IlrActionAssignStatement(left, op, right, terminated ? Expect(K.SEMICOLON) : right.GetEndToken());
            }
            return new IlrActionStatement(left, terminated ? Expect(K.SEMICOLON) : left.GetEndToken());
        }

        /// <summary>for ( init, ... ; test ; next, ... ) body</summary>
        private IlrForExpression For()
        {
            IlrForExpression loop = new IlrForExpression(Next());
            loop.opar = Expect(K.LPAREN);
            if (!Is(K.SEMICOLON))
                loop.SetInitBlock(ForBlock());
            loop.semiColon1 = Expect(K.SEMICOLON);
            if (!Is(K.SEMICOLON))
                loop.SetTest(OrTest());
            loop.semiColon2 = Expect(K.SEMICOLON);
            if (!Is(K.RPAREN))
                loop.SetNextBlock(ForBlock());
            loop.cpar = Expect(K.RPAREN);
            Body(loop);
            return loop;
        }

        private IlrForBlockExpression ForBlock()
        {
            Token begin = LA(1);
            ArrayList statements = new ArrayList();
            do
                statements.Add(SimpleStatement(false));
            while (Accept(K.COMMA) != null);
            IlrForBlockExpression block = new IlrForBlockExpression(begin, token);
            foreach (IlrActionExpression statement in statements)
                block.AddStatement(statement);
            return block;
        }

        /// <summary>
        /// assert|insert [logical] [event [(time)]] object [{ actions }] [;]
        /// </summary>
        private IlrActionExpression Assert()
        {
            IlrAssertExpression.Sketch s = new IlrAssertExpression.Sketch();
            s.keyword = Next();
            s.logical = Accept(K.LOGICAL) != null;
            if (Accept(K.EVENT) != null)
            {
                s.evt0 = true;
                if (Accept(K.LPAREN) != null)
                {
                    s.timeexpr = Expression();
                    Expect(K.RPAREN);
                }
            }
            s.obj0 = Expression();
            if (Is(K.LBRACE))
            {
                s.actions = Block(out s.obrace, out s.cbrace);
                s.semiColon = Accept(K.SEMICOLON);
            }
            else
                s.semiColon = Expect(K.SEMICOLON);
            IlrAssertExpression assert = new IlrAssertExpression(s);
            if (assert.beginToken == null)
            {
                // Without a block, the action spans from its keyword to its semicolon.
                assert.beginToken = s.keyword;
                assert.endToken = s.semiColon;
            }
            return assert;
        }

        #endregion

        #region Tests and expressions

        /// <summary>An expression; a test in it makes a boolean value.</summary>
        private IlrExpression Expression()
        {
            return new IlrTestValueExpression(OrTest());
        }

        private IlrTestExpression OrTest()
        {
            IlrTestExpression first = AndTest();
            if (!Is(OROR))
                return first;
            IlrOrExpression or = new IlrOrExpression();
            or.tests.Add(first);
            while (Accept(OROR) != null)
                or.tests.Add(AndTest());
            return or;
        }

        private IlrTestExpression AndTest()
        {
            IlrTestExpression first = NotTest();
            if (!Is(ANDAND))
                return first;
            IlrAndExpression and = new IlrAndExpression();
            and.tests.Add(first);
            while (Accept(ANDAND) != null)
                and.tests.Add(NotTest());
            return and;
        }

        private IlrTestExpression NotTest()
        {
            if (Is(BANG))
            {
                Token t = Next();
                return new IlrFalseTestExpression(t, NotTest());
            }
            return RelationalTest();
        }

        /// <summary>
        /// value [== != &lt; &gt; &lt;= &gt;= in !in value | is Type | isknown | isunknown |
        /// occursin [a,b] | before|after [[a,b]] value | match [up|down|updown] value |
        /// predicate value]
        /// </summary>
        private IlrTestExpression RelationalTest()
        {
            IlrExpression v = Additive();
            Token t = LA(1);
            switch (t.kind)
            {
                case EQ: Next(); return new IlrComparativeExpression(IlrBinaryTester_Constants.EQUAL, v, Additive());
                case NE: Next(); return new IlrComparativeExpression(IlrBinaryTester_Constants.NOT_EQUAL, v, Additive());
                case GT: Next(); return new IlrComparativeExpression(IlrBinaryTester_Constants.GREATER_THAN, v, Additive());
                case GE: Next(); return new IlrComparativeExpression(IlrBinaryTester_Constants.GREATER_OR_EQUAL, v, Additive());
                case LT: Next(); return new IlrComparativeExpression(IlrBinaryTester_Constants.LESS_THAN, v, Additive());
                case LE: Next(); return new IlrComparativeExpression(IlrBinaryTester_Constants.LESS_OR_EQUAL, v, Additive());
                case K.IN: Next(); return new IlrContainExpression(IlrBinaryTester_Constants.IN, v, Additive());
                case BANG:
                    if (Kind(2) == K.IN)
                    {
                        Next();
                        Next();
                        return new IlrContainExpression(IlrBinaryTester_Constants.NOT_IN, v, Additive());
                    }
                    break;
                case K.IS:
                case K.INSTANCEOF:
                    Next();
                    return new IlrTypeTestExpression(v, Type());
                case K.UNKNOWN:
                case K.KNOWN:
                    Next();
                    return new IlrUnknownTestExpression(v, t, t.kind == K.UNKNOWN);
                case K.OCCURSIN:
                    Next();
                    return new IlrUnaryTemporalTestExpression(v, Interval(), t);
                case K.BEFORE:
                case K.AFTER:
                {
                    Next();
                    IlrTimeInterval interval = Is(K.LBRACKET) ? Interval() : null;
                    return new IlrBinaryTemporalTestExpression(t, v, Additive(), interval);
                }
                case K.MATCH:
                {
                    Next();
                    int kind = Accept(K.UP) != null ? IlrBinaryTester_Constants.MATCH_UP
                        : Accept(K.DOWN) != null ? IlrBinaryTester_Constants.MATCH_DOWN
                        : Accept(K.UPDOWN) != null ? IlrBinaryTester_Constants.MATCH_UPDOWN
                        : IlrBinaryTester_Constants.MATCH;
                    return new IlrPropertyMatchExpression(kind, v, Additive());
                }
                case K.IDENTIFIER:
                    if (StartsValue(2))
                    {
                        Next();
                        return new IlrPredicateExpression(t, v, Additive());
                    }
                    break;
            }
            IlrGroupedExpression group = v as IlrGroupedExpression;
            if (group != null && group.expr is IlrTestValueExpression && !(((IlrTestValueExpression) group.expr).test is IlrTrueTestExpression))
                return new IlrGroupedTestExpression(group.opar, group.cpar, ((IlrTestValueExpression) group.expr).test);
            return new IlrTrueTestExpression(v);
        }

        /// <summary>Tells whether the i-th token ahead can start a value.</summary>
        private bool StartsValue(int i)
        {
            int kind = Kind(i);
            switch (kind)
            {
                case K.IN: case K.IS: case K.AS: case K.OCCURSIN: case K.BEFORE: case K.AFTER:
                case K.MATCH: case K.WHERE: case K.FROM:
                    return false;
            }
            return IsName(i) || kind == K.VARIABLE || (kind >= K.NULL && kind <= K.STRING_LITERAL)
                || kind == K.LPAREN || kind == K.NEW || kind == K.TYPEOF || kind == K.TIMEOF;
        }

        /// <summary>[lower, upper], where "$" stands for no bound.</summary>
        private IlrTimeInterval Interval()
        {
            Token open = Expect(K.LBRACKET);
            IlrExpression lower = Accept(K.DOLLARSIGN) != null ? null : Additive();
            Expect(K.COMMA);
            IlrExpression upper = Accept(K.DOLLARSIGN) != null ? null : Additive();
            return new IlrTimeInterval(lower, upper, open, Expect(K.RBRACKET));
        }

        private IlrExpression Additive()
        {
            IlrExpression e = Multiplicative();
            while (Is(PLUS) || Is(MINUS))
            {
                Token t = Next();
                e = new IlrBinaryExpression(t, t.kind == PLUS ? IlrBinaryOperator_Constants.ADD : IlrBinaryOperator_Constants.SUBTRACT, e, Multiplicative());
            }
            return e;
        }

        private IlrExpression Multiplicative()
        {
            IlrExpression e = Unary();
            while (Is(STAR) || Is(SLASH) || Is(REM))
            {
                Token t = Next();
                int op = t.kind == STAR ? IlrBinaryOperator_Constants.MULTIPLY
                    : t.kind == SLASH ? IlrBinaryOperator_Constants.DIVIDE : IlrBinaryOperator_Constants.REMAINDER;
                e = new IlrBinaryExpression(t, op, e, Unary());
            }
            return e;
        }

        private IlrExpression Unary()
        {
            Token t = LA(1);
            switch (t.kind)
            {
                case PLUS:
                    Next();
                    return new IlrUnaryExpression(t, IlrUnaryOperator_Constants.POSITIVE, Unary());
                case MINUS:
                    Next();
                    return new IlrUnaryExpression(t, IlrUnaryOperator_Constants.NEGATIVE, Unary());
                case K.INCR:
                    Next();
                    return new IlrUnaryExpression(t, IlrUnaryOperator_Constants.PREFIX_INCR, Unary());
                case K.DECR:
                    Next();
                    return new IlrUnaryExpression(t, IlrUnaryOperator_Constants.PREFIX_DECR, Unary());
                case K.LPAREN:
                    if (IsCast())
                    {
                        Token open = Next();
                        IlrTypeExpression type = Type();
                        Token close = Expect(K.RPAREN);
                        return new IlrCastExpression(open, close, type, Unary());
                    }
                    break;
            }
            return Postfix(Primary());
        }

        /// <summary>
        /// "(Type) value": a type followed by ")" and a token that starts a value other than a
        /// sign; an array type or generic type always makes a cast.
        /// </summary>
        private bool IsCast()
        {
            int i = 2;
            if (!IsName(i))
                return false;
            for (i++; Kind(i) == K.DOT && IsName(i + 1); i += 2)
            {
            }
            bool array = false;
            for (; Kind(i) == K.LBRACKET && Kind(i + 1) == K.RBRACKET; i += 2)
                array = true;
            if (Kind(i) != K.RPAREN)
                return false;
            return array || StartsValue(i + 1) || Kind(i + 1) == BANG;
        }

        private IlrExpression Postfix(IlrExpression e)
        {
            while (true)
            {
                Token t = LA(1);
                switch (t.kind)
                {
                    case K.DOT:
                        Next();
                        if (!IsNameToken(LA(1)))
                            throw Error(K.IDENTIFIER);
                        e = new IlrNameAccessExpression(e, Next());
                        if (Is(K.LPAREN))
                            e = new IlrFunctionCallExpression(e, Arguments());
                        break;
                    case K.LBRACKET:
                    {
                        Next();
                        ArrayList indexes = new ArrayList();
                        do
                            indexes.Add(Expression());
                        while (Accept(K.COMMA) != null);
                        e = new IlrArrayElementExpression(e, new IlrArgumentList(t, Expect(K.RBRACKET), indexes));
                        break;
                    }
                    case K.AS:
                    {
                        Next();
                        IlrAsExpression cast = new IlrAsExpression(Type(), e);
                        cast.keyword = t;
                        e = cast;
                        break;
                    }
                    case K.INCR:
                        Next();
                        return new IlrUnaryExpression(t, IlrUnaryOperator_Constants.POSTFIX_INCR, e);
                    case K.DECR:
                        Next();
                        return new IlrUnaryExpression(t, IlrUnaryOperator_Constants.POSTFIX_DECR, e);
                    default:
                        return e;
                }
            }
        }

        private bool IsNameToken(Token t)
        {
            int kind = t.kind;
            return kind == K.IDENTIFIER || kind == K.PROTECTED_IDENTIFIER || kind == K.VARIABLE
                || (kind >= K.NEW && kind <= K.FALSE);
        }

        private IlrArgumentList Arguments()
        {
            Token open = Expect(K.LPAREN);
            ArrayList args = new ArrayList();
            if (!Is(K.RPAREN))
            {
                do
                    args.Add(Expression());
                while (Accept(K.COMMA) != null);
            }
            return new IlrArgumentList(open, Expect(K.RPAREN), args);
        }

        private IlrExpression Primary()
        {
            Token t = LA(1);
            switch (t.kind)
            {
                case K.INTEGER_LITERAL:
                case K.FLOATING_POINT_LITERAL:
                case K.CHARACTER_LITERAL:
                case K.STRING_LITERAL:
                case K.NULL:
                case K.TRUE:
                case K.FALSE:
                    return Constant();
                case K.LPAREN:
                {
                    Next();
                    IlrExpression e = Expression();
                    return new IlrGroupedExpression(t, Expect(K.RPAREN), e);
                }
                case K.NEW:
                    return New();
                case K.LBRACE:
                    return ArrayInitializer(null, null, null);
                case K.TYPEOF:
                {
                    Next();
                    Token open = Expect(K.LPAREN);
                    IlrTypeExpression type = Type();
                    return new IlrTypeofExpression(type, t, open, Expect(K.RPAREN));
                }
                case K.TIMEOF:
                {
                    Next();
                    Token open = Expect(K.LPAREN);
                    IlrExpression e = Expression();
                    return new IlrTimeofExpression(t, open, e, Expect(K.RPAREN));
                }
                case K.COLLECT:
                    return CollectInSource();
                case K.VARIABLE:
                    return new IlrIdentifierExpression(Variable());
            }
            if (!IsName(1))
                throw Error(K.IDENTIFIER, K.VARIABLE, K.INTEGER_LITERAL, K.STRING_LITERAL, K.LPAREN, K.NEW);
            IlrExpression id = new IlrIdentifierExpression(Name());
            if (Is(K.LPAREN))
                return new IlrFunctionCallExpression(id, Arguments());
            return id;
        }

        /// <summary>new Type(args) | new Type[n]...[] | new Type[] { values }</summary>
        private IlrExpression New()
        {
            Token newToken = Next();
            IlrSimpleTypeExpression type = GenericTypeName();
            if (Is(K.LPAREN))
                return new IlrNewInstanceExpression(newToken, type, Arguments());
            Token open = LA(1), close = null;
            ArrayList dims = new ArrayList();
            int dimension = 0;
            while (Accept(K.LBRACKET) != null)
            {
                if (!Is(K.RBRACKET))
                    dims.Add(Expression());
                close = Expect(K.RBRACKET);
                dimension++;
            }
            if (dimension == 0)
                throw Error(K.LPAREN, K.LBRACKET);
            IlrArgumentList list = new IlrArgumentList(open, close, dims, dimension);
            if (Is(K.LBRACE))
                return ArrayInitializer(newToken, type, list);
            return new IlrNewArrayInstanceExpression(newToken, type, list);
        }

        /// <summary>{ value, { value, ... }, ... }</summary>
        private IlrExpression ArrayInitializer(Token newToken, IlrSimpleTypeExpression type, IlrArgumentList dims)
        {
            Token open, close;
            ArrayList values = InitValues(out open, out close);
            if (newToken == null)
                return new IlrNewArrayInstanceExpression(open, close, values);
            return new IlrNewArrayInstanceExpression(newToken, type, dims, new Token[] { open, close }, values);
        }

        private ArrayList InitValues(out Token open, out Token close)
        {
            open = Expect(K.LBRACE);
            ArrayList values = new ArrayList();
            while (!Is(K.RBRACE))
            {
                if (Is(K.LBRACE))
                {
                    Token o, c;
                    values.Add(InitValues(out o, out c));
                }
                else
                    values.Add(Expression());
                if (Accept(K.COMMA) == null)
                    break;
            }
            close = Expect(K.RBRACE);
            return values;
        }

        /// <summary>collect [(container)] Type(tests) in|from source [where (tests)]</summary>
        private IlrExpression CollectInSource()
        {
            Token keyword = Next();
            IlrExpression container = null;
            if (Accept(K.LPAREN) != null)
            {
                container = Expression();
                Expect(K.RPAREN);
            }
            IlrTypeExpression type = Type();
            Expect(K.LPAREN);
            IlrAndExpression objectTests = Tests(K.RPAREN);
            Expect(K.RPAREN);
            if (!Is(K.IN) && !Is(K.FROM))
                throw Error(K.IN, K.FROM);
            string clause = Next().image;
            IlrExpression source = Additive();
            IlrCollectInSourceExpression collect = new IlrCollectInSourceExpression(keyword, container, type, objectTests, null, clause, source);
            if (Accept(K.WHERE) != null)
            {
                collect.whereOPar = Expect(K.LPAREN);
                collect.collectionTests = Tests(K.RPAREN);
                collect.whereCPar = Expect(K.RPAREN);
            }
            return collect;
        }

        #endregion

        #region Types, names and constants

        /// <summary>Name(.Name)* [&lt;Type, ...&gt;] ([])*</summary>
        private IlrTypeExpression Type()
        {
            IlrTypeExpression type = GenericTypeName();
            while (Is(K.LBRACKET) && Kind(2) == K.RBRACKET)
            {
                Token open = Next();
                type = new IlrArrayTypeExpression(open, Next(), type);
            }
            return type;
        }

        /// <summary>Name(.Name)* [&lt;Type, ...&gt;]</summary>
        private IlrSimpleTypeExpression GenericTypeName()
        {
            IlrSimpleTypeExpression type = TypeName();
            if (Is(LT))
            {
                Next();
                ArrayList generics = new ArrayList();
                do
                {
                    Token qmark = Accept(K.QMARK);
                    if (qmark == null)
                        generics.Add(TypeName());
                    else
                    {
                        // "?", "? extends Type" or "? super Type"
                        Token bound = Is(K.IDENTIFIER) && (LA(1).image == "extends" || LA(1).image == "super") ? Next() : null;
                        generics.Add(new IlrWildcardExpression(qmark, bound != null && bound.image == "extends", bound == null ? null : Type()));
                    }
                }
                while (Accept(K.COMMA) != null);
                Expect(GT);
                type.SetGenerics(generics);
            }
            return type;
        }

        /// <summary>Name(.Name)*, the tokens of the names only.</summary>
        private IlrSimpleTypeExpression TypeName()
        {
            return new IlrSimpleTypeExpression(DottedName(false, false));
        }

        /// <summary>
        /// Name(.Name)*. With dots, the dot tokens are kept between the names (artifact names are
        /// the concatenation of the images). With star, a final ".*" is read and kept.
        /// </summary>
        private Token[] DottedName(bool star, bool dots)
        {
            ArrayList tokens = new ArrayList();
            tokens.Add(Name());
            while (Is(K.DOT) && (IsName(2) || (star && Kind(2) == STAR)))
            {
                Token dot = Next();
                if (dots)
                    tokens.Add(dot);
                if (Is(STAR))
                {
                    tokens.Add(Next());
                    break;
                }
                tokens.Add(Name());
            }
            return (Token[]) tokens.ToArray(typeof(Token));
        }

        /// <summary>A literal, with an optional sign for numbers.</summary>
        private IlrConstantExpression Constant()
        {
            IlrReflect reflect = rulesetParser.GetReflect();
            Token minus = null;
            if (Is(MINUS) && (Kind(2) == K.INTEGER_LITERAL || Kind(2) == K.FLOATING_POINT_LITERAL))
                minus = Next();
            bool negative = minus != null;
            Token t = LA(1);
            object value;
            switch (t.kind)
            {
                case K.INTEGER_LITERAL:
                    value = IntegerValue(t.image, negative);
                    break;
                case K.FLOATING_POINT_LITERAL:
                    value = FloatValue(t.image, negative);
                    break;
                case K.CHARACTER_LITERAL:
                    value = ((string) StringValue(t))[0];
                    break;
                case K.STRING_LITERAL:
                    value = StringValue(t);
                    break;
                case K.NULL:
                    value = null;
                    break;
                case K.TRUE:
                case K.FALSE:
                    value = t.kind == K.TRUE;
                    break;
                default:
                    throw Error(K.INTEGER_LITERAL, K.FLOATING_POINT_LITERAL, K.CHARACTER_LITERAL, K.STRING_LITERAL, K.NULL, K.TRUE, K.FALSE);
            }
            Next();
            if (negative)
            {
                t = WithImage(t, "-" + t.image);
                t.beginLine = minus.beginLine;
                t.beginColumn = minus.beginColumn;
            }
            // null is the factory's one NULL value, the one that IlrValue.IsNull knows.
            return new IlrConstantExpression(t, t.kind == K.NULL ? reflect.factory.NULL : new IlrConstantValue(reflect, value));
        }

        /// <summary>
        /// Decimal, hexadecimal (0x) or octal (0) integer; suffix l for long, u for unsigned; an
        /// int literal too large for int is a long.
        /// </summary>
        private static object IntegerValue(string image, bool negative)
        {
            string s = image.ToLowerInvariant();
            bool isLong = s.EndsWith("l"), isUnsigned = s.TrimEnd('l').EndsWith("u");
            s = s.TrimEnd('l', 'u');
            ulong v;
            if (s.StartsWith("0x"))
                v = ulong.Parse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            else if (s.Length > 1 && s[0] == '0')
                v = Convert.ToUInt64(s, 8);
            else
                v = ulong.Parse(s, CultureInfo.InvariantCulture);
            if (isUnsigned)
                return isLong || v > uint.MaxValue ? (object) v : (uint) v;
            long l = negative ? -(long) v : (long) v;
            if (!isLong && l >= int.MinValue && l <= int.MaxValue)
                return (int) l;
            // Hexadecimal and octal int literals may use all 32 bits.
            if (!isLong && s[0] == '0' && v <= uint.MaxValue)
                return unchecked((int) (uint) v);
            return l;
        }

        /// <summary>A floating point number: suffix f for float, m for decimal, else double.</summary>
        private static object FloatValue(string image, bool negative)
        {
            char suffix = char.ToLowerInvariant(image[image.Length - 1]);
            string s = (negative ? "-" : "") + (char.IsLetter(suffix) ? image.Substring(0, image.Length - 1) : image);
            if (suffix == 'f')
                return float.Parse(s, CultureInfo.InvariantCulture);
            if (suffix == 'm')
                return decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
            return double.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>The text of a string or character literal, escapes decoded.</summary>
        private static object StringValue(Token t)
        {
            string image = t.image;
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < image.Length - 1; i++)
            {
                char c = image[i];
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                c = image[++i];
                switch (c)
                {
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        sb.Append((char) Convert.ToInt32(image.Substring(i + 1, 4), 16));
                        i += 4;
                        break;
                    default:
                        if (c >= '0' && c <= '7')
                        {
                            int start = i;
                            while (i + 1 < image.Length - 1 && i - start < 2 && image[i + 1] >= '0' && image[i + 1] <= '7')
                                i++;
                            sb.Append((char) Convert.ToInt32(image.Substring(start, i - start + 1), 8));
                        }
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        #endregion
    }
}
