/*
 * Registers export properties of FNS ION request documents on top of those supplied by
 * MainDocumentPropertyExtractor. Its constructor receives the formats getter and forms
 * classification passed in here. Each delegate reads one field of the request, and the INN/KPP
 * pairs are rendered as text with ToString.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class FnsIonRequestDocumentPropertyExtractor : MainDocumentPropertyExtractor<FnsIonRequestDocument>
    {
        public FnsIonRequestDocumentPropertyExtractor([NotNull] IFormatsDocumentGetter formatsDocumentGetter, [NotNull] IFormsClassification formsClassification)
            : base(formatsDocumentGetter, formsClassification)
        {
            // senderInnKpp comes from the sender field, while innkpp is built by GetInnKpp from
            // the request itself; both become strings through ToString.
            RegisterDelegate("senderInnKpp", d => d.SenderInnKpp.ToString());
            RegisterDelegate("inn", d => d.Inn);
            RegisterDelegate("kpp", d => d.Kpp);
            RegisterDelegate("innkpp", d => d.GetInnKpp().ToString());
            RegisterDelegate("ifnsCode", d => d.IfnsCode);
            RegisterDelegate("fileId", d => d.FileId);
            RegisterDelegate("beginPeriod", d => d.BeginPeriod);
            RegisterDelegate("endPeriod", d => d.EndPeriod);
            // knd does not read the document: every request reports the same fixed code.
            RegisterDelegate("knd", d => "1166101");
            RegisterDelegate("organizationTitle", d => d.OrganizationTitle);
            RegisterDelegate("responseFormat", d => d.ResponseFormat);
            RegisterDelegate("serviceId", d => d.ServiceId);
            RegisterDelegate("serviceDescription", d => d.ServiceDescription);
            RegisterDelegate("requestDate", d => d.RequestDate);
        }
    }
}
