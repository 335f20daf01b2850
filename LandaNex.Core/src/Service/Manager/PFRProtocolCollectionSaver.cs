/*
 * Stores a collection of PFR check protocols on a report circulation and then updates the
 * circulation's status. Each protocol goes to the generic check protocol saver after its parts are
 * converted. Its description becomes the program name and version, its bunch id becomes the
 * matching bunch document, and its content type string becomes a ContentType. Only after every
 * protocol is saved does the status resolver derive a status from the whole collection. The report
 * manager then sets that status on the circulation.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class PFRProtocolCollectionSaver : IPFRProtocolCollectionSaver
    {
        public PFRProtocolCollectionSaver([NotNull] ICheckProtocolSaver<IPFRReportDC> checkProtocolSaver, [NotNull] IPfrDCStatusResolver dcStatusResolver, [NotNull] IPFRReportManager pfrReportManager)
        {
            this.checkProtocolSaver = checkProtocolSaver ?? throw new ArgumentNullException(nameof(checkProtocolSaver));
            this.dcStatusResolver = dcStatusResolver ?? throw new ArgumentNullException(nameof(dcStatusResolver));
            this.pfrReportManager = pfrReportManager ?? throw new ArgumentNullException(nameof(pfrReportManager));
        }

        public void SaveProtocolCollection(IPFRReportDC dc, CheckProtocolCollection protocolCollection)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (protocolCollection == null)
                throw new ArgumentNullException(nameof(protocolCollection));
            // Protocols are saved one by one before the status is set; an exception from any
            // protocol stops the loop and skips the status update.
            protocolCollection.Protocols.ForEach(protocol => SaveCheckProtocol(dc, protocol));
            SaveDCStatus(dc, protocolCollection);
        }

        private void SaveCheckProtocol(IPFRReportDC dc, CheckProtocol protocol)
        {
            var checkDescription = protocol.CheckDescription;
            var programName = FindCheckProgramName(checkDescription);
            var programVersion = FindCheckProgramVersion(checkDescription);
            // If no bunch matches the protocol's BunchId, bunch is null, and the saver then adds
            // the protocol without removing any older one.
            var bunch = FindPfrBunch(dc, protocol.BunchId);
            var protocolContentType = GetContentType(protocol.ProtocolContentType);
            // ProtocolType is passed as the check program id, so a later protocol of the same type
            // for the same bunch replaces the earlier one.
            checkProtocolSaver.CreateAndSaveCheckProtocol(
                dc, bunch,
                protocol.ProtocolType,
                protocol.ProtocolContent,
                protocol.ErrorsCount,
                protocol.WarningCount,
                programName,
                programVersion,
                protocolContentType
            );
        }

        private void SaveDCStatus(IPFRReportDC dc, CheckProtocolCollection protocolCollection)
        {
            var status = dcStatusResolver.GetStatus(protocolCollection);
            pfrReportManager.SetStatus(dc, status);
        }

        private string FindCheckProgramName(CheckDescription checkDescription)
        {
            // A null description and an empty caption both map to null, so the saver never
            // receives an empty string as the program name.
            if (checkDescription == null || string.IsNullOrEmpty(checkDescription.Caption))
                return null;
            return checkDescription.Caption;
        }

        private string FindCheckProgramVersion(CheckDescription checkDescription)
        {
            if (checkDescription == null || string.IsNullOrEmpty(checkDescription.Version))
                return null;
            return checkDescription.Version;
        }

        private IPFRBunchDocument FindPfrBunch(IPFRReportDC dc, string id)
        {
            // Bunch ids are compared in their ToNumericString form against the protocol's string
            // id; the first match wins, and no match gives null.
            return dc.GetBunches().FirstOrDefault(bunch => bunch.Id.ToNumericString() == id);
        }

        private static ContentType GetContentType(string protocolContentType)
        {
            // A null or empty type string skips the converter and yields ContentType.Unknown, the
            // same default the saver's parameter uses.
            if (!string.IsNullOrEmpty(protocolContentType))
                return ContentTypeConverter.GetContentTypeFromString(protocolContentType);
            return ContentType.Unknown;
        }

        private readonly ICheckProtocolSaver<IPFRReportDC> checkProtocolSaver;
        private readonly IPfrDCStatusResolver dcStatusResolver;
        private readonly IPFRReportManager pfrReportManager;
    }
}
