using System.Xml.Linq;

namespace Ilog.Rules.Synchronization
{
    /// <summary>
    /// Chooses the artifacts a request is about.
    /// </summary>
    public interface IArtifactsSelector
    {
        /// <summary>
        /// Writes the choice into the request element.
        /// </summary>
        void WriteTo(XElement request);
    }
}
