/*
 * Adapts logging calls to one static log4net logger named "Classification", serving both the
 * IVostokLog overloads and Vostok's ILog. Depending on the overload, extra arguments are either
 * appended to the message text or passed to log4net as format arguments.
 */
using System;

using log4net;

using Vostok.Logging.Abstractions;

using ILog = Vostok.Logging.Abstractions.ILog;

namespace TelnoVik.GARLENOR.LandaNex.Tools.VostokLogging
{
	public class VostokLog : IVostokLog, ILog
	{
	    public void Info(string info)
	    {
		    logger.Info(info);
	    }

	    public void Info(string info, int gfv)
	    {
		    // Appends the number after the message in the form Gfv: 'n', so 42 shows as Gfv: '42'.
		    logger.Info($"{info} Gfv: '{gfv}'");
	    }

	    public void Info(string info, uint value)
	    {
		    // Here the message is a format string and the value fills its placeholder, so {0} must
		    // appear in it for the value to show.
		    logger.InfoFormat(info, value);
	    }

	    public void Info(string format, object[] args)
	    {
		    logger.InfoFormat(format, args);
	    }

	    public void Info(string info, string resourcesStr)
	    {
		    logger.Info(info + " Resources string: '" + resourcesStr + "'");
	    }

	    public void Error(Exception exception)
	    {   
            logger.Error(exception);
	    }

	    public void Error(string exception)
	    {
		    logger.ErrorFormat(exception);
	    }

	    public void Error(string exception, int gfv)
	    {
		    logger.ErrorFormat($"{exception} Gfv: '{gfv}'");
	    }

	    public void Error(string exception, object[] args)
	    {
		    logger.ErrorFormat(exception, args);
	    }

	    public void Error(string exception, string resourceName, string exMessage)
	    {
		    logger.ErrorFormat(exception);
	    }

	    public void Error(string exceptionMessage, object description, Exception exception)
	    {
		    logger.Error(exceptionMessage, exception);
	    }

	    public void Error(string exception, string resourceName)
	    {
		    logger.ErrorFormat(exception);
	    }

	    public void Debug(string format, object[] args)
	    {
	    }

	    public void Warn(string s)
	    {	
	    }

	    public void Warn(string s, string value)
	    {
		    logger.WarnFormat(s, value);
	    }

	    public void Warn(string s, int value)
	    {
		    logger.WarnFormat(s, value);
	    }

	    public void Error(string message, Exception exception)
	    {
		    logger.Error(message, exception);
	    }

	    public void Warn(string message, Exception exception)
	    {
		    logger.Warn(message, exception);
	    }

	    public void Log(LogEvent @event)
	    {
	    }

	    public bool IsEnabledFor(LogLevel level)
	    {
		    // Reports every level as enabled, so callers never skip a call because of its level.
		    return true;
	    }

	    public ILog ForContext(string context)
	    {
		    // The context is dropped, and callers get this same instance back.
		    return this;
	    }

		/// <summary>
		/// The logger is static, so all instances write to the same logger, and the log4net
		/// configuration for that name decides where output goes.
		/// </summary>
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger("Classification");
	}
}
