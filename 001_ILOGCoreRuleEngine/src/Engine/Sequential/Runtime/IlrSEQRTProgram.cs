using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    /// <summary>
    /// A compiled sequential program: the instruction stream and the data pool its operands
    /// refer to.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTProgram
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] bytecodes;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTProgramData data;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTProgram(int[] bytecodes_0, IlrSEQRTProgramData data_1)
        {
            bytecodes = bytecodes_0;
            data = data_1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetInt(int index)
        {
            return bytecodes[index];
        }
    }
}
