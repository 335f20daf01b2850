/*
 * Names one inspection by its code for a description request. It is marked Deserializable and has
 * a private empty constructor reachable only by reflection.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.InspectionDescription
{
    [Deserializable]
    public class Request
    {
        public Request(string inspectionCode)
        {
            this.inspectionCode = inspectionCode;
        }

        public string InspectionCode { get { return inspectionCode; } }

        private Request()
        {
        }

        private string inspectionCode;
    }
}
