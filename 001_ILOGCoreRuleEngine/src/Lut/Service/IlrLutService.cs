/*
 * Joins model handling and compilation in one service and adds a call that reads XML straight into
 * a runtime look-up table.
 */
namespace ILOG.CoreRuleEngine.Lut.Service {
    using System.ComponentModel;
    using System.IO;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Lut.Compilation;
    using ILOG.CoreRuleEngine.Lut.Model;
    using ILOG.CoreRuleEngine.Lut.Runtime;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrLutService : IlrLutModelService, IlrLutCompilationService {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLookUpTable ReadXmlLut(TextReader reader, string readerPublicId, IlrObjectModel bom);
    }
}
