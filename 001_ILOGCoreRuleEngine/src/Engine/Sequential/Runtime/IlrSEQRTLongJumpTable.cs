/*
 * Maps a long to a jump address by indexing directly into the addresses array inherited from
 * IlrSEQRTIndexedJumpTable, shifted by offset, so one table covers a consecutive run of long
 * values starting at offset.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTLongJumpTable : IlrSEQRTIndexedJumpTable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long offset;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTLongJumpTable()
        {
            offset = 0L;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTLongJumpTable(long offset, int size) : base(size)
        {
            this.offset = offset;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long GetOffset()
        {
            return offset;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(long value_Renamed)
        {
            long index = (value_Renamed - offset);
            if ((index >= 0L) && (index < addresses.Length))
            {
                return addresses[(int) (index)];
            }
            return -1;
        }
    }
}
