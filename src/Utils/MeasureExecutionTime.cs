/*
 * Times a using block: the stopwatch starts when the object is made, and Dispose logs the name
 * with the elapsed milliseconds through AppLogger's factory.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Utils.Common
{
	/// <summary>
	/// Logs how long its using block took.
	/// </summary>
	public class MeasureExecutionTime : IDisposable
	{
		private readonly string name;
		private readonly Stopwatch stopwatch = Stopwatch.StartNew();

		public MeasureExecutionTime(string name)
		{
			this.name = name;
		}

		public void Dispose()
		{
			AppLogger.CreateLogger(typeof(MeasureExecutionTime)).LogInformation("{Name} took {Milliseconds} ms", name, stopwatch.ElapsedMilliseconds);
		}
	}
}
