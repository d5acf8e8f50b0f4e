namespace ILOG.Rules.Parser
{
  /// <summary>
  /// Represents a source location, used to display error information.
  /// </summary>
  public struct TextLocation
  {

    /// <summary>
    /// A reference to an invalid text location.
    /// </summary>
    public static readonly TextLocation Invalid;

    private int _line;
    private int _col;

    /// <summary>
    /// Invalid is (0,0); any location with a line or column below 1 is invalid, since both are 1
    /// based.
    /// </summary>
    static TextLocation()
    {
      Invalid = new TextLocation(0, 0);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextLocation" /> class.
    /// </summary>
    /// <param name="line">The line.</param>
    /// <param name="col">The column.</param>
    public TextLocation(int line, int col)
    {
      _line = line;
      _col = col;
    }

    /// <summary>
    /// Returns a value indicating whether this instance is valid text location or not.
    /// </summary>
    public bool IsValid
    {
      get
      {
        return (_line > 0) && (_col > 0);
      }
    }

    /// <summary>
    /// The Line number. A value is 1 based.
    /// </summary>
    /// <returns>
    /// The Line number. A value is 1 based.
    /// </returns>
    public int Line
    {
      get
      {
        return _line;
      }
    }

    /// <summary>
    /// The Column number. A value is 1 based.
    /// </summary>
    /// <returns>
    /// The Column number. A value is 1 based.
    /// </returns>
    public int Column
    {
      get
      {
        return _col;
      }
    }

    /// <summary>
    /// Serves as a hash function for a particular type, suitable for use in hashing algorithms and data structures like a hash table.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="TextLocation"/>.
    /// </returns>
    public override int GetHashCode()
    {
      // XOR makes (1,2) and (2,1) share a hash code, 3; equality still tells them apart.
      return (_line ^ _col);
    }

    /// <summary>
    /// Determines whether this instance and another specified object have the same value.
    /// </summary>
    /// <param name="obj">Another object to compare to.</param>
    /// <returns>
    /// True if obj and this instance are the same type and represent the same value; otherwise, false.
    /// </returns>
    public override bool Equals(object obj)
    {
      if (!(obj is TextLocation))
      {
        return false;
      }
      TextLocation loc = (TextLocation)obj;
      return (loc.Line == _line) && (loc.Column == _col);
    }

    /// <summary>
    /// Determines whether two <see cref="TextLocation"/> instances have the same value.
    /// </summary>
    /// <param name="left">The instance to compare to.</param>
    /// <param name="right">Another instance to compare to.</param>
    /// <returns>
    /// True if left and this right are the same type and represent the same value; otherwise, false.
    /// </returns>
    public static bool operator ==(TextLocation left, TextLocation right)
    {
      // Compares by value only, so any two invalid locations with the same numbers are equal.
      return ((left.Line == right.Line) && (left.Column == right.Column));
    }

    /// <summary>
    /// Determines whether two <see cref="TextLocation"/> instances do have the same value.
    /// </summary>
    /// <param name="left">The instance to compare to.</param>
    /// <param name="right">Another instance to compare to.</param>
    /// <returns>
    /// False if left and this right are the same type and represent the same value; otherwise, true.
    /// </returns>
    public static bool operator !=(TextLocation left, TextLocation right)
    {
      return !(left == right);
    }
  }

}
