namespace ILOG.Rules.Tests
{
    /// <summary>The class imported into a business model by the vocabulary job tests.</summary>
    public class Shopper
    {
        public int Age { get; set; }
        public string Name { get; set; }
        public bool IsMinor { get; set; }
        public bool Vip { get; set; }

        public void AddPoints(int points)
        {
        }
    }
}
