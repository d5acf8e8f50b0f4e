/*
 * Office color schemes a pane can match; Unknown is the zero value and so the default.
 */
namespace ILOG.Rules.Office.Common.Forms
{
    public enum RsoOfficeColorScheme
    {
        Unknown,
        Blue,
        Silver,
        Black,
    }
}
