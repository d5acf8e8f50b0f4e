/*
 * Maps an integer-valued float to an address by direct indexing. The value minus the offset
 * selects a slot in the inherited addresses array, and any other value gives -1.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTFloatJumpTable : IlrSEQRTIndexedJumpTable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private float offset;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTFloatJumpTable() {
            this.offset = 0.0f;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTFloatJumpTable(float offset_0, int size)
          : base(size) {
            this.offset = offset_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public float GetOffset() {
            return this.offset;
        }

        /// <summary>
        /// A value with a fraction fails the cast comparison. For example, with offset 3.0f, the
        /// value 5.0f gives index 2 and returns addresses[2], while 5.5f, or 2.0f with its negative
        /// index, returns -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(float value_ren) {
            if (value_ren == (int)value_ren) {
                float index = value_ren - this.offset;
                if (index >= 0 && index < this.addresses.Length) {
                    return this.addresses[(int)index];
                }
            }
            return -1;
        }
    }

}
