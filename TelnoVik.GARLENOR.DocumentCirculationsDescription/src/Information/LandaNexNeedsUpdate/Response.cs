/*
 * Holds the LandaNexNeedsUpdate flag together with the Request it answers, a KE service Version
 * and the current UTC time. All four are fixed at construction and exposed read-only.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.LandaNexNeedsUpdate
{
    [Deserializable]
    public class Response
    {
        public Response(Request request, Version keServiceVersion, DateTime currentUtcDateTime, bool landaNexNeedsUpdate)
        {
            // The request object is kept by reference, so the response carries the same instance
            // the caller passed in.
            this.request = request;
            this.keServiceVersion = keServiceVersion;
            this.currentUtcDateTime = currentUtcDateTime;
            this.landaNexNeedsUpdate = landaNexNeedsUpdate;
        }

        public Request Request { get { return request; } }
        public Version KEServiceVersion { get { return keServiceVersion; } }
        public DateTime CurrentUtcDateTime { get { return currentUtcDateTime; } }
        public bool LandaNexNeedsUpdate { get { return landaNexNeedsUpdate; } }

        private Response()
        {
        }

        private Request request;
        private Version keServiceVersion;
        private DateTime currentUtcDateTime;
        private bool landaNexNeedsUpdate;
    }
}
