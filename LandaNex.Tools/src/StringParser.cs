/*
 * Converts strings to dates, integers and booleans, returning a caller-supplied default instead of
 * throwing. Each public getter passes its type's TryParse to ConvertTo, which treats null or empty
 * input as silently absent and logs any other unparsable text before falling back.
 */
using System;
using System.Globalization;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public class StringParser
{
	public StringParser() : this(defaultLogger)
	{
	}

	/// <summary>
	/// Lets a caller choose the logger that receives conversion errors; the public constructor uses
	/// the root logger.
	/// </summary>
	internal StringParser([NotNull] ILog log)
	{
		this.log = log;
	}

	public DateTime GetDateTime(string value, DateTime defaultValue)
	{
		return ConvertTo(value, defaultValue, DateTimeTryParse);
	}

	public int GetInt(string value, int defaultValue)
	{
		return ConvertTo(value, defaultValue, int.TryParse);
	}

	public uint GetUInt(string value, uint defaultValue)
	{
		return ConvertTo(value, defaultValue, uint.TryParse);
	}

	public bool GetBool(string value, bool defaultValue)
	{
		return ConvertTo(value, defaultValue, bool.TryParse);
	}

	private T ConvertTo<T>(string value, T defaultValue, [NotNull] TryParse<T> parser)
	{
		// Example: GetInt("", 5) returns 5 with no log entry, GetInt("12a", 5) logs an error and
		// returns 5, and GetInt("12", 5) returns 12.
		if(string.IsNullOrEmpty(value))
			return defaultValue;
		T result;
		if(!parser(value, out result))
		{
			log.Error("Ошибка преобразования строки \"" + value + "\" к типу " + typeof(T).FullName);
			return defaultValue;
		}
		return result;
	}

	public static bool DateTimeTryParse(string s, out DateTime result)
	{
		// Dates are read with the culture from RussianEncodings, regardless of the thread's
		// current culture.
		return DateTime.TryParse(s, RussianEncodings.CultureInfo, DateTimeStyles.None, out result);
	}

	[NotNull]
	private static readonly ILog defaultLogger = LogManager.GetLogger("");

	[NotNull]
	private readonly ILog log;

	private delegate bool TryParse<T>(string value, out T result);
}
