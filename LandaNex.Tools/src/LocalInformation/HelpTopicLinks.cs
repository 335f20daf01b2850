/*
 * Maps the help-link section of the local settings XML to one string per help topic. Each value is
 * a page name or an absolute URL, and any that is left blank is filled in by the provider's
 * defaults.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Tools.LocalInformation
{
	/// <summary>
	/// When this type is nested in LocalInformation, the element name on that property is used
	/// instead of this root name.
	/// </summary>
	[XmlRoot("HelpTopicLinks")]
	public class HelpTopicLinks
	{
		/// <summary>
		/// Each element name matches its property name exactly, so renaming a property's attribute
		/// makes existing files stop supplying that link.
		/// </summary>
		[XmlElement("CheckReport")]
		public string CheckReport { get; set; }

		[XmlElement("CreateAccount")]
		public string CreateAccount { get; set; }

		[XmlElement("ErrorInformation")]
		public string ErrorInformation { get; set; }

		/// <summary>
		/// The element spelling must stay as it is to match existing settings files.
		/// </summary>
		[XmlElement("CheckServiceNotAvalaible")]
		public string CheckServiceNotAvalaible { get; set; }

		[XmlElement("LocalHost")]
		public string LocalHost { get; set; }

		[XmlElement("NoAccount")]
		public string NoAccount { get; set; }

		[XmlElement("ProxyAuthentication")]
		public string ProxyAuthentication { get; set; }

		[XmlElement("WhatIsAttorney")]
		public string WhatIsAttorney { get; set; }

		[XmlElement("WhatIsServerName")]
		public string WhatIsServerName { get; set; }

		[XmlElement("WhatIsMRI")]
		public string WhatIsMRI { get; set; }

		[XmlElement("WhatCertToChoose")]
		public string WhatCertToChoose { get; set; }

		[XmlElement("WhySecondRegNumber")]
		public string WhySecondRegNumber { get; set; }

		[XmlElement("DNS")]
		public string DNS { get; set; }

		[XmlElement("SSL")]
		public string SSL { get; set; }

		[XmlElement("TuningProxy")]
		public string TuningProxy { get; set; }

		[XmlElement("WaitingTimeElapsed")]
		public string WaitingTimeElapsed { get; set; }

		/// <summary>
		/// From here on, most defaults are full web addresses, while the earlier topics default to
		/// local html page names.
		/// </summary>
		[XmlElement("ObtainPersonalCertificate")]
		public string ObtainPersonalCertificate { get; set; }

		[XmlElement("InstallCertificateToRegistry")]
		public string InstallCertificateToRegistry { get; set; }

		[XmlElement("InstallPersonalCertificate")]
		public string InstallPersonalCertificate { get; set; }

		[XmlElement("CertificateInvalid")]
		public string CertificateInvalid { get; set; }

		[XmlElement("FnsReportAttachmentsErrors")]
		public string FnsReportAttachmentsErrors { get; set; }

		[XmlElement("WarrantErrorInstructions")]
		public string WarrantErrorInstructions { get; set; }

		[XmlElement("LandaNexUpdate")]
		public string LandaNexUpdate { get; set; }

		[XmlElement("PFRInspectionIsNotActive")]
		public string PFRInspectionIsNotActive { get; set; }

		[XmlElement("PfrPackageStructure")]
		public string PfrPackageStructure { get; set; }

		[XmlElement("NoSuitableOrganization")]
		public string NoSuitableOrganization { get; set; }

		[XmlElement("NoSuitablePfrOrganization")]
		public string NoSuitablePfrOrganization { get; set; }

		[XmlElement("NotUniqueFnsFilenames")]
		public string NotUniqueFnsFilenames { get; set; }

		[XmlElement("OperatorsUsage")]
		public string OperatorsUsage { get; set; }

		[XmlElement("EmbargoCeToExpress")]
		public string EmbargoCeToExpress { get; set; }

		/// <summary>
		/// The element spelling is kept as written so that saved files still bind.
		/// </summary>
		[XmlElement("EmbargoExpressToStandart")]
		public string EmbargoExpressToStandart { get; set; }

		/// <summary>
		/// An element missing from the file leaves its property null, which the provider then
		/// replaces with a default.
		/// </summary>
		[XmlElement("LandaNexWebEditorV1")]
		public string LandaNexWebEditorV1 { get; set; }
	}
}
