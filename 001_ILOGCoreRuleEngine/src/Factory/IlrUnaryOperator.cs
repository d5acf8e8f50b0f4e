/*
 * Describes a unary operator element: its result type in two forms, an int kind, an optional
 * custom operator method, and direct evaluation of one argument.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// Interface to generate or evaluate a unary operator element.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrUnaryOperator
    {
		/// <summary>
		/// One overload returns a System.Type; the other resolves the result against a given
		/// IlrReflect and returns an IlrReflectClass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		Type GetResultType();

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrReflectClass GetResultType(IlrReflect reflect);

		[EditorBrowsable(EditorBrowsableState.Never)]
		int GetKind();

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrReflectMethod GetCustomOperator();

		/// <summary>
		/// Takes and returns boxed objects, so value-type operands are boxed on both sides.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object Evaluate(object arg);
    }
}
