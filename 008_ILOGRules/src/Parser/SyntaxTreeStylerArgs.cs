using System;

namespace ILOG.Rules.Parser
{
    /// <summary>
    /// Arguments of the <see cref="SyntaxTreeStyler.NewStyle"/> event: a region of the rule text
    /// and the name of its style.
    /// </summary>
    public class SyntaxTreeStylerArgs : EventArgs
    {
        private readonly int _offset;
        private readonly int _length;
        private readonly string _styleName;

        public SyntaxTreeStylerArgs(int offset, int length, string styleName)
        {
            _offset = offset;
            _length = length;
            _styleName = styleName;
        }

        public int Offset
        {
            get { return _offset; }
        }

        public int Length
        {
            get { return _length; }
        }

        public string StyleName
        {
            get { return _styleName; }
        }
    }
}
