/*
 * Binds the shared add-in options base to this add-in under the name "ExcelAddIn".
 */
using ILOG.Rules.Office.Common;
namespace ILOG.Rules.Office.Excel {
    class AddInOptions : RsoAddInOptions {
        internal AddInOptions(AddIn addIn) : base(addIn, "ExcelAddIn") { }
    }
}
