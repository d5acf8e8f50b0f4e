using System.Text;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Inset 
{
	/// <summary> 
    /// Tracer of IlrExecValue  
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrExecValueTracer : IlrExecValueExplorer 
	{
		/// <summary> 
        /// Returns the string representation of a value 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string ValueDescription(IlrExecValue value_ren)
		{
			// The cast assumes every explorer method reached from here returns a string.
			// ExploreValue for IlrExecTestValue returns null, so that value yields a null
			// description.
			return (string) value_ren.Explore(this);
		}
		
		/// <summary> 
        /// Returns the string representation of the arguments 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string ArgumentsDescription(IlrExecValue []values)
		{
			StringBuilder buf = new StringBuilder();
			int n = values.Length;
			buf.Append('(');
			if (n > 0)
			{
				buf.Append(ValueDescription(values[0]));
			}
			for (int i = 1; i < n; i++)
			{
				buf.Append(", ");
				buf.Append(ValueDescription(values[i]));
			}
			buf.Append(')');
			return buf.ToString();
		}
		
		/// <summary> 
        /// Returns the string representation of a constant value 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecConstantValue value_ren)
		{
			System.Object o = value_ren.value_ren;
			if (o == null)
			{
				return "null";
			}
			// A boxed long constant is printed as a timestamp, not as a plain number. Any other
			// long constant shown here will be printed through IlrTimestamp as well.
			if (o is System.Int64?)
			{
				return IlrTimestamp.ToString(((System.Int64?) o).Value);
			}
			return o.ToString();
		}
		
		/// <summary> 
        /// Returns the string representation of an execution context value 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecContextValue value_ren)
		{
			return "?context";
		}
		
		/// <summary> 
        /// Returns the string representation of an execution instance value 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecInstanceValue value_ren)
		{
			return "?instance";
		}
		
		/// <summary> 
        /// Returns the string representation of an execution scope value 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecScopeValue value_ren)
		{
			return "?scope";
		}
		
		/// <summary> 
        /// Returns the string representation of a store value 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecStoreValue value_ren)
		{
            return "env[" + value_ren.index + "] := " + ValueDescription(value_ren.value_ren);
		}
		
		/// <summary> 
        /// Returns the string representation of timestamped value 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecTimestampValue value_ren)
		{
			// The cast to long assumes defaultValue holds a boxed long. Any other type throws an
			// InvalidCastException during tracing.
			return "<" + ValueDescription(value_ren.value_ren) + "|" + IlrTimestamp.ToString((long) value_ren.defaultValue) + ">";
		}
		
		/// <summary> 
        /// Returns the string representation of an array element  
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecArrayElement value_ren)
		{
			System.String code = ValueDescription(value_ren.array) + "[";
			int dim = value_ren.indexes.Length;
			for (int i = 0; i < dim; i++)
			{
				// The indexes are appended as they stand, without ValueDescription, so each one
				// prints with its own ToString.
				code += value_ren.indexes[i];
				if (i < dim - 1)
				{
					code += ",";
				}
			}
			return code + "]";
		}
		
		/// <summary> 
		/// /// Returns the string representation of an array length 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecArrayLength value_ren)
		{
			return ValueDescription(value_ren.array) + ".length";
		}
		
		/// <summary> 
		/// /// Returns the string representation of a binary operation 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecBinaryValue value_ren)
		{
			// The table is indexed by kind - 100. Kinds 100 to 104 map in order to +, -, *, /, %,
			// so kind 102 prints "*". The order must match the operator kinds.
			System.String[] arithmeticOperator = new System.String[]{"+", "-", "*", "/", "%"};
			int kind = value_ren.operat.GetKind();
			// Kinds outside 100..106 are not an error here. They fall through to a bracketed
			// "unknown" text so that tracing never throws on a new operator.
			if (100 <= kind && kind <= 104)
			{
				System.Text.StringBuilder buf = new System.Text.StringBuilder();
				buf.Append(ValueDescription(value_ren.first));
				buf.Append(' ');
				buf.Append(arithmeticOperator[kind - 100]);
				buf.Append(' ');
				buf.Append(ValueDescription(value_ren.second));
				return buf.ToString();
			}
			else if (kind == 105 || kind == 106)
			{
				System.Text.StringBuilder buf = new System.Text.StringBuilder();
				// Kind 105 prints as max and kind 106 as min, in function-call form rather than
				// infix.
				buf.Append((kind == 105) ? "max(" : "min(");
				buf.Append(ValueDescription(value_ren.first));
				buf.Append(", ");
				buf.Append(ValueDescription(value_ren.second));
				buf.Append(')');
				return buf.ToString();
			}
			return 
				"<unknown binary expression (kind=" + kind + ") applied to " + 
                ValueDescription(value_ren.first) + " and " + 
                ValueDescription(value_ren.second) + ">";
		}
		
		/// <summary> 
		/// /// Returns the string representation of a field value 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecFieldValue value_ren)
		{
			return ValueDescription(value_ren.objectValue) + "." + value_ren.field.Name;
		}

		/// <summary> 
		/// /// Returns the string representation of a test expression which always returns <code>null</code> 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecTestValue value_ren)
		{
			return null;
		}
		
		/// <summary> 
		/// /// Returns the string representation of a hashCode call 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecHashCodeValue value_ren)
		{
			return ValueDescription(value_ren.value_ren) + ".hashCode()";
		}
		
		/// <summary> 
		/// /// Returns the string representation  for a unary operation which
		/// /// increments or decrements a location
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecIncrDecrUnaryValue value_ren)
		{			
			int kind = value_ren.operat.GetKind();
			if (kind == 14)
			{
				// The operand is concatenated directly and not passed through ValueDescription.
				// Kinds 14 and 15 are the prefix forms, and kinds 16 and 17 are the postfix forms.
				return "++" + value_ren.value_ren;
			}
			else if (kind == 16)
			{
				return value_ren.value_ren + "++";
			}
			else if (kind == 15)
			{
				return "--" + value_ren.value_ren;
			}
			else if (kind == 17)
			{
				return value_ren.value_ren + "--";
			}
			else
			{
				return 
					"<unknown unary operator (kind=" + kind + ") " +
					"applied to:" + value_ren.value_ren + ">";
			}
		}
		
		/// <summary> 
		/// /// Returns the string representation of an object field value
		/// /// as specified by our final implementation
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecObjectFieldValue value_ren)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			if (value_ren.checkIlrDefaultEvent)
			{
				// This cast prefix and the ".object)" suffix added after the receiver must both be
				// guarded by the same flag, or the parentheses will not balance.
				buf.Append("((IlrDefaultEvent)");
			}
			// VARIABLE_INDEX marks the matched object itself, which prints as "this". Every other
			// index prints as an environment slot.
			if (value_ren.index == IlrMatchContext.VARIABLE_INDEX)
			{
				buf.Append("this");
			}
			else
			{
				buf.Append("env[" + value_ren.index + "]");
			}
			if (value_ren.checkIlrDefaultEvent)
			{
				buf.Append(".object)");
			}
			buf.Append('.');
			buf.Append(value_ren.field.Name);
			return buf.ToString();
		}
		
		/// <summary> 
		/// Returns the string representation of an object field value
		/// as specified by our final implementation
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecObjectGetterValue value_ren)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			if (value_ren.checkIlrDefaultEvent)
			{
				buf.Append("((IlrDefaultEvent)");
			}
			if (value_ren.index == IlrMatchContext.VARIABLE_INDEX)
			{
				buf.Append("this");
			}
			else
			{
				buf.Append("env[" + value_ren.index + "]");
			}
			if (value_ren.checkIlrDefaultEvent)
			{
				buf.Append(".object)");
			}
			// The getter itself is not named. Every getter access prints as the fixed text
			// ".aField".
			buf.Append(".aField");
			return buf.ToString();
		}

		/// <summary>
		/// Returns the string representation of a getter method call; like the field getter,
		/// the method is not named.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecObjectGetterMethod value_ren)
		{
			string target = value_ren.index < 0 ? ValueDescription(value_ren.execobj) : GetterTarget(value_ren.index, value_ren.checkIlrDefaultEvent);
			return target + ".aMethod" + ArgumentsDescription(value_ren.args);
		}

		/// <summary>
		/// Returns the string representation of a property getter value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecObjectPropertyGetterValue value_ren)
		{
			return GetterTarget(value_ren.index, value_ren.checkIlrDefaultEvent) + ".aProperty";
		}

		/// <summary>
		/// The object a getter reads, written as in ExploreValue(IlrExecObjectGetterValue).
		/// </summary>
		private static string GetterTarget(int index, bool checkIlrDefaultEvent)
		{
			string target = index == IlrMatchContext.VARIABLE_INDEX ? "this" : "env[" + index + "]";
			return checkIlrDefaultEvent ? "((IlrDefaultEvent)" + target + ".object)" : target;
		}
		
		/// <summary> 
		/// /// Returns the string representation of a static field value
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecStaticFieldValue value_ren)
		{
			System.Reflection.FieldInfo field = value_ren.field;
			return field.DeclaringType.FullName + "." + field.Name;
		}
		
		/// <summary> 
		/// /// Returns the string representation of a static XOM field value
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecStaticXOMFieldValue value_ren)
		{
			return "<a IlrExecStaticXOMFieldValue>";
		}
		
		/// <summary> 
		/// /// Returns the string representation of a unary expression
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecUnaryValue value_ren)
		{
			// The table is indexed by kind - 10. Kinds 10 to 13 map to +, -, ! and "(?)", so kind
			// 12 prints "!".
			System.String[] unaryOperator = new System.String[]{"+", "-", "!", "(?)"};
			int kind = value_ren.operat.GetKind();
			if (10 <= kind && kind <= 13)
			{
				return unaryOperator[kind - 10] + ValueDescription(value_ren.value_ren);
			}
			return 
				"<unknown unary expression (kind=" + kind + ") " +
                "applied to " + ValueDescription(value_ren.value_ren) + ">";
		}
		
		/// <summary> 
		/// /// Returns the string representation of an XOM field value
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecXOMFieldValue value_ren)
		{
			return ValueDescription(value_ren.objectValue) + ".aXOMField";
		}
		
		/// <summary> 
		/// /// Returns the string representation of a function call
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecFunctionValue value_ren)
		{
			return value_ren.id.functionId + ArgumentsDescription(value_ren.arguments);
		}
		
		/// <summary> 
		/// /// Returns the string representation of a lookup table call 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecLookupTableValue value_ren)
		{
			return value_ren.lutId + ArgumentsDescription(value_ren.arguments);
		}
		
		/// <summary> 
		/// /// Returns the string representation of a method call 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecMethodValue value_ren)
		{
			return ValueDescription(value_ren.objectValue) + "." + value_ren.method.Name + ArgumentsDescription(value_ren.arguments);
		}
		
		/// <summary> 
		/// /// Returns the string representation of an array instance creation 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecNewArrayInstanceValue value_ren)
		{
			return 
                "new " + value_ren.componentType.FullName + "[" + ArgumentsDescription(value_ren.arguments) + "]";
		}
		
		/// <summary> 
		/// /// Returns the string representation of an instance creation 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecNewInstanceValue value_ren)
		{
			return "new " + value_ren.constructor.DeclaringType.FullName + ArgumentsDescription(value_ren.arguments);
		}
		
		/// <summary> 
		/// /// Returns the string representation of a static method call
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecStaticMethodValue value_ren)
		{
			System.Reflection.MethodInfo method = value_ren.method;
			return method.DeclaringType.FullName + "." + method.Name + ArgumentsDescription(value_ren.arguments);
		}
		
		/// <summary> 
		/// /// Returns the string representation of a XOM method call 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecXOMMethodValue value_ren)
		{
			return ValueDescription(value_ren.objectValue) + ".aXOMMethod" + ArgumentsDescription(value_ren.arguments);
		}
		
		/// <summary> 
		/// /// Returns the string representation of a XOM array instance creation 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecXOMNewArrayInstanceValue value_ren)
		{
			return
                "new " + value_ren.componentClass.GetName() + "[" + ArgumentsDescription(value_ren.arguments) + "]";
		}
		
		/// <summary> 
		/// /// Returns the string representation of a XOM instance creation 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecXOMNewInstanceValue value_ren)
		{
			return "new aXOMClass" + ArgumentsDescription(value_ren.arguments);
		}
		
		/// <summary> 
		/// /// Returns the string representation of a XOM static method call 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecXOMStaticMethodValue value_ren)
		{
			return "<a IlrExecXOMStaticMethodValue>" + ArgumentsDescription(value_ren.arguments);
		}
		
		/// <summary> 
		/// /// Returns the string representation of a method call to compute expiry
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExpiryDelayComputer.ExpiryMaxValue value_ren)
		{
			return "expiryMax" + ArgumentsDescription(value_ren.arguments);
		}
		
		/// <summary> 
		/// /// Returns the string representation of a default event value
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecDefaultEventValue value_ren)
		{
			if (value_ren.index == IlrMatchContext.VARIABLE_INDEX)
			{
				return "((IlrDefaultEvent)this).object";
			}
			else
			{
				return "((IlrDefaultEvent)env[" + value_ren.index + "]).object";
			}
		}
		
		/// <summary> 
		/// /// Returns the string representation of an object value
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecObjectValue value_ren)
		{
			if (value_ren.index == IlrMatchContext.VARIABLE_INDEX)
			{
				return "this";
			}
			else
			{
				return "env[" + value_ren.index + "]";
			}
		}
		
		/// <summary> 
		/// /// Returns the string representation of a special location
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecSpecialLocation value_ren)
		{
			// Bit 2 is tested before bit 4, so a modifier with both bits set prints as
			// inGlobalObjects. When neither bit is set, the location prints as localGlobalObjects.
			if ((value_ren.modifier & 2) != 0)
			{
				return "env.inGlobalObjects[" + value_ren.index + "]";
			}
			else if ((value_ren.modifier & 4) != 0)
			{
				return "env.outGlobalObjects[" + value_ren.index + "]";
			}
			else
			{
				return "env.localGlobalObjects[" + value_ren.index + "]";
			}
		}
		
		/// <summary> 
		/// /// Returns the string representation of a interval value
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecIntervalValue value_ren)
		{
			StringBuilder buf = new StringBuilder();
			// An open bound prints as an outward-facing bracket. For example, a left-open,
			// right-closed interval from 1 to 5 prints as "]1, 5]".
			if (value_ren.leftopen)
			{
				buf.Append(']');
			}
			else
			{
				buf.Append('[');
			}
			buf.Append(ValueDescription(value_ren.leftValue));
			buf.Append(", ");
			buf.Append(ValueDescription(value_ren.rightValue));
			if (value_ren.rightopen)
			{
				buf.Append('[');
			}
			else
			{
				buf.Append(']');
			}
			return buf.ToString();
		}
		
		/// <summary> 
		/// /// Returns the string representation of a collect operation
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreValue(IlrExecCollectInSourceValue value_ren)
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder("collect ");
			if (value_ren.container != null)
			{
				buffer.Append('(');
				buffer.Append(ValueDescription(value_ren.container));
				buffer.Append(") ");
			}
			// The cast assumes collectedType is an IlrModelElement. Any other type throws during
			// tracing.
			buffer.Append(((IlrModelElement) value_ren.collectedType).GetName());
			ExploreBindings(buffer, value_ren.objectBindings);
			ExploreBindings(buffer, value_ren.collectionBindings);
			return buffer.ToString();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  ExploreBindings(StringBuilder buffer, System.Collections.ArrayList bindings)
		{
			// Bindings are appended directly after the type name and after each other, with no
			// separator. An empty list adds nothing.
			IIterator it = new IteratorAdapter(bindings.GetEnumerator());
			while (it.HasNext())
			{
				IlrExecVariable producer = (IlrExecVariable) it.Next();
				IlrExecValue exc = producer.value_ren;
				buffer.Append(producer.name + ": ");
				buffer.Append(ValueDescription(exc));
			}
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreValue(IlrExecPropertyAccessValue value_ren)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(ValueDescription(value_ren.obj0));
            buffer.Append(".?");
            // The property is appended through its own ToString, not through ValueDescription.
            buffer.Append(((System.Object)value_ren.property));
            return buffer.ToString();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Object ExploreValue(IlrExecMethodRefValue value)
        {
            return 
                ValueDescription(value.objectValue) + "." + 
                value.method.Name + ArgumentsDescription(value.arguments);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Object ExploreValue(IlrExecStaticMethodRefValue value)
        {
            return value.method.Name + ArgumentsDescription(value.arguments);
        }
    }
}
