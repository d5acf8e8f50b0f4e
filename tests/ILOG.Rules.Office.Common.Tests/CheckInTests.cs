using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Server;
using ILOG.Rules.TeamServers.StandIns;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ILOG.Rules.Office.Common.Tests
{
    /// <summary>Check-in and discard of a rule document on the Java team server stand-in.</summary>
    public class CheckInTests
    {
        /// <summary>
        /// The check-in stores the document under this name in the server's office folder.
        /// </summary>
        private const string Uuid = "8a6e0f52-1c3b-4d2e-b7a9-5e4d3c2b1a01";

        /// <summary>The user types the password given and a comment; once told the password is wrong, cancels.</summary>
        private static User UserTyping(string password)
        {
            return new User(form =>
            {
                // The progress dialog gets nothing typed and is reported with false; every other
                // form gets true.
                if (form is Windows.Forms.ProgressDialog)
                    return false;
                Control[] invalid = form.Controls.Find("_invalidPasswordLabel", true);
                // Cancel is set once the invalid-password label shows. With a wrong password, the
                // second login dialog is therefore cancelled, not retried.
                if (invalid.Length == 1 && invalid[0].Visible)
                    form.DialogResult = DialogResult.Cancel;
                // The search includes nested controls; a form without the field is left unchanged.
                foreach (TextBox box in form.Controls.Find("_passwordTextBox", true))
                    box.Text = password;
                foreach (TextBox box in form.Controls.Find("_commentTextBox", true))
                    box.Text = "Adults are 18.";
                return true;
            });
        }

        private static RsoServerController Controller(TestAddIn addIn, JavaTeamServer server, out string document)
        {
            Excel.Workbook workbook = TestStore.Workbook(addIn, "model.bmx", "data70.xml");
            // The settings part points the document at this server's URL.
            workbook.CustomXMLParts.Add(File.ReadAllText("RuleDocument/settings.xml").Replace("{server}", server.Url));
            // A unique temporary file per run, so runs do not overwrite each other's documents.
            document = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            workbook.SaveAs(document);
            return new TestStore(addIn, workbook.CustomXMLParts).ServerController;
        }

        [Fact]
        public void ChecksInWithACommentAndDiscardsACheckout()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            using (JavaTeamServer server = new JavaTeamServer(root, "rtsAdmin", "secret"))
            using (User user = UserTyping("secret"))
            {
                string document;
                RsoServerController controller = Controller(new TestAddIn(), server, out document);
                Assert.Equal("rtsAdmin", controller.UserName);

                RsoServerRequestResult result = controller.CheckIn(document, true);
                Assert.True(result.Success, result.Message + " " + result.Details);
                Assert.Equal(RsoServerRequest.CheckIn, controller.PerformedRequest);
                string stored = Path.Combine(root, "office", Uuid);
                // The stored file must hold exactly the bytes of the saved document.
                Assert.Equal(File.ReadAllText(document), File.ReadAllText(stored));
                Assert.Equal("Adults are 18.", File.ReadAllText(stored + ".comment"));
                // The login dialog must show the configured user name.
                Assert.Contains(user.Seen, s => s.StartsWith("RsoServerLoginDialog") && s.Contains("rtsAdmin"));
                Assert.Contains(user.Seen, s => s.StartsWith("RsoCheckInCommentDialog"));

                result = controller.DiscardCheckOut(document);
                Assert.True(result.Success, result.Message + " " + result.Details);
                Assert.Equal(RsoServerRequest.DiscardCheckout, controller.PerformedRequest);
            }
        }

        [Fact]
        public void TheLoginDialogReportsABadPassword()
        {
            using (JavaTeamServer server = new JavaTeamServer(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), "rtsAdmin", "secret"))
            using (User user = UserTyping("wrong"))
            {
                string document;
                RsoServerController controller = Controller(new TestAddIn(), server, out document);
                RsoServerRequestResult result = controller.CheckIn(document, false);
                // A cancelled login ends the check-in as cancelled, not as a failure.
                Assert.True(result.Canceled);
                // Exactly two login dialogs: the first with the wrong password, the second
                // reporting it and cancelled.
                Assert.Equal(2, user.Seen.Count(s => s.StartsWith("RsoServerLoginDialog")));
                Assert.NotEqual(RsoServerRequest.CheckIn, controller.PerformedRequest);
            }
        }
    }
}
