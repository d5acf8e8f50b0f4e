using System;
using System.IO;
using ILOG.Rules;

namespace Examples
{
    /// <summary>
    /// Parses a ruleset from rule-language text, runs it on a few applicants and prints what the rules did.
    /// Usage: EngineExample.exe [ruleset file], by default loans.irl beside the program.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "loans.irl");
            RuleSet ruleset = new RuleSet();
            if (!ruleset.ParseFileName(path))
            {
                foreach (string message in ruleset.GetErrorMessages())
                    Console.Error.WriteLine(message);
                return 1;
            }
            RuleEngine engine = new RuleEngine(ruleset);
            engine.TaskStarted += (sender, e) => Console.WriteLine("task " + e.Task.Name + " starts");
            Applicant[] applicants = { new Applicant("Ann", 34), new Applicant("Bob", 15), new Applicant("Eve", 40) };
            foreach (Applicant applicant in applicants)
                engine.Insert(applicant);
            engine.Insert(new Blacklisted("Eve"));
            engine.SetParameterValue("minimumAge", 18);
            int fired = engine.Execute();
            Console.WriteLine(fired + " rules fired, decision: " + engine.GetReturnValues()["decision"]);
            foreach (Applicant applicant in applicants)
                Console.WriteLine(applicant.Name + (applicant.Accepted ? " accepted" : " not accepted"));
            Console.WriteLine(engine.GetWorkingMemorySize() + " objects left in working memory");
            return 0;
        }
    }
}
