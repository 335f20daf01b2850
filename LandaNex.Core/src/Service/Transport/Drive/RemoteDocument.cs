/*
 * Holds the URI where uploaded content can be found in the drive. No check rejects a null
 * location.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class RemoteDocument
    {
        public RemoteDocument(Uri location)
        {
            Location = location;
        }

        public Uri Location { get; }
    }
}
