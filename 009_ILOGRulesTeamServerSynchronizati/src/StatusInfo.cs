namespace ILOG.Rules.TeamServer.Synchronization {

  /// <summary>
  /// This class type keeps information to manage synchronization on a single artifact.
  /// </summary>
  /// @since 7.0
  public class StatusInfo {
    #region Constructors and Destructors

    /// <summary>
    /// Creates an instance of <see cref="StatusInfo"/> class.
    /// </summary>
    public StatusInfo() {
      ClientSignature = null;
      ServerSignature = null;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Returns or sets the client signature.
    /// </summary>
    public string ClientSignature { get; set; }
    /// <summary>
    /// Return or sets the server signature.
    /// </summary>
    public string ServerSignature { get; set; }
    #endregion
    #region Public methods

    /// <summary>
    /// Returns a string with the client signature and the server signature.
    /// </summary>
    ///<returns>The string.</returns>
    public override string ToString() {
      // Null signatures print as empty text, e.g. "Server: abc SV:  Client: " when the client
      // signature is null.
      return "Server: " + ServerSignature + " SV:  Client: " + ClientSignature;
    }

    /// <summary>
    /// Returns the client signature.
    /// </summary>
    /// <param name="statusInfo">The class instance used to get the client signature.</param>
    public static string GetClientSignature(StatusInfo statusInfo) {
      // A null statusInfo throws NullReferenceException.
      return statusInfo.ClientSignature;
    }
    /// <summary>
    /// Returns the server signature.
    /// </summary>
    /// <param name="statusInfo">The class instance used to get the server signature.</param>
    /// <returns>the server signature.</returns>
    public static string GetServerSignature(StatusInfo statusInfo) {
      // A null statusInfo throws NullReferenceException, as in the client getter.
      return statusInfo.ServerSignature;
    }
    #endregion
  }
}
