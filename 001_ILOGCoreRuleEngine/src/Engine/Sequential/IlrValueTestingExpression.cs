/*
 * Wraps a runtime value as a testing expression and sorts it once, at construction, into a numeric
 * kind. The kinds are 1 for instance or static method calls, 2 for function calls, 3 to 8 for
 * constants by the type of their value, and 0 for anything else. Each accessor checks the stored
 * kind or the value's class and throws NotSupportedException when it does not apply. GetObject and
 * GetArguments wrap sub-values through the static GetExpression helpers, so a caller can walk a
 * call's target and arguments as a tree of further wrappers.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using System;
using IlrIGenericType = ILOG.CoreRuleEngine.Bom.IlrType;
namespace ILOG.CoreRuleEngine.Engine.Sequential {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrValueTestingExpression : IlrTestingExpression {
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrRtValue value_ren;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int kind;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrValueTestingExpression() : this((IlrRtValue) null) {
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrValueTestingExpression(IlrRtValue value_ren) {
			this.value_ren = value_ren;
			this.kind = GetKind(value_ren);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRtValue GetValue() {
			return value_ren;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static int GetKind(IlrRtValue value_ren) {
			if (value_ren is IlrMethodValue || value_ren is IlrStaticMethodValue) {
				return 1;
			}
			else if (value_ren is IlrFunctionValue) {
				return 2;
			}
			else if (value_ren is IlrRtConstantValue) {
				IlrRtConstantValue constantValue_ = (IlrRtConstantValue) value_ren;
				object value_        = constantValue_.GetValue();
				if (value_ is bool) {
					return 3;
				}
				else if (value_ is ValueType && !(value_ is DateTime) && !(value_ is Char)) {
					return 4;
				}
				else if (value_ is string) {
					return 6;
				}
				else if (value_ is DateTime) {
					return 7;
				}
				else if (value_ is Char) {
					return 5;
				}
				else {
					// A constant whose value is null also ends up here, because every "is" test
					// above is false for null.
					return 8;
				}
			}
			else {
				return 0;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrIGenericType GetType() {
			return value_ren.type;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual int GetKind() {
			return kind;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool IsConstant() {
			return value_ren is IlrRtConstantValue;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrTestingExpression GetObject() {
			// Static method values are read through their own objectValue field too; when that
			// field is null, GetExpression returns null instead of a wrapper.
			if (kind == 1) {
				if (value_ren is IlrMethodValue) {
					IlrMethodValue methodValue_ = (IlrMethodValue) value_ren;
					IlrRtValue objectValue_ = methodValue_.objectValue;
					return GetExpression(objectValue_);
				}
				else {
					IlrStaticMethodValue methodValue_ = (IlrStaticMethodValue) value_ren;
					IlrRtValue objectValue_ = methodValue_.objectValue;
					return GetExpression(objectValue_);
				}
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrTestingExpression[] GetArguments() {
			// Kinds 1 and 2 are both read as IlrRtNaryValue here, so method, static method and
			// function values must all be of that class for the cast to succeed.
			if (kind == 1 || kind == 2) {
				IlrRtNaryValue naryValue_ = (IlrRtNaryValue) value_ren;
				IlrRtValue[] arguments_ = naryValue_.arguments;
				return GetExpressions(arguments_);
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrFunction GetFunction() {
			if (value_ren is IlrFunctionValue) {
				IlrFunctionValue functionValue_ = (IlrFunctionValue) value_ren;
				return functionValue_.function;
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrMethod GetMethod() {
			if (value_ren is IlrMethodValue) {
				IlrMethodValue methodValue_ = (IlrMethodValue) value_ren;
				return methodValue_.method;
			}
			else if (value_ren is IlrStaticMethodValue) {
				IlrStaticMethodValue methodValue_ = (IlrStaticMethodValue) value_ren;
				return methodValue_.method;
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool GetBooleanValue() {
			// Each typed accessor accepts exactly one kind, so for example a char constant (kind
			// 5) makes GetNumberValue throw even though char is a value type.
			if (kind == 3) {
				IlrRtConstantValue constantValue_ = (IlrRtConstantValue) value_ren;
				return (bool) constantValue_.GetValue();
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual object GetNumberValue() {
			if (kind == 4) {
				IlrRtConstantValue constantValue_ = (IlrRtConstantValue) value_ren;
				return constantValue_.GetValue();
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual char GetCharacterValue() {
			if (kind == 5) {
				IlrRtConstantValue constantValue_ = (IlrRtConstantValue) value_ren;
				return (char) constantValue_.GetValue();
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual string GetStringValue() {
			if (kind == 6) {
				IlrRtConstantValue constantValue_ = (IlrRtConstantValue) value_ren;
				return (string) constantValue_.GetValue();
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual DateTime GetDateValue() {
			if (kind == 7) {
				IlrRtConstantValue constantValue_ = (IlrRtConstantValue) value_ren;
				return (DateTime) constantValue_.GetValue();
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual object GetObjectValue() {
			// Strings, dates and other constants (kinds 6, 7 and 8) can also be read untyped;
			// bool, number and char constants cannot be read through this method.
			if (kind == 6 || kind == 7 || kind == 8) {
				IlrRtConstantValue constantValue_ = (IlrRtConstantValue) value_ren;
				return constantValue_.GetValue();
			}
			else {
				throw new NotSupportedException();
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrTestingExpression GetExpression(IlrRtValue value_ren) {
			// A null value maps to a null expression, which keeps absent call targets and absent
			// arguments as nulls.
			return value_ren == null ? null : new IlrValueTestingExpression(value_ren);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrTestingExpression[] GetExpressions(IlrRtValue[] values) {
			// The output has the same length as the input, and any null entry stays null in the
			// same position.
			if (values == null) {
				return null;
			}
			int i = values.Length;
			IlrTestingExpression[] expressions = new IlrTestingExpression[i];
			for (int index = 0; index < i; ++index) {
				IlrRtValue value_ = values[index];
				IlrTestingExpression expression = GetExpression(value_);
				expressions[index] = expression;
			}
			return expressions;
		}
	}
}
