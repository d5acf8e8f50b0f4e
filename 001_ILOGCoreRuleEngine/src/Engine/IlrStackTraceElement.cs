namespace ILOG.CoreRuleEngine.Engine
{
    using System.IO;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The objects of this class represent elements of a Rule Stack Trace.
    /// Those elements are used as elements of a IlrCompilerInfo as parameters
    /// to the "warning"s and "error"s methods of the class IlrCompilerListener.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrStackTraceElement
    {
        /// <summary>
        /// Location is unknown
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UNKNOWN = 0;

        /// <summary>
        /// Location is in the condition part of a rule
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LHS = 1;

        /// <summary>
        /// Location is in the action part of a rule
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int RHS = 2;

        /// <summary>
        /// Location is in a method or function of the API
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int API = 3;

        /// <summary>
        /// Other location
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int OTHER = 4;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int where=0;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal String[] names;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrStackTraceElement(int where_0, String[] names_1)
        {
            this.where = where_0;
            this.names = names_1;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal void Print(TextWriter s)
        {
            // A null names array counts as empty and selects the "unknown" wording.
            int num = (names == null) ? 0 : names.Length;
            switch (where)
            {
                case LHS:
                    if (num == 0)
                        s.WriteLine("\tat condition part of unknown rules");
                    else
                    {
                        s.Write("\tat condition part of rule '");
                        // Several rule names print comma-separated inside a single pair of quotes.
                        for (int i = 0; i < num; i++)
                        {
                            if (i>0) s.Write(", ");
                            s.Write(names[i]);
                        }
                        s.WriteLine("'");
                    }
                    break;
                case RHS:
                    if (num == 0)
                        s.WriteLine("\tat action part of an unknown rule");
                    else
                    {
                        s.Write("\tat action part of rule '");
                        for (int i = 0; i < num; i++)
                        {
                            if (i>0) s.Write(", ");
                            s.Write(names[i]);
                        }
                        s.WriteLine("'");
                    }
                    break;
                case API:
                    if (num == 0)
                        s.WriteLine("\tat unspecified call");
                    else
                    {
                        // Only the first name is printed; any further names are ignored.
                        s.Write("\tat call to ");
                        s.Write(names[0]);
                        s.WriteLine();
                    }
                    break;
                // OTHER has no empty check, so null or empty names throw here.
                case OTHER:
                    s.Write("\tat ");
                    s.Write(names[0]);
                    s.WriteLine();
                    break;
                default:
                    // Both UNKNOWN and any out-of-range code print this line.
                    s.WriteLine("\tat unspecified location");
                    break;

            }
        }
    }
}
