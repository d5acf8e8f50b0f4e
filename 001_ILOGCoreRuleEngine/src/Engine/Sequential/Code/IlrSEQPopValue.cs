/*
 * A typed node whose IlrReflectClass and successor are kept by IlrSEQTypeCode, and it adds only
 * the dispatch to Visit(IlrSEQPopValue), a plain node for IlrSEQNopRemover.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQPopValue : IlrSEQTypeCode
    {
        /// <summary>
        /// The parameterless form passes a null class, and it and the one-argument form call the
        /// one-argument base constructor, which receives no successor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopValue() : this((IlrReflectClass
            ) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopValue(IlrReflectClass type) : base(type)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopValue(IlrReflectClass type,
            IlrSEQCode nextCode
        ) : base(type, nextCode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
