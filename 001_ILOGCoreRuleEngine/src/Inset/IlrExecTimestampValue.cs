/*
 * Wraps another execution value so its result, or a fixed default when that result is null, is
 * memoised per match context through the optional Cache interface. GetValue looks itself up in
 * env.timestampCache, computes on a miss and stores the outcome.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]public class IlrExecTimestampValue : IlrExecValue
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecValue value_ren;
		[EditorBrowsable(EditorBrowsableState.Never)]public long? defaultValue;
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecTimestampValue(IlrExecValue value_ren, long defaultValue_0)
		{
			this.value_ren = value_ren;
			this.defaultValue = (long?)defaultValue_0;
		}
		
		/// <summary>
		/// A cached null counts as a miss. Since a null evaluation is replaced by defaultValue,
		/// which comes from a non-null long, every stored value is non-null and reusable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object GetValue(IlrMatchContext env)
		{
			Object timestamp;
			IlrExecTimestampValue.Cache cache = env.timestampCache;
			if (cache != null) 
			{
				timestamp = cache.GetCachedValue(this);
				if (timestamp != null)
				{
					return timestamp;
				}
			}
			timestamp = this.value_ren.GetValue(env);
			if (timestamp == null)
			{
				timestamp = this.defaultValue;
			}
			if (cache != null)
			{
				cache.SetCachedValue(this, timestamp);
			}
			return timestamp;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		
		/// <summary>
		/// Storage keyed by the requesting expression node; GetValue reads and writes it using this
		/// as the key.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public interface Cache 
		{
			
			[EditorBrowsable(EditorBrowsableState.Never)]Object GetCachedValue(IlrExecValue expr);
			[EditorBrowsable(EditorBrowsableState.Never)]void SetCachedValue(IlrExecValue expr, Object value_ren);
		}
	}
}
