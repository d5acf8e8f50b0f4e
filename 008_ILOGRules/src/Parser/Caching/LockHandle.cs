namespace ILOG.Rules.Parser.Caching
{
    /// <summary>
    /// LockHandle structure witch store the locked resource.
    /// </summary>
    public struct LockHandle
    {
        private int _lockId;

        /// <summary>
        /// A positive ID marks a valid handle; the default struct value (0) is invalid.
        /// </summary>
        internal int LockID
        {
            get { return _lockId; }
            set { _lockId = value; }
        }

        internal bool IsValid
        {
            get { return _lockId > 0; }
        }
    }
}
