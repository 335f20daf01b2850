/*
 * COM-facing wrapper over the service-side letter container service. It keeps that service in a
 * field and converts arguments and results between COM-friendly and .NET types. Letter creation
 * turns the untyped attachment list into strings and wraps the returned descriptor with
 * LetterDCDescriptor.Create, while CanCreate passes straight through.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.DCServices
{
    [ComVisible(true)]
    [Guid("496C9B8A-AAA7-4c71-9FC8-3FB230541368")]
    [ClassInterface(ClassInterfaceType.None)]
    public class LetterDCService : DCServiceBase, ILetterDCService
    {
        private readonly Integration.Services.DCServices.ILetterDCService sourceService;

        private LetterDCService([NotNull] Integration.Services.DCServices.ILetterDCService sourceService)
            : base(sourceService)
        {
            this.sourceService = sourceService;
        }

        public Descriptors.Letter.ILetterDCDescriptor CreateDC(string orgId,
                                                               string receiverId,
                                                               string parentId,
                                                               string topic,
                                                               string body,
                                                               [MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFilenames)
        {
            // Cast<string> is lazy, so a non-string element throws InvalidCastException only when
            // the source service enumerates the sequence. A null list throws ArgumentNullException
            // before the call.
            return LetterDCDescriptor.Create(sourceService.CreateDC(orgId, receiverId, parentId, topic, body, attachmentsFilenames.Cast<string>()));
        }

        public bool CanCreate(string orgId, string receiverId)
        {
            return sourceService.CanCreate(orgId, receiverId);
        }

        internal static ILetterDCService Create([NotNull] IService sourceService)
        {
            // The given IService must implement the service-side letter container interface,
            // otherwise this cast throws InvalidCastException.
            return new LetterDCService((Integration.Services.DCServices.ILetterDCService)sourceService);
        }
    }
}
