using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.TeamServer;
using Xunit;

namespace ILOG.Rules.TeamServer.Tests
{
    /// <summary>
    /// Project artifact files: the picture of a ruleflow, and .rfx and .blx files read,
    /// duplicated, deactivated and saved.
    /// </summary>
    public class ArtifactFileTests
    {
        /// <summary>
        /// The ruleflow root and everything under it without its own xmlns take this namespace. The
        /// saved file is checked against it after a save.
        /// </summary>
        internal const string RfxNamespace = "http://schemas.ilog.com/Rules/7.0/Ruleflow";
        internal const string PropertiesNamespace = "http://schemas.ilog.com/Rules/1.1/Properties";

        /// <summary>
        /// A ruleflow start → rule task (selecting no rule) → stop, without diagram data.
        /// </summary>
        internal static XmlDocument Ruleflow(string uuid, string name)
        {
            XmlDocument document = new XmlDocument();
            // The uuid and name are pasted into the markup unescaped, so callers must pass text
            // without XML markup characters.
            document.LoadXml("<Ruleflow xmlns='" + RfxNamespace + "'><Properties><Uuid xmlns='" + PropertiesNamespace + "'>" + uuid
                + "</Uuid><Name xmlns='" + PropertiesNamespace + "'>" + name + "</Name><Locale xmlns='" + PropertiesNamespace + "'>en_US</Locale></Properties>"
                + "<Body><TaskList><StartTask Identifier='start'/><RuleTask Identifier='check'/><StopTask Identifier='stop'/></TaskList>"
                + "<NodeList><TaskNode Identifier='n1' Task='start'/><TaskNode Identifier='n2' Task='check'/><TaskNode Identifier='n3' Task='stop'/></NodeList>"
                + "<TransitionList><Transition Identifier='t1' Source='n1' Target='n2'/><Transition Identifier='t2' Source='n2' Target='n3'/></TransitionList>"
                + "</Body></Ruleflow>");
            return document;
        }

        [Fact]
        public void RuleflowPictureShowsItsNodesAndErrors()
        {
            RuleModel model = new RuleModel();
            RuleParser parser = RuleParser.Create(new BomModel(), model, CultureInfo.GetCultureInfo("en-US"));
            XmlElement ruleflow = Ruleflow("6a3e0c1e-0b0b-4c1a-9d7e-1f2a3b4c5d6e", "flow").DocumentElement;

            using (RuleflowEditor editor = new RuleflowEditor { RuleModel = model, Parser = parser })
            {
                editor.LoadDocument(ruleflow);
                Assert.Equal(3, editor.Elements.OfType<RuleflowSymbol>().Count());
                Assert.Equal(2, editor.Elements.OfType<Transition>().Count());
                // Laid out top to bottom, since the document has no rectangles.
                RuleflowSymbol start = (RuleflowSymbol)editor.GetElementFromOrigin("n1");
                RuleflowSymbol stop = (RuleflowSymbol)editor.GetElementFromOrigin("n3");
                Assert.True(start.Bounds.Bottom < stop.Bounds.Y);
                // Errors are read only after Validate(true) has run on the loaded document.
                editor.Validate(true);
                // The empty rule task is reported on its node.
                Assert.Same(editor.GetElementFromOrigin("n2"), editor.GetElementFromOrigin("check"));
                Assert.NotEmpty(((IRuleflowElement)editor.GetElementFromOrigin("check")).GetErrors());
                Assert.Empty(start.GetErrors());
            }

            // The image is made straight from the XML element, apart from the editor disposed
            // above.
            using (Bitmap picture = (Bitmap)RuleFlowUtilities.GetRuleFlowImage(ruleflow, 20, 20, model, parser))
            {
                // Loose bounds only: three nodes stacked top to bottom make the picture taller
                // than it is wide.
                Assert.True(picture.Width > 40 && picture.Height > 100);
                bool drawn = false;
                for (int x = 0; x < picture.Width && !drawn; x++)
                    for (int y = 0; y < picture.Height && !drawn; y++)
                        drawn = picture.GetPixel(x, y).ToArgb() != Color.White.ToArgb();
                Assert.True(drawn);
            }
        }

