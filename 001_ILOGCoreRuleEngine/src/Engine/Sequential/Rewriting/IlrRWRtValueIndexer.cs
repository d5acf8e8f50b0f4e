using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting 
{
	/// <summary>
	/// An indexer of values.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrRWRtValueIndexer : IlrValueExplorer 
	{
		/// <summary>
		/// Index of unknown value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int UNKNOWN_INDEX = 0;

		/// <summary>
		/// Index of constant value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int CONSTANT_VALUE_INDEX = 1;

		/// <summary>
		/// Index of context value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int CONTEXT_VALUE_INDEX = 2;

		/// <summary>
		/// Index of instance value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int INSTANCE_VALUE_INDEX = 3;

		/// <summary>
		/// Index of variable.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int VARIABLE_INDEX = 4;

		/// <summary>
		/// Index of cast value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int CAST_VALUE_INDEX = 5;

		/// <summary>
		/// Index of as value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int AS_VALUE_INDEX = 6;

		/// <summary>
		/// Index of unary value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int UNARY_VALUE_INDEX = 7;

		/// <summary>
		/// Index of binary value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int BINARY_VALUE_INDEX = 8;

		/// <summary>
		/// Index of array length.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int ARRAY_LENGTH_INDEX = 9;

		/// <summary>
		/// Index of array element.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int ARRAY_ELEMENT_INDEX = 10;

		/// <summary>
		/// Index of object value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int OBJECT_VALUE_INDEX = 11;

		/// <summary>
		/// Index of event time value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int EVENT_TIME_VALUE_INDEX = 12;

		/// <summary>
		/// Index of static field value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int STATIC_FIELD_VALUE_INDEX = 13;

		/// <summary>
		/// Index of field value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int FIELD_VALUE_INDEX = 14;

		/// <summary>
		/// Index of component property value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int COMPONENT_PROPERTY_VALUE_INDEX = 15;

		/// <summary>
		/// Index of static component property value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int STATIC_COMPONENT_PROPERTY_VALUE_INDEX = 16;

		/// <summary>
		/// Index of indexed component property value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int INDEXED_COMPONENT_PROPERTY_VALUE_INDEX = 17;

		/// <summary>
		/// Index of static indexed component property value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int STATIC_INDEXED_COMPONENT_PROPERTY_VALUE_INDEX = 18;

		/// <summary>
		/// Index of static method value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int STATIC_METHOD_VALUE_INDEX = 19;

		/// <summary>
		/// Index of method value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int METHOD_VALUE_INDEX = 20;

		/// <summary>
		/// Index of function value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int FUNCTION_VALUE_INDEX = 21;

		/// <summary>
		/// Index of new instance value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int NEW_INSTANCE_VALUE_INDEX = 22;

		/// <summary>
		/// Index of new array instance value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int NEW_ARRAY_INSTANCE_VALUE_INDEX = 23;

		/// <summary>
		/// Index of time interval.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int INTERVAL_VALUE_INDEX = 24;
		
		/// <summary>
		/// The ranks must stay distinct and below the test ranks. The test indexer starts its ranks
		/// at 28, one above LAST_VALUE_INDEX.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int PROPERTY_ACCESS_VALUE_INDEX = 25;

		/// <summary>
		/// This rank and the ones around it are part of the sort order. Renumbering them changes
		/// how stored orderings compare.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int COLLECT_IN_SOURCE_VALUE_INDEX = 26;

		/// <summary>
		/// Index of scope value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int SCOPE_VALUE_INDEX = 27;

		/// <summary>
		/// Index of last known value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal const int LAST_VALUE_INDEX = SCOPE_VALUE_INDEX;
		
		/// <summary>
		/// The rank found by the last visit. This shared field makes an indexer unsafe to use from
		/// several threads at once, or from nested calls during a visit.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal int index;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrRWRtValueIndexer() {
			// Starts at UNKNOWN_INDEX.
			index = 0;
		}
		
		/// <summary>
		/// Returns the index of a test.
		/// </summary>
		/// <param name="test"> A test.</param>
		/// <returns> The index of <code>test</code>.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract int GetIndex(IlrRtTest test);

		/// <summary>
		/// Returns the index of a value.
		/// </summary>
		/// <param name="value_ren"> A value.</param>
		/// <returns> The index of <code>value</code>.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetIndex(IlrRtValue value_ren) {
			// The index is reset first so that a value whose visit sets no rank reports
			// UNKNOWN_INDEX (0) instead of the rank left by an earlier call.
			index = UNKNOWN_INDEX;
			// The value calls back the ExploreValue overload for its runtime type, and that
			// overload stores the rank.
			value_ren.ExploreValue(this);
			return index;
		}
		
		/// <summary>
		/// Executed when a constant is explored.
		/// </summary>
		/// <param name="value_ren"> The constant value explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtConstantValue value_ren) {
			// Every constant gets the same rank, whatever its content. Telling two constants apart
			// is left to the comparator.
			index = CONSTANT_VALUE_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when a context value is explored.
		/// </summary>
		/// <param name="value_ren"> The context value explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtContextValue value_ren) {
			index = CONTEXT_VALUE_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when an instance value is explored.
		/// </summary>
		/// <param name="value_ren"> The instance value explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtInstanceValue value_ren) {
			index = INSTANCE_VALUE_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when a variable is explored.
		/// </summary>
		/// <param name="value_ren"> The variable explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreValue(IlrVariableBinding value_ren) {
			index = VARIABLE_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when a cast value is explored.
		/// </summary>
		/// <param name="value_ren"> The cast value explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtCastValue value_ren) {
			index = CAST_VALUE_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when an as value is explored.
		/// </summary>
		/// <param name="value_ren"> The as value explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtAsValue value_ren) {
			index = AS_VALUE_INDEX;
			return null;
		}
				
		/// <summary>
		/// Executed when a unary value is explored.
		/// </summary>
		/// <param name="value_ren"> The unary value explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtUnaryValue value_ren) {
			index = UNARY_VALUE_INDEX;
			return null;
		}
		
		/// <summary>
		/// Executed when a binary value is explored.
		/// </summary>
		/// <param name="value_ren"> The binary value explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtBinaryValue value_ren) {
			index = BINARY_VALUE_INDEX;
			return null;
		}
		
		/// <summary>
	    /// Executed when an arary length is explored.
	    /// </summary>
	    /// <param name="value_ren"> The arary length explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public object 	ExploreValue(IlrRtArrayLength value_ren) {
			index = ARRAY_LENGTH_INDEX;
			return null;
		}

  		/// <summary>
	    /// Executed when an arary element is explored.
	    /// </summary>
	    /// <param name="value_ren"> The arary element explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtArrayElement value_ren) {
			index = ARRAY_ELEMENT_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when an object value is explored.
	    /// </summary>
	    /// <param name="value_ren"> The object value explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtObjectValue value_ren) {
			index = OBJECT_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when an event time is explored.
	    /// </summary>
	    /// <param name="value_ren"> The event time explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtEventTimeValue value_ren) {
			index = EVENT_TIME_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a static field access is explored.
	    /// </summary>
	    /// <param name="value_ren"> The static field access explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtStaticFieldValue value_ren) {
			index = STATIC_FIELD_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a field access is explored.
	    /// </summary>
	    /// <param name="value_ren"> The field access explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtFieldValue value_ren) {
			index = FIELD_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a component property access is explored.
	    /// </summary>
	    /// <param name="value_ren"> The component property access explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtComponentPropertyValue value_ren) {
			// Static and instance property accesses get separate ranks (16 and 15), so they never
			// tie on rank.
			if(value_ren.IsStatic())
				index = STATIC_COMPONENT_PROPERTY_VALUE_INDEX;
			else
				index = COMPONENT_PROPERTY_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a component indexed property access is explored.
	    /// </summary>
	    /// <param name="value_ren"> The component indexed property access explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren) {
			// As for plain properties, static indexed accesses get 18 and instance ones get 17.
			if(value_ren.IsStatic())
				index = STATIC_INDEXED_COMPONENT_PROPERTY_VALUE_INDEX;
			else
				index = INDEXED_COMPONENT_PROPERTY_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a test value is explored.
		/// The explored test has to be explored.
	    /// </summary>
	    /// <param name="value_ren"> The test value explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtTestValue value_ren) {
			// A value wrapping a test takes the rank of that test (28 to 36), not a value rank, so
			// it sorts among tests.
			IlrRtTest test = value_ren.GetTest();
			// This call goes through the test indexer's GetIndex. GetIndex resets and then sets
			// index itself, so the field already holds the test's rank when it returns.
			index = GetIndex(test);
			return null;
    	}
    	
  		/// <summary>
	    /// Executed when a static method value is explored.
	    /// </summary>
	    /// <param name="value_ren"> The static method value explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrStaticMethodValue value_ren) {
			index = STATIC_METHOD_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a method value is explored.
	    /// </summary>
	    /// <param name="value_ren"> The method value explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrMethodValue value_ren) {
			index = METHOD_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a function value is explored.
	    /// </summary>
	    /// <param name="value_ren"> The function value explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrFunctionValue value_ren) {
			index = FUNCTION_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a new instance value is explored.
	    /// </summary>
	    /// <param name="value_ren"> The new instance value explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtNewInstanceValue value_ren) {
			index = NEW_INSTANCE_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a new array instance is explored.
	    /// </summary>
	    /// <param name="value_ren"> The new array instance explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtNewArrayInstanceValue value_ren) {
			index = NEW_ARRAY_INSTANCE_VALUE_INDEX;
			return null;
    	}

  		/// <summary>
	    /// Executed when a time interval value is explored.
	    /// </summary>
	    /// <param name="value_ren"> The time interval value explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    	public object ExploreValue(IlrRtIntervalValue value_ren) {
			index = INTERVAL_VALUE_INDEX;
			return null;
    	}
    	     
		/// <summary>
		/// Property access values have a rank of their own, 25.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public object ExploreValue(IlrRtPropertyAccessValue value_ren) {
			index = PROPERTY_ACCESS_VALUE_INDEX;
			return null;
    	}
    	    
		/// <summary>
		/// Collect-in-source values have a rank of their own, 26.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public object ExploreValue(IlrRtCollectInSourceValue value_ren) {
			index = COLLECT_IN_SOURCE_VALUE_INDEX;
			return null;
    	}
    	    
  		/// <summary>
	    /// Executed when a scope value is explored.
	    /// </summary>
	    /// <param name="value_ren"> The scope value explored.</param>
	    /// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public object ExploreValue(IlrRtScopeValue value_ren) {
	    	// Scope values take the highest value rank, which is also LAST_VALUE_INDEX.
	    	index = SCOPE_VALUE_INDEX;
	    	return null;
	    }
	} //IlrRWRtValueIndexer
} //ILOG.CoreRuleEngine.Engine.Sequential.Rewriting
