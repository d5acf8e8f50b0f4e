using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    /// <summary>
    /// Marks the classes that write or run code of the Sequential Virtual Machine. The instruction
    /// codes and sizes are in IlrSEQRTCode_Constants.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrSEQRTCode
    {
    }
}
