/*
 * Extends the generic JSON service description with the template used to build drive content
 * names.
 */
using KE.API.Tools.Http.Json;

namespace KE.API.Drive
{
    public class DriveServiceDescription : JsonServiceDescription
    {
        public string DriveContentNameTemplate { get; set; }
    }
}
