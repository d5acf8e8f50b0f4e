using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary> <code>SolbevanJITArrayCode</code> is the root class for instructions dealing with
	/// the arrays. It carries the type of the array.
	/// 
	/// </summary>
	/// <seealso cref="SolbevanJITArrayLength">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITArrayLoad">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITArrayStore">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITCode">
	/// 
	/// </seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class SolbevanJITArrayCode : SolbevanJITCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType arrayType;
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITArrayCode()
        {
            this.arrayType = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITArrayCode(SolbevanJITType arrayType_0)
        {
            this.arrayType = arrayType_0;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITArrayCode(SolbevanJITType arrayType_0, SolbevanJITCode next)
            : base(next)
        {
            this.arrayType = arrayType_0;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITType GetArrayType()
        {
            return arrayType;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetArrayType(SolbevanJITType arrayType_0)
        {
            this.arrayType = arrayType_0;
        }
    }
}
