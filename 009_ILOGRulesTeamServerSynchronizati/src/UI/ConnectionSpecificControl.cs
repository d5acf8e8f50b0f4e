/*
 * A base panel for team-server-specific connection settings. The host sets Factory and
 * ProjectName; subclasses call RaiseTeamServerNameModifiedEvent to pass a new server name to
 * subscribers, and override GetValidationSummary, which is empty here.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization.UI
{
  /// <summary>
  /// Abstract class for teamServer specific controls
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public partial class ConnectionSpecificControl : UserControl
  {
    public delegate void TeamServerNameModifiedCB(object sender, string newTeamServerName);

    public event TeamServerNameModifiedCB OnTeamServerNameModified;

    public ConnectionSpecificControl()
    {
      InitializeComponent();
    }

    public TeamServerDriverFactory Factory { get; set; }

    public string ProjectName { get; set; }

    public void RaiseTeamServerNameModifiedEvent(object sender, string newTeamServerName)
    {
      // With no subscribers the event is null, so the check skips the call.
      if (OnTeamServerNameModified != null)
      {
        OnTeamServerNameModified(sender, newTeamServerName);
      }
    }

    public virtual String GetValidationSummary()
    {
      return string.Empty;
    }
  }
}
