/*
 * A tree node carrying an IlrRtValue bound to an index inherited from IlrSEQIndexTree; visitors
 * reach it through Accept, and the value can be replaced after construction.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQLoadValue : IlrSEQIndexTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrRtValue value;
        
        /// <summary>
        /// Default form uses index -1 and no value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQLoadValue() : this(-1, null) {}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQLoadValue(int index, IlrRtValue value) : base(index)
        {
            this.value = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue GetValue()
        {
            return this.value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetValue(IlrRtValue value)
        {
            this.value = value;
        }

        /// <summary>
        /// Selects the visitor's IlrSEQLoadValue overload; this is how the unifiers pick their
        /// handling for this node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
