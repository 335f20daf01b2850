/*
 * Collects encryption certificates from fixed certificates and from subjects. The convenience
 * constructors all funnel into the last one, which copies both inputs. GetCertificates unions each
 * subject's certificates into the shared set. The set therefore only grows across calls, and later
 * calls also return certificates gathered earlier.
 */
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public class CertificatesProvider : ICertificatesProvider
	{
		public CertificatesProvider(params ISubject[] subjects)
			: this(subjects, new Certificate[0])
		{
		}

		public CertificatesProvider(ISubject subject, IEnumerable<Certificate> certificates)
			: this(new[] {subject}, certificates)
		{
		}

		public CertificatesProvider(IEnumerable<Certificate> certificates)
			: this(new ISubject[0], certificates)
		{
		}

		public CertificatesProvider(IEnumerable<ISubject> subjects, IEnumerable<Certificate> certificates)
		{
			this.subjects = new List<ISubject>(subjects);
			// The HashSet collapses duplicates according to Certificate equality.
			this.certificates = new HashSet<Certificate>(certificates.NotNulls());
		}

		public Certificate[] GetCertificates(ISubjectDetailsCacheService subjectDetailsCacheService)
		{
			foreach(ISubject subject in subjects)
				certificates.UnionWith(subject.GetCertificates(subjectDetailsCacheService).NotNulls());
			return certificates.ToArray();
		}

		private readonly List<ISubject> subjects;
		private readonly HashSet<Certificate> certificates;
	}
}
