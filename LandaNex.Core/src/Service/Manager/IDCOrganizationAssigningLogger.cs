/*
 * Declares logging the organization assigned to a dcId; the organization may be null.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IDCOrganizationAssigningLogger
    {
        void Log(Guid dcId, [CanBeNull] IOrganization organization);
    }
}
