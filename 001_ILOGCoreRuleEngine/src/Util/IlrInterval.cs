/*
 * Holds the two bounds of an interval and a flag for whether each end is open. The bounds are
 * untyped objects, and this class only stores and returns the flags.
 */
using System.ComponentModel;
using ILOG.J2CsMapping;
namespace ILOG.CoreRuleEngine.Util
{
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrInterval {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private object left;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private object right;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool leftopen;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool rightopen;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrInterval(object left, object right, bool leftopen, bool rightopen) {
        this.left = left;
        this.right = right;
        this.leftopen = leftopen;
        this.rightopen = rightopen;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetLeftOpen() {
        return leftopen;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetRightOpen() {
        return rightopen;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public object GetLeftBound() {
        return left;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public object GetRightBound() {
        return right;
    }
}
}
