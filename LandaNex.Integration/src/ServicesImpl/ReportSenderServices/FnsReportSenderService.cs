/*
 * Adds two launches of ReportsSender.exe to the base service: one that checks a set of DCs and one
 * that sends them. Each method parses the string ids to Guids and hands them to
 * ReportsSenderWrapper, which builds a --check or --send token. All of this runs inside
 * IntergationInvoker.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices;
using IService = TelnoVik.GARLENOR.LandaNex.Integration.Services.IService;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ReportSenderServices
{
    [ComVisible(false)]
    public class FnsReportSenderService : ReportSenderService, IFnsReportSenderService
    {
        public FnsReportSenderService([NotNull] IAccountCore accountCore)
            : base(accountCore)
        {
        }

        [NotNull]
        public override string ServiceName
        {
            get { return "FnsReportSenderService"; }
        }

        public void RunAndCheck([NotNull] IEnumerable<string> dcIdsStrings)
        {
            IntergationInvoker.Invoke(() =>
                                      {
                                          // The query is lazy. The ids are parsed when
                                          // CommandStringFactory enumerates them, which is still
                                          // inside Invoke and before the process starts, so a
                                          // malformed id throws FormatException and nothing is
                                          // launched.
                                          IEnumerable<Guid> dcIds = from id in dcIdsStrings select new Guid(id);
                                          ReportsSenderWrapper.RunAndCheck(dcIds);
                                      });
        }

        [NotNull]
        public void RunAndSend(IEnumerable<string> dcIdsStrings)
        {
            IntergationInvoker.Invoke(() =>
                                      {
                                          IEnumerable<Guid> dcIds = from id in dcIdsStrings select new Guid(id);
                                          // Same path as RunAndCheck, except that the wrapper
                                          // emits a --send token in place of --check.
                                          ReportsSenderWrapper.RunAndSend(dcIds);
                                      });
        }
    }
}
