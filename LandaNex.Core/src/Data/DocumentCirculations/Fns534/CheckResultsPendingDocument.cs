/*
 * Placeholder document while check results are prepared: its content type is Unknown and it
 * reports itself as neither exportable nor printable.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public class CheckResultsPendingDocument : Document
    {
        /// <summary>
        /// Creation time is not a parameter; it is taken from DateTime.UtcNow, so it records when
        /// this placeholder object was built.
        /// </summary>
        public CheckResultsPendingDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent)
            : base(dc, documentContent, DateTime.UtcNow)
        {
        }

        public override string UserType => "Результат проверки - подготавливается";

        public override bool IsExportable => false;

        public override bool IsPrintable => false;

        protected override ContentType GetContentType()
        {
            return ContentType.Unknown;
        }

        [OnlyForNHibernate]
        // ReSharper disable once UnusedMember.Local
        private CheckResultsPendingDocument()
        {
        }
    }
}
