/*
 * Logs a named start message at construction and the elapsed milliseconds at Dispose, so a using
 * block times its body.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using AlnoNo.Core.Logging;


namespace AlnoNo.Core.Components
{
	public sealed class Timing : IDisposable
	{
		private readonly Stopwatch _stopWatch;
		private readonly ILogger _logger;

		private readonly string _name;

		private Timing()
		{
			_stopWatch = new Stopwatch();
		}

		public Timing(ILogger logger, [CallerMemberName] string name = "", params object[] args) : this()
		{
			_logger = logger;

			_stopWatch.Start();

			// The name defaults to the caller's member name; when extra arguments are given, it is
			// used as a format string.
			_name = args.Length > 0 ? string.Format(name, args) : name;
			Log("Started.");
		}

		public void Dispose()
		{
			_stopWatch.Stop();
			Log("Finished. Elapsed: {0}ms", _stopWatch.Elapsed.TotalMilliseconds);
		}

		private void Log(string fmt, params object[] args)
		{
			_logger.Debug($"{_name}: {fmt}", args);
		}
	}
}
