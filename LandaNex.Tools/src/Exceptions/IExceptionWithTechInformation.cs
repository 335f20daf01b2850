/*
 * Exception contract built on the COM-visible _Exception interface, adding a TechInformation
 * string.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Exceptions
{
	public interface IExceptionWithTechInformation : _Exception
	{
		string TechInformation { get; }
	}
}
