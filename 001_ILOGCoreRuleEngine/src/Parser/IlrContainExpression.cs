/*
 * Builds the binary test for a containment check between two expressions, passing kind unchanged
 * to IlrBinaryTest. Explore evaluates both operands. When the right operand is a new array
 * instance, it checks that value's type against the collection, array and interval types. It
 * reports incompatible values when a check fails or no tester exists.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.CoreRuleEngine.Factory;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrContainExpression : IlrBinaryTestExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int kind;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrContainExpression(int kind, IlrExpression e1, IlrExpression e2) : base(e1, e2)
        {
            this.kind = kind;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal IlrTest Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrValue val1 = value1.GetValue(explorer);
            if (val1 == null)
            {
                value1.InsertErrors(parser);
            }
            IlrReflectClass savedClass = explorer.currentBindingType;
            // The binding type is cleared while the right operand is evaluated and restored only
            // after both operands have values.
            explorer.currentBindingType = null;
            IlrValue val2 = value2.GetValue(explorer);
            if (val2 == null)
            {
                value2.InsertErrors(parser);
            }
            if (val1 == null || val2 == null)
            {
                return null;
            }
            explorer.currentBindingType = savedClass;
            // Only a new array instance on the right is checked here; its type must fit the
            // collection class, be an array, or fit the interval class, or the test is rejected
            // before it is built.
            if (val2 is IlrNewArrayInstanceValue)
            {
                IlrReflectClass tClass = val2.GetReflectType();
                IlrReflect reflect = tClass.GetReflect();
                IlrReflectClass collectionClass = reflect.CollectionClass();
                IlrReflectClass intervalClass = reflect.IlrIntervalClass();
                if (!collectionClass.IsApplicable(tClass)
                    && !tClass.IsArray()
                    && !intervalClass.IsApplicable(tClass))
                {
                    ReportIncompatibleValues(parser);
                    return null;
                }
            }
            IlrBinaryTest result = new IlrBinaryTest(kind, val1, val2);
            // A null tester means no tester fits these operands and this kind, so the
            // incompatibility is reported instead of returning a test.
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
