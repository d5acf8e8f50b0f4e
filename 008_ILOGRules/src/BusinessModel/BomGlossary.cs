using ILOG.Rules.Vocabulary;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Glossary associated with a BOM model.
    /// </summary>
    public class BomGlossary : Glossary
    {
        /// <summary>
        /// The model.
        /// </summary>
        public BomModel BomModel { get; internal set; }
    }
}
