namespace ILOG.Rules.Tests
{
    /// <summary>The class of the test rule project's business model (CompilerJobs/customer.bmx).</summary>
    public class Customer
    {
        public Customer(string name, int age)
        {
            Name = name;
            Age = age;
        }

        public string Name { get; set; }
        public int Age { get; set; }
        public string Category { get; set; }
        public int Discount { get; set; }
    }
}
