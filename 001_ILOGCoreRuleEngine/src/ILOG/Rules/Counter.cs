using System.IO;
using System.Runtime.InteropServices;
namespace ILOG.Rules
{
	/// <summary>
	/// Use to time process.
	/// </summary>
	public class Counter
	{
		#region system calls

		[DllImport("KERNEL32")]
		static extern bool QueryPerformanceCounter(ref long lpPerformanceCount);

		[DllImport("KERNEL32")]
		static extern bool QueryPerformanceFrequency(ref long lpFrequency);

		#endregion

		private long elapsedCount;
		private long startCount;

		/// <summary>
		/// Starts the timer.
		/// </summary>
		public void Start()
		{
			// Both counters are raw performance-counter ticks. They become seconds only when
			// Seconds divides them by the frequency.
			startCount = 0;
			QueryPerformanceCounter(ref startCount);
		}

		/// <summary>
		/// Stops the timer.
		/// </summary>
		public void Stop()
		{
			long current;
			current = 0;
			QueryPerformanceCounter(ref current);
			// Adds to the running total instead of replacing it, so repeated Start/Stop pairs
			// accumulate until Clear. For example, 3000 ticks plus 2000 ticks gives 5000 ticks.
			elapsedCount = (elapsedCount + (current - startCount));
		}

		/// <summary>
		/// Sets iteration counter to 0.
		/// </summary>
		public void Clear()
		{
			elapsedCount = 0;
		}

		/// <summary>
		/// Returns the number of seconds recorded by this timer.
		/// </summary>
		public float Seconds
		{
			get
			{
				long f;
				f = 0;
				QueryPerformanceFrequency(ref f);
				// Ticks divided by ticks per second. For example, 5000 ticks at 1000000 per second
				// gives 0.005 seconds.
				return (float)elapsedCount/(float)f;
			}
		}

		/// <summary>
		/// Returns a string that represents the number of seconds measured.
		/// </summary>
		/// <returns>The number of seconds as a string.</returns>
		public override string ToString()
		{
			return Seconds + " seconds";
		}

		static private long Frequency 
		{
			get 
			{
				long r = 0;
				QueryPerformanceFrequency(ref r);
				return r;
			}
		}
		
		static private long Value
		{
			get
			{
				long r = 0;
				QueryPerformanceCounter(ref r);
				return r;
			}
		}
		
		/// <summary>
		/// Formats a string to print the time usage.
		/// </summary>
		/// <param name="nrules">The number of rules.</param>
		/// <param name="writer">The text writer used for output.</param>
		/// <param name="obj">The object of execution of the rules.</param>
		/// <param name="verb">The verb associated to the execution of the rules.</param>
		public void PrintTimeUsage(   int        nrules,
										TextWriter writer,
										string     obj,
										string 	   verb)
		{
			writer.WriteLine(nrules + " " + obj
							+ " " + verb + " in " 
							+ Seconds
							+ " seconds.");

			// Throughput is the count divided by the elapsed seconds. For example, 200 rules in
			// 0.5 seconds gives 400 per second.
			writer.WriteLine(nrules / Seconds 
							+ " " + obj
							+ " per second.");
		}

	}
}
