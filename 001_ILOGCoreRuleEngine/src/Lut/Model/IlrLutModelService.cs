/*
 * Checks look-up table models, reads and writes them as XML, and creates empty table-backed
 * models. Reading needs the object model the table refers to and a public id for the source, with
 * overloads for text readers or byte streams and optionally a data source pool; writing offers the
 * same two sink kinds. Check returns its warnings directly, GetWarnings exposes warnings
 * separately, and further XML converters can be registered with AddXmlConverter.
 */
namespace ILOG.CoreRuleEngine.Lut.Model {
    using System.ComponentModel;
    using System.IO;
    using ILOG.CoreRuleEngine.Base;
    using ILOG.CoreRuleEngine.Base.Xml;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Datasource;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrLutModelService {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrWarning[] Check(IlrLutModel model, bool checkDatasource);

        /// <summary>
        /// Same check as the two-argument overload, with a password supplied alongside the data
        /// source flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrWarning[] Check(IlrLutModel model, bool checkDatasource, string password);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrWarning[] GetWarnings();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddXmlConverter(IlrXmlConverter converter);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutModel ReadXmlLutModel(TextReader reader, string readerPublicId, IlrObjectModel bom);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutModel ReadXmlLutModel(TextReader reader, string readerPublicId, IlrObjectModel bom, IlrDataSourcePool dataSourcePool);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void WriteXmlLutModel(IlrLutModel lutModel, TextWriter writer);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutModel ReadXmlLutModel(Stream stream, string readerPublicId, IlrObjectModel bom);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutModel ReadXmlLutModel(Stream stream, string readerPublicId, IlrObjectModel bom, IlrDataSourcePool dataSourcePool);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void WriteXmlLutModel(IlrLutModel lutModel, Stream os);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrTableLutModel CreateTableLutModel();
    }
}
