/*
 * Logs a one-time greeting naming a type's assembly and version to each logger. Greeted loggers
 * are kept in a static list, so repeated calls for the same logger do nothing.
 */
using System;
using System.Collections.Generic;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
	public static class Log4netIntroducer
	{
		public static void Introduce(ILog logger, Type type)
		{
			if(loggerIntroduced.Contains(logger))
				return;
			logger.Info("Hi, this is " + GetIntroduceString(type) + "!");
			loggerIntroduced.Add(logger);
		}

		[Obsolete("jdoe. Use TypeInformationProvider.GetAssemblyInformation")]
		public static string GetIntroduceString(Type type)
		{
			var assemblyName = type.Assembly.GetName();
			return string.Join(" ", new[]
				{
					assemblyName.Name,
					assemblyName.Version.ToString(),
				});
		}

		private static readonly List<ILog> loggerIntroduced = new List<ILog>();
	}
}
