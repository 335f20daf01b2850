/*
 * Loads local settings from a file under the installation location and fills in defaults for every
 * missing or blank value. The base provider handles loading through the path passed in the
 * constructor. Correct mutates the object it receives in place: first the top-level addresses,
 * then each help topic link. Any value already present and not blank is kept unchanged, even if
 * invalid, so values from a file override the defaults below.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.LocalInformation
{
	public class LocalInformationProvider : SettingsProvider<LocalInformation>, ILocalInformationProvider
	{
		/// <summary>
		/// The file path is resolved once, when the object is built.
		/// </summary>
		public LocalInformationProvider() : base(ApplicationLocation.InstallationLocation.LocalInformationFile.GetPath(), false)
		{
		}

		/// <summary>
		/// Order matters only in that both fixes work on the same object. FixHelpTopicLinks creates
		/// the nested links object itself, so a file that omits the whole section still ends up
		/// complete.
		/// </summary>
		protected override void Correct(LocalInformation settingsNew)
		{
			FixMainSettings(settingsNew);
			FixHelpTopicLinks(settingsNew);
		}

		/// <summary>
		/// Every property of the returned object is null, including HelpTopicLinks. The null checks
		/// in Correct handle such an object.
		/// </summary>
		protected override LocalInformation GetDefault()
		{
			return new LocalInformation();
		}

		private void FixMainSettings(LocalInformation settingsToFix)
		{
			// IsNullOrWhiteSpace treats null, "" and "   " alike, so an element present but empty
			// also gets the default.
			if (string.IsNullOrWhiteSpace(settingsToFix.ServerAddresses))
			{
				// The iterator is enumerated once and joined with no spaces. The result starts
				// "extern.vendor.example,r15-extern.vendor.example,..." and holds all eight names
				// in yield order.
				settingsToFix.ServerAddresses = string.Join(",", GetDefaultServerAddresses());
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.CheckUpdatesUrl))
			{
				// Full http URL, unlike the Kopf value below.
				settingsToFix.CheckUpdatesUrl = "http://www.vendor.example/support/utilities/distributivy-ke-lajt";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.KopfServiceUrl))
			{
				// Stored as a bare host name with no scheme.
				settingsToFix.KopfServiceUrl = "kopf.vendor.example";
			}
		}

		/// <summary>
		/// The order of these yields sets the order of names in the joined default string.
		/// </summary>
		private IEnumerable<string> GetDefaultServerAddresses()
		{
			yield return "extern.vendor.example";
			yield return "r15-extern.vendor.example";
			yield return "r16-extern.vendor.example";
			yield return "r23-extern.vendor.example";
			yield return "r35-extern.vendor.example";
			yield return "r38-extern.vendor.example";
			yield return "r61-extern.vendor.example";
			yield return "mri-extern.vendor.example";
		}

		private void FixHelpTopicLinks(LocalInformation settingsToFix)
		{
			// Must run before any link check, or the first property access below would throw on a
			// null object.
			if (settingsToFix.HelpTopicLinks == null)
			{
				settingsToFix.HelpTopicLinks = new HelpTopicLinks();
			}
			// Each topic is checked on its own. A file that sets only some links keeps those and
			// receives defaults for the rest; for example, CheckReport "  " becomes
			// "checkReport.html".
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.CheckReport))
			{
				settingsToFix.HelpTopicLinks.CheckReport = "checkReport.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.CreateAccount))
			{
				settingsToFix.HelpTopicLinks.CreateAccount = "createAccount.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.ErrorInformation))
			{
				settingsToFix.HelpTopicLinks.ErrorInformation = "errorInformation.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.CheckServiceNotAvalaible))
			{
				settingsToFix.HelpTopicLinks.CheckServiceNotAvalaible = "faq_CheckServiceNotAvalaible.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.LocalHost))
			{
				settingsToFix.HelpTopicLinks.LocalHost = "faq_LocalHost.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.NoAccount))
			{
				settingsToFix.HelpTopicLinks.NoAccount = "faq_AccountNotFound.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.ProxyAuthentication))
			{
				settingsToFix.HelpTopicLinks.ProxyAuthentication = "faq_ProxyAutentification.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.WhatIsAttorney))
			{
				settingsToFix.HelpTopicLinks.WhatIsAttorney = "faq_WhatIsAttorney.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.WhatIsServerName))
			{
				settingsToFix.HelpTopicLinks.WhatIsServerName = "faq_WhatIsServerName.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.WhatIsMRI))
			{
				settingsToFix.HelpTopicLinks.WhatIsMRI = "faq_WhatIsMRI.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.WhatCertToChoose))
			{
				settingsToFix.HelpTopicLinks.WhatCertToChoose = "faq_WhatSertToChoose.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.WhySecondRegNumber))
			{
				settingsToFix.HelpTopicLinks.WhySecondRegNumber = "faq_WhySecondRegNumber.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.DNS))
			{
				settingsToFix.HelpTopicLinks.DNS = "faq_DNS.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.SSL))
			{
				settingsToFix.HelpTopicLinks.SSL = "faq_SSL.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.TuningProxy))
			{
				settingsToFix.HelpTopicLinks.TuningProxy = "faq_TuningProxy.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.WaitingTimeElapsed))
			{
				settingsToFix.HelpTopicLinks.WaitingTimeElapsed = "faq_WaitingTimeElapsed.html";
			}
			// The defaults switch here from local page names to absolute addresses, matching the
			// mix in HelpTopicLinks.
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.ObtainPersonalCertificate))
			{
				settingsToFix.HelpTopicLinks.ObtainPersonalCertificate = "http://www.vendor.example/support/faq/40/32";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.InstallCertificateToRegistry))
			{
				settingsToFix.HelpTopicLinks.InstallCertificateToRegistry = "http://www.vendor.example/support/faq/34/64";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.InstallPersonalCertificate))
			{
				settingsToFix.HelpTopicLinks.InstallPersonalCertificate = "http://www.vendor.example/support/faq/34/62";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.CertificateInvalid))
			{
				settingsToFix.HelpTopicLinks.CertificateInvalid = "http://www.vendor.example/support/faq/38/377";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.FnsReportAttachmentsErrors))
			{
				settingsToFix.HelpTopicLinks.FnsReportAttachmentsErrors = "http://www.vendor.example/support/faq/38/429";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.WarrantErrorInstructions))
			{
				settingsToFix.HelpTopicLinks.WarrantErrorInstructions = "http://www.vendor.example/support/faq/38/361";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.LandaNexUpdate))
			{
				settingsToFix.HelpTopicLinks.LandaNexUpdate = "http://www.vendor.example/support/faq/38/29";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.PFRInspectionIsNotActive))
			{
				settingsToFix.HelpTopicLinks.PFRInspectionIsNotActive = "http://www.vendor.example/support/faq/38/491";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.PfrPackageStructure))
			{
				settingsToFix.HelpTopicLinks.PfrPackageStructure = "http://www.vendor.example/support/faq/38/447";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.NoSuitableOrganization))
			{
				settingsToFix.HelpTopicLinks.NoSuitableOrganization = "http://www.vendor.example/support/faq/38/434";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.NoSuitablePfrOrganization))
			{
				settingsToFix.HelpTopicLinks.NoSuitablePfrOrganization = "http://www.vendor.example/support/faq/38/435";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.NotUniqueFnsFilenames))
			{
				settingsToFix.HelpTopicLinks.NotUniqueFnsFilenames = "http://www.vendor.example/support/faq/38/433";
			}
			// A local page name again, among the absolute addresses.
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.OperatorsUsage))
			{
				settingsToFix.HelpTopicLinks.OperatorsUsage = "operatorsUsage.html";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.EmbargoCeToExpress))
			{
				settingsToFix.HelpTopicLinks.EmbargoCeToExpress = "http://www.vendor.example/support/faq/38/641";
			}
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.EmbargoExpressToStandart))
			{
				settingsToFix.HelpTopicLinks.EmbargoExpressToStandart = "http://www.vendor.example/support/faq/38/642";
			}
			// A property added to HelpTopicLinks without a matching check here stays null whenever
			// the file omits it.
			if (string.IsNullOrWhiteSpace(settingsToFix.HelpTopicLinks.LandaNexWebEditorV1))
			{
				settingsToFix.HelpTopicLinks.LandaNexWebEditorV1 = "editReport.html";
			}
		}
	}
}
