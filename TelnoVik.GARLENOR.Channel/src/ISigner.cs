/*
 * Produces signature bytes for a content byte array.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface ISigner
    {
        byte[] SignData(byte[] content);
    }
}
