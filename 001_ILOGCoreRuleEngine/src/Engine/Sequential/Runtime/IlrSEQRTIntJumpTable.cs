/*
 * Maps an int to a jump address by indexing directly into the addresses array inherited from
 * IlrSEQRTIndexedJumpTable, shifted by offset, so one table covers a consecutive run of values
 * starting at offset.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTIntJumpTable : IlrSEQRTIndexedJumpTable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int offset;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTIntJumpTable()
        {
            offset = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTIntJumpTable(int offset, int size) : base(size)
        {
            this.offset = offset;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetOffset()
        {
            return offset;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(int value_Renamed)
        {
            int index = (value_Renamed - offset);
            if ((index >= 0) && (index < addresses.Length))
            {
                return addresses[index];
            }
            return -1;
        }
    }
}
