using System.Xml.Linq;

namespace Ilog.Rules.Synchronization
{
    /// <summary>
    /// Chooses every artifact of a project.
    /// </summary>
    public class ProjectSelector : IArtifactsSelector
    {
        private readonly string _projectName;

        public ProjectSelector(string projectName)
        {
            _projectName = projectName;
        }

        public void WriteTo(XElement request)
        {
            // A null project name throws here, since XAttribute rejects null.
            request.Add(new XElement(request.Name.Namespace + "Project", new XAttribute("Name", _projectName)));
        }
    }
}
