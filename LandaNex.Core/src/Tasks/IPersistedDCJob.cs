/*
 * A DC job that also exposes the DC object and a document id.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

// ReSharper disable once CheckNamespace
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IPersistedDCJob : IDCJob, IJob
    {
        IDC DC { get; }
        Guid DocumentId { get; }
    }
}
