using System;
using System.Collections.Generic;

namespace ILOG.Rules.VisualStudio.RuleProject.RuleParserService
{
    /// <summary>
    /// The parsers of the open rule projects; a parser is opened when added and closed when removed.
    /// </summary>
    public class RuleProjectParserCollection : List<RuleProjectParser>
    {
        private readonly RuleProjectParserManager _manager;

        public RuleProjectParserCollection(RuleProjectParserManager manager)
        {
            _manager = manager;
        }

        public RuleProjectParserManager Manager
        {
            get { return _manager; }
        }

        /// <summary>
        /// The parser of the project, or null.
        /// </summary>
        public RuleProjectParser this[Guid projectGuid]
        {
            get { return Find(p => p != null && p.ProjectGuid == projectGuid); }
        }

        public new void Add(RuleProjectParser parser)
        {
            base.Add(parser);
            if (parser != null)
            {
                parser.Open();
            }
        }

        public new bool Remove(RuleProjectParser parser)
        {
            if (parser != null)
            {
                parser.Close();
            }
            return base.Remove(parser);
        }
    }
}
