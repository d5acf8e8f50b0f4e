/*
 * Checks a property match test between a property access on the left and a value on the right. The
 * test form is given by kind: "match", "match up", "match down" or "match updown". The left
 * operand is resolved first and must be a property access value. The right is resolved only after
 * that. The test is then built and rejected if it has no tester, or if the property's registered
 * type is not hierarchical. An unregistered property gets a message of its own. A test that passes
 * gets the hierarchy attached and this expression's source zone.
 */
using System;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Parser
{
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrPropertyMatchExpression:IlrBinaryTestExpression
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int kind;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPropertyMatchExpression(System.Int32 kind_0, IlrExpression e1, IlrExpression e2):base(e1, e2)
		{
			this.kind = kind_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.String KindToString()
		{
			switch(kind)
			{
				
				case 100 : 
					return "match";
				
				case 101 : 
					return "match up";
				
				case 102 : 
					return "match down";
				
				case 103 : 
					return "match updown";
				
				default: 
					return "unknown";
				
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrTest Explore(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrRulesetRegistry registry = parser.GetRulesetRegistry();
			IlrValue val1 = value1.GetValue(explorer);
			if (val1 == null)
				value1.InsertErrors(parser);
			// A null left value also fails this check, after its own errors have been inserted.
			if (!(val1 is IlrPropertyAccessValue))
			{
				this.ReportIncompatibleValues(parser);
				return null;
			}
			IlrValue val2 = value2.GetValue(explorer);
			if (val2 == null)
				value2.InsertErrors(parser);
			if (val1 == null || val2 == null)
				return null;
			IlrPropertyMatchTest result_ren = new IlrPropertyMatchTest(kind, val1, val2);
			// A null tester means this kind of test cannot compare the two values.
			if (result_ren.GetTester() == null)
			{
				this.ReportIncompatibleValues(parser);
				return null;
			}
			IlrPropertyAccessValue ppv = (IlrPropertyAccessValue) val1;
			System.String propertyName = ppv.GetProperty();
			// The property must be registered. A registered but non-hierarchical property is
			// reported as incompatible and produces null.
			System.Object type_ren = registry.GetPropertyType(propertyName);
			if (type_ren == null)
			{
				// The message gets the property name and the kind text from KindToString.
				System.String msg = IlrMessages.Format("messages.PropertyTyping.2", new System.Object[] {ppv.GetProperty(), this.KindToString()});
				IlrSourceZone place = parser.MakeSourceZone(this.GetBeginToken());
				IlrParserError perr = new IlrParserError(place, msg, parser.support, parser.currentDefinition);
				perr.errorPlace = parser.currentParsedSection;
				parser.reporter.InsertError(perr);
				return null;
			}
			if (!(type_ren is IlrHierarchicalPropertyElement))
			{
				this.ReportIncompatibleValues(parser);
				return null;
			}
			IlrHierarchicalPropertyElement hiprop = (IlrHierarchicalPropertyElement) type_ren;
			// The hierarchy is attached before the source zone is set and the test is returned.
			result_ren.SetHierarchy(hiprop);
			this.SetSourceZone(explorer, result_ren);
			return result_ren;
		}
	}
}
