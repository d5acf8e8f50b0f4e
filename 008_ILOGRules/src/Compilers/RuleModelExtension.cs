/*
 * Pairs one string with a tag saying whether it is a file name or inline XML. The constructor is
 * private, so instances come only from the two factory methods.
 */
namespace ILOG.Rules.Compilers
{
    public class RuleModelExtension
    {
        private RuleModelExtension() { }

        public static RuleModelExtension FromFile(string filename)
        {
            return new RuleModelExtension { Data = filename, ExtensionType = RuleModelExtensionType.File };
        }

        public static RuleModelExtension FromXml(string xmlData)
        {
            return new RuleModelExtension { Data = xmlData, ExtensionType = RuleModelExtensionType.Xml };
        }

        public RuleModelExtensionType ExtensionType { get; private set; }

        public string Data { get; private set; }
    }
}
