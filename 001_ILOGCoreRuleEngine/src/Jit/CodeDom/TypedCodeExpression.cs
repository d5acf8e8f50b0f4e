using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{

	/// <summary> This class is a couple of a CodeDom Expression and SolbevanJIT Type</summary>
	internal class TypedCodeExpression:CodeExpression
	{

		/// <summary> Returns the code.</summary>
		/// <returns> the code
		/// 
		/// </returns>
		/// <summary> Assigns the code.</summary>
		/// <param name="code">the value to assign
		/// 
		/// </param>
		virtual public CodeExpression Code
		{
			get
			{
				return m_code;
			}
			
			set
			{
				this.m_code = value;
			}
			
		}

		/// <summary> Returns the type.</summary>
		/// <returns> the type
		/// 
		/// </returns>
		/// <summary> Assigns the type.</summary>
		/// <param name="type">the value to assign
		/// 
		/// </param>
		virtual public SolbevanJITType Type
		{
			
			get
			{
				return m_type;
			}
			
			set
			{
				this.m_type = value;
			}
			
		}

		/// <summary> The code part</summary>
		protected internal CodeExpression m_code;

		/// <summary> The type part</summary>
		protected internal SolbevanJITType m_type;

        /// <summary> Constructor TypedCodeExpression.</summary>
        /// <param name="code">the CodeDom expression to encapsulate</param>
        /// <param name="type">the SolbevanJIT type to encapsulate</param>
        public TypedCodeExpression(CodeExpression code, SolbevanJITType type)
        {
            m_code = code;
            m_type = type;
        }
	}
}
