/*
 * Describes a parse error as a region of the rule text, backed by a parser marker that supplies
 * its message and level. The helpers ask the marker whether it can be fixed or is semantic, and
 * whether the grammar files it under the pattern category. They can also have it compute fix
 * proposals. DefaultRuleParsingError takes its region, message and level straight from one marker.
 */
using System.Collections.Generic;

using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Parsing.Parser;
using ILOG.Rules.Brl.Semantic;

namespace ILOG.Rules.Parser
{
    public abstract class RuleParsingError : RuleTextRegion
    {
        public abstract IlrBRLMarker Marker { get; }

        public abstract string Message { get; }

        public abstract RuleParsingErrorLevel ErrorLevel { get; }

        protected RuleParsingError(int offset, int length)
            : base(offset, length)
        {
        }

        /// <summary>
        /// Changes Equals and GetHashCode results, so don't move an error while it sits in a hashed
        /// collection.
        /// </summary>
        public void Move(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public bool IsPatternRecover(RuleParser parser)
        {
            // Builds the key "Marker.<descriptor id>.category" and reads it from the parser's
            // grammar definition. Unlike IsFixable, this does not check Marker for null.
            string category = parser.BrlParser.GetDefinition().GetGrammarProperty("Marker." + Marker.GetDescriptor().GetId() + ".category");
            return "pattern" == category;
        }

        public bool IsFixable
        {
            get { return Marker != null && Marker.IsFixable(); }
        }

		public IEnumerable<IlrBRLMarkerFixProposal> GetFixProposals(RuleParser parser)
		{
            ((IlrBRLSemanticContext)((IlrParser)parser.BrlParser).GetContext()).SetVariableProvider(parser.VariableProvider);
            var result = Marker.ComputeFixProposals();
            ((IlrBRLSemanticContext)((IlrParser)parser.BrlParser).GetContext()).SetVariableProvider(null);
            return result;
        }

        public bool IsSemantic
        {
            get { return Marker != null && Marker.IsSemantic(); }
        }
    }

	/// <summary>
	/// A special error subclass that does not provide correction.
	/// </summary>
	internal class DefaultRuleParsingError : RuleParsingError
	{
		private readonly IlrBRLMarker _marker;

		public DefaultRuleParsingError(IlrBRLMarker marker)
			: base(marker.GetOffset(), marker.GetLength())
		{
			_marker = marker;
		}

		public override IlrBRLMarker Marker
		{
			get { return _marker; }
		}

		public override string Message
		{
			get { return _marker.GetMessage(); }
		}

		public override RuleParsingErrorLevel ErrorLevel
		{
			get
			{
				// Info is tested before warning; a marker that is neither counts as an error.
				if (_marker.IsInfo())
					return RuleParsingErrorLevel.Information;
				if (_marker.IsWarning())
					return RuleParsingErrorLevel.Warning;
				return RuleParsingErrorLevel.Error;
			}
		}
	}
}
