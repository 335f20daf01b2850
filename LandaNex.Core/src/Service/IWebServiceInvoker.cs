/*
 * Invokes a web service method by name with any arguments and returns an untyped object.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface IWebServiceInvoker
    {
        object InvokeMethod(string methodName, params object[] args);
    }
}
