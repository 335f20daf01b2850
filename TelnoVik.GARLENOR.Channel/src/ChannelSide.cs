/*
 * Names the side a channel serializer acts for; the OTP serializer branches on it.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public enum ChannelSide
    {
        Provider,
        Pfr
    }
}
