/*
 * Exposes the addresses of external services as Uri properties; each is annotated non-null except
 * PfrChecker, which can be null, so callers must check it before use.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices
{
    public interface IExternalServiceUriProvider
    {
        [NotNull]
        Uri RichReporting { get; }
        [NotNull]
        Uri LandaNexWebEditor { get; }
        [NotNull]
        Uri DCApiV1 { get; }
        [NotNull]
        Uri DCApiV2 { get; }
        [NotNull]
        Uri Auth { get; }
        [NotNull]
        Uri PrintService { get; }
        [CanBeNull]
        Uri PfrChecker { get; }
        [NotNull]
        Uri WarrantWebEditorUriTemplate { get; }
    }
}
