/*
 * A PFR inspection subject identified by its UPFR code, which is stored as SubjectId. Its title is
 * cut to the mapped column length when set, and certificates are looked up in the subject details
 * cache. When none are found, the base class calls the override here, which throws an
 * ApplicationException carrying a help link.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR
{
    public class PFRInspection : Inspection
    {
        private string title;

        public PFRInspection(string upfrId) : this(upfrId, string.Empty)
        {
        }

        /// <summary>
        /// Field initializers run before the constructor body, so SetTitle can use the truncator
        /// from inside the constructor.
        /// </summary>
        private readonly NHibernateFieldTruncator nHibernateFieldTruncator = new NHibernateFieldTruncator(typeof(PFRInspection));

        public PFRInspection(string upfrId, [NotNull] string title)
            : base(upfrId)
        {
            SetTitle(title);
        }

        [OnlyForNHibernate]
        private PFRInspection() : base(string.Empty)
        {
        }

        public void SetTitle([NotNull] string titleNew)
        {
            title = nHibernateFieldTruncator.GetString("title", titleNew);
        }

        public override string SubjectType { get { return "PFR"; } }

        [NotNull]
        public string Title { get { return title.GetStringSafely(); } }

        protected override Cryptography.Certificate[] FindCertificatesInternal(ISubjectDetailsCacheService subjectDetailsCacheService)
        {
            return subjectDetailsCacheService.FindPfrInspectionCertificates(this).ToArray();
        }

        protected override void ThrowCertificateNotFound()
        {
            var helpLink = HelpTopics.WWW_PFRInspectionIsNotActive;
            throw new ApplicationException(string.Format("УПФР с кодом \"{0}\" не активен. Инструкция по исправлению ошибки: {1}", SubjectId, helpLink)) {HelpLink = helpLink};
        }

        /// <summary>
        /// Points queries at SubjectId, where the UPFR code is kept.
        /// </summary>
        public static readonly Field UpfrCodeField = new Field(typeof(PFRInspection), _SubjectId);
    }
}
