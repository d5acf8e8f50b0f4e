/*
 * Internal delegate that takes a string and an action key object and returns nothing.
 */
using System;

namespace ILOG.CoreRuleEngine.Engine
{
	internal delegate void  NextActionEventHandler(System.String str, Object ilractionkey);
}
