using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Ilog.Rules.Model.Impl;

namespace Ilog.Rules.Model
{
    /// <summary>
    /// The description of a rule project: its ruleset parameters.
    /// </summary>
    public class RuleProjectInfo : ArtifactImpl
    {
        private readonly List<IRulesetParameter> _parameters = new List<IRulesetParameter>();

        public List<IRulesetParameter> Parameters
        {
            get { return _parameters; }
        }

        protected override void WriteContent(XElement element)
        {
            // XAttribute rejects null, so every parameter needs a Direction, a Name and a Type.
            element.Add(_parameters.Select(p => new XElement("Parameter", new XAttribute("Direction", p.Direction),
                new XAttribute("Name", p.Name), new XAttribute("Type", p.Type))));
        }

        protected override void ReadContent(XElement element)
        {
            // This appends to the existing list, so reading twice doubles it. Name fills two
            // constructor arguments, and the second argument is null.
            _parameters.AddRange(element.Elements("Parameter").Select(p => (IRulesetParameter)new RulesetParameter(
                (string)p.Attribute("Direction"), null, (string)p.Attribute("Name"), (string)p.Attribute("Type"), (string)p.Attribute("Name"))));
        }
    }
}
