/*
 * Handles a setup block, whose actions become the actions of the parser's initial rule. The first
 * pass only declares the block's extent. The second pass sets the source support, creates the
 * initial rule, and explores each action in written order with an explorer over a rule factory for
 * the default package. It then closes the element with EndElement.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Parser
{
    using System.Collections;
    using ILOG.J2CsMapping.Collections;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.CoreRuleEngine.Factory;

    /// <summary>
    ///	Setup definition.
    ///	<BNF>
    ///	SetupDefinition ::=
    ///		"setup" [ "private" ] "{" { ActionExpression ";" } "}".
    ///	</BNF>
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSetupDefinition : IlrArtifactDefinition
    {
        public Token obrace;
        public Token cbrace;
        public ArrayList actions;

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrSetupDefinition (Token keyword, IlrPackageDefinition pkgDef)
            : base(keyword, null, pkgDef)
        {
            // Holds the parsed action expressions in source order; no name is passed to the base
            // constructor.
            this.actions = new ArrayList(5);
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal override IlrBlockSourceSupport MakeBlockSupport (IlrRulesetParser parser)
        {
            return null;
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal override IlrSourceSupport MakeSupport (IlrRulesetParser parser)
        {
            IlrSourceZone zone = parser.MakeSourceZone (keyword);

            return new IlrSourceSupport (keyword.image, zone);
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExploreFirstPass (IlrRulesetParser parser)
        {
            if (obrace != null)
            {
                // Without a closing brace, the declared extent ends at the opening brace, and the
                // last argument tells the parser the block is incomplete.
                Token b = (cbrace != null) ? cbrace : obrace;
                parser.DeclareSetup (keyword, b, obrace, b, cbrace != null);
            }
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExploreSecondPass (IlrRulesetParser parser)
        {
            if (obrace != null)
            {
                parser.DeclareSetupExploration();
            }

            parser.support = MakeSupport (parser);
            parser.CreateInitialRule ();

			// The explorer works against a rule factory built on the ruleset's default package
			// with an empty name.
			IlrRuleFactory rf = new IlrRuleFactory (parser.reflect, parser.ruleset.GetDefaultPackage (), ""); 
			 
            IlrRuleExplorer explorer = new IlrRuleExplorer (parser, rf);

            {
                int n = actions.Count;
                for (int i = 0; i < n; i++)
                {
                    IlrActionExpression action = (IlrActionExpression)actions[i];
                    IlrStatement stx = action.Explore (explorer);
                    // An action whose exploration yields null is dropped; the others are appended
                    // to the initial rule in order.
                    if (stx != null)
                    {
                        parser.AddInitialAction (stx);
                    }
                }
            }

            parser.EndElement();
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		public override string KindToString ()
        {
            return "setup";
        }
    }
}

#pragma warning restore 1591
