/*
 * Keeps tables of rows in memory, one list of rows per table of a data source model, and exposes
 * them through the table and mutable-table data source interfaces. The constructor builds an empty
 * TableDS for each model table, keyed by table name. AddRow, RemoveRow and the row iterators then
 * look a table up by that name and work on its list of RowDS objects. Each RowDS carries its
 * position in the list, which TableDS keeps in step on add and remove. CreateDataSource fills a
 * new instance by copying the rows of another table data source, and Check validates the model and
 * the cell types.
 */
using System;
using System.ComponentModel;
using System.Collections;
using ILOG.CoreRuleEngine.Base;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Datasource
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrMemTableDataSource : IlrMutableTableDataSource
    {
        /// <summary>
        /// Model given at construction; its tables fix which table names exist in tableDSFromName
        /// and how many cells each new row has.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTableDataSourceModel model;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private String name;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable tableDSFromName;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static String NULL_VALUE = "";
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private sealed class TableDS
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList rows;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrArrayIndexer tableIndexer;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int rowSize;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public TableDS(IlrTableDataSourceModel_Constants.Table table)
            {
                this.rows = new ArrayList();
                this.rowSize = table.GetColumnCount();
                // Names are collected in column order, so the indexer maps each name to the same
                // position the cells array uses.
                String[] names = new String[this.rowSize];
                for (int i = 0; i < this.rowSize; i++)
                {
                    names[i] = table.GetColumn(i).GetName();
                }
                this.tableIndexer = new IlrArrayIndexer(names);
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetRowCount()
            {
                return rows.Count;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrMutableTableDataSource_Constants.MutableRowIterator IterateMutableRows()
            {
                // The iterator shares this list rather than a copy, so rows added or removed
                // through the table while iterating are seen by it.
                return new IlrMemTableDataSource.MutableIteratorDS(this.rows);
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrMutableTableDataSource_Constants.MutableRow AddRow()
            {
                // Cells start as all null, and the index is the position the row is about to take:
                // with 3 rows stored, the new row gets index 3.
                IlrMutableTableDataSource_Constants.MutableRow row = new IlrMemTableDataSource.RowDS(new Object[this.rowSize], tableIndexer, rows.Count);
                this.rows.Add(row);
                return row;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void  RemoveRow(int rowIx)
            {
                // After removal each later row moves up one slot, so its index is decreased to
                // keep index equal to list position. Removing row 2 from rows 0..4 renumbers
                // former rows 3 and 4 to 2 and 3. An index outside 0..Count-1 makes RemoveAt throw
                // ArgumentOutOfRangeException before any renumbering.
                this.rows.RemoveAt(rowIx);
                for (int i = rowIx; i < this.rows.Count; i++)
                {
                    IlrMemTableDataSource.RowDS row = (IlrMemTableDataSource.RowDS) this.rows[i];
                    row.index--;
                }
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrMemTableDataSource(String name, IlrTableDataSourceModel model)
        {
            this.tableDSFromName = new Hashtable();
            this.name = name;
            this.model = model;
            // With a null model no tables are created, so every lookup by table name finds
            // nothing.
            if (model != null)
            {
                IlrTableDataSourceModel_Constants.Table[] tables = model.GetTables();
                for (int i = 0; i < tables.Length; i++)
                {
                    Collections.Put(tableDSFromName, tables[i].GetName(), new IlrMemTableDataSource.TableDS(tables[i]));
                }
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrMemTableDataSource CreateDataSource(IlrTableDataSource dataSource, String dataSourceName)
        {
            // The copy gets the given name and the source's model, then receives the rows table by
            // table.
            IlrMemTableDataSource ds = new IlrMemTableDataSource(dataSourceName, dataSource.GetModel());
            // Remembers whether the source was already connected, so that only a connection opened
            // here is closed again at the end.
            bool tmp = dataSource.IsConnected();
            if (!tmp)
            {
                dataSource.ConnectDevice();
            }
            foreach (IlrTableDataSourceModel_Constants.Table table in dataSource.GetModel().GetTables())
            {
                String tablename = table.GetName();
                IlrTableDataSource_Constants.RowIterator it = dataSource.IterateRows(tablename);
                while (it.HasNext())
                {
                    IlrTableDataSource_Constants.Row row = it.NextRow();
                    // Each source row becomes a new row of the same table. SetCells copies the
                    // source cells into the new row's own array, so the copy holds the same cell
                    // objects but not the source's array. Source rows need at least as many cells
                    // as the model's column count, otherwise Array.Copy throws.
                    IlrMutableTableDataSource_Constants.MutableRow copy = ds.AddRow(tablename);
                    copy.SetCells(row.GetCells());
                }
            }
            if (!tmp)
            {
                dataSource.DisconnectDevice();
            }
            return ds;
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrTableDataSource.GetModel()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrTableDataSourceModel GetModel()
        {
            return model;
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.GetName()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual String GetName()
        {
            return name;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetName(String name)
        {
            this.name = name;
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.ConnectDevice()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ConnectDevice()
        {
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.DisconnectDevice()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void DisconnectDevice()
        {
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.IsConnected()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsConnected()
        {
            // There is no device, so this always returns true, and CreateDataSource never connects
            // or disconnects an instance of this class.
            return true;
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrTableDataSource.IsQuerySupported()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsQuerySupported()
        {
            // Queries are not supported: the query overloads of IterateRows and IterateMutableRows
            // throw NotSupportedException.
            return false;
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrTableDataSource.SynchronizeDevice()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SynchronizeDevice()
        {
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrMutableTableDataSource.IterateMutableRows(String, String)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrMutableTableDataSource_Constants.MutableRowIterator IterateMutableRows(String tableName, String query)
        {
            throw new System.NotSupportedException();
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ConnectDevice(String password)
        {
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrTableDataSource.IterateRows(String, String)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrTableDataSource_Constants.RowIterator IterateRows(String tableName, String query)
        {
            throw new System.NotSupportedException();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrTableDataSource.IterateRows(String)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrTableDataSource_Constants.RowIterator IterateRows(String tableName)
        {
            // Returns the same mutable iterator as IterateMutableRows, which also serves as a
            // plain row iterator; an unknown table name yields null rather than an exception.
            IlrMemTableDataSource.TableDS table = (IlrMemTableDataSource.TableDS) Collections.Get(tableDSFromName, tableName);
            if (table == null)
            {
                return null;
            }
            return table.IterateMutableRows();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrMutableTableDataSource.IterateMutableRows(String)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrMutableTableDataSource_Constants.MutableRowIterator IterateMutableRows(String tableName)
        {
            IlrMemTableDataSource.TableDS table = (IlrMemTableDataSource.TableDS) Collections.Get(tableDSFromName, tableName);
            if (table == null)
            {
                return null;
            }
            return table.IterateMutableRows();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.Check()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrWarning[] Check()
        {
            // Problems from the model check and from each table's cells are collected together. If
            // any error was recorded the resulting exception is thrown, otherwise the warnings are
            // returned.
            IlrDefaultErrorManager errorManager = new IlrDefaultErrorManager();
            IlrDefaultDataSourceModel.CheckModel(this.model, errorManager);
            IlrTableDataSourceModel_Constants.Table[] tables = this.model.GetTables();
            for (int i = 0; i < tables.Length; i++)
            {
                CheckContent(tables[i], errorManager);
            }
            if (errorManager.HasErrors())
            {
                throw errorManager.CreateException();
            }
            return errorManager.GetWarnings();
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CheckContent(IlrTableDataSourceModel_Constants.Table table, IlrErrorManager errorManager)
        {
            // Rows are read from this source's own storage, matched to the model table by name.
            IlrTableDataSource_Constants.RowIterator it = IterateRows(table.GetName());
            IlrTableDataSourceModel_Constants.Column[] columns = table.GetColumns();
            int columnCount = columns.Length;
            try
            {
                while (it.HasNext())
                {
                    IlrTableDataSource_Constants.Row row = it.NextRow();
                    for (int i = 0; i < columnCount; i++)
                    {
                        Object v = row.GetCell(i);
                        // Cells holding the null marker are skipped. A real null in any other cell
                        // is reported as an error, since this source marks missing values with
                        // NULL_VALUE, not null.
                        if (!IsNullValue(v))
                        {
                            if (v == null)
                            {
                                errorManager.AddError("ERROR_DS_007", new String[]{columns[i].GetName(), table.GetName()}, "datasource");
                            }
                            else if ((!IlrUtil.AreSameBoxingType(v.GetType(), columns[i].GetType())) && (!columns[i].GetType().IsAssignableFrom(v.GetType())))
                            {
                                String expected = columns[i].GetType() == null?"null":columns[i].GetType().FullName;
                                errorManager.AddError("ERROR_DS_008", new String[]{columns[i].GetName(), table.GetName(), v.GetType().FullName, expected}, "datasource");
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrMutableTableDataSource.AddRow(String)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrMutableTableDataSource_Constants.MutableRow AddRow(String tableName)
        {
            IlrMemTableDataSource.TableDS table = (IlrMemTableDataSource.TableDS) Collections.Get(tableDSFromName, tableName);
            // An unknown table name gives null instead of a row.
            return table != null?table.AddRow():null;
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrMutableTableDataSource.RemoveRow(String, int)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void  RemoveRow(String tableName, int rowIx)
        {
            IlrMemTableDataSource.TableDS table = (IlrMemTableDataSource.TableDS) Collections.Get(tableDSFromName, tableName);
            // An unknown table name is ignored.
            if (table != null)
            {
                table.RemoveRow(rowIx);
            }
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.GetNullValue()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object GetNullValue()
        {
            return NULL_VALUE;
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.IsNullValue(Object)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsNullValue(Object obj0)
        {
            // Reference comparison, not by string content: the check matches the NULL_VALUE
            // instance itself.
            return obj0 == (Object) NULL_VALUE;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetModel(IlrTableDataSourceModel model)
        {
            // Only the stored model changes. The tables in tableDSFromName keep the layout built
            // in the constructor, while Check then reads rows by the new model's table names.
            this.model = model;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private sealed class MutableIteratorDS : IlrMutableTableDataSource_Constants.MutableRowIterator
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList rows;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int nextIx;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public MutableIteratorDS(ArrayList rows)
            {
                this.rows = rows;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrMutableTableDataSource_Constants.MutableRow NextMutableRow()
            {
                return (IlrMutableTableDataSource_Constants.MutableRow) NextRow();
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool HasNext()
            {
                return nextIx < rows.Count;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrTableDataSource_Constants.Row NextRow()
            {
                // Past the end it returns null instead of throwing, and NextMutableRow then
                // returns null too.
                return (nextIx < rows.Count)?(IlrTableDataSource_Constants.Row) rows[nextIx++]:null;
            }
            
            /// <summary>
            /// Removes the row last returned by NextRow and steps the cursor back by one. Indexes of
            /// the rows that follow are not renumbered here as they are in TableDS.RemoveRow.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Remove()
            {
                // Does nothing before a row has been returned or when the cursor lies beyond the
                // list. Stepping back makes the row that followed the removed one the next one
                // returned.
                if (nextIx > 0 && nextIx <= rows.Count)
                {
                    this.rows.RemoveAt(nextIx - 1);
                    nextIx--;
                }
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrTableDataSource_Constants.Row[] ToRowArray()
            {
                // The array is sized to the whole list, not to the rows left after the cursor.
                IlrTableDataSource_Constants.Row[] rows = new IlrTableDataSource_Constants.Row[this.rows.Count];
                return (IlrTableDataSource_Constants.Row[]) Collections.ToArray(this.rows, (System.Object[]) rows);
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private sealed class RowDS : IlrMutableTableDataSource_Constants.MutableRow
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrArrayIndexer tableIndexer;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal readonly Object[] cells;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int index;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public RowDS(Object[] cells, IlrArrayIndexer tableIndexer, int index)
            {
                this.index = -1;
                this.tableIndexer = tableIndexer;
                this.cells = cells;
                this.index = index;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Object GetCell(String columnName)
            {
                // A column name is turned into a position through the table's shared indexer.
                return cells[tableIndexer.GetIndex(columnName)];
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Object GetCell(int columnIx)
            {
                return cells[columnIx];
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Object[] GetCells()
            {
                // Returns the row's own array, so writing into it changes the row.
                return cells;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void  SetCell(int columnIx, Object value_ren)
            {
                cells[columnIx] = value_ren;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void  SetCell(String columnName, Object value_ren)
            {
                cells[tableIndexer.GetIndex(columnName)] = value_ren;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetIndex()
            {
                return index;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void  SetCells(Object[] sourceCells)
            {
                // Copies exactly as many values as the row has columns. Extra source values are
                // ignored, and a shorter source array makes Array.Copy throw ArgumentException.
                Array.Copy(sourceCells, 0, cells, 0, cells.Length);
            }
        }
    }
}
