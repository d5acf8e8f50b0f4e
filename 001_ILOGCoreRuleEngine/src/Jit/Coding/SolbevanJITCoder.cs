/*
 * Serves as the single entry point for turning statements and expressions into code objects. It
 * owns a code factory and separate coders for statements and for get, put and increment
 * expressions, each built with a reference to this instance, and forwards every Code call to the
 * matching coder. The node factory, native interpreter and name generator are not stored but
 * fetched from reflect on each call. The class factory is the only collaborator set after
 * construction, through SetClassFactory.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;
	
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITCoder
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITReflect reflect;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITCodeFactory codeFactory;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStatCoder statCoder;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExprGetCoder getCoder;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExprPutCoder putCoder;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExprIncrCoder incrCoder;
		/// <summary>
		/// Starts null in both constructors and changes only through SetClassFactory, so
		/// GetClassFactory returns null until that has been called.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITClassFactory classFactory;
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITCoder()
		{
			reflect = null;
			codeFactory = null;
			statCoder = null;
			getCoder = null;
			putCoder = null;
			incrCoder = null;
			classFactory = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCoder(SolbevanJITReflect reflect_0)
		{
			this.reflect = reflect_0;
			// The code factory is built from the same reflect object, and each of the four coders
			// is given this whole instance rather than individual parts.
			this.codeFactory = new SolbevanJITCodeFactory(reflect_0);
			this.statCoder = new SolbevanJITStatCoder(this);
			this.getCoder = new SolbevanJITExprGetCoder(this);
			this.putCoder = new SolbevanJITExprPutCoder(this);
			this.incrCoder = new SolbevanJITExprIncrCoder(this);
			this.classFactory = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITReflect GetReflect()
		{
			return reflect;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCodeFactory GetCodeFactory()
		{
			return codeFactory;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITStatCoder GetStatCoder()
		{
			return statCoder;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExprGetCoder GetExprGetCoder()
		{
			return getCoder;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExprPutCoder GetExprPutCoder()
		{
			return putCoder;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExprIncrCoder GetExprIncrCoder()
		{
			return incrCoder;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNodeFactory GetNodeFactory()
		{
			// Read from reflect on every call rather than cached at construction, as are the
			// native interpreter and name generator below.
			return reflect.GetNodeFactory();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNativeInterpreter GetNativeInterpreter()
		{
			return reflect.GetNativeInterpreter();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNameGenerator GetNameGenerator()
		{
			return reflect.GetNameGenerator();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITClassFactory GetClassFactory()
		{
			return classFactory;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetClassFactory(SolbevanJITClassFactory factory)
		{
			this.classFactory = factory;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode Code(SolbevanJITStat statement, bool clearContext)
		{
			// clearContext goes to the statement coder unchanged; the one-argument overload below
			// calls a separate statement-coder overload instead.
			return statCoder.Code(statement, clearContext);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode Code(SolbevanJITStat statement)
		{
			return statCoder.Code(statement);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeStatIf(SolbevanJITExpr test, SolbevanJITCode thenCode, SolbevanJITCode elseCode)
		{
			// Conditional statements go to the get coder, not the statement coder, with the
			// already-built then and else code passed along.
			return getCoder.CodeStatIf(test, thenCode, elseCode);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeExprGet(SolbevanJITExpr expression)
		{
			return getCoder.CodeExprGet(expression);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeStatGet(SolbevanJITExpr expression)
		{
			return getCoder.CodeStatGet(expression);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeExprPut(SolbevanJITExpr first, int oper, SolbevanJITExpr second)
		{
			// The oper code and both operands pass through untouched; this class does not
			// interpret oper.
			return putCoder.CodeExprPut(first, oper, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeStatPut(SolbevanJITExpr first, int oper, SolbevanJITExpr second)
		{
			return putCoder.CodeStatPut(first, oper, second);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodePreIncr(SolbevanJITExpr expression, int value_ren)
		{
			// value_ren reaches the increment coder unchanged, as it does for the post-increment
			// and statement forms.
			return incrCoder.CodePreIncr(expression, value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCode CodePostIncr(SolbevanJITExpr expression, int value_ren)
		{
			return incrCoder.CodePostIncr(expression, value_ren);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeStatIncr(SolbevanJITExpr expression, int value_ren)
		{
			return incrCoder.CodeStatIncr(expression, value_ren);
		}
	}
}
