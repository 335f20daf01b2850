/*
 * Builds LandaNexStatDocument objects from a stream by handing the parsing to the injected
 * documents creator and then checking the OKPO. Both Create overloads throw
 * StatReportMissingOkpoException when the OKPO is invalid. CreateSafely skips that check and
 * returns whatever was parsed.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatDocumentSmartFactory : IStatDocumentSmartFactory
    {
        [ContainerConstructor]
        public StatDocumentSmartFactory([NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)
        {
            // A null creator fails here at construction rather than on the first Create call.
            this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException("landaNexDocumentsCreator");
        }

        public LandaNexStatDocument Create(Stream content)
        {
            return CreateInternal(content, new LandaNexInputProperties());
        }

        public LandaNexStatDocument Create(Stream content, LandaNexInputProperties inputProperties)
        {
            return CreateInternal(content, inputProperties);
        }

        public LandaNexStatDocument CreateSafely(Stream content)
        {
            return CreateInternal(content, new LandaNexInputProperties(), false);
        }

        private LandaNexStatDocument CreateInternal(Stream content, LandaNexInputProperties inputProperties, bool raiseParseException = true)
        {
            LandaNexStatDocument statDocument = landaNexDocumentsCreator.GetLandaNexStatDocument(content, inputProperties);
            if(raiseParseException && !IsValidOkpo(statDocument.Okpo))
                throw new StatReportMissingOkpoException();
            return statDocument;
        }

        private bool IsValidOkpo(string okpo)
        {
            // The OKPO must consist of 8 to 14 digits and nothing else: "12345678" passes, while
            // "1234567" and "1234 5678" fail. The empty check keeps a null value away from
            // Regex.Match, which throws on null.
            return !string.IsNullOrEmpty(okpo) && Regex.Match(okpo, @"^\d{8,14}$").Success;
        }

        private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;
    }
}
