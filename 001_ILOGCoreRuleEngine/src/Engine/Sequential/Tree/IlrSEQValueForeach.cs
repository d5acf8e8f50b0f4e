using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// <faminutes>
    /// IlrSEQVALUEFOREACH is a sequence:
    /// - which has an index of a collection point
    /// - which has a body
    /// - which has a collection expression of range variables
    /// - of range variables which are loaded before the execution of its
    ///   body.
    /// 
    /// It is a declaration.
    /// 
    /// All IlrSEQTrees within the body of this tree can reference
    /// this declaration.
    /// 
    /// The body of this tree is executed for each range variable of the
    /// collection expression. It does not contain a break. The body tree contains
    /// load statements to load the range variables.
    /// </faminutes>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQValueForeach : IlrSEQValueLoopTree
    {
        /// <summary>
        /// Leaves index, collection and body at whatever defaults the base class gives them, so the
        /// node must be filled in before use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueForeach()
        {
        }

        /// <summary>
        /// The body is expected to load the range variables itself and to contain no break, since
        /// it runs once for each element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueForeach(int index, IlrRtValue collection,
            IlrSEQTree body) : base(index, collection, body)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
