namespace ILOG.Rules.Office.Common.Data
{
    /// <summary>
    /// Represents the result returned by the RsoDataStore.Load method. 
    /// </summary> 
    public class RsoLoadDataResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RsoLoadDataResult"/> class.
        /// </summary>
        /// <param name="succeded">True if the load succeded.</param>
        /// <param name="migrationPerformed">True is migration performed</param>
        public RsoLoadDataResult(bool succeded, bool migrationPerformed)
            : this(succeded, migrationPerformed, null, null)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="RsoLoadDataResult"/> class.
        /// </summary>
        /// <param name="succeded">True if the load succeded.</param>
        /// <param name="migrationPerformed">True if migration is performed</param>
        /// <param name="error">The error.</param>
        /// <param name="details">The details.</param>
        public RsoLoadDataResult(bool succeded, bool migrationPerformed, string error, string details)
        {
            // Error and Details are null when built through the two-argument constructor.
            Succeded = succeded;
            // MigrationPerformed is true only when old document data was migrated during this
            // load; every early failure passes false.
            MigrationPerformed = migrationPerformed;
            Error = error;
            Details = details;
        }

        /// <summary>
        /// Gets a value indicating whether the load succeded.
        /// </summary>
        public bool Succeded { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a the migration performed. 
        /// </summary>
        public bool MigrationPerformed { get; private set; }

        /// <summary>
        /// Gets the error.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Gets the details.
        /// </summary>
        public string Details { get; private set; }
    }
}
