/*
 * Checks an ION request's MRI code for an account. It parses the request for the IFNS and MRI
 * codes and also loads the request through the formats getter. It then gives both codes, the
 * account's MRI code and the loaded document to the shared MRI-code checker. Both
 * Fns534IonAsyncChecker and SendFnsIonRequestBaseTask call it.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    /// <summary>
    /// Проверка MRI кода
    /// </summary>
    public class IonMriCodeChecker : IIonMriCodeChecker
    {
        public IonMriCodeChecker(IFormatsDocumentGetter formatsDocumentGetter,
            IFnsIonRequestParser fnsIonRequestParser,
            IMriCodeChecker mriCodeChecker)
        {
            this.formatsDocumentGetter = formatsDocumentGetter;
            this.fnsIonRequestParser = fnsIonRequestParser;
            this.mriCodeChecker = mriCodeChecker;
        }

        public void CheckMriCode(IAccount account, IFnsIonDC dc)
        {
            var requestDocument = dc.GetRequest();
            var parserResult = fnsIonRequestParser.Parse(requestDocument);
            // The same request is read twice: the ION parser extracts the codes, and the formats
            // getter supplies the full document object that goes as the last argument.
            mriCodeChecker.CheckMriCode(parserResult.IfnsCode, parserResult.MriCode, account.MriCode,
                formatsDocumentGetter.Get(requestDocument, false));
        }

        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IFnsIonRequestParser fnsIonRequestParser;
        private readonly IMriCodeChecker mriCodeChecker;
    }
}
