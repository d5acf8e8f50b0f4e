/*
 * Policy for new artifacts: it derives a container descriptor from an artifact descriptor and a
 * driver, and then creates the container from that descriptor.
 */
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INewArtifactPolicy
    {
        RuleArtifactContainerDescriptor ComputeArtifactContainerDescriptor(RuleArtifactDescriptor descriptor, IRepositoryDriver driver);
        RuleArtifactContainer CreateNewArtifactContainer(RuleArtifactContainerDescriptor containerDescriptor, RuleArtifactContainerManager manager);
    }
}
