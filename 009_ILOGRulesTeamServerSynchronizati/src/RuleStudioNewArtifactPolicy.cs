/*
 * Decides where a newly received rule artifact is stored inside a Visual Studio rule project, then
 * creates the container for it. ComputeArtifactContainerDescriptor chooses a file path and
 * container type from the artifact type. CreateNewArtifactContainer turns that descriptor into the
 * matching file object. BRL rules go into the rules file kept on the accessor as NewRulesFile;
 * when none is set, the user picks one from the known .blx files. Decision tables and ruleflows
 * get new .dtx or .rfx files in the project folder, under names that do not clash with existing
 * files.
 */
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization
{
  using System;
  using System.IO;
  using System.Windows.Forms;

  using ILOG.Rules.TeamServer.Synchronization.UI;

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class RuleStudioNewArtifactPolicy : INewArtifactPolicy
  {
    /// <summary>
    /// These are resource keys, not display text; the text is looked up through
    /// TeamServerSynchronizationResources when needed.
    /// </summary>
    private const string _newRulesFilePrompErrorCaption = "RuleStudioNewArtifactPolicy.NewRulesFilePrompErrorCaption";
    private const string _newRulesFilePromptErrorText = "RuleStudioNewArtifactPolicy.NewRulesFilePromptErrorText";
    private const string _noBlxFileError = "RuleStudioNewArtifactPolicy.NoBlxFileError";

    /// <summary>
    /// Candidate .blx files offered in the chooser dialog. If this is null or empty, placing a BRL
    /// rule without a preset rules file throws.
    /// </summary>
    private readonly string[] _blxFiles;

    private readonly IVisualStudioAccessor _visualStudioAccessor;

    [CLSCompliant(false)]
    public RuleStudioNewArtifactPolicy(IVisualStudioAccessor accessor, String []blxFiles)
    {
      _visualStudioAccessor = accessor;
      _blxFiles = blxFiles;
    }
    #region INewArtifactPolicy Members

    public RuleArtifactContainerDescriptor ComputeArtifactContainerDescriptor(RuleArtifactDescriptor descriptor, IRepositoryDriver driver)
    {
      RuleArtifactContainerType containerType = RuleArtifactContainerType.BalArtifactStore;
      String path = null;
      if (descriptor.Type.IsA(ILOG.Rules.Model.RuleArtifactType.BrlRule))
      {
        path = _visualStudioAccessor.NewRulesFile;
        // An empty NewRulesFile means no rules file has been chosen yet. The loop prompts until
        // the user picks one, because a cancelled dialog returns null and the loop asks again.
        if (string.IsNullOrEmpty(path))
        {
          path = null;
          while (path == null)
          {
            // The check runs before every prompt, so with no .blx files the method throws instead
            // of showing the dialog.
            if (_blxFiles == null || _blxFiles.Length == 0)
            {
              throw new TeamServerException(TeamServerSynchronizationResources.GetString(_noBlxFileError));
            }
            path = AskForNewRulesFile();
            // Stores the choice on the accessor, which is the value the check above reads on later
            // calls.
            _visualStudioAccessor.NewRulesFile = path;
          }
        }
      }
      else if (descriptor.Type.IsA(ILOG.Rules.Model.RuleArtifactType.DecisionTable))
      {
        path = GetPath(descriptor, ".dtx");
        containerType = RuleArtifactContainerType.DecisionTableArtifactStore;
      }
      else if (descriptor.Type.IsA(ILOG.Rules.Model.RuleArtifactType.Ruleflow))
      {
        path = GetPath(descriptor, ".rfx");
        containerType = RuleArtifactContainerType.RuleFlowArtifactStore;
      }
      
      // The folder always ends with the driver separator. For example, "C:\Proj\Rules.blx" with
      // separator "\" gives folder "C:\Proj\" and name "Rules.blx".
      string folder = Path.GetDirectoryName(path) + driver.Separator;
      string name = Path.GetFileName(path);
      
      return new RuleArtifactContainerDescriptor(folder, name, containerType);
    }

    /// <summary>
    /// Finds the first name that is free on disk. For name "Discount" and ".dtx", it tries
    /// Discount.dtx, then Discount_1.dtx, Discount_2.dtx and so on. Only existing files are
    /// checked, not names handed out earlier and not yet written.
    /// </summary>
    private string GetPath(RuleArtifactDescriptor descriptor, String extension)
    {
      string path = Path.Combine(_visualStudioAccessor.ProjectFolder, descriptor.Name + extension);
      int i = 1;
      while (File.Exists(path))
      {
        path = Path.Combine(_visualStudioAccessor.ProjectFolder, descriptor.Name + "_" + i + extension);
        i++;
      }
      return path;
    }


    /// <summary>
    /// BAL stores are read from the existing file at FullName through the driver helper. Decision
    /// tables and ruleflows are built new, and CreateContent fills their initial content. The
    /// decision table case needs the manager to be a RuleArtifactFileManager for its business
    /// object model. A type matching no case returns null.
    /// </summary>
    public RuleArtifactContainer CreateNewArtifactContainer(RuleArtifactContainerDescriptor containerDescriptor, RuleArtifactContainerManager manager)
    {
      RuleArtifactContainer fileStore = null;
      switch (containerDescriptor.Type)
      {
        case RuleArtifactContainerType.BalArtifactStore:
          fileStore = RuleStudioRepositoryDriver.CreateRuleArtifactFileFromPath(_visualStudioAccessor, containerDescriptor.FullName, manager.RepositoryDriver.Separator);
          break;
        case RuleArtifactContainerType.DecisionTableArtifactStore:
          fileStore = new DecisionTableArtifactFile(containerDescriptor, ((RuleArtifactFileManager)manager).BusinessObjectModel, _visualStudioAccessor.RuleModel);
          fileStore.CreateContent();
          break;
        case RuleArtifactContainerType.RuleFlowArtifactStore:
          fileStore = new RuleflowArtifactFile(containerDescriptor, _visualStudioAccessor.RuleModel);
          fileStore.CreateContent();
          break;
      }

      return fileStore;
    }

    /// <summary>
    /// Shows the chooser as a modal dialog and returns the chosen file on OK. Otherwise it shows an
    /// error box and returns null, which the caller's loop treats as a reason to ask again.
    /// </summary>
    private String AskForNewRulesFile()
    {
      NewRulesFileChooser fileChooser = new NewRulesFileChooser();
      fileChooser.Initialize(_blxFiles, null);
      fileChooser.ShowDialog();
      String path = null;
      if (fileChooser.DialogResult == DialogResult.OK)
      {
        path = fileChooser.NewRuleFile;
      }
      else
      {
        String caption = TeamServerSynchronizationResources.GetString(_newRulesFilePrompErrorCaption);
        String text = TeamServerSynchronizationResources.GetString(_newRulesFilePromptErrorText);
        MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return path;
    }

    #endregion
  }
}
