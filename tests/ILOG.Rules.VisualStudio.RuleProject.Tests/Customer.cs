namespace ILOG.Rules.Tests
{
	/// <summary>The class of the business model the test rule projects share (CompilerJobs/customer.bmx of ILOG.Rules.Tests).</summary>
	public class Customer
	{
		public string Name { get; set; }
		public int Age { get; set; }
		public string Category { get; set; }
		public int Discount { get; set; }
	}
}
