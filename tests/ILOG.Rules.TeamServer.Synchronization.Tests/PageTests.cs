using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ILOG.Rules.TeamServer.Synchronization.UI;
using ILOG.Rules.TeamServer.Synchronization.WSSTeamServer;
using Xunit;

namespace ILOG.Rules.TeamServer.Synchronization.Tests
{
    /// <summary>
    /// The pages of the synchronization wizard open (under Xvfb) with their fields.
    /// </summary>
    public class PageTests
    {
        [Fact]
        public void TheActionPageShowsTheRuleStatusIcons()
        {
            using (SynchronizationActionControl page = new SynchronizationActionControl())
            {
                ImageList icons = (ImageList)typeof(SynchronizationActionControl).GetField("_ruleStateImageList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                // The icon strip is 128 by 16: eight icons of 16 by 16.
                Assert.Equal(8, icons.Images.Count);
                Assert.Equal(16, icons.ImageSize.Width);
            }
        }

        [Fact]
        public void TheConnectionPageRefusesAWrongSiteAddress()
        {
            WindowsSharePointServicesDriverFactory factory = (WindowsSharePointServicesDriverFactory)TeamServerDriverFactoryRegister.Instance[WindowsSharePointServicesDriverFactory.ReferenceName];
            factory.SiteUrl = "http://127.0.0.1:8080/sites/rules/";
            factory.DocumentLibrary = "Rules";
            using (Form form = new Form())
            using (ConnectionControl page = new ConnectionControl())
            {
                page.Initialize(SynchronizeOperation.Publish);
                page.InitializeSpecificFields(factory, "customers");
                form.Controls.Add(page);
                form.Show();
                // The channel's fields come after the hidden placeholder that gives their bounds.
                ConnectionSpecificControl fields = page.Controls.OfType<ConnectionSpecificControl>().Last();
                Assert.Equal("", fields.GetValidationSummary() ?? "");
                factory.SiteUrl = "http://127.0.0.1:99999/sites/rules/";
                Assert.NotEmpty(fields.GetValidationSummary());
            }
        }
    }
}
