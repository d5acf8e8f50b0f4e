using System;
using System.CodeDom.Compiler;

namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
    /// <summary>
    /// Code provider whose generator and compiler is the MSIL code generator, which builds the
    /// type directly in memory instead of going through C# source.
    /// </summary>
    internal class MsilCodeProvider : CodeDomProvider
    {
        public override string FileExtension
        {
            get { return ".il"; }
        }

        [Obsolete("Callers should not use the ICodeGenerator interface")]
        public override ICodeGenerator CreateGenerator()
        {
            return new MsilCodeGenerator();
        }

        [Obsolete("Callers should not use the ICodeCompiler interface")]
        public override ICodeCompiler CreateCompiler()
        {
            return new MsilCodeGenerator();
        }
    }
}
