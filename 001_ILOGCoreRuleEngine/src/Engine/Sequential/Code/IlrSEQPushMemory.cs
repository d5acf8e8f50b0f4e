/*
 * Holds one code-memory reference in a code node and lets a visitor handle the node through
 * Accept. Each constructor chains to the two-argument one. That constructor hands the following
 * code node to the base constructor and then stores the memory. The getter and setter read or
 * replace that single field, so the memory can change after construction.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQPushMemory : IlrSEQCode
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQCodeMemory memory;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushMemory() :this((IlrSEQCodeMemory)null)
        {
            }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushMemory(IlrSEQCodeMemory memory_0) : this(memory_0, (IlrSEQCode)null)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQPushMemory(IlrSEQCodeMemory memory_0, IlrSEQCode nextCode)
            : base(nextCode)
        {
            memory = memory_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQCodeMemory GetMemory()
        {
            return memory;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetMemory(IlrSEQCodeMemory memory_0)
        {
            memory = memory_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
