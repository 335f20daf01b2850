/*
 * Declares building the non-null warrant web editor Uri for a server account and an
 * IInnKppProvider.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices
{
    public interface IWarrantWebEditorUriProvider
    {
        [NotNull]
        Uri GetFor([NotNull] IServerAccount account, [NotNull] IInnKppProvider innKppProvider);
    }
}
