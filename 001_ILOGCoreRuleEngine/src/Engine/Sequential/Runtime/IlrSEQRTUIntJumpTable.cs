/*
 * Looks up int addresses for uint keys by direct indexing: the key minus a fixed offset is the
 * slot in the addresses array inherited from IlrSEQRTIndexedJumpTable, and keys outside the array
 * give -1.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTUIntJumpTable : IlrSEQRTIndexedJumpTable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private uint offset;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTUIntJumpTable()
        {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTUIntJumpTable(uint offset_0, int size) : base(size)
        {
            offset = offset_0;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public uint GetOffset()
        {
            return offset;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetAddress(uint value)
        {
            // uint subtraction wraps a key below offset to a large index that fails the length
            // test; e.g. offset 10 and length 5 map 12 to slot 2, while 16 and 9 give -1.
            uint index = value - offset;
            if (index >= 0 && index < addresses.Length)
            {
                return addresses[index];
            }
            return -1;
        }
    }
}
