/*
 * Two gating checks: whether a task's data calls for uploading decrypted content, and whether the
 * feature is enabled for an account and organization.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public interface IDecryptedContentSendingOpportunityChecker
    {
        bool ShouldUploadDecryptedContent([NotNull] DecryptedContentSendingBackgroundTaskData taskData);
        bool IsFeatureEnabledFor([NotNull] IAccount account, Guid organizationId);
    }
}
