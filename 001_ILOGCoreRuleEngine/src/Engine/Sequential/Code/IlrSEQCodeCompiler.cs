/*
 * Compiles sequential code into a program factory in two steps per call: an indexer first assigns
 * code indexes from a running counter, then a generator emits code into the program. The counter
 * lives across Compile calls, so each call starts from the index the previous one returned, and
 * callers can read or rewind it through the code index accessors. Reset clears only the generator
 * and leaves the counter untouched.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    /// <summary>Internal class.</summary>
    /// <since>JRules 3.0</since>

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQCodeCompiler
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCodeCompiler()
        {
            PC = 0;
            this.codeIndexer = null;
            this.generator = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCodeCompiler(IlrReflect reflect, IlrSEQRTDriverPool driverPool)
        {
            PC = 0;
            // The indexer uses the pool's JIT reflect while the generator receives the caller's
            // reflect, and the generator is handed this same indexer and pool, so both work from
            // one index assignment.
            this.codeIndexer = new IlrSEQRTCodeIndexer(driverPool.GetJITReflect());
            this.generator = new IlrSEQRTCodeGenerator(reflect, codeIndexer, driverPool);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            generator.Clear();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetCodeIndex()
        {
            return PC;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetCodeIndex(int PC_0)
        {
            PC = PC_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Compile(IlrSEQCode code, IlrSEQRTProgramFactory program)
        {
            // Indexing must run before generation; for example, with PC at 10 the indexer is given
            // 10, and whatever it returns, say 15, becomes the starting index for the next
            // Compile.
            PC = codeIndexer.PutCodeIndexes(code, PC);
            generator.Generate(code, program);
        }

        /// <summary>Current code index.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int PC;

        /// <summary>Code index manager.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTCodeIndexer codeIndexer;

        /// <summary>Code generator.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTCodeGenerator generator;
    }
}
