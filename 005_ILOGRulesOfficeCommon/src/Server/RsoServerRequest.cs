/*
 * Kinds of server request; the default value is CheckIn, not None, because CheckIn is zero.
 */
namespace ILOG.Rules.Office.Common.Server
{
    public enum RsoServerRequest
    {
        CheckIn,
        DiscardCheckout,
        None,
        CheckOut
    }
}
