/*
 * Menu command whose status handler runs every time OleStatus is read, so the handler can set
 * Enabled, Checked or Visible just before the base class reports them.
 */
namespace ILOG.Rules.Office.Word.Forms.Ruleflow {
    internal class StatusMenuCommand : System.ComponentModel.Design.MenuCommand {
        readonly System.EventHandler _statusHandler;

        public StatusMenuCommand(System.EventHandler handler, System.EventHandler statusHandler, System.ComponentModel.Design.CommandID command)
            : base(handler, command) {
            _statusHandler = statusHandler;
        }

        public void UpdateStatus() {
            if (_statusHandler != null) _statusHandler(this, System.EventArgs.Empty);
        }

        public override int OleStatus {
            get {
                UpdateStatus();
                return base.OleStatus;
            }
        }

    }
}
