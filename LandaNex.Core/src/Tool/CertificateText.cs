/*
 * Builds display strings for certificates and expiry dates, with Russian wording and date format.
 * Organization text comes from the injected certificate helper: the organization name, or the
 * common name when that is empty, joined with the INN. The other certificate methods wrap or fall
 * back to that text.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class CertificateText : ICertificateText
    {
        public CertificateText(ICertificateHelper certificateHelper)
        {
            this.certificateHelper = certificateHelper;
        }

        public string GetOrganizationInfoWithValidTo([NotNull] TelnoVik.GARLENOR.Cryptography.Certificate certificate)
        {
            if ((object)certificate == null) throw new ArgumentNullException("certificate");
            return GetOrganizationInfo(certificate) + " (действителен до " + certificate.ValidTo.ToString("dd.MM.yyyy HH:mm:ss") + ")";
        }

        [CanBeNull]
        public string GetCommonNameOrOrganizationInfo([NotNull] TelnoVik.GARLENOR.Cryptography.Certificate certificate)
        {
            return certificateHelper.FindCommonName(certificate) ?? GetOrganizationInfo(certificate);
        }

        [NotNull]
        public string GetOrganizationInfo([NotNull] TelnoVik.GARLENOR.Cryptography.Certificate certificate)
        {
            if ((object)certificate == null) throw new ArgumentNullException("certificate");
            var organization = certificateHelper.FindOrgName(certificate);
            if (string.IsNullOrEmpty(organization))
                organization = certificateHelper.FindCommonName(certificate);
            var inn = certificateHelper.FindInn(certificate);
            return TextHelper.Join(", ", organization, inn);
        }

        [NotNull]
        public string GetValidToText(DateTime dateTimeNow, DateTime validTo)
        {
            // Only the current moment is truncated to midnight, so validTo keeps its time: with
            // dateTimeNow 10 March 08:00 and validTo 10 March 15:00 the span is 15 hours, Days is
            // 0 and the expires-today text is returned.
            var now = dateTimeNow.Date;
            var untilDate = now <= validTo;
            if (untilDate)
            {
                var daysCount = (validTo - now).Days;
                if (daysCount == 0)
                    return "истекает сегодня";
                // From 1 to 30 whole days the count is shown, with the day-word ending picked by
                // GetWordSuffix from the three given endings; beyond 30 days, or once validTo is
                // before today's midnight, the date is shown instead.
                if (daysCount <= 30)
                    return string.Format("истекает через {0} д{1}", daysCount, TextHelper.GetWordSuffix(daysCount, "ень", "ня", "ней"));
            }

            return (untilDate ? "до " : "истек ") + ToDateAndYear(now, validTo);
        }

        [NotNull]
        private string ToDateAndYear(DateTime now, DateTime dateTime)
        {
            return dateTime.ToString(dateTime.Year == now.Year ? "d MMMM" : "d MMMM yyyy года", RussianEncodings.CultureInfo);
        }

        [NotNull] private readonly ICertificateHelper certificateHelper;
    }
}
