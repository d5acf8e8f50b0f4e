/*
 * Declares an empty marker interface and a companion class of string constants for the XML layer:
 * namespace URIs, attribute names, prefixes, and the error and warning codes passed to the error
 * manager. IlrURLConverter, for example, reports with ERROR_XML_012 together with MSG_ID_PREFIX.
 * Each error and warning code has a value equal to its own name. The members are `const`, so their
 * values are compiled into calling assemblies, and changing a value means rebuilding those callers
 * as well.
 */
using System;
using ILOG.CoreRuleEngine.Base.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml
{
    /// <summary>
    /// Has no members, so implementing it, as IlrMapConverter and IlrURLConverter do, adds nothing
    /// to a class. The constants are reached through IlrXmlBaseConstants_Constants instead.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrXmlBaseConstants
    {
    }

    /// <summary>
    /// Constants.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrXmlBaseConstants_Constants
    {
        /// <summary>
        /// Constant for "http://www.w3.org/2000/10/XMLSchema-instance".
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String XSI_NS = "http://www.w3.org/2000/10/XMLSchema-instance";

        /// <summary>
        /// Constant <code>"xmlns"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String XMLNS_PREFIX = "xmlns";

        /// <summary>
        /// Constant <code>"http://www.w3.org/2000/xmlns/"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String XMLNS_NS = "http://www.w3.org/2000/xmlns/";

        /// <summary>
        /// Constant <code>"xsi"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String XSI_PREFIX = "xsi";

        /// <summary>
        /// Constant <code>"xsi:schemaLocation"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String SCHEMA_LOCATION_ATTRIBUTE = "xsi:schemaLocation";

        /// <summary>
        /// Constant <code>"type"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String TYPE_ATTRIBUTE = "type";

        /// <summary>
        /// Constant <code>"ns"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ROOT_PREFIX = "ns";

        /// <summary>
        /// Constant <code>xml.data</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String MSG_ID_PREFIX = "xml.data";

        /// <summary>
        /// Constant <code>"ERROR_XML_001"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_001 = "ERROR_XML_001";

        /// <summary>
        /// Constant <code>"ERROR_XML_002"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_002 = "ERROR_XML_002";

        /// <summary>
        /// Constant <code>"ERROR_XML_003"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_003 = "ERROR_XML_003";

        /// <summary>
        /// Constant <code>"ERROR_XML_004"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_004 = "ERROR_XML_004";

        /// <summary>
        /// Constant <code>"ERROR_XML_006"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_006 = "ERROR_XML_006";

        /// <summary>
        /// Constant <code>"ERROR_XML_007"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_007 = "ERROR_XML_007";

        /// <summary>
        /// Constant <code>"ERROR_XML_008"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_008 = "ERROR_XML_008";

        /// <summary>
        /// Constant <code>"ERROR_XML_009"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_009 = "ERROR_XML_009";

        /// <summary>
        /// Constant <code>"ERROR_XML_010"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_010 = "ERROR_XML_010";

        /// <summary>
        /// Constant <code>"ERROR_XML_011"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_011 = "ERROR_XML_011";

        /// <summary>
        /// Constant <code>"ERROR_XML_012"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_012 = "ERROR_XML_012";

        /// <summary>
        /// Constant <code>"ERROR_XML_013"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_013 = "ERROR_XML_013";

        /// <summary>
        /// Constant <code>"ERROR_XML_014"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String ERROR_XML_014 = "ERROR_XML_014";

        /// <summary>
        /// Constant <code>"WARNING_XML_001"</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String WARNING_XML_001 = "WARNING_XML_001";
    }
}
