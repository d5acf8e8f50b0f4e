namespace ILOG.CoreRuleEngine.Tests
{
    /// <summary>Test data: the class the test rulesets match.</summary>
    public class Person
    {
        public Person(string name, int age)
        {
            Name = name;
            Age = age;
        }

        public string Name { get; set; }
        public int Age { get; set; }
        public bool Accepted { get; set; }
    }
}
