/*
 * Builds the binary test for a comparison between two expressions, passing kind unchanged to the
 * test. Explore evaluates both operands and first lets the explorer's factory helper supply a
 * test. Otherwise it builds an IlrBinaryTest, and reports incompatible values when that test has
 * no tester.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Util;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrComparativeExpression : IlrBinaryTestExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int kind;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrComparativeExpression(int kind, IlrExpression e1, IlrExpression e2) : base(e1, e2)
        {
            this.kind = kind;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal IlrTest Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            // Both operands are evaluated before either failure returns, so errors from both sides
            // are inserted in one pass.
            IlrValue val1 = value1.GetValue(explorer);
            if (val1 == null)
            {
                value1.InsertErrors(parser);
            }
            IlrValue val2 = value2.GetValue(explorer);
            if (val2 == null)
            {
                value2.InsertErrors(parser);
            }
            if (val1 == null || val2 == null)
            {
                return null;
            }

            IlrFactoryHelper helper = explorer.helper;
            // A test from the helper takes precedence over the default IlrBinaryTest and gets its
            // source zone set in the same way.
            if (helper != null)
            {
                IlrTest test = helper.GetBinaryTest(kind, val1, val2);
                if (test != null)
                {
                    SetSourceZone(explorer, test);
                    return test;
                }
            }
            IlrBinaryTest result = new IlrBinaryTest(kind, val1, val2);
            // A null tester means no tester fits these values and this kind, which is reported as
            // incompatible values.
            if (result.GetTester() == null)
            {
                ReportIncompatibleValues(parser);
                return null;
            }
            SetSourceZone(explorer, result);
            return result;
        }
    }
}