        [Fact]
        public void RuleflowFileIsReadDuplicatedDeactivatedAndSaved()
        {
            // A random folder per run keeps "flow.rfx" from meeting a file left by an earlier run.
            // The trailing separator goes with the folder handed to the artifact file below.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "flow.rfx");
            Ruleflow("0c5e8d52-3f7e-4f33-9c3c-2a1b0e9d8c7f", "flow").Save(path);
            RuleModel model = new RuleModel();
            // The model loads the artifact before the file is built, so the Active checks through
            // model.AllArtifacts find it by uuid.
            model.LoadRuleArtifacts(path);
            XmlDocument content = new XmlDocument();
            content.Load(path);

            RuleflowArtifactFile file = new RuleflowArtifactFile("flow.rfx", folder, model, content);
            Assert.Equal(1, file.Count);
            RuleArtifact flow = file.GetRuleArtifact(0);
            Assert.Equal("flow", flow.Name);

            // A duplicate gets a new uuid and a different name, and starts inactive.
            RuleArtifact copy = file.Duplicate(flow.Descriptor, flow.CopyContent());
            Assert.NotEqual(flow.Uuid, copy.Uuid);
            Assert.NotEqual("flow", copy.Name);
            Assert.Equal(false, model.AllArtifacts[copy.Uuid].Properties["Active", PropertiesNamespace]);

            // Deactivation is seen in the model's properties, not in the returned file.
            file.Deactivate(flow.Descriptor, 3);
            Assert.Equal(false, model.AllArtifacts[flow.Uuid].Properties["Active", PropertiesNamespace]);

            // Saving must give well-formed XML whose root is still a Ruleflow in the ruleflow
            // namespace.
            StringWriter output = new StringWriter();
            file.Save(output);
            XmlDocument saved = new XmlDocument();
            saved.LoadXml(output.ToString());
            Assert.Equal("Ruleflow", saved.DocumentElement.LocalName);
            Assert.Equal(RfxNamespace, saved.DocumentElement.NamespaceURI);
        }
    

        [Fact]
        public void DecisionTableFileIsSavedWithItsContent()
        {
            RuleModel model = new RuleModel();
            ILOG.Rules.Dtx.DTDocument content = ILOG.Rules.Dtx.DTDocument.CreateEmptyDocument(new ILOG.Rules.Dtx.DTEnvironment(new BomModel(), model));
            ILOG.Rules.Dtx.DTUtilities.FillEmptyDTDocument(content, 3, 2, 5);
            // The name is set before the document is saved and loaded into the model, so the model
            // and the file see the same name.
            content.DocumentElement["Properties"]["Name", PropertiesNamespace].InnerText = "prices";
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dtx");
            content.Save(path);
            model.LoadRuleArtifacts(path);

            DecisionTableArtifactFile file = new DecisionTableArtifactFile("prices.dtx", Path.GetTempPath(), model, new BomModel(), content);
            StringWriter output = new StringWriter();
            file.Save(output);
            // The name must come out as element text in the saved table.
            Assert.Contains(">prices<", output.ToString());
        }

        [Fact]
        public void RuleFileIsReadDuplicatedDeactivatedAndSaved()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "rules.blx");
            // The rule sits in the default namespace with no prefix. This is what lets
            // GetElementsByTagName("Rule") below match it by plain name.
            File.WriteAllText(path, "<?xml version='1.0'?><Rules xmlns='http://schemas.ilog.com/Rules/7.0/RuleLanguage'>"
                + "<Rule><Properties><Uuid xmlns='" + PropertiesNamespace + "'>3d1c9a7e-2b4f-4d8a-9e6c-5a7b8c9d0e1f</Uuid><Name xmlns='" + PropertiesNamespace + "'>discount</Name></Properties><Body>if true then</Body></Rule>"
                + "</Rules>");
            RuleModel model = new RuleModel();
            model.LoadRuleArtifacts(path);
            XmlDocument content = new XmlDocument();
            content.Load(path);

            BalArtifactFile file = new BalArtifactFile("rules.blx", folder, model, content, true);
            Assert.Equal(1, file.Count);
            RuleArtifact rule = file.GetRuleArtifact(0);
            Assert.Equal("discount", rule.Name);

            // Unlike the ruleflow case, the copy is added to the same file, so the count goes from
            // 1 to 2.
            RuleArtifact copy = file.Duplicate(rule.Descriptor, rule.CopyContent());
            Assert.Equal(2, file.Count);
            Assert.NotEqual(rule.Uuid, copy.Uuid);
            file.Deactivate(rule.Descriptor, 1);
            Assert.Equal(false, model.AllArtifacts[rule.Uuid].Properties["Active", PropertiesNamespace]);

            StringWriter output = new StringWriter();
            file.Save(output);
            XmlDocument saved = new XmlDocument();
            saved.LoadXml(output.ToString());
            // Both the original and its copy must survive the save, and the copy under its new
            // uuid.
            Assert.Equal(2, saved.GetElementsByTagName("Rule").Count);
            Assert.Contains(copy.Uuid.ToString(), output.ToString());
        }
    }
}
