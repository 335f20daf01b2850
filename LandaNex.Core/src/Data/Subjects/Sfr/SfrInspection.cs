/*
 * An SFR inspection subject whose identifier, passed as upfrId, is stored as SubjectId. It mirrors
 * the PFR inspection: the title is truncated to the mapped column length and certificates come
 * from the cache's SFR lookup. A failed lookup ends in an ApplicationException with a fixed
 * message and no help link.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr
{
    public class SfrInspection : Inspection
    {
        private string title;

        public SfrInspection(string upfrId)
            : this(upfrId, string.Empty)
        {
        }

        private readonly NHibernateFieldTruncator nHibernateFieldTruncator = new NHibernateFieldTruncator(typeof(SfrInspection));

        public SfrInspection(string upfrId, [NotNull] string title)
            : base(upfrId)
        {
            SetTitle(title);
        }

        [OnlyForNHibernate]
        private SfrInspection()
            : base(string.Empty)
        {
        }

        public void SetTitle([NotNull] string titleNew)
        {
            title = nHibernateFieldTruncator.GetString("title", titleNew);
        }

        /// <summary>
        /// This differs from the PFR value "PFR", so Subject.Equals never treats a PFR inspection
        /// and an SFR inspection with the same code as equal.
        /// </summary>
        public override string SubjectType { get { return "SfrInspection"; } }

        [NotNull]
        public string Title { get { return title.GetStringSafely(); } }

        protected override Cryptography.Certificate[] FindCertificatesInternal(ISubjectDetailsCacheService subjectDetailsCacheService)
        {
            return subjectDetailsCacheService.FindSfrInspectionCertificates(this).ToArray();
        }

        protected override void ThrowCertificateNotFound()
        {
            throw new ApplicationException("При отправке произошла ошибка. Не удалось получить сертификат ЭДОК.");
        }

        /// <summary>
        /// Queries on the code filter by SubjectId.
        /// </summary>
        public static readonly Field UpfrCodeField = new Field(typeof(SfrInspection), _SubjectId);
    }
}
