namespace Examples
{
    /// <summary>A loan applicant, matched by the rules.</summary>
    public class Applicant
    {
        public Applicant(string name, int age)
        {
            Name = name;
            Age = age;
        }

        public string Name { get; set; }
        public int Age { get; set; }
        public bool Accepted { get; set; }
    }
}
