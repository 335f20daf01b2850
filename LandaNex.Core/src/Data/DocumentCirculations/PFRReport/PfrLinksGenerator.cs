/*
 * Builds login links to the KopfHost service from the configured URL. The links carry a
 * certificate thumbprint and, for corrections, the organization's INN, KPP and registration number
 * as query parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.LocalInformation;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PfrLinksGenerator : IPfrLinksGenerator
	{
		public PfrLinksGenerator([NotNull] ILocalInformationProvider localInformationProvider)
		{
			this.localInformationProvider = localInformationProvider ?? throw new ArgumentNullException(nameof(localInformationProvider));
		}

		public string GetPrepareReportLink(IList<IAccount> accounts)
		{
			if (accounts == null)
				throw new ArgumentNullException(nameof(accounts));
			// Zero or several accounts give a link with no certificate parameter. With exactly one
			// account whose thumbprint is AB12, the link ends in certificate=AB12&lite_user=1.
			if (accounts.Count != 1)
				return "https://" + KopfHost + "/CertificateLogin?lite_user=1";
			var thumbprint = accounts.First().Certificate.GetThumbprint();
			return "https://" + KopfHost + "/CertificateLogin?certificate=" + thumbprint + "&lite_user=1";
		}

		public string GetReportCorrectionLink(PFRReportLoginInfo pfrReportLoginInfo)
		{
			if (pfrReportLoginInfo == null)
				throw new ArgumentNullException(nameof(pfrReportLoginInfo));

			return
				"https://" + KopfHost
						   + "/CertificateLogin?certificate=" + pfrReportLoginInfo.CertificateThumbprint
						   + "&lite_user=2&inn=" + pfrReportLoginInfo.InnKpp.Inn
						   + "&kpp=" + pfrReportLoginInfo.InnKpp.Kpp
						   + "&regNumber=" + pfrReportLoginInfo.RegNumber
						   + "&keimport=true";
		}

		/// <summary>
		/// Read from settings on each call, so a changed service URL applies to the next link.
		/// </summary>
		private string KopfHost { get { return localInformationProvider.Settings.KopfServiceUrl; } }

		private readonly ILocalInformationProvider localInformationProvider;
	}
}
