namespace ILOG.Rules.TeamServer.Synchronization.Tests
{
    /// <summary>The class of the test rule project's business model (Data/customer.bmx).</summary>
    public class Customer
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public string Category { get; set; }
        public int Discount { get; set; }
    }
}
