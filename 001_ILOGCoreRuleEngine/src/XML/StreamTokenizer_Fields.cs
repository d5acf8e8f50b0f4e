namespace ILOG.CoreRuleEngine.XML {
    /// <summary>
    /// Token types of <see cref="StreamTokenizer"/>; any other type is the character itself.
    /// </summary>
    public class StreamTokenizer_Fields {
        /// <summary>End of the stream.</summary>
        public const int TT_EOF = -1;
        /// <summary>End of a line (only when end of lines are significant).</summary>
        public const int TT_EOL = '\n';
        /// <summary>A number, in nval.</summary>
        public const int TT_NUMBER = -2;
        /// <summary>A word, in sval.</summary>
        public const int TT_WORD = -3;
    }
}
