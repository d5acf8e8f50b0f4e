using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ILOG.Rules;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Compilers;
using ILOG.Rules.Model;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;

namespace Examples
{
    /// <summary>
    /// Compiles a folder of rule files (a business model .bmx, business rules .brl, decision tables .dtx and
    /// ruleflows .rfx) into a binary ruleset, as the deploy of a rule project does, then loads it and runs it on a
    /// few customers and prints what the rules did.
    /// Usage: CompilerExample.exe [rule folder] [name=number ...], by default the rules folder beside the program;
    /// each name=number (or name=true, name=false) declares a ruleset parameter of type int (or bool) and gives it that value.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rules");
            BomModel bom = new BomModel();
            foreach (string model in Directory.GetFiles(folder, "*.bmx"))
                bom.LoadModel(model);
            RuleModel ruleModel = new RuleModel();
            ruleModel.Parameters.Add(new RuleSetParameter("the customer", typeof(Customer).FullName, RuleSetParameterModes.In));
            string[][] numbers = args.Skip(1).Select(a => a.Split('=')).ToArray();
            foreach (string[] number in numbers)
                ruleModel.Parameters.Add(new RuleSetParameter(number[0], Value(number[1]) is bool ? "bool" : "int", RuleSetParameterModes.In));
            CultureInfo locale = CultureInfo.GetCultureInfo("en-US");
            RuleSetCompiler compiler = new RuleSetCompiler { LoaderEnvironment = new LoaderEnvironment(bom, ruleModel, locale) };
            CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true, OutputTypes = CompilerOutputTypes.Brc };
            string[] files = Directory.GetFiles(folder).Where(f => f.EndsWith(".brl") || f.EndsWith(".dtx") || f.EndsWith(".rfx")).OrderBy(f => f).ToArray();
            Console.WriteLine("compiling " + string.Join(", ", files.Select(Path.GetFileName)));
            CompilerResults results = compiler.Compile(parameters, files);
            foreach (ErrorMessage error in results.Errors)
                Console.Error.WriteLine(error.Severity + ": " + error.MessageText);
            if (results.Failed(parameters))
                return 1;

            RuleSet ruleset = new RuleSet();
            ruleset.LoadBinaryRuleSet(results.CompiledBrc);
            Console.WriteLine("ruleset: rules " + string.Join(", ", ruleset.Rules.Select(r => r.Name)) + "; ruleflows " + string.Join(", ", ruleset.Ruleflows.Select(f => f.Name)));
            RuleEngine engine = new RuleEngine(ruleset);
            engine.Ruleflow = ruleset.Ruleflows.First(f => f.Name == "main");
            engine.TaskStarted += (sender, e) => Console.WriteLine("  task " + e.Task.Name);
            foreach (Customer customer in new[] { new Customer("Ann", 34), new Customer("Bob", 15), new Customer("Eve", 70) })
            {
                Console.WriteLine(customer.Name + ", " + customer.Age + ":");
                engine.SetParameterValue("the_customer", customer);
                foreach (string[] number in numbers)
                    engine.SetParameterValue(IrlUtilities.EncodeRuleSetParameterName(number[0]), Value(number[1]));
                int fired = engine.Execute();
                Console.WriteLine("  " + fired + " rules fired: " + customer.Category + ", discount " + customer.Discount + "%");
                engine.Reset();
            }
            return 0;
        }

        private static object Value(string text)
        {
            bool flag;
            return bool.TryParse(text, out flag) ? (object)flag : int.Parse(text);
        }
    }
}
