using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Ilog.Rules.Model.Signature;

namespace Ilog.Rules.Synchronization
{
    /// <summary>
    /// Chooses the artifacts of a list of signatures.
    /// </summary>
    public class ExplicitSelector : IArtifactsSelector
    {
        private readonly List<IArtifactSignature> _signatures;

        public ExplicitSelector(List<IArtifactSignature> signatures)
        {
            _signatures = signatures;
        }

        public void WriteTo(XElement request)
        {
            // Elements take the request's namespace so they sit among its own. A missing project
            // becomes an empty string because XAttribute rejects null.
            request.Add(_signatures.Select(s => new XElement(request.Name.Namespace + "Signature",
                new XAttribute("Uuid", s.Uuid), new XAttribute("Project", s.ProjectName ?? ""))));
        }
    }
}
