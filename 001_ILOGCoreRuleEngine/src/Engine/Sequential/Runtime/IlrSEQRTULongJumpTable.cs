/*
 * Looks up int addresses for ulong keys by direct indexing: the key minus a fixed offset selects a
 * slot in the addresses array inherited from IlrSEQRTIndexedJumpTable, and out-of-range keys give
 * -1.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTULongJumpTable : IlrSEQRTIndexedJumpTable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ulong offset;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTULongJumpTable()
        {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTULongJumpTable(ulong offset_0, int size) : base(size)
        {
            offset = offset_0;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ulong GetOffset()
        {
            return offset;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetAddress(ulong value)
        {
            // ulong subtraction wraps a key below offset to a huge index that fails the length
            // test; e.g. offset 100 and length 3 map 102 to slot 2, while 99 and 103 give -1.
            ulong index = value - offset;
            if (index >= 0 && index < (ulong)addresses.Length)
            {
                return addresses[index];
            }
            return -1;
        }
    }
}
