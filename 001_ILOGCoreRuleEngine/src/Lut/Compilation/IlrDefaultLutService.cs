/*
 * Adds XML reading and a password-aware check to the compilation service. A table read from XML is
 * parsed into a model by the inherited reader and then compiled with CompileLut, which throws on
 * any compile error.
 */
namespace ILOG.CoreRuleEngine.Lut.Compilation
{

    using System;

    using ILOG.CoreRuleEngine.Bom;

    using ILOG.CoreRuleEngine.Lut.Model;

    using ILOG.CoreRuleEngine.Lut.Runtime;

    using ILOG.CoreRuleEngine.Lut.Service;

    using ILOG.CoreRuleEngine.Util.Resources;

    using IlrResources = ILOG.CoreRuleEngine.Util.Resources.IlrResources;

    using System.ComponentModel;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDefaultLutService : IlrDefaultLutCompilationService, IlrLutService
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDefaultLutService(IlrResources resources)
            : base(resources)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrLookUpTable ReadXmlLut(System.IO.TextReader reader, System.String readerPublicId, IlrObjectModel bom)
        {
            IlrLutModel model = ReadXmlLutModel(reader, readerPublicId, bom);
            return CompileLut(model);
        }

        /// <summary>
        /// Overrides the two-argument Check so that callers get the password the compilation
        /// configuration assigns to the model without passing it themselves.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ILOG.CoreRuleEngine.Base.IlrWarning[] Check(IlrLutModel model, bool checkDatasource)
        {
            return Check(model, checkDatasource, GetCompilationConfiguration().GetPassword(model));
        }
    }
}
