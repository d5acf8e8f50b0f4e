/*
 * Defines the names used to read and write data source pool XML: plain strings are unqualified
 * element and attribute local names, while each IlrQName pairs the datasource namespace with a
 * local name. Each qualified name comes as an ELEMENT and TYPE pair built from identical
 * arguments, so a converter's element name and its XML type name carry the same namespace and
 * local part. The converters in IlrXmlPoolConverters read these values through this class name,
 * because the marker interface they implement has no members.
 */
using System;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Base.Xml;

namespace ILOG.CoreRuleEngine.Datasource
{
    /// <summary>
    /// Marker interface with no members; the values are held in IlrXmlDSConstants_Constants.
    /// </summary>
    public interface IlrXmlDSConstants
    {
    }

    /// <summary>
    /// Every member is a const string or a static readonly IlrQName, so the class holds no
    /// per-instance state; the IlrQName values are created once, when the type is initialized.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrXmlDSConstants_Constants {
    /// <summary>
    /// These plain strings carry no namespace, unlike the IlrQName fields further down.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	 public const System.String NAME_ATTRIBUTE = "name";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String TYPE_ATTRIBUTE = "type";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String MODEL_ELEMENT = "model";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String CLASS_ATTRIBUTE = "class";
    /// <summary>
    /// Being a const, this value is fixed at compile time, so the static readonly IlrQName fields
    /// that use it get it regardless of where it sits among the fields.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const System.String DATASOURCE_NS = "http://schemas.ilog.com/JRules/1.0/datasource";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String TYPE_ELEMENT = "type";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ROW_ELEMENT = "row";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String CELL_ELEMENT = "cell";

        /// <summary>
        /// The element and type names for the in-memory data source are built from the same
        /// namespace and local name.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName MEM_DATASOURCE_ELEMENT = new IlrQName(DATASOURCE_NS, "memDataSource");
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName MEM_DATASOURCE_TYPE = new IlrQName(DATASOURCE_NS, "memDataSource");
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String TABLES_ELEMENT = "tables";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String TABLE_ELEMENT = "table";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String COLUMNS_ELEMENT = "columns";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String COLUMN_ELEMENT = "column";

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String PROPERTY_ELEMENT = "property";
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const System.String KEY_ATTRIBUTE = "key";
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String VALUE_ATTRIBUTE = "value";
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName PROPERTIES_ELEMENT = new IlrQName(DATASOURCE_NS, "properties");
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName PROPERTIES_TYPE = new IlrQName(DATASOURCE_NS, "properties");

		/// <summary>
		/// This is not an XML name: DSProxyConverter uses it as the key for looking up the pool in
		/// the unmarshalling context, and as the only error argument when no pool is found there.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String DS_POOL_CONTEXT_KEY = "dataSourcePool";
        /// <summary>
        /// These are the qualified names for a pool-backed table data source proxy, returned by
        /// DSProxyConverter from GetXmlElement and GetXmlType.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName TABLEDS_PROXY_ELEMENT = new IlrQName(DATASOURCE_NS, "tableDataSourceProxy");
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName TABLEDS_PROXY_TYPE = new IlrQName(DATASOURCE_NS, "tableDataSourceProxy");
        /// <summary>
        /// These are the qualified names under which DSDefaultKeyConverter writes and reads
        /// IlrDefaultDataSourcePool.DefaultKey values.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName TABLEDS_DEFAULT_KEY_ELEMENT = new IlrQName(DATASOURCE_NS, "dsDefaultKey");
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName TABLEDS_DEFAULT_KEY_TYPE = new IlrQName(DATASOURCE_NS, "dsDefaultKey");
		
		/// <summary>
		/// This is the unqualified local name of each child of a default pool element;
		/// DefaultDSPoolConverter creates one such element per data source and finds them again by
		/// this name.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String POOL_ENTRY_ELEMENT = "entry";
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName DEFAULT_MODEL_ELEMENT = new IlrQName(DATASOURCE_NS, "defaultModel");
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName DEFAULT_MODEL_TYPE = new IlrQName(DATASOURCE_NS, "defaultModel");
        /// <summary>
        /// The local part here is a schema file path rather than an element name; all three
        /// converters return this value from GetSchemaLocation.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName SCHEMA_LOCATION_QNAME = new IlrQName(DATASOURCE_NS, "ilog/rules/schemas/1/datasource.xsd");
        /// <summary>
        /// These are the qualified names for a whole default pool, handled by
        /// DefaultDSPoolConverter.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName DEFAULT_DS_POOL_ELEMENT = new IlrQName(DATASOURCE_NS, "defaultDataSourcePool");
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly IlrQName DEFAULT_DS_POOL_TYPE = new IlrQName(DATASOURCE_NS, "defaultDataSourcePool");
	}
}
