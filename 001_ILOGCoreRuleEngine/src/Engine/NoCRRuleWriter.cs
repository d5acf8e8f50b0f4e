/*
 * Adds no behavior: both constructors pass a Stream or TextWriter straight to the IlrRuleWriter
 * base.
 */
using System.IO;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine
{
	public class NoCRRuleWriter:IlrRuleWriter
	{
		public NoCRRuleWriter(System.IO.Stream stream):base(stream)
		{
		}
		
		public NoCRRuleWriter(System.IO.TextWriter stream):base(stream)
		{
		}
	}
}
