/*
 * Application exception that keeps the offending line in ReadLine; its message stays the default.
 */
using System;

namespace TelnoVik.GARLENOR.DOM
{
	public class BadEndOfLineException : ApplicationException
	{
		public BadEndOfLineException(string readLine)
		{
			ReadLine = readLine;
		}

		public string ReadLine { get; private set; }
	}
}
