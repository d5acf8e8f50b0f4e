/*
 * Calls the lookup table identified by lutId and turns its output tuple into a rule value.
 * GetValue fills an input tuple from the evaluated arguments, invokes the table through
 * env.lookupTableInvoker, and hands the output tuple to GetReturnArgument. GetOTupleConstructor
 * prepares the constructor that the three-argument constructor stores; when that constructor is
 * null, only the first output value is returned. Execute runs the same lookup as a statement and
 * discards its result.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using ILOG.J2CsMapping.Reflect;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Lut.Runtime;

namespace ILOG.CoreRuleEngine.Inset
{
/**
 * Stores the reference to a lookuptable, as defined in the BOM.
 */

[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public sealed class IlrExecLookupTableValue : IlrExecNaryValue,  IlrExecStatement
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal IlrLutPool_Constants.Key lutId;
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal IlrClassDriver_Constants.Constructor oTupleConstructor;
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal bool singleColumn;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrExecLookupTableValue(IlrLutPool_Constants.Key lutId, IlrExecValue[] args) : base(args)
	{
		// The two-argument form leaves oTupleConstructor null, so results come back as a single
		// value.
		this.lutId = lutId;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public IlrExecLookupTableValue(IlrLutPool_Constants.Key lutId, IlrExecValue[] args, IlrClassDriver_Constants.Constructor oTupleConstructor) : this(lutId, args)
	{
		this.oTupleConstructor = oTupleConstructor;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
  public override object GetValue(IlrMatchContext env)
    {
        object[] args = ComputeArguments(env);

        try
        {
            // Created for each call from the invoker of the context that evaluates this value.
            IlrTuple inputTuple = env.lookupTableInvoker.CreateInputTuple(lutId);
            inputTuple.SetValues(args);

            IlrTuple oTuple = env.lookupTableInvoker.Invoke(lutId, inputTuple);
            return GetReturnArgument(oTuple, oTupleConstructor);
        }
        catch (Exception err)
        {
            // Any failure, from creating the input tuple to building the result, goes to
            // HandleException with no member and the flag true. If HandleException returns, the
            // value is null.
            env.context.HandleException(err, null, true);
            return null;
        }
    }

	/**
   * If the lookuptable returns a single value, then return it.
   * Otherwise, instantiates and returns the corresponding
   * BOM oTuple class.
    */
	[EditorBrowsable(EditorBrowsableState.Never)]
  public static object GetReturnArgument(IlrTuple oTuple, IlrClassDriver_Constants.Constructor oTupleConstructor)
    {
        // With no constructor only index 0 is read: for an output tuple holding (42, "x") the
        // result is 42.
        if (oTupleConstructor == null)
          return oTuple.GetValue(0);

        IlrClassDriver_Constants.Constructor oConstructor = oTupleConstructor;
        // The target class needs a constructor whose single argument is the whole output tuple.
        object[] args = new object[] { oTuple };
        return oConstructor.NewInstance(args);
    }

	[EditorBrowsable(EditorBrowsableState.Never)]
  public static IlrClassDriver_Constants.Constructor GetOTupleConstructor(IlrReflectClass oTupleClass)
  {
      // Returns null when the class has no driver, or has no constructor whose only parameter is
      // the mapped IlrTuple type. GetReturnArgument then falls back to the first tuple value.
      IlrClassDriver_Constants.Constructor oTupleConstructor = null;
      IlrClassDriver driver = oTupleClass.GetDriver();
      if (driver != null)
      {
          IlrType tupleClass =
              oTupleClass.GetReflect().MapNativeClass(typeof(IlrTuple));
          IlrConstructor tupleConstructor =
              oTupleClass.GetConstructor(
                  new IlrType[] { tupleClass });
          if (tupleConstructor != null)
              oTupleConstructor = driver.GetConstructor(tupleConstructor);
      }
      return oTupleConstructor;
  }

	[EditorBrowsable(EditorBrowsableState.Never)]
  public int GetStatementCount()
    {
        return 1;
    }

	[EditorBrowsable(EditorBrowsableState.Never)]
  public void Execute(IlrMatchContext env)
    {
        // Counted as one statement; the looked-up value is computed only for its effects and then
        // dropped.
        env.NextAction("FunctionCall");
        GetValue(env);
    }

	[EditorBrowsable(EditorBrowsableState.Never)]
  public override object Explore(IlrExecValueExplorer explorer)
  {
    return explorer.ExploreValue(this);
  }
}
}
