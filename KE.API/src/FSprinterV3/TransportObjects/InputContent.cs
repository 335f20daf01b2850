namespace KE.API.FSprinterV3.TransportObjects
{
    /// <summary>
    /// A content for the print service: either a link to it on the drive or the bytes themselves.
    /// </summary>
    public class InputContent
    {
        public static InputContent FromBytes(byte[] content)
        {
            return new InputContent {Content = content};
        }

        public string DriveUri { get; set; }

        public byte[] Content { get; set; }
    }
}
