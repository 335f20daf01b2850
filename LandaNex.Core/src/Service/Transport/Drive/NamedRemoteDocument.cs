/*
 * Adds a file name to a remote document location; the name is fixed at construction and is not
 * checked for null.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class NamedRemoteDocument : RemoteDocument
    {
        public NamedRemoteDocument(Uri location, string fileName) : base(location)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }
}
