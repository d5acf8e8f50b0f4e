using System;
using System.IO;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Lut.Service;
using ILOG.Rules;

namespace Examples
{
    /// <summary>
    /// Parses a ruleset from rule-language text, runs it on a few applicants and prints what the rules did.
    /// Usage: EngineExample.exe [ruleset file [lookup table file]...], by default loans.irl beside the program. A lookup
    /// table file holds a table model in its XML form; the rules call the table as a function of its name.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "loans.irl");
            RuleSet ruleset = new RuleSet();
            IlrRulesetFactory tables = new IlrRulesetFactory(ruleset.GetReflect());
            for (int i = 1; i < args.Length; i++)
            {
                using (StreamReader reader = new StreamReader(args[i]))
                {
                    IlrLutModel table = IlrLutServiceProvider.CreateModelService(null).ReadXmlLutModel(reader, args[i], ruleset.GetReflect());
                    tables.AddFunction(new IlrFunctionFactory(ruleset.GetReflect(), tables.GetDefaultPackage(), table.GetName(), table));
                }
            }
            if ((args.Length > 1 && !ruleset.ParseFactory(tables)) || !ruleset.ParseFileName(path))
            {
                foreach (string message in ruleset.GetErrorMessages())
                    Console.Error.WriteLine(message);
                return 1;
            }
            RuleEngine engine = new RuleEngine(ruleset);
            engine.TaskStarted += (sender, e) => Console.WriteLine("task " + e.Task.Name + " starts");
            engine.TaskEnded += (sender, e) => Console.WriteLine("task " + e.Task.Name + " ends");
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
