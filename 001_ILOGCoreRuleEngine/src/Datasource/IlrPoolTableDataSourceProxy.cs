/*
 * Stands in for a table data source held in a pool, identified by a key. Each call first resolves
 * the key through the pool in GetDataSource and then forwards to the data source found. No data
 * source reference is kept, so every call reaches whatever the pool returns for the key at that
 * moment. A missing entry, or one that is not a table data source, makes the call throw
 * IlrInvalidDataSourceException before anything is forwarded.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Datasource
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrPoolTableDataSourceProxy :IlrTableDataSource
    {
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrDataSourcePool_Constants.Key key;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrDataSourcePool dataSourcePool;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPoolTableDataSourceProxy(IlrDataSourcePool_Constants.Key key, IlrDataSourcePool dataSourcePool)
        {
            this.key = key;
            this.dataSourcePool = dataSourcePool;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTableDataSource GetDataSource()
        {
            // The key is resolved again on each call. A sequence such as ConnectDevice followed by
            // IterateRows resolves it twice and reaches the same object only if the pool still
            // returns it.
            IlrDataSource dataSource = dataSourcePool.GetDataSource(key);
            if (dataSource == null)
            {
                // Both failures put the key, through its string conversion, into the message.
                throw new IlrInvalidDataSourceException("No such datasource with key " + key);
            }
            if (dataSource is IlrTableDataSource)
            {
                return (IlrTableDataSource) dataSource;
            }
            throw new IlrInvalidDataSourceException("Bad data source type " + key);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDataSourcePool_Constants.Key GetKey()
        {
            return this.key;
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.Check()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual ILOG.CoreRuleEngine.Base.IlrWarning[] Check()
        {
            return GetDataSource().Check();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.ConnectDevice()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ConnectDevice()
        {
            // Connection state lives in the pooled data source, not in this proxy.
            GetDataSource().ConnectDevice();
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ConnectDevice(string password)
        {
            GetDataSource().ConnectDevice(password);
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.DisconnectDevice()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void DisconnectDevice()
        {
            GetDataSource().DisconnectDevice();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.GetName()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string GetName()
        {
            return GetDataSource().GetName();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.GetNullValue()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual object GetNullValue()
        {
            return GetDataSource().GetNullValue();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.IsConnected()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsConnected()
        {
            return GetDataSource().IsConnected();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrDataSource.IsNullValue(Object)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsNullValue(object obj0)
        {
            return GetDataSource().IsNullValue(obj0);
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrTableDataSource.IsQuerySupported()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsQuerySupported()
        {
            return GetDataSource().IsQuerySupported();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrTableDataSource.GetModel()">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrTableDataSourceModel GetModel()
        {
            return GetDataSource().GetModel();
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrTableDataSource.IterateRows(String, String)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrTableDataSource_Constants.RowIterator IterateRows(string tableName, string query)
        {
            // Query support and its errors come from the pooled data source unchanged, for example
            // NotSupportedException from IlrMemTableDataSource.
            return GetDataSource().IterateRows(tableName, query);
        }
        
        /// <seealso cref="ILOG.CoreRuleEngine.Datasource.IlrTableDataSource.IterateRows(String)">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrTableDataSource_Constants.RowIterator IterateRows(string tableName)
        {
            return GetDataSource().IterateRows(tableName);
        }
    }
}
