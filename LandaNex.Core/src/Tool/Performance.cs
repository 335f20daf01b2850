/*
 * Collects timing statistics in a tree of named loggers rooted at "Total". Logger finds or creates
 * a child, and disposing the object from Measure adds the elapsed time and one count to that
 * logger and each ancestor, then logs it. LogPerformance appends the whole tree, indented by
 * depth, to the performance log file. The static constructor sets up the log, writes an
 * introduction and environment details, and resolves that file and its encoding.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

using log4net;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
	public static class Performance
	{
		static Performance()
		{
			log = LogManager.GetLogger("Performance");
			Log4netIntroducer.Introduce(log, typeof(Performance));
			log.Info("Environment: (total seconds / total count)\n" + new UserEnvironment().GetEnvironmentInfo());
			Log4netInitializer.GetLogFile(performanceLoggerName, defaultLogFileName, out logFile, out encoding);
		}

		public static IPerformanceLogger Logger(string formatMessage, params object[] args)
		{
			return rootLogger.Logger(formatMessage, args);
		}

		public static void Log(string formatMessage, params object[] args)
		{
			log.DebugFormat(formatMessage, args);
		}

		public static void LogPerformance()
		{
			var stats = new StringBuilder();
			rootLogger.WriteStats(stats, string.Empty);
			// Statistics are appended only to a file that already exists; otherwise they are
			// dropped.
			if(logFile.Exists)
				logFile.AppendString("Statistics:\n" + stats, encoding.CodePage);
		}

		private class LoggerImp : IPerformanceLogger
		{
			public LoggerImp(LoggerImp parentLogger, string name)
			{
				// Each logger construction creates a Log4netInitializer for the LandaNexCore
				// assembly, and the instance is not kept.
				new Log4netInitializer(typeof(LandaNexCore).Assembly);
				this.parentLogger = parentLogger;
				this.name = name;
			}

			public IDisposable Measure()
			{
				return new LogSession(this);
			}

			public IPerformanceLogger Logger(string formatLoggerName, params object[] args)
			{
				// Children are keyed by the formatted name, so the same arguments return the same
				// child and its totals keep growing.
				var name = string.Format(formatLoggerName, args);
				// The write lock is held even on a hit, so the lookup and the insert happen as one
				// step.
				loggersLock.EnterWriteLock();
				try
				{
					LoggerImp logger;
					if(!subLoggers.TryGetValue(name, out logger))
					{
						logger = new LoggerImp(this, name);
						subLoggers.Add(name, logger);
					}
					return logger;
				}
				finally
				{
					loggersLock.ExitWriteLock();
				}
			}

			public void WriteStats(StringBuilder builder, string indent)
			{
				builder.Append(indent);
				builder.Append(name);
				// A line reads like "Total : 3.5 / 4", with each child written one tab deeper.
				builder.Append(" : " + GetLoggerInfo() + "\n");
				loggersLock.EnterReadLock();
				try
				{
					foreach(var logger in subLoggers.Values)
						logger.WriteStats(builder, indent + "\t");
				}
				finally
				{
					loggersLock.ExitReadLock();
				}
			}

			private void EndLog(TimeSpan elapsed)
			{
				IncTime(elapsed);
				log.Debug(string.Format("{0}: {1:0.##} s", GetLoggerMessage(), elapsed.TotalSeconds));
			}

			private void IncTime(TimeSpan elapsed)
			{
				// Timing 2 s under Total > A > B adds 2 s and one count to B, to A and to Total.
				count++;
				time += elapsed;
				if(parentLogger != null)
					parentLogger.IncTime(elapsed);
			}

			private string GetLoggerMessage()
			{
				var message = name + " [" + GetLoggerInfo() + "]";
				// The chain stops below the root, so B under A logs as "A [2 / 1]. B [2 / 1]: 2 s"
				// without Total.
				if(ReferenceEquals(parentLogger, rootLogger))
					return message;
				return parentLogger.GetLoggerMessage() + ". " + message;
			}

			private string GetLoggerInfo()
			{
				return string.Format("{0:0.##} / {1}", time.TotalSeconds, count);
			}

			private TimeSpan time;
			private int count;
			private readonly LoggerImp parentLogger;
			private readonly string name;

			private class LogSession : IDisposable
			{
				public LogSession(LoggerImp logger)
				{
					this.logger = logger;
					stopwatch = new Stopwatch();
					stopwatch.Start();
				}

				/// <summary>
				/// Time is recorded only on disposal, so a Measure result has to be disposed,
				/// usually by a using block, to be counted.
				/// </summary>
				public void Dispose()
				{
					GC.SuppressFinalize(this);
					stopwatch.Stop();
					logger.EndLog(stopwatch.Elapsed);
				}

				~LogSession()
				{
				}

				private readonly Stopwatch stopwatch;
				private readonly LoggerImp logger;
				private readonly string stackTrace = new StackTrace().ToString();
			}

			[NotNull]
			private readonly ReaderWriterLockSlim loggersLock = new ReaderWriterLockSlim();
			private readonly Dictionary<string, LoggerImp> subLoggers = new Dictionary<string, LoggerImp>();
		}

		/// <summary>
		/// Static field initializers run before the static constructor body, so the root exists
		/// before log is assigned.
		/// </summary>
		private static readonly LoggerImp rootLogger = new LoggerImp(null, "Total");
		private static readonly ILog log;
		private static readonly File logFile;
		private static readonly Encoding encoding;

		private const string defaultLogFileName = "performance-log.txt";
		private const string performanceLoggerName = "performance-file";
	}
}
