/*
 * Turns a parsed assert statement into an IlrAssertAction during rule exploration. The parser
 * fills a Sketch with the tokens, the asserted object, the flags and an optional time expression,
 * and the constructor copies it. Explore types the object, falling back to reading it as a
 * constructor call or a bare class name. It then types the time, explores the action block against
 * the object and sets the logical and event flags. BuildSupport records the source zones of the
 * time, the object, the block and the keyword.
 */
using System.Collections;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Parser {
	public class IlrAssertExpression : IlrActionBlockExpression
	{
		/* package-private */ internal IlrExpression objectExpression;
		/* package-private */ internal bool logical;
		/* package-private */ internal bool assertEvent;
		/* package-private */ internal IlrExpression timeExpression;

		/* package-private */ internal IlrAssertExpression(Sketch s) : base(s.keyword, s.obrace, s.cbrace, s.semiColon, s.actions)
		{
			objectExpression = s.obj0;
			logical = s.logical;
			assertEvent = s.evt0;
			timeExpression = s.timeexpr;
		}

		/* package-private */
		internal override IlrStatement Explore(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrValue objectValue = objectExpression.GetValue(explorer);
			if (objectValue == null)
			{
				// Errors from the first attempt are cleared because a successful constructor
				// reading makes them irrelevant; if that reading fails, the second GetValue below
				// recreates them.
				objectExpression.ResetErrors();
				if (objectExpression is IlrTestValueExpression)
				{
					IlrReflectClass clazz = null;
					IlrTestValueExpression test = (IlrTestValueExpression)objectExpression;
					if (test.test is IlrTrueTestExpression)
					{
						IlrNewInstanceValue ctor = null;
						IlrExpression constructorExpression = null;
						IlrValue[] arguments = null;
						IlrTrueTestExpression trueTest = (IlrTrueTestExpression)test.test;
						// For "assert C(x, y)", the callee is read as a type and the call's
						// arguments are typed inside that class's scope.
						if (trueTest.expression is IlrFunctionCallExpression)
						{
							IlrFunctionCallExpression call = (IlrFunctionCallExpression)trueTest.expression;
							constructorExpression = call.objectExpression;
							clazz = constructorExpression.GetValueAsType(parser);
							if (clazz != null)
							{
								explorer.BeginClassScope(clazz);
								arguments = call.GetArgumentValues(explorer);
								if (arguments == null)
								{
									call.InsertErrors(parser);
									return null;
								}
								explorer.EndClassScope();
							}
						}
						else
						{
							// A bare name such as "assert C" is read as a constructor call with no
							// arguments.
							if (trueTest.expression is IlrNameExpression)
							{
								constructorExpression = trueTest.expression;
								arguments = new IlrValue[0];
							}
						}
						if (constructorExpression != null)
						{
							clazz = constructorExpression.GetValueAsType(parser);
							if (clazz != null)
							{
								objectValue = new IlrNewInstanceValue(clazz,
																		arguments);
								ctor = (IlrNewInstanceValue)objectValue;
								// A missing matching constructor or an abstract class cancels the
								// constructor reading, which leaves the plain value path to report
								// the error.
								if ((ctor.GetReflectConstructor() == null) ||
									clazz.IsAbstract())
								{
									objectValue = null;
								}
							}
						}
					}
				}
				if (objectValue == null)
				{
					// The expression is evaluated again only to regenerate its errors, which are
					// then inserted into the parser's report.
					objectValue = objectExpression.GetValue(explorer);
					if (objectValue == null)
					{
						objectExpression.InsertErrors(parser);
						return null;
					}
				}
			}
			IlrValue timeValue = null;
			if (timeExpression != null)
			{
				timeValue = timeExpression.GetValue(explorer);
				if (timeValue == null)
				{
					timeExpression.InsertErrors(explorer.parser);
					return null;
				}
			}
			// The block's actions are explored with the asserted object as context; a null list
			// means an action failed, and the whole assert is dropped.
			IlrStatement[] actionList = ExploreActions(explorer,
										   objectValue);
			if (actionList == null)
				return null;
			IlrAssertAction assertAction =
				new IlrAssertAction(objectValue, actionList);
			assertAction.SetLogical(logical);
			// Only event asserts receive the typed time value.
			if (assertEvent)
				assertAction.SetAssertEvent(timeValue);
			SetSourceZone(explorer, assertAction);
			return assertAction;
		}

		/* package-private */
		internal override void BuildSupport(IlrRulesetParser parser,
												  IlrBlockSourceSupport support)
		{
			// Zones are added in this order: time, object, block contents, then keyword.
			if (timeExpression != null)
			{
				Token beginToken = timeExpression.GetBeginToken();
				Token endToken = timeExpression.GetEndToken();
				support.AddActionZone(parser.MakeSourceZone(beginToken,
															endToken));
			}
			Token begin = objectExpression.GetBeginToken();
			Token end = objectExpression.GetEndToken();
			support.AddActionZone(parser.MakeSourceZone(begin, end));
			BuildBlock(parser, support);
			support.AddActionZone(parser.MakeSourceZone(keyword));
		}

		/* package-private */
		internal override Token GetBeginToken()
		{
			return keyword;
		}

		/* package-private */
		internal override Token GetEndToken()
		{
			// With a brace block, or without a semicolon, the statement ends at the object
			// expression; only a brace-less statement with a semicolon ends at that semicolon.
			if (obrace != null)
				return objectExpression.GetEndToken();
			if (semiColon == null)
				return objectExpression.GetEndToken();
			return semiColon;
		}

		/// <summary>
		/// A mutable holder that the grammar fills field by field before the expression is built;
		/// the actions list starts with room for five entries.
		/// </summary>
		public class Sketch
		{
			/* package-private */ internal Token keyword;
			/* package-private */ internal Token obrace;
			/* package-private */ internal Token cbrace;
			/* package-private */ internal Token semiColon;
			/* package-private */ internal ArrayList actions;
			/* package-private */ internal IlrExpression obj0;
			/* package-private */ internal bool logical;
			/* package-private */ internal bool evt0;
			/* package-private */ internal IlrExpression timeexpr;

			public Sketch()
			{
				actions = new ArrayList(5);
			}
		}
	}
}
