namespace Examples
{
    /// <summary>A name that no rule may accept.</summary>
    public class Blacklisted
    {
        public Blacklisted(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
