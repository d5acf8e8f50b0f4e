/*
 * Holds two boolean switches for ruleset optimization, with wmModifiedByCode on and
 * hasherGeneration off by default, and returns their property names.
 */
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util.Engine
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRulesetOptimConfig
	{
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public bool hasherGeneration;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public bool wmModifiedByCode;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetOptimConfig()
		{
			{
				wmModifiedByCode = true;
				hasherGeneration = false;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static string[] GetAttributeNames()
		{
			// Builds a new array on each call, so a caller may change it without affecting other
			// callers.
			return new System.String[]{"ilog.rules.engine.hasherGeneration", "ilog.rules.engine.wmModifiedByCode"};
		}
	}
}
