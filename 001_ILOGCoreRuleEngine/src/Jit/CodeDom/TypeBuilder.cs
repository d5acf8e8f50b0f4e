#define J2CS
using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.IO;
using System.Reflection;
using ILOG.CoreRuleEngine.Util.Resources;
using System.Diagnostics;
using ILOG.CoreRuleEngine.Jit.CodeDom.Msil;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{



    /// <summary> This class create a type from a code valid AST.
    /// <p>
    /// It may be in debug mode or not.
    /// <ul>
    /// <li>In debug mode, the type will be grenerated with debbug informations in the current directory.</li>
    /// <li>Not in debug mode, the wiil be only in memory.</li>
    /// </ul> 
    /// </p>
    /// </summary>
    public class TypeBuilder
    {
        internal const System.String SEQUENTIAL_DEBUG_KEY = "ilog.rules.sequentialmode.debug";
        internal const System.String JIT_MSIL_KEY = "ilog.rules.jit.msil";
        /// <summary>
        /// Read once when the class is first used; changing the app setting later has no effect on
        /// this process.
        /// </summary>
        internal static bool DEBUG = IlrResources.GetCurrentConfiguration().GetBoolFromAppSettings(SEQUENTIAL_DEBUG_KEY, false);
        /// <summary>
        /// Always false here and never set in the code shown, so compilation goes through C# source
        /// unless something else assigns it.
        /// </summary>
        internal static bool MSIL = false;
        /// <summary>
        /// Timestamp text used to name debug output files; set in CompileCodeToSource before any
        /// file is written.
        /// </summary>
        private String CPT;
        private System.CodeDom.CodeCompileUnit codeDomCompilationUnit;
        private String typename;

        public TypeBuilder(string typename, System.CodeDom.CodeCompileUnit codeDomCompilationUnit)
        {

            this.codeDomCompilationUnit = codeDomCompilationUnit;
            this.typename = typename;

        }
        //*******************************************************
        // build the type
        //*******************************************************
        public System.Type BuildType()
        {
            //the compilation of the code DOMs
            return CompileCode(codeDomCompilationUnit);
        }
        //*******************************************************
        // generate the source code in csharp language 
        //*******************************************************
        private void GenerateSourceCode(CodeDomProvider provider, CodeCompileUnit compileunit)
        {
            // we use a generator and a textwriter to write the sourcecode
            ICodeGenerator gen = provider.CreateGenerator();
            // A generation error is only printed, and whatever text was written so far still goes
            // to the file.
            System.IO.StringWriter writer = new System.IO.StringWriter();

            IndentedTextWriter tw = new IndentedTextWriter(writer, "   ");
            CodeGeneratorOptions options;
            try
            {
                options = new CodeGeneratorOptions();
                gen.GenerateCodeFromCompileUnit(compileunit, tw, options);
            }
            catch (Exception e)
            {

                Console.WriteLine(e);
            }
                tw.Close();
            // The file is written to the current directory as Seq-<timestamp>-Test.cs, next to the
            // debug DLL of the same name.
            System.IO.StreamWriter logFile = new System.IO.StreamWriter(Path.Combine(Environment.CurrentDirectory, "Seq-" + CPT + "-Test.cs"));

            logFile.Write(writer.ToString());

            logFile.Close();

        }
        //*******************************************************
        // the generation of class
        // can be:
        // - from the source by compiling the code in C#,
        // - from the direct generation of the IL
        //*******************************************************
        private Type CompileCode(CodeCompileUnit compileunit)
        {
            Type type = null;
            long mem = 0;
            Stopwatch sw = null;
            sw = new Stopwatch();
            // Peak paged memory never decreases, so the printed difference is how much the peak
            // rose during generation, not memory in use.
            mem = Process.GetCurrentProcess().PeakPagedMemorySize64;
            // if we generate by source - in C#
            if (!MSIL)
            {
                // for code generation timing
                sw.Start();
                type = CompileCodeToSource(compileunit);
                sw.Stop();
            }
            else
            {
                // if we generate by IL - generation
                sw.Start();
                type = CompileCodeToMsil(compileunit);
                sw.Stop();
            }
            // for dev config
            if (DEBUG)
            {
                long memoryAtFinal = Process.GetCurrentProcess().PeakPagedMemorySize64;
                Console.WriteLine("generation time        = " + sw.ElapsedMilliseconds);
                Console.WriteLine("generation memory peak = " + (memoryAtFinal - mem));
            }
            return type;

        }
        //*******************************************************
        // the generation of class
        // - from the source by compiling the code in C#,
        //*******************************************************
        private Type CompileCodeToSource(CodeCompileUnit compileunit)
        {
            // for generation in .cs file
            CPT = System.DateTime.Now.ToString().Replace(" ", "").Replace(",", "").Replace(":", "").Replace("/", "");

            CodeDomProvider provider = new CSharpCodeProvider();
            // we write the resulted source code in generated CS files
            if (DEBUG)
            {
                GenerateSourceCode(provider, compileunit);
            }
            // Compile the source code in memory.
            // Get an ICodeCompiler        
            ICodeCompiler cc = provider.CreateCompiler();
            // Configure the compilation parameters       
            CompilerParameters cp = new CompilerParameters(FindDependances());
            // We do not generate the file on the disk
            cp.GenerateInMemory = !DEBUG;
            // We include debug information
            cp.IncludeDebugInformation = DEBUG;

            if (DEBUG)
            {
                // The second argument keeps the temporary files, leaving the generated sources and
                // intermediate files in the current directory.
                TempFileCollection termCurrentDir = new TempFileCollection(Environment.CurrentDirectory, true);
                cp.TempFiles = termCurrentDir;
            }
            if (DEBUG)
            {
                // We assert the location of the generated DLL
                cp.OutputAssembly = Path.Combine(Environment.CurrentDirectory, "Seq-" + CPT + "-Test.dll");
            }
            CompilerResults cr = cc.CompileAssemblyFromDom(cp, compileunit);
            // On compile errors every error is printed and null is returned, so callers must
            // handle a null type.
            if (!cr.Errors.HasErrors)
            {

                Assembly a = cr.CompiledAssembly;
                // we've got our class
                return a.GetType(typename);
            }
            else
            {
                foreach (CompilerError err in cr.Errors)
                {
                    Console.WriteLine(err);
                }
            }
            return null;
        }
        //*******************************************************
        // the generation of class
        // - from the direct generation of the IL
        //*******************************************************
        private Type CompileCodeToMsil(CodeCompileUnit compileunit)
        {
            // The MSIL path writes its text output to a discarded writer; the type itself comes
            // from GenerateType afterwards.
            MsilCodeProvider provider = new MsilCodeProvider();
            ICodeGenerator gen = provider.CreateGenerator();
            compileunit.ReferencedAssemblies.AddRange(FindDependances());
            StringWriter writer = new StringWriter();
            gen.GenerateCodeFromCompileUnit(compileunit, writer, null);
            writer.Close();
            // the generation type 
            ((MsilCodeGenerator)gen).GenerateType();
            // we've got our class
            return ((MsilCodeGenerator)gen).GeneratedType;
        }
        //*******************************************************
        // tools function - assembly dependances search
        //*******************************************************
        private static System.String[] FindDependances()
        {
            // Passes every loaded assembly that has a file as a reference, except the filtered
            // names, so generated code may use any type already loaded. Assemblies loaded from
            // memory (earlier generated code) have no file to reference.
            Assembly[] domains = AppDomain.CurrentDomain.GetAssemblies();
            ArrayList dependances = new ArrayList();
            IList<String> displayNames = new List<String>();

            foreach (Assembly a in domains)
            {
                try
                {
                    AssemblyName aname = a.GetName();
                    String sname = aname.FullName;
                    // Assemblies with the same full name are referenced only once.
                    if (!displayNames.Contains(sname))
                    {
                        if (!IsSystemAssembly(sname) && a.Location.Length != 0)
                        {
                            dependances.Add(new Uri(a.CodeBase).LocalPath);
                        }
                        displayNames.Add(sname);
                    }
                }
                catch (Exception)
                {
                }
            }
            return (String[])dependances.ToArray(typeof(System.String));
        }
        /// <summary>
        /// Matching is a case-sensitive substring test, so any full name containing one of these
        /// words is excluded.
        /// </summary>
        private static bool IsSystemAssembly(System.String name)
        {
            return (name.IndexOf("Temp")>=0 || name.IndexOf("Ilr")>=0 || name.IndexOf("mscorlib") >=0);
        }
        

    }
}
