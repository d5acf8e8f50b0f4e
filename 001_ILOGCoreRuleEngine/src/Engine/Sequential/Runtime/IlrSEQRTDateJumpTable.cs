/*
 * A date-keyed jump table that adds a DateTime offset to the indexed jump table base. The offset
 * is fixed at construction and read back through GetOffset, while the base receives the size.
 */
using System;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    public class IlrSEQRTDateJumpTable : IlrSEQRTIndexedJumpTable
    {
        private DateTime offset;
        private IlrSEQRTDateJumpTable()
        {
        }
        public IlrSEQRTDateJumpTable(DateTime offset, int size) : base(size)
        {
            this.offset = offset;
        }
        public DateTime GetOffset()
        {
            return this.offset;
        }
        public int GetAddress(DateTime value)
        {
            throw new ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpException();
        }
    }
}
