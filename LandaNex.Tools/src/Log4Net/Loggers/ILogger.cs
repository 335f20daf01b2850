/*
 * Logging contract with five levels, Debug, Info, Warn, Error and Fatal, each taking an object
 * message with or without an Exception.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers
{
	public interface ILogger
	{
		void Debug(object message);
		void Debug(object message, Exception exception);

		void Info(object message);
		void Info(object message, Exception exception);

		void Warn(object message);
		void Warn(object message, Exception exception);

		void Error(object message);
		void Error(object message, Exception exception);
		
		void Fatal(object message);
		void Fatal(object message, Exception exception);
	}
}
