/*
 * Turns CSV text pasted onto a decision table into a tree that the paste code reads through
 * IDTPasteDataProvider. The constructor parses the rows, then walks the table's columns from the
 * selection to split each row's items into groups, one per table column, sized by the parameters
 * that column takes. CreateDataTree cuts each row into those groups and chains them parent to
 * child. When a row leaves its leading groups null, it shares them with the previous row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Commands;
using ILOG.Rules.Dtx.Forms;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Office.Excel.Data;

namespace ILOG.Rules.Office.Excel.Edit
{
  using Excel = Microsoft.Office.Interop.Excel;
  public class DTCsvDataProvider : IDTPasteDataProvider
  {
    private DataNode _rootNode;

    internal DTCsvDataProvider(WorkbookStore store, Excel.Range selection, TextReader reader)
    {
      int itemCount = 0;
      IList rows = CsvReader.ParseCsv(reader, ref itemCount, true);

      if (rows.Count > 0)
      {
        ArrayList widths = new ArrayList();
        int normalizedItemCount = 0;

        // get the first itemCount items for which the corresponding column
        // in the table is different from empty. (for example when copying
        // four parameters to a table with more than four ifs, all empty)
        int lastCol = store.LastDTColumn;
        Excel.Worksheet ws = selection.Worksheet;

        // Each pass consumes one table column: its parameter count, capped by the items left,
        // becomes one width, and col jumps past the Excel columns it spans. The loop stops at the
        // last table column, so surplus CSV items are dropped. With 5 items and columns taking 3
        // and 4 parameters, widths become [3, 2].
        for (int col = selection.Column; col <= lastCol && normalizedItemCount < itemCount; )
        {
          DTColumnDescriptor descriptior = store.GetDescriptor(ws, store.FirstDTRow, col) as DTColumnDescriptor;
          int parameterCount = store.GetParametersCount(descriptior);
          DTDefinition def = store.DTEdit.GetDefinition(descriptior);
          int firstColumn;
          int count;
          // When the selection starts inside a multi-column group, only the columns from the
          // selection rightward count: a 3-parameter column starting one Excel column further left
          // yields 2.
          if (col == selection.Column)
          {
            firstColumn = Utilities.ExcelUtilities.GetExcelColumnIndex(ws, store.FirstDTColumn, store.DTEdit, def);
            if (firstColumn != col)
              parameterCount -= col - firstColumn;
          }

          count = Math.Min(parameterCount, itemCount - normalizedItemCount);
          widths.Add(count);
          normalizedItemCount += count;
          col += count;
        }

        _rootNode = CreateDataTree(rows, normalizedItemCount, (int[])widths.ToArray(typeof(int)));
      }
    }

    #region IDTPasteDataProvider Members

    /// <summary>
    /// A null argument asks for the top level, and any object that is not a DataNode has no
    /// children.
    /// </summary>
    public ICollection GetChildren(object obj)
    {
      if (obj == null)
      {
        if (_rootNode == null)
          return null;
        return _rootNode.Nodes;
      }

      DataNode node = obj as DataNode;
      if (node == null)
        return null;
      else
        return node.Nodes;
    }

    public DTDefinition GetDefinition(object obj)
    {
      return null;
    }

    public int GetParameterCount(object obj)
    {
      DataNode node = obj as DataNode;
      if (node == null)
        return 0;
      else
        return node.Values.Length;
    }

    public string GetParameterText(object obj, int index)
    {
      DataNode node = obj as DataNode;
      if (node != null)
      {
        if (index >= node.Values.Length)
        {
          // column for which we have no data
          return string.Empty;
        }
        return node.Values[index];
      }
      return string.Empty;
    }

    public bool IsElseCondition(object obj)
    {
      return false;
    }

    public bool IsEmpty(object obj)
    {
      DataNode node = obj as DataNode;
      if (node != null)
      {
        for (int i = 0; i < node.Values.Length; i++)
        {
          string s = node.Values[i];
          if (!string.IsNullOrEmpty(s))
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Returns the first non-empty value of the group, or an empty string when there is none.
    /// </summary>
    public string GetLocalExpressionText(object obj)
    {
      DataNode node = obj as DataNode;
      if (node != null)
      {
        for (int i = 0; i < node.Values.Length; i++)
        {
          string s = node.Values[i];
          if (!string.IsNullOrEmpty(s))
            return s;
        }
      }
      return string.Empty;
    }

    public IDictionary CopyResources(object srcObj, object destObj, CultureInfo culture)
    {
      return null;
    }

    public IDictionary GetResources(object obj, CultureInfo culture)
    {
      return null;
    }

    #endregion

    /// <summary>
    /// After normalization each row is an array of groups. The first row builds a full chain under
    /// root. Each later row finds its first group that is not all null, climbs from the previous
    /// row's deepest node by columnCount minus that index, and hangs the rest of the row there.
    /// With 3 groups and group 0 null, it climbs 2 levels to the previous row's group-0 node and
    /// adds groups 1 and 2 beneath it.
    /// </summary>
    private static DataNode CreateDataTree(ICollection rows, int columnCount, int[] columnWidths)
    {
      DataNode root = new DataNode(null, null);
      DataNode lastNode = null;
      rows = NormalizeRows(rows, ref columnCount, columnWidths);
      foreach (string[][] rowData in rows)
      {
        if (lastNode == null)
          lastNode = ReadRow(root, rowData, 0);
        else
        {
          // A row whose groups are all null keeps index 0, climbs back to root and starts a new
          // top-level chain.
          int firstAvailableItem = 0;
          for (int i = 0; i < columnCount; i++)
          {
            if (!IsNull(rowData[i]))
            {
              firstAvailableItem = i;
              break;
            }
          }
          DataNode node = lastNode;
          int k = columnCount - firstAvailableItem;
          while (k-- != 0)
          {
            node = node.Parent;
          }
          lastNode = ReadRow(node == null? root: node, rowData, firstAvailableItem);
        }
      }
      return root;
    }

    /// <summary>
    /// Only null entries count, so an empty string makes the group non-null.
    /// </summary>
    private static bool IsNull(string[] rowItem)
    {
      for (int i = 0; i < rowItem.Length; i++)
      {
        if (rowItem[i] != null)
          return false;
      }
      return true;
    }

    private class DataNode
    {
      string[] _values;
      ArrayList _nodes;
      DataNode _parent;

      public DataNode(string[] values, DataNode parent)
      {
        _values = values;
        _parent = parent;
        _nodes = new ArrayList();
      }

      public string[] Values
      {
        get
        {
          return _values;
        }
      }

      public ArrayList Nodes
      {
        get
        {
          return _nodes;
        }
      }

      public DataNode Parent
      {
        get
        {
          return _parent;
        }
      }

    }

    /// <summary>
    /// Adds one node per group from position to the end, each nested under the previous one, and
    /// returns the deepest node, which the next row climbs from.
    /// </summary>
    private static DataNode ReadRow(DataNode parentNode, string[][] row, int position)
    {
      DataNode node = new DataNode(row[position], parentNode);
      parentNode.Nodes.Add(node);
      if (position < row.Length - 1)
      {
        node = ReadRow(node, row, position + 1);
      }
      return node;
    }

    /// <summary>
    /// Splits each flat row into consecutive groups of columnWidths sizes and rewrites columnCount
    /// to the number of groups. If the first width covers all columns, one group of columnCount
    /// items is used. Otherwise widths are summed until they reach columnCount: widths [3, 2] with
    /// 5 columns give 2 groups.
    /// </summary>
    private static ICollection NormalizeRows(ICollection rows, ref int columnCount, int[] columnWidths)
    {
      ArrayList normalizedRows = new ArrayList();
      int activeColumnCount = 0;
      int index;
      if (columnWidths[0] >= columnCount)
      {
        activeColumnCount = 1;
        columnWidths[0] = columnCount;
      }
      else
      {
        for (int i = 0; activeColumnCount < columnWidths.Length && i < columnCount; i += columnWidths[activeColumnCount], activeColumnCount++) ;
      }

      foreach (string[] rowItem in rows)
      {
        string[][] copiedRow = new string[activeColumnCount][];
        index = 0;
        int offset = 0;
        for (; index < activeColumnCount; index++)
        {
          copiedRow[index] = new string[columnWidths[index]];
          // Each row must hold at least the summed widths, or Array.Copy throws.
          Array.Copy(rowItem, offset, copiedRow[index], 0, columnWidths[index]);
          offset += columnWidths[index];
        }
        normalizedRows.Add(copiedRow);
      }
      columnCount = activeColumnCount;
      return normalizedRows;
    }
  }
}
