/*
 * Assembles a print request for one document by filling the request from the caller's content and
 * priority, a print-options object built from the lifetime in days, and two stamp blocks derived
 * from the document. Build delegates to CreatePrintRequest, which calls the helpers in its
 * initializer. The NP stamp comes from the single injected creator. The KO stamp comes from the
 * first injected creator whose DC type matches the document's DC, and stays null when none
 * matches.
 */
using System;

using JetBrains.Annotations;

using KE.API.FSprinterV3.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class PrintRequestBuilder : IPrintRequestBuilder
    {
        /// <summary>
        /// Both dependencies are required and a null one throws here. An empty creator array is
        /// accepted, and then CreateStampInfoKo finds nothing and returns null.
        /// </summary>
        public PrintRequestBuilder(
            [NotNull] IStampInfoNpCreator stampInfoNpCreator,
            [NotNull] IStampInfoKoCreator[] stampInfoKoCreators)
        {
            this.stampInfoNpCreator = stampInfoNpCreator ?? throw new ArgumentNullException(nameof(stampInfoNpCreator));
            this.stampInfoKoCreators = stampInfoKoCreators ?? throw new ArgumentNullException(nameof(stampInfoKoCreators));
        }

        public PrintRequest Build(
            InputContent fuf,
            IDocument document,
            Priority priority,
            int? printedFormLifetimeInDays)
        {
            // Build takes priority after document while CreatePrintRequest takes it before, so
            // keep the argument order aligned when editing either signature.
            return CreatePrintRequest(
                fuf,
                priority,
                document,
                printedFormLifetimeInDays);
        }

        private PrintRequest CreatePrintRequest(
            InputContent fuf,
            Priority priority,
            IDocument document,
            int? printedFormLifetimeInDays)
        {
            // SenderApp joins the sender constant and the core version with a hyphen, giving
            // "LandaNex-" followed by the version.
            return new PrintRequest
            {
                SenderApp = $"{sender}-{LandaNexCore.CoreVersion}",
                ResultType = ResultType.OnPart,
                Options = CreatePrintOptions(priority, printedFormLifetimeInDays),
                Fuf = fuf,
                ClientInfo = null,
                StampInfoNp = CreateStampInfoNp(document),
                StampInfoKo = CreateStampInfoKo(document),
            };
        }

        private PrintOptions CreatePrintOptions(
            Priority priority,
            int? contentTtl,
            string templateId = null,
            bool needCountPages = false,
            bool printEmptyPages = false)
        {
            // A null day count gives a null ContentTtl, and 30 gives a 30-day TimeSpan.
            // CreatePrintRequest passes only priority and lifetime, so the template id stays null
            // and both flags stay false.
            return new PrintOptions
            {
                Priority = priority,
                ContentTtl = contentTtl.HasValue ? TimeSpan.FromDays(contentTtl.Value) : (TimeSpan?)null,
                TemplateId = templateId,
                NeedCountPages = needCountPages,
                PrintEmptyPages = printEmptyPages,
            };
        }

        private StampInfoNP CreateStampInfoNp(IDocument document)
        {
            return stampInfoNpCreator.Create(document);
        }

        private StampInfoKO CreateStampInfoKo(IDocument document)
        {
            // A null document.DC throws a NullReferenceException on the next line.
            var dc = document.DC;
            // Array.Find returns the first match in array order, so only the earliest creator
            // counts when several share a DCType. It returns null when none match, and the
            // null-conditional call then yields a null KO stamp.
            var creator = Array.Find(stampInfoKoCreators, x => x.DCType == dc.DCType);
            return creator?.Create(dc);
        }

        private const string sender = "LandaNex";

        private readonly IStampInfoNpCreator stampInfoNpCreator;
        private readonly IStampInfoKoCreator[] stampInfoKoCreators;
    }
}
