using System;

namespace ILOG.Rules.Compilers.RuleSet
{
    /// <summary>
    /// Data of the <see cref="BinaryRuleSetDecoder.RuleDecoded"/> event: the uuid of the rule read, and the uuid of
    /// its decision table (<see cref="Guid.Empty"/> for a rule that is not a decision-table row).
    /// </summary>
    public class DecoderItemEventArgs : EventArgs
    {
        private readonly Guid uuid;
        private readonly Guid dtUuid;

        public DecoderItemEventArgs(Guid uuid, Guid dtUuid)
        {
            this.uuid = uuid;
            this.dtUuid = dtUuid;
        }

        public Guid Uuid
        {
            get { return uuid; }
        }

        public Guid DtUuid
        {
            get { return dtUuid; }
        }
    }
}
