/*
 * Immutable pair of an uploaded content's name and its link, set once through the constructor.
 */
using System;

namespace KE.API.Drive
{
    public class DriveUploadResult
    {
        public DriveUploadResult(string name, Uri link)
        {
            Name = name;
            Link = link;
        }

        public string Name { get; }
        public Uri Link { get; }
    }
}
