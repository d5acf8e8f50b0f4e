namespace ILOG.CoreRuleEngine.Engine.Sequential.Code {
    using System;
    using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;

    /// <summary>
    /// This class is the factory that creates optimized rule execution data and programs attached to rules.
    /// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTProgramFactory {
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        const int GROWTH_SIZE = 512;

        int[] codes;
        int PC;
        IlrSEQRTProgramDataPool dataPool;

        /// <summary>
        /// Constructs a program factory.
        /// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTProgramFactory() 
            : base() {
            // The buffer starts at one growth step and AddInt extends it by the same step each
            // time it fills, so 1000 ints grow it from 512 to 1024 in a single copy.
            codes = new int[GROWTH_SIZE];
            PC = 0;
            dataPool = new IlrSEQRTProgramDataPool();
        }

        /// <summary>
        /// Returns the program data pool.
        /// </summary>
        /// <returns>The program data pool.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTProgramDataPool GetDataPool() {
            return dataPool;
        }

        /// <summary>
        /// Returns the program associated to a rule.
        /// </summary>
        /// <returns>The program.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTProgram GetProgram() {
            IlrSEQRTProgramData data = dataPool.GetData();
            // Only the first PC entries were written; copying exactly PC ints keeps the spare
            // capacity of the buffer out of the returned program.
            int[] bytecodes = new int[PC];
            // The program gets its own copy, so later AddInt calls on this factory do not change a
            // program already returned.
            Array.Copy(codes, 0, bytecodes, 0, PC);
            return new IlrSEQRTProgram(bytecodes, data);
        }

        /// <summary>
        /// Adds a boolean value to the bytecodes associated to the rule.
        /// </summary>
        /// <param name="value">The value.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddBoolean(bool value) {
            // Booleans are stored as a single int, 1 for true and 0 for false.
            AddInt(value ? 1 : 0);
        }

        /// <summary>
        /// Adds an integer value to the bytecodes associated to the rule.
        /// </summary>
        /// <param name="value">The value.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddInt(int value) {
            // Growth happens only when the next write would fall past the end, so codes.Length
            // always stays at least PC.
            if (PC == codes.Length) {
                // Growth is linear, not doubling: each step adds 512 slots, so filling n ints
                // costs about n/512 array copies.
                int[] newCodes = new int[codes.Length + GROWTH_SIZE];
                Array.Copy(codes, 0, newCodes, 0, codes.Length);
                codes = newCodes;
            }
            // PC always names the next free slot and equals the count of ints written so far.
            codes[PC++] = value;
        }
    }
}
