/*
 * COM-facing facade that creates, finds, lists and removes MNSReport DCs through its own core
 * initializer. Initialize must succeed on an instance before any other member is called, because
 * each member reads ci.Core, which throws CoreInitializationException until then. A second
 * Initialize on the same instance also throws. Results are converted to COM-side _MNSReportDC
 * objects by ConvertHelper, incoming ones are cast back to MNSReportDCCOMAdapter to reach the core
 * object, and errors are not wrapped, so core exceptions pass to the COM caller unchanged.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ReportSenderServices;

namespace TelnoVik.GARLENOR.LandaNex.SimpleCore
{
    [Guid("CDF91A1F-283B-46DF-B3FA-2BD535CFE66A")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [OldCOMType]
    [Obsolete("Этот класс предназначен только для использования интеграторами.")]
    public class LandaNexSimpleCore : _LandaNexSimpleCore
    {
        public void Initialize(string clientId, string clientVersion)
        {
            // Nulls are rejected here, before CreateCore, so no core step runs without a client
            // identity.
            if (clientId == null)
                throw new ArgumentNullException("clientId");
            if (clientVersion == null)
                throw new ArgumentNullException("clientVersion");
            log.Debug("Initialize(clientId = " + clientId + "; clientVersion = " + clientVersion + ")");
            ci.CreateCore(clientId, clientVersion);
        }

        public IEnumerable GetActiveMNSReportDCs()
        {
            log.Debug("GetActiveMNSReportDCs...");
            var activeFnsDCs = ci.Core.OldFnsCore.GetActiveDCs();
            log.Debug(string.Format("\tempty: {0}", activeFnsDCs.Count == 0));
            // Select is lazy, so conversion happens when the caller enumerates, on every
            // enumeration.
            return activeFnsDCs.Select(t => ConvertHelper.MNSReportDCConvert(t));
        }

        public _MNSReportDC CreateReportDC(byte[] reportContent)
        {
            if (reportContent == null)
                throw new ArgumentNullException("reportContent");
            log.Debug("CreateReportDC...");
            var dc = ci.Core.OldFnsCore.CreateDC(reportContent);
            log.Debug(string.Format("\tcreated {0}", dc.Id));
            return ConvertHelper.MNSReportDCConvert(dc);
        }

        public _MNSReportDC CreateReportDCFromFile(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");
            log.Debug("CreateReportDCFromFile(" + path + ")...");
            var dc = ci.Core.OldFnsCore.CreateDCFromFile(path);
            log.Debug(string.Format("\tcreated {0}", dc.Id));
            return ConvertHelper.MNSReportDCConvert(dc);
        }

        public bool CanRemoveDC(_MNSReportDC mnsReportDC)
        {
            if (mnsReportDC == null)
                throw new ArgumentNullException("mnsReportDC");
            log.Debug(string.Format("CanRemoveDC({0})...", mnsReportDC.Id));
            // The cast accepts only MNSReportDCCOMAdapter instances; any other _MNSReportDC
            // implementation throws InvalidCastException.
            var dcAdapter = (MNSReportDCCOMAdapter)mnsReportDC;
            bool can = ci.Core.DCCommonCore.CanRemoveDC(dcAdapter.MNSReportDC);
            log.Debug(string.Format("\t{0}", can));
            return can;
        }

        public void RemoveDC(_MNSReportDC mnsReportDC)
        {
            if (mnsReportDC == null)
                throw new ArgumentNullException("mnsReportDC");
            log.Debug(string.Format("RemoveDC({0})", mnsReportDC.Id));
            // Same cast rule as CanRemoveDC; no CanRemoveDC check is made here first.
            var dcAdapter = (MNSReportDCCOMAdapter)mnsReportDC;
            ci.Core.DCCommonCore.RemoveDC(dcAdapter.MNSReportDC);
        }

        public bool CanCheckReport(_MNSReportDC mnsReportDC)
        {
            // Checking is never offered; CheckReport always throws NotSupportedException, so
            // callers should test this first.
            return false;
        }

        public void CheckReport(_MNSReportDC mnsReportDC)
        {
            throw new NotSupportedException();
        }

        public _MNSReportDC FindMNSReportDC(Guid dcId)
        {
            log.Debug(string.Format("FindMNSReportDC({0})...", dcId));
            // A miss returns null, which is logged as found False and handed to the converter as
            // it is.
            MNSReportDC mnsReportDC = ci.Core.OldFnsCore.FindDC(dcId);
            log.Debug(string.Format("\tfound: {0}", mnsReportDC != null));
            return ConvertHelper.MNSReportDCConvert(mnsReportDC);
        }

        private static readonly ILog log = LogManager.GetLogger("Core");
        [NotNull]
        private readonly IntegratorsLandaNexCoreInitializer ci = new IntegratorsLandaNexCoreInitializer();
    }
}
