/*
 * Adapts subjects to the channel Subject type and carries a function that supplies encryption
 * certificates. Every constructor funnels into the private one. The short form yields an empty
 * array, the certificate form a one-element array, and the ISubject form delegates to that
 * subject's own GetCertificates.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using Subject = TelnoVik.GARLENOR.Channel.Subject;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	internal class ProxySubject : Subject
	{
		internal ProxySubject([NotNull] string type, [NotNull] string id)
			: this(type, id, _ => new Certificate[0])
		{
		}

		internal ProxySubject([NotNull] string type, [NotNull] string id, [NotNull] Certificate certificate)
			: this(type, id, _ => new[] {certificate})
		{
			if(certificate == null)
				throw new ArgumentNullException("certificate");
		}

		internal ProxySubject([NotNull] ISubject subject)
			: this(subject.SubjectType, GetSubjectId(subject), subject.GetCertificates)
		{
		}

		private ProxySubject([NotNull] string subjectType, [NotNull] string subjectId, [NotNull] Func<ISubjectDetailsCacheService, Certificate[]> getCertificatesForEncryption)
			: base(subjectType, subjectId)
		{
			// These checks run after the base constructor has already received the values.
			if(subjectType == null)
				throw new ArgumentNullException("subjectType");
			if(subjectId == null)
				throw new ArgumentNullException("subjectId");
			this.getCertificatesForEncryption = getCertificatesForEncryption;
		}

		internal Certificate[] GetCertificates(ISubjectDetailsCacheService subjectDetailsCacheService)
		{
			return getCertificatesForEncryption(subjectDetailsCacheService);
		}

		private static string GetSubjectId(ISubject subject)
		{
			// The type comparison is exact: only an Organization itself uses InnKppInnFl as the
			// id, while derived types and all other subjects use SubjectId.
			return subject.GetType() == typeof(Organization) ? ((Organization)subject).InnKppInnFl : subject.SubjectId;
		}

		private readonly Func<ISubjectDetailsCacheService, Certificate[]> getCertificatesForEncryption;
	}
}
