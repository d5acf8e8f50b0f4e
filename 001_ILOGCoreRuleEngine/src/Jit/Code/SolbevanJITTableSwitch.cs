

namespace ILOG.CoreRuleEngine.Jit.Code
{

/// <summary>
/// The table switch instruction.
/// Source must be an integer.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITTableSwitch : SolbevanJITCode
{
  /// <summary>
  /// The offset is stored here but never applied by this class; any use of it happens in the
  /// visitor.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.Int32 offset;
  /// <summary>
  /// The list may hold null entries, which are left behind when SetTargetAt pads past the end.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private
      System.Collections.ArrayList targets;
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private
      ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget defaultTarget;

  /// <summary>
  /// Construct a new TableSwitch instruction without target and default.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITTableSwitch()
  {
    // The switch starts with an offset of 0, an empty table and no default target.
    offset = 0;
    targets = new System.Collections.ArrayList();
    defaultTarget = null;
  }

  /// <summary>
  /// Construct a new TableSwitch instruction followed by the specified next
  /// instruction and with no target and default.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITTableSwitch(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode next) : 
      base(next)
  {
    offset = 0;
    targets = new System.Collections.ArrayList();
    defaultTarget = null;
  }

  /// <summary>
  /// Returns the offset.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      System.Int32 GetOffset()
  {
    return offset;
  }

  /// <summary>
  /// Set the offset.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetOffset(System.Int32 offset_0)
  {
    offset = offset_0;
  }

  /// <summary>
  /// Returns the number of targets in the table.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      System.Int32 GetTargetCount()
  {
    return targets.Count;
  }

  /// <summary>
  /// Returns the specified target.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget GetTargetAt(System.Int32 index)
  {
    // The result can be null at a position that was only padded. An index outside 0 to
    // GetTargetCount() - 1 throws.
    return (ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget) targets[index];
  }

  /// <summary>
  /// Set the specified target.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetTargetAt(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget target, System.Int32 index)
  {
    // The count is taken before growing, so the padding size below is measured against the old
    // length.
    System.Int32 targetCount = GetTargetCount();
    if (index >= targetCount)
    {
      // For example, with 2 targets and index 4, count is 3: positions 2, 3 and 4 are added as
      // null, and then position 4 is overwritten.
      System.Int32 count = index - targetCount + 1;
      // Capacity is raised only when index >= count, so it is never set below Count, which would
      // throw.
      targets.Capacity = index + 1;
      for(System.Int32 i = 0; i < count; i++)
        ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)(targets), (System.Object)(null));
    }
    // A negative index skips the padding and makes this assignment throw.
    targets[index] = target;
  }

  /// <summary>
  /// Add a new target.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void AddTarget(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget target)
  {
    // The target is appended at the end, with no check for null.
    ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)(targets), (System.Object)target);
  }

  /// <summary>
  /// Remove the specified target.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void RemoveTargetAt(System.Int32 index)
  {
    // Every later target shifts down by one position, which changes the table mapping for them.
    ILOG.J2CsMapping.Collections.Collections.RemoveAt(targets, index);
  }

  /// <summary>
  /// Remove all the targets.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void ClearTargets()
  {
    // Only the targets are cleared; the offset and the default target stay as they were.
    ILOG.J2CsMapping.Collections.Collections.Clear((System.Collections.ICollection)(targets));
  }

  /// <summary>
  /// Returns the default target.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget GetDefaultTarget()
  {
    return defaultTarget;
  }

  /// <summary>
  /// Set the default target.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetDefaultTarget(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget target)
  {
    defaultTarget = target;
  }

  /// <summary>
  /// This override routes the visitor to its TableSwitch overload.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
