namespace Ilog.Rules.Model.Impl
{
    /// <summary>
    /// A ruleset parameter: direction, initial value, name, type and the words that name it.
    /// </summary>
    public class RulesetParameter : IRulesetParameter
    {
        public RulesetParameter(string direction, object initialValue, string name, string type, string verbalization)
        {
            Direction = direction;
            InitialValue = initialValue;
            Name = name;
            Type = type;
            Verbalization = verbalization;
        }

        public string Direction { get; private set; }

        public object InitialValue { get; private set; }

        public string Name { get; private set; }

        public string Type { get; private set; }

        public string Verbalization { get; private set; }
    }
}
