/*
 * Plain holder of a Name and a Type string, with no validation.
 */
namespace KE.API.Drive
{
    public class DriveContentUploadInitializationRequest
    {
        public string Name { get; set; }

        public string Type { get; set; }
    }
}
