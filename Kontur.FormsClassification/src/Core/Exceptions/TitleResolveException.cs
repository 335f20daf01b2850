/*
 * Exception carrying a message and an optional wrapped cause.
 */
using System;

namespace Kontur.FormsClassification.Core.Exceptions
{
	public class TitleResolveException : Exception
	{
		/// <summary>
		/// The cause may be omitted, defaulting to null.
		/// </summary>
		public TitleResolveException(string message, Exception innerException = null)
			: base(message, innerException)
		{
		}
	}
}
