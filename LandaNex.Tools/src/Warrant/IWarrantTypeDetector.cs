/*
 * Declares a contract that tests a warrant stream and reads its type.
 */
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Warrant
{
    public interface IWarrantTypeDetector
    {
        bool CanDetectWarrantType(Stream warrantContent);
        WarrantType GetWarrantType(Stream warrantContent);
    }
}
