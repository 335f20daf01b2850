/*
 * Pairs a document circulation id, held by the base descriptor, with an FssDCStatus fixed at
 * construction; the private setter keeps that status from changing later.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fss
{
    public class FssDCDescriptor : DCDescriptor
    {
        public FssDCDescriptor(Guid id, FssDCStatus status)
            : base(id)
        {
            Status = status;
        }

        public FssDCStatus Status
        {
            get;
            private set;
        }
    }
}
