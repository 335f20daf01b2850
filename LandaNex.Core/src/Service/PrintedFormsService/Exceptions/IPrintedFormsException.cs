/*
 * Adds no members; it extends the interop _Exception interface that Exception implements.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions
{
    public interface IPrintedFormsException : _Exception
    {
    }
}
