using System;
using System.Collections;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
    /// Base type to create multiary expressions.
	/// This class provides support for adding arguments and for handling different types
    /// of array (fixed, dynamic and varargs).
	/// </summary>
    /// <seealso cref="IlrCustomType"/>
	/// <stereotype>value</stereotype>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrNaryValue : IlrValue
	{
      /// <summary>
      /// Holds the argument values in call order; each element is expected to be an IlrValue.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IList arguments;

      /// <summary>
      /// For internal use only.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal void AdaptArguments(IlrReflectClass[] expectedArguments)
	{
	}

	  /// <summary>
	  /// For internal use only.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrNaryValue(IlrReflect reflect, IlrValue[] values)
      : base(reflect)
	{
	  // A null array gives an empty argument list; otherwise the list is a new copy, so later
	  // argument additions do not change the caller's array.
	  if (values == null)
	  {
		arguments = new ArrayList(1);
	  }
	  else
	  {
        arguments = new ArrayList(Arrays.AsList(values));
	  }
	}

    /// <summary>
    /// Adds an argument to the argument list.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(IlrValue argument)
    {
      Collections.Add(arguments, argument);
    }

    /// <summary>
    /// Adds an argument to the argument list.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(bool argument)
    {
      if (argument)
      {
        // Booleans reuse the factory's shared TRUE and FALSE values instead of creating new
        // constants.
        Collections.Add(arguments, reflect.factory.TRUE);
      }
      else
      {
        Collections.Add(arguments, reflect.factory.FALSE);
      }
    }

    /// <summary>
    /// Adds an argument to the argument list.  The argument is implicitly converted to an instance of IlrValue.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(char argument)
    {
      Collections.Add(arguments, new IlrConstantValue(reflect, argument));
    }

    /// <summary>
    /// Adds an argument to the argument list.  The argument is implicitly converted to an instance of IlrValue.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(byte argument)
    {
      Collections.Add(arguments, new IlrConstantValue(reflect, argument));
    }

    /// <summary>
    /// Adds an argument to the argument list.  The argument is implicitly converted to an instance of IlrValue.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(short argument)
    {
      Collections.Add(arguments, new IlrConstantValue(reflect, argument));
    }

    /// <summary>
    /// Adds an argument to the argument list.  The argument is implicitly converted to an instance of IlrValue.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(int argument)
    {
      Collections.Add(arguments, new IlrConstantValue(reflect, argument));
    }

    /// <summary>
    /// Adds an argument to the argument list.  The argument is implicitly converted to an instance of IlrValue.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(long argument)
    {
      Collections.Add(arguments, new IlrConstantValue(reflect, argument));
    }

    /// <summary>
    /// Adds an argument to the argument list.  The argument is implicitly converted to an instance of IlrValue.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(float argument)
    {
      Collections.Add(arguments, new IlrConstantValue(reflect, argument));
    }

    /// <summary>
    /// Adds an argument to the argument list.  The argument is implicitly converted to an instance of IlrValue.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(double argument)
    {
      Collections.Add(arguments, new IlrConstantValue(reflect, argument));
    }

    /// <summary>
    /// Adds an argument to the argument list.  The argument is implicitly converted to an instance of IlrValue.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(string argument)
    {
      Collections.Add(arguments, new IlrConstantValue(reflect, argument));
    }

    /// <summary>
    /// Adds an argument to the argument list.  The argument is implicitly converted to an instance of IlrValue.
    /// </summary>
    /// <param name="argument">the argument to add.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddArgument(object argument)
    {
      Collections.Add(arguments, new IlrConstantValue(reflect, argument));
    }


    /// <summary>
    /// Gets the number of arguments.
    /// </summary>
    /// <returns>number of arguments.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetArgumentCount()
    {
      return arguments.Count;
    }

    /// <summary>
    /// Gets all the arguments.
    /// </summary>
    /// <returns>all the arguments.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrValue[] GetArguments()
    {
      // Returns a new array, so changing it does not change the argument list.
      return (IlrValue[])Collections.ToArray(arguments, new IlrValue[arguments.Count]);
    }

    /// <summary>
	/// Returns array of expected native types for the arguments.
    /// </summary>
    /// <returns> the array of expected native types.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Type[] GetArgumentTypes()
    {
        int len = arguments.Count;
        Type[] types = new Type[len];
        {
            for (int i = 0; i < len; i++)
            {
                IlrValue argument = (IlrValue)arguments[i];
                // Assumes every argument's reflect type is an IlrType; any other type throws
                // InvalidCastException.
                types[i] = ((IlrType) argument.GetReflectType()).GetNativeClass();
            }
        }
        return types;
    }

    /// <summary>
	/// Returns array of expected XOM types for the arguments.
    /// </summary>
    /// <returns> the array of expected XOM types.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrType[] GetXOMArgumentTypes()
    {
        int len = arguments.Count;
        IlrType[] types = new IlrType[len];
        {
            for (int i = 0; i < len; i++)
            {
                IlrValue argument = (IlrValue)arguments[i];
                types[i] = argument.GetReflectType().GetXOMClass();
            }
        }
        return types;
    }

    /// <summary>
	/// Returns array of expected reflect types for the arguments.
    /// </summary>
    /// <returns> the array of expected reflect types.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrReflectClass[] GetReflectArgumentTypes()
    {
        int len = arguments.Count;
        IlrReflectClass[] types = new IlrReflectClass[len];
        for (int i = 0; i < len; i++)
        {
            types[i] = ((IlrValue)arguments[i]).GetReflectType();
        }
        return types;
    }

    /// <summary>
    /// Returns an iterator over the arguments.
    /// </summary>
    /// <returns> the iterator over the arguments.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public IIterator EnumerateArguments()
    {
      // The iterator is backed by the live list, so adding arguments while iterating invalidates
      // it.
      return new IteratorAdapter(arguments.GetEnumerator());
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal void AdaptVarargsArguments(IlrReflectClass[] expectedArguments)
    {
      // Adapts each argument to its expected type in place. Parameters before the last one are
      // used directly, and every argument from the varargs position on is matched to the component
      // type of the last parameter. For example, with expected (int, String[]) and three
      // arguments, the arguments expect int, String and String.
      int nbArgs = arguments.Count;
      IlrReflectClass expected = null;
      int lastIndex = (expectedArguments.Length - 1);
      for (int i = 0; i < nbArgs; i++)
      {
        IlrValue actual =(IlrValue) arguments[i];
        if (i < lastIndex)
        {
          expected = expectedArguments[i];
        }
        else if (i == lastIndex)
        {
          expected = expectedArguments[i].GetComponentClass();
        }
        // If AdaptTo returns null, the original argument is kept unchanged.
        IlrValue rewritten = actual.AdaptTo(expected, false);
        if (rewritten != null)
        {
           arguments[i] = rewritten;
        }
      }
    }
  }
}
