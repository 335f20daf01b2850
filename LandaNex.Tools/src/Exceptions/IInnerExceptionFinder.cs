/*
 * Searches from a possibly null exception for the first TException; the result may be null.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Exceptions
{
	public interface IInnerExceptionFinder
	{
		[CanBeNull]
		TException FindFirst<TException>([CanBeNull] Exception exception) where TException : class, _Exception;
	}
}
