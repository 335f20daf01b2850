/*
 * COM-facing wrapper over the service-side letter report sender. It forwards the two
 * letter-sending calls after turning the COM attachment list into a list of strings. The source
 * service is kept in a field for these calls and is also passed to the ReportSenderService base.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ReportSenderServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.ReportSenderServices
{
    [ComVisible(true)]
    [Guid("2D3C5EE1-95A9-43e1-B58F-14CB5D3DA4D4")]
    [ClassInterface(ClassInterfaceType.None)]
    public class LetterReportSenderService : ReportSenderService, ILetterReportSenderService
    {
        private readonly Integration.Services.ReportSenderServices.ILetterReportSenderService sourceService;

        private LetterReportSenderService([NotNull] Integration.Services.ReportSenderServices.ILetterReportSenderService sourceService)
            : base(sourceService)
        {
            this.sourceService = sourceService;
        }

        public void RunAndCreatePfrLetter([NotNull] string senderRegNumber,
                                          [NotNull] string letterTopic,
                                          [NotNull] string letterBody,
                                          [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFilenames)
        {
            // ToList forces the conversion before forwarding, so a non-string element throws
            // InvalidCastException here and the service never starts. The service receives a fully
            // built list rather than a lazy sequence.
            sourceService.RunAndCreatePfrLetter(senderRegNumber, letterTopic, letterBody, attachmentsFilenames.Cast<string>().ToList());
        }

        public void RunAndCreateLetter([NotNull] string orgId,
                                       [NotNull] string receiverId,
                                       [NotNull] string letterTopic,
                                       [NotNull] string letterBody,
                                       [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFilenames)
        {
            // Uses the same conversion as above, and the organization and receiver ids pass
            // through unchanged.
            sourceService.RunAndCreateLetter(orgId, receiverId, letterTopic, letterBody, attachmentsFilenames.Cast<string>().ToList());
        }

        internal static ILetterReportSenderService Create([NotNull] IService sourceService)
        {
            // Throws InvalidCastException when the given service is not a service-side letter
            // report sender.
            return new LetterReportSenderService((Integration.Services.ReportSenderServices.ILetterReportSenderService)sourceService);
        }
    }
}
