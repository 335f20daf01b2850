/*
 * Builds display strings from a Certificate: organization info, common name or organization info,
 * and a valid-to text computed from a given current time and an expiry.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface ICertificateText
    {
        string GetOrganizationInfoWithValidTo([NotNull] Certificate certificate);
        string GetCommonNameOrOrganizationInfo([NotNull] Certificate certificate);
        string GetOrganizationInfo([NotNull] Certificate certificate);
        string GetValidToText(DateTime dateTimeNow, DateTime validTo);
    }
}
