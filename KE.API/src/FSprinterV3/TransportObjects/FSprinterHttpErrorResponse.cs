using System.Collections.Generic;

namespace KE.API.FSprinterV3.TransportObjects
{
    /// <summary>
    /// Body of an error response of the print service.
    /// </summary>
    public class FSprinterHttpErrorResponse
    {
        public string ErrorCode { get; set; }

        public string Message { get; set; }

        public string Exception { get; set; }

        public Dictionary<string, string> Properties { get; set; }
    }
}
