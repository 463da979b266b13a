using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace PELDEBEX.Utils.Common
{
	/// <summary>
	/// Makes the loggers of the program from the factory that the calling program sets at its start.
	/// </summary>
	public static class AppLogger
	{
		public static ILoggerFactory LoggerFactory { get; set; } = NullLoggerFactory.Instance;

		public static ILogger CreateLogger(Type type)
		{
			return LoggerFactory.CreateLogger(type);
		}
	}
}
