namespace TelnoVik.GARLENOR.LandaNex.Tools
{
	/// <summary>
	/// Names of the log4net loggers the program writes to.
	/// </summary>
	public static class LoggersConstants
	{
		/// <summary>
		/// The root logger, the one RootLogger and most classes write to.
		/// </summary>
		public const string MainLoggerName = "";
	}
}
