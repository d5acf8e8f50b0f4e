/*
 * Builds a structured outline of ruleset source text from parsed definitions. The constructor
 * keeps the full text and a table of line start offsets. Each definition passed to
 * ExploreDefinition becomes an element appended to struc0, in call order. The element's fields are
 * filled with raw slices of the original text, cut out by token line and column positions, so
 * stored bodies, conditions and property values keep the source's own spelling and layout.
 */
using ILOG.CoreRuleEngine.Data;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrSourceStructureBuilder
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string source;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int[] linePositions;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrSourceStructure struc0;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrSourceStructureBuilder(string source_0, IlrRulesetParser rulesetParser)
        {
            struc0 = new IlrSourceStructure();
            source = source_0;
            linePositions = IlrRulesetParser.ComputeLinePositions(source_0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string ExtractSource(Token begin, Token end)
        {
            int num = linePositions[begin.beginLine - 1] + begin.beginColumn - 1;
            int num2 = linePositions[end.endLine - 1] + end.endColumn;
            return source.Substring(num, num2 - num);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string ExtractBlock(Token obrace, Token cbrace)
        {
            // num is the index of the opening brace and num2 is one past the closing brace, so the
            // substring drops both braces and keeps only the text between them. For {ab} at offset
            // 0, num is 0 and num2 is 4, so the result starts at 1 with length 2. An empty block
            // {} yields an empty string.
            int num = linePositions[obrace.beginLine - 1] + obrace.beginColumn - 1;
            int num2 = linePositions[cbrace.endLine - 1] + cbrace.endColumn;
            return source.Substring(num + 1, num2 - 1 - (num + 1));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string ExtractSource(IlrSimpleTypeExpression expr)
        {
            Token beginToken = expr.GetBeginToken();
            Token endToken = expr.GetEndToken();
            return ExtractSource(beginToken, endToken);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string ExtractSource(IlrExpression expr)
        {
            Token beginToken = expr.GetBeginToken();
            Token endToken = expr.GetEndToken();
            return ExtractSource(beginToken, endToken);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ExploreDefinition(IlrDefinition def)
        {
            // Chooses the AddDefinition overload by runtime type; any other kind of definition
            // adds nothing to the structure.
            if (def is IlrImportDefinition)
            {
                AddDefinition((IlrImportDefinition)def);
            }
            else if (def is IlrPropertyDefinition)
            {
                AddDefinition((IlrPropertyDefinition)def);
            }
            else if (def is IlrFunctionDefinition)
            {
                AddDefinition((IlrFunctionDefinition)def);
            }
            else if (def is IlrSetupDefinition)
            {
                AddDefinition((IlrSetupDefinition)def);
            }
            else if (def is IlrRuleDefinition)
            {
                AddDefinition((IlrRuleDefinition)def);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddDefinition(IlrImportDefinition def)
        {
            IlrSourceStructure.Import import = new IlrSourceStructure.Import();
            struc0.AddElement(import);
            // The import text is the type's source text, with .* appended for a whole-package
            // import.
            string text = ExtractSource(def.type);
            if (def.importAll)
            {
                text += ".*";
            }

            import.value_ren = text;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddDefinition(IlrPropertyDefinition def)
        {
            IlrSourceStructure.Properties properties = new IlrSourceStructure.Properties();
            struc0.AddElement(properties);
            System.Collections.IList iList = def.elements;
            int num = iList.Count;
            for (int i = 0; i < num; i++)
            {
                // Each property keeps its constant's source text when it has one, otherwise the
                // source text of its declared type.
                IlrPropertyDefinition.Element element = (IlrPropertyDefinition.Element)iList[i];
                string name = element.GetName();
                if (element.constant != null)
                {
                    properties.SetProperty(name, ExtractSource((IlrExpression)element.constant));
                }
                else
                {
                    properties.SetProperty(name, ExtractSource((IlrSimpleTypeExpression)element.type));
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddDefinition(IlrFunctionDefinition def)
        {
            IlrSourceStructure.Function function = new IlrSourceStructure.Function();
            struc0.AddElement(function);
            function.comments = null;
            function.name = def.shortName;
            // The body runs from the keyword through the closing brace inclusive, so it holds the
            // whole declaration and not only the block contents; no comments are recorded.
            function.body = ExtractSource(def.keyword, def.cbrace);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddDefinition(IlrSetupDefinition def)
        {
            IlrSourceStructure.Setup setup = new IlrSourceStructure.Setup();
            struc0.AddElement(setup);
            setup.comments = null;
            // Unlike a function body, only the text between the braces is kept.
            setup.body = ExtractBlock(def.obrace, def.cbrace);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddDefinition(IlrRuleDefinition def)
        {
            IlrSourceStructure.Rule rule = new IlrSourceStructure.Rule();
            struc0.AddElement(rule);
            rule.comments = def.comments;
            rule.name = def.shortName;
            // Conditions and actions are the inner text of the when and then blocks, without their
            // braces.
            rule.conditions = ExtractBlock(def.whenObrace, def.whenCbrace);
            rule.actions = ExtractBlock(def.thenObrace, def.thenCbrace);
            if (def.packetToken != null)
            {
                // The packet value is the token's image as written, not a slice of the source.
                rule.SetProperty("packet", def.packetToken.image);
            }

            if (def.priority != null)
            {
                rule.SetProperty("priority", ExtractSource(def.priority));
            }

            // Explicit properties are set after packet and priority, using the same
            // constant-or-type rule as property definitions.
            System.Collections.IList iList = def.properties.elements;
            int num = iList.Count;
            for (int i = 0; i < num; i++)
            {
                IlrPropertyDefinition.Element element = (IlrPropertyDefinition.Element)iList[i];
                string name = element.GetName();
                if (element.constant != null)
                {
                    rule.SetProperty(name, ExtractSource((IlrExpression)element.constant));
                }
                else
                {
                    rule.SetProperty(name, ExtractSource((IlrSimpleTypeExpression)element.type));
                }
            }
        }
    }
}
