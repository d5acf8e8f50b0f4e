using System;

namespace ILOG.Rules.Engine.Archive
{
    /// <summary>
    /// The archive of a deployed ruleset: its binary form, a plain binary ruleset or a packed archive (see
    /// RuleSetArchiveUtil).
    /// </summary>
    [Serializable]
    public class RulesetArchive
    {
        public RulesetArchive(byte[] brc)
        {
            Brc = brc;
        }

        public byte[] Brc { get; private set; }
    }
}
