/*
 * Holds one watch event's limit, current time and frozen flag, plus the tail, time and recency tag
 * captured when the event was created.
 */
using System;

namespace ILOG.CoreRuleEngine.Engine
{
  using System;


  [Serializable]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public sealed class IlrWatchEvent
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal long limit;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal long time;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal bool frozen;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrPartial initialTail;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal long initialTime;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int initialRecencyTag;


    /// <summary>
    /// Defaults are set first and then replaced by the arguments, so frozen stays false. time is
    /// not set here and starts at 0 until other code writes it. The recency argument is stored as
    /// initialRecencyTag.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrWatchEvent(long limit, IlrPartial initialTail,
                           long initialTime, int recency)
    {
      initialRecencyTag = 0;
      this.initialTime = 0;
      this.initialTail = null;
      frozen = false;
      this.limit = limit;
      this.initialTail = initialTail;
      this.initialTime = initialTime;
      this.initialRecencyTag = recency;
    }

    /// <summary>
    /// Returns the current time field, which is 0 until something assigns it.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public long Time()
    {
      return this.time;
    }
  }//class
}//namespace
