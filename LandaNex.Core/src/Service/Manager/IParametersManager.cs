/*
 * Declares named string parameters that are read and saved by name; FindValue may return null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IParametersManager
    {
        [CanBeNull]
        string FindValue(string paramName);

        void SaveValue(string paramName, string paramValue);
    }
}
