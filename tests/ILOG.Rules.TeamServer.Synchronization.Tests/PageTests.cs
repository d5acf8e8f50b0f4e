using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ILOG.Rules.Model;
using ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer;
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
                // The image list is private and read by reflection; if the field is renamed,
                // GetValue fails with a null reference.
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
                // A null summary counts as valid, the same as an empty one.
                Assert.Equal("", fields.GetValidationSummary() ?? "");
                // A port above 65535 is out of range. The fields read the shared factory when
                // validating, so they need no new initialization.
                factory.SiteUrl = "http://127.0.0.1:99999/sites/rules/";
                Assert.NotEmpty(fields.GetValidationSummary());
            }
        }
   
        [Fact]
        public void TheJavaConnectionPageTakesValidEntriesAndRefusesAMissingUser()
        {
            JavaRuleTeamServerDriverFactory factory = (JavaRuleTeamServerDriverFactory)TeamServerDriverFactoryRegister.Instance[JavaRuleTeamServerDriverFactory.ReferenceName];
            factory.Parameters[JavaRuleTeamServerDriverFactory.TeamServerURLParameter] = "http://127.0.0.1:8080/teamserver";
            factory.Parameters[JavaRuleTeamServerDriverFactory.DataSourceParameter] = "jdbc/ilogDataSource";
            factory.Parameters[JavaRuleTeamServerDriverFactory.UserNameParameter] = "alice";
            factory.Parameters[JavaRuleTeamServerDriverFactory.PasswordParameter] = "secret";
            factory.Parameters[JavaRuleTeamServerDriverFactory.ProjectNameParameter] = "customers";
            using (Form form = new Form())
            using (ConnectionControl page = new ConnectionControl())
            using (Timer answer = new Timer { Interval = 200 })
            {
                // The page shows what it refuses in a message box, which the user closes.
                answer.Tick += delegate { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().DeclaringType == typeof(MessageBox)).ToList()) box.Close(); };
                // Started before the page acts: a refusal opens a modal box, and this timer closes
                // it every 200 ms from that box's message loop.
                answer.Start();
                page.Initialize(SynchronizeOperation.Publish);
                page.InitializeSpecificFields(factory, "customers");
                form.Controls.Add(page);
                form.Show();
                Assert.True(page.ValidatePage("Publish", new RuleModel()));
                // Declared null first so the lambda can call itself.
                Func<Control, IEnumerable<Control>> all = null;
                all = control => control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(all(child)));
                // Exactly one text box may hold the user name set on the factory.
                TextBox user = all(page).OfType<TextBox>().Single(box => box.Text == "alice");
                user.Text = "";
                // An empty user name fails validation.
                Assert.False(page.ValidatePage("Publish", new RuleModel()));
            }
        }
    }
}
