namespace Examples
{
    /// <summary>A customer, classified and priced by the compiled rules.</summary>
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
