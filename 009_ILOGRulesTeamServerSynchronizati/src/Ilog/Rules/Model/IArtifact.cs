using System.Xml.Linq;

namespace Ilog.Rules.Model
{
    /// <summary>
    /// An element of a rule project as the Java team server keeps it.
    /// </summary>
    public interface IArtifact
    {
        string Uuid { get; }

        string Name { get; }

        string ProjectName { get; }

        /// <summary>
        /// The dotted name under which the server lists the artifact.
        /// </summary>
        string QualifiedName { get; }

        /// <summary>
        /// The type the server files the artifact under.
        /// </summary>
        string RuleModelType { get; set; }

        /// <summary>
        /// Writes the artifact into a message element.
        /// </summary>
        void WriteTo(XElement element);

        /// <summary>
        /// Reads the artifact from a message element written by WriteTo.
        /// </summary>
        void ReadFrom(XElement element);
    }
}
