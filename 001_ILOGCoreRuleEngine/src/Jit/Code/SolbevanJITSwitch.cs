using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Jit.Code
{

/// <summary>
/// The switch instruction.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITSwitch : SolbevanJITCode
{
  /// <summary>
  /// Cases are kept in insertion order. Duplicate values are not rejected, so two cases may share a
  /// value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.Collections.ArrayList cases;
  /// <summary>
  /// Null means that no default target has been set.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private
      ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget defaultTarget;

  /// <summary>
  /// Construct a new Switch instruction with no case and no default.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITSwitch()
  {
    // The list starts empty, so GetCaseCount is 0 until cases are added.
    cases = new System.Collections.ArrayList();
    defaultTarget = null;
  }

  /// <summary>
  /// Construct a new Switch instruction followed by the specified next
  /// instruction and with no case and no default.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITSwitch(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode next) : 
      base(next)
  {
    // This constructor initializes the fields the same way as the parameterless one; only the next
    // instruction differs.
    cases = new System.Collections.ArrayList();
    defaultTarget = null;
  }

  /// <summary>
  /// A jit case instruction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public class 
      Case
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.Int32 value_ren;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private
        ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget target;

    /// <summary>
    /// Construct a new Case instruction with 0 value and no target.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
        Case()
    {
      // A Case made this way has no target until SetTarget is called.
      value_ren = 0;
      target = null;
    }

    /// <summary>
    /// Construct a new Case instruction with the specified value and
    /// target.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
        Case(System.Int32 value_ren, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget target)
    {
      this.value_ren = value_ren;
      this.target = target;
    }

    /// <summary>
    /// Returns the case value.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
        System.Int32 GetValue()
    {
      return value_ren;
    }

    /// <summary>
    /// Set the case value.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
        void SetValue(System.Int32 value_ren)
    {
      this.value_ren = value_ren;
    }

    /// <summary>
    /// Returns the case target.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
        ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget GetTarget()
    {
      return target;
    }

    /// <summary>
    /// Set the case target.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
        void SetTarget(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget target)
    {
      this.target = target;
    }
  }

  /// <summary>
  /// Returns the count of cases.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      System.Int32 GetCaseCount()
  {
    return cases.Count;
  }

  /// <summary>
  /// Returns the specified case.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      ILOG.CoreRuleEngine.Jit.Code.SolbevanJITSwitch.Case GetCaseAt(System.Int32 index)
  {
    // The index must be in the range 0 to GetCaseCount() - 1, otherwise ArrayList throws.
    return (ILOG.CoreRuleEngine.Jit.Code.SolbevanJITSwitch.Case) cases[index];
  }

  /// <summary>
  /// Add a new case.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void AddCase(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITSwitch.Case choice)
  {
    // The case is appended to the end without any check for null or for a duplicate value.
    ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)(cases), (System.Object)choice);
  }

  /// <summary>
  /// Add a new case with the specified parameters.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void AddCase(System.Int32 value_ren, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget
      target_0)
  {
    // This overload always creates a new Case, so the same value and target can be added more than
    // once.
    ILOG.CoreRuleEngine.Jit.Code.SolbevanJITSwitch.Case choice = new
        ILOG.CoreRuleEngine.Jit.Code.SolbevanJITSwitch.Case(value_ren, target_0);
    AddCase(choice);
  }

  /// <summary>
  /// Remove an existing case.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void RemoveCase(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITSwitch.Case choice)
  {
    // IndexOf finds only the first match, so a case added twice needs two removals.
    System.Int32 index = ((int) cases.IndexOf(choice));
    // Removing a case that is not present does nothing and does not throw.
    if (index >= 0)
      ILOG.J2CsMapping.Collections.Collections.RemoveAt(cases, index);
  }

  /// <summary>
  /// Remove all the cases.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void ClearCases()
  {
    // Only the cases are cleared; the default target stays as it was.
    ILOG.J2CsMapping.Collections.Collections.Clear((System.Collections.ICollection)(cases));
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
      void SetDefaultTarget(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITTarget target_0)
  {
    defaultTarget = target_0;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
