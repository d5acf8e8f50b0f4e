/*
 * Marks a span of rule text by offset and length, with an exclusive End. Equality and ordering use
 * only offset and length. GetTextLocation converts the offset into a line and column within a
 * given text.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ILOG.Rules.Parser
{
    public class RuleTextRegion : IComparable
    {
        private int _offset;
        private int _length;

        public RuleTextRegion(int offset, int length)
        {
            _offset = offset;
            _length = length;
        }

        public int Offset
        {
            get { return _offset; }
            protected set { _offset = value; }
        }

        public int Length
        {
            get { return _length; }
            protected set { _length = value; }
        }

        /// <summary>
        /// Exclusive: offset 4 with length 3 gives End 7.
        /// </summary>
        public int End
        {
            get { return _offset + _length; }
        }

        [SuppressMessage("Gendarme.Rules.Design", "OverrideValueTypeEqualsRule")]
        public override bool Equals(object obj)
        {
            var region = obj as RuleTextRegion;
            return region != null && region.Offset == _offset && region.Length == _length;
        }

        public override int GetHashCode()
        {
            // XOR makes (1,2) and (2,1) share a hash; Equals still tells them apart.
            return _offset.GetHashCode() ^ _length.GetHashCode();
        }

        public int CompareTo(object obj)
        {
            // Orders by offset, then by length. A null or non-region argument compares as equal.
            var region = obj as RuleTextRegion;
            if (region == null)
                return 0;
            if (_offset < region.Offset)
                return -1;
            if (_offset > region.Offset)
                return +1;
            if (_length < region.Length)
                return -1;
            if (_length > region.Length)
                return +1;
            return 0;
        }

        public TextLocation GetTextLocation(string text)
        {
            int line = 0, offset = 0;
            string[] segments = text.Split(new[] { '\n' });
            while (line < segments.Length && offset + segments[line].Length < _offset)
            {
                offset += segments[line++].Length + 1;
            }
            if (line != segments.Length)
            {
                return new TextLocation(line, _offset - offset);
            }
            return TextLocation.Invalid;
        }
    }
}
