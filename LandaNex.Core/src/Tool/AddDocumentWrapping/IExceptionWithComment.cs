/*
 * Adds a Comment string to the COM-visible _Exception interface, which System.Exception
 * implements.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public interface IExceptionWithComment : _Exception
    {
        string Comment { get; }
    }
}
