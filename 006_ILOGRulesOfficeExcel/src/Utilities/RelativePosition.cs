/*
 * Positions for insert and delete operations relative to existing items.
 */
namespace ILOG.Rules.Office.Excel.Utilities
{
  enum RelativePosition
  {
    After,
    
    DeleteBefore,

    DeleteInside,

    DeleteLast,
    
    InsertBefore,

    InsertInside,
    
    InsertInsideHeader,
    
    InsertLast,
  }
}
