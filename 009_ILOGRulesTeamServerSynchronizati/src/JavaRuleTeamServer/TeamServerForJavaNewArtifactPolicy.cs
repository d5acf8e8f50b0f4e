/*
 * Gives new rule artifacts a container bound to the Java team server driver.
 * CreateNewArtifactContainer builds that container and stores it on the driver, so later
 * ComputeArtifactContainerDescriptor calls return its descriptor instead of null.
 */
using System;

namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
  class TeamServerForJavaNewArtifactPolicy : INewArtifactPolicy
  {
    public TeamServerForJavaNewArtifactPolicy(string projectName)
    {
      ProjectName = projectName;
    }

    internal string ProjectName
    {
      get;
      set;
    }

    public RuleArtifactContainerDescriptor ComputeArtifactContainerDescriptor(RuleArtifactDescriptor descriptor, IRepositoryDriver driver)
    {
      TeamServerForJavaDriver jDriver = (TeamServerForJavaDriver)driver;
      return jDriver.RuleArtifactRTSContainer == null ? null : jDriver.RuleArtifactRTSContainer.Descriptor;
    }

    public RuleArtifactContainer CreateNewArtifactContainer(RuleArtifactContainerDescriptor containerDescriptor, RuleArtifactContainerManager manager)
    {
      TeamServerForJavaDriver driver = (TeamServerForJavaDriver)manager.RepositoryDriver;
      string url = driver.TeamServerUrl.ToString();
      string projectName = url.Substring(url.LastIndexOf(@"/"));
      if (!string.IsNullOrEmpty(driver.DataSourceName))
      {
        projectName = projectName + "?datasource=" + driver.DataSourceName;
      }
      String shortUrl = url.SubstringBeforeLast(@"/");
      // The `as` cast passes null when the manager is not a RuleArtifactRTSSynchroManager.
      RuleArtifactRTSSynchroContainer rtsContainer = new RuleArtifactRTSSynchroContainer(new RuleArtifactContainerDescriptor(shortUrl, projectName, RuleArtifactContainerType.RuleArtifactDBStore, ProjectName),
        manager as RuleArtifactRTSSynchroManager);
      driver.RuleArtifactRTSContainer = rtsContainer;
      return rtsContainer;
    }
  }
}
