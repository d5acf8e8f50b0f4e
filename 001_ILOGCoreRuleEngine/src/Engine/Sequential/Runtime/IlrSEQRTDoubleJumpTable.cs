/*
 * Maps an integer-valued double to an address by direct indexing. The value minus the offset picks
 * a slot in the inherited addresses array, and any other value gives -1.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTDoubleJumpTable : IlrSEQRTIndexedJumpTable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private double offset;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTDoubleJumpTable() {
            this.offset = 0.0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTDoubleJumpTable(double offset_0, int size)
          : base(size) {
            this.offset = offset_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double GetOffset() {
            return this.offset;
        }

        /// <summary>
        /// Fractional values fail the cast comparison. For example, with offset 10.0, the value
        /// 12.0 gives index 2 and returns addresses[2], while 12.5, or 9.0 with its negative index,
        /// returns -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(double value_ren) {
            if (value_ren == (int)value_ren) {
                double index = value_ren - this.offset;
                if (index >= 0 && index < this.addresses.Length) {
                    return this.addresses[(int)index];
                }
            }
            return -1;
        }
    }

}
