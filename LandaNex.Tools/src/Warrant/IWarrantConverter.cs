/*
 * Declares a contract that converts warrant bytes into representation-warrant bytes.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Warrant
{
    public interface IWarrantConverter
    {
        byte[] ToRepresentationWarrant(byte[] warrantContent);
    }
}
