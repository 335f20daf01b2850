/*
 * COM-facing creation of ION DCs: each method forwards to sourceService and wraps its result with
 * FnsIonDCDescriptor.Create, so COM callers get the COM descriptor type. Content given as a COM
 * enumerable is first unpacked into a byte array, because sourceService takes managed bytes.
 */
using System.Collections;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.FnsIon;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.FnsIon;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.DCServices
{
    public partial class FnsIonDCService
    {
        public IFnsIonDCDescriptor CreateDC([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AsAny)] IEnumerable content, string fileName)
        {
            // As in the FNS service: the COM enumerable is turned into managed bytes first.
            var rawContent = ComContentDeserializer.GetContent(content).ToArray();
            return FnsIonDCDescriptor.Create(sourceService.CreateDC(rawContent, fileName));
        }

        /// <summary>
        /// The path goes through unchanged, since no content conversion is needed here.
        /// </summary>
        public IFnsIonDCDescriptor CreateDCFromFile(string path)
        {
            return FnsIonDCDescriptor.Create(sourceService.CreateDCFromFile(path));
        }
    }
}
