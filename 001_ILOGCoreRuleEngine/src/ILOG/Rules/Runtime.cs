/*
 * Keeps timing and memory counters and prints them to a TextWriter, which is Console.Out by
 * default. It is reached through the shared static Self instance.
 */
using System;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.Rules
{

	internal class Runtime
	{
		private void InitBlock()
		{
			// A value of -1 marks that no time snapshot has been taken yet.
			time = - 1;
			diffTime = - 1;
			savedTotal = 0;
			savedFree = 0;
			currentTotal = 0;
			currentFree = 0;
		}
		public System.IO.TextWriter writer;
		
		private long time;
		private long diffTime;
		private long savedTotal;
		private long savedFree;
		private long currentTotal;
		private long currentFree;
		
		public Runtime()
		{
			InitBlock();
			writer = System.Console.Out;
		}
		public void  MemorySnapshot()
		{
		}
		
		public void  TimeSnapshot()
		{
			DateTime now = System.DateTime.Now;
			// Ticks count 100-nanosecond units, so dividing by 10000 gives milliseconds.
			long millis = now.Ticks / 10000;
			if (time != - 1)
			{
				// The first call only records the time. For example, with calls at 1000 ms and
				// 2500 ms, diffTime becomes 1500, and the PrintTimeUsage overloads report 1.5
				// seconds.
				diffTime = millis - time;
			}
			time = millis;
		}
		
		public void  PrintMemoryUsage(System.String message)
		{
			long consumed = currentTotal - currentFree - (savedTotal - savedFree);
			writer.Write("** Memory usage for \"" + message + "\":");
			writer.Write(" consumed={0}Kb,", (consumed / 1000));
			writer.Write(" free={0}Kb,", (currentFree / 1000));
			writer.Write(" total={0}Kb.", (currentTotal / 1000));
			writer.WriteLine();
		}
		
		public void  PrintTimeUsage(System.String message)
		{
			double tm = diffTime / 1000f;
			
			System.IO.TextWriter _writer = writer;
			{
				_writer.WriteLine(message + " executed in " + tm + " seconds.");
			}
		}

		public void PrintTimeUsage(int nrules)
		{
			double tm = diffTime / 1000f;

			System.IO.TextWriter _writer = writer;
			{
				_writer.WriteLine(nrules + " rules fired in " + tm + " seconds.");
			}
			// Continuing that example, 3000 rules over 1.5 seconds prints 2000 rules per second.
			writer.WriteLine(((long) (nrules / tm)) + " rules per second.");
		}

		public static Runtime Self = new Runtime();
	}
}
