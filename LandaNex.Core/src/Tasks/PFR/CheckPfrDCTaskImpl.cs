/*
 * Runs a check of a PFR report document circulation and stores the resulting protocols. Execute
 * passes the injected crypt service and DC manager, together with the account and the DC, to the
 * checker. It then asks the error text creator to turn the protocol collection into a message. The
 * collection is saved only when that message is null or empty.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    /// <summary>Реализация проверки отчета ПФР</summary>
    public class CheckPfrDCTaskImpl : ICheckPfrTaskImpl
    {
        /// <summary>
        /// Every dependency is required, so a null argument fails here with ArgumentNullException
        /// rather than later inside Execute.
        /// </summary>
        public CheckPfrDCTaskImpl(
            [NotNull] IDCManager dcManager,
            [NotNull] ICryptServiceOld cryptService,
            [NotNull] IPFRProtocolCollectionSaver protocolCollectionSaver,
            [NotNull] ICheckProtocolErrorTextCreator checkProtocolErrorTextCreator,
            [NotNull] IPfrDCChecker checker)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.cryptService = cryptService ?? throw new ArgumentNullException(nameof(cryptService));
            this.protocolCollectionSaver = protocolCollectionSaver ?? throw new ArgumentNullException(nameof(protocolCollectionSaver));
            this.checkProtocolErrorTextCreator = checkProtocolErrorTextCreator ?? throw new ArgumentNullException(nameof(checkProtocolErrorTextCreator));
            this.checker = checker ?? throw new ArgumentNullException(nameof(checker));
        }

        public IDC Execute(IPFRReportDC dc, IAccount account)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            if(account == null)
                throw new ArgumentNullException(nameof(account));

            // The checker does not hold its own crypt service or DC manager; it receives this
            // object's instances on each call.
            var protocolCollection = checker.CheckDC(cryptService, dcManager, account, dc);

            var errorText = checkProtocolErrorTextCreator.CreateErrorText(dc, protocolCollection);
            // A non-empty error text stops the run with ApplicationException before the saver is
            // called, so no protocols are stored for that check.
            if(!string.IsNullOrEmpty(errorText))
                throw new ApplicationException(errorText);

            protocolCollectionSaver.SaveProtocolCollection(dc, protocolCollection);

            // The same DC instance that was passed in is returned, typed as IDC.
            return dc;
        }

        private readonly IDCManager dcManager;
        private readonly ICryptServiceOld cryptService;
        private readonly IPFRProtocolCollectionSaver protocolCollectionSaver;
        private readonly ICheckProtocolErrorTextCreator checkProtocolErrorTextCreator;
        private readonly IPfrDCChecker checker;
    }
}
