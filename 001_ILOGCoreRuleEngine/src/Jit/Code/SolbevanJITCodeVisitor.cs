/*
 * Declares a visitor with one Visit overload for each node type of the Jit.Code model, covering
 * array access, constants, locals, branches, switches, handlers, returns and throws. A pass over
 * that code implements every overload. C# picks an overload from the argument's static type, so a
 * caller must hold each node as its concrete type for the matching Visit to run. Adding a node
 * type means adding an overload here, and every implementing class must then provide it before it
 * compiles.
 */
using System.ComponentModel;



namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary>
	/// EditorBrowsable(Never) only hides these members from IntelliSense in referencing projects.
	/// The interface and its members stay public and callable, and compilation is unaffected.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface SolbevanJITCodeVisitor
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITArrayLength code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITArrayLoad code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITArrayStore code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITBinary code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITCast code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITCheckCast code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITConstruct code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITDup code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITDupAt code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITGet code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITGoto code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITHandler code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITIfTest code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITIfValue code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITIncr code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITInstanceOf code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITInvoke code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITJsr code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITLoad code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITNew code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITNewArray code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITNop code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPop code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPopLocal code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPopScope code);

		/// <summary>
		/// There is one push node type per constant kind: Boolean, Byte, Char, Double, Float, Int,
		/// Long, Short, String and Null, alongside PushLocal, PushScope and PushThis. Unlike
		/// SolbevanJITExprVisitor, there are no push nodes for sbyte, the unsigned kinds, decimal
		/// or dates.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushBoolean code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushByte code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushChar code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushDouble code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushFloat code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushInt code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushLocal code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushLong code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushNull code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushScope code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushShort code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushString code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPushThis code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITPut code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITRet code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITReturn code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITStartLocal code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITStore code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITSwitch code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITTableSwitch code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITTarget code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITThrow code);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Visit(SolbevanJITUnary code);
	}
}
