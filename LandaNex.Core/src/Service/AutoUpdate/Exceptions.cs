/*
 * Exception types for update problems, both derived from VersionsIncompatibilityException so they
 * can be caught as version mismatches.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
	public class AutoUpdateException : VersionsIncompatibilityException
	{
		public AutoUpdateException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public AutoUpdateException(string message) : base(message)
		{
		}
	}

	public class LandaNexNeedsUpdateException : AutoUpdateException
	{
		public LandaNexNeedsUpdateException() : base(GetErrorMessage())
		{
		}

		private static string GetErrorMessage()
		{
			// The message embeds LandaNexCore.CoreVersion, read when the exception is created.
			return string.Format("Текущая версия \"Контур-Экстерн Лайт\" ({0}) не может работать с данной версией оператора связи. Необходимо обновить \"Контур-Экстерн Лайт\".", LandaNexCore.CoreVersion);
		}
	}
}
