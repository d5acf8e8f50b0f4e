/*
 * Office versions a pane can target; Unknown is the zero value and so the default.
 */
namespace ILOG.Rules.Office.Common.Forms
{
    public enum RsoOfficeVersion
    {
        Unknown,
        Office2007,
        Office2010,
    }
}
