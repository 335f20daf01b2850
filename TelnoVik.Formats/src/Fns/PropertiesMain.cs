/*
 * Holds the keys of additional-property entries, one constant per property, grouped like Paths but
 * naming keys rather than places. Each value is the key itself, so changing its spelling or letter
 * case changes which entry is found. The letter case varies between keys (BossName, okved,
 * svPredstOgrn), and the keys are not derived from the constant names.
 */
namespace TelnoVik.Formats.Fns
{
    /// <summary>
    /// Keys of the additional properties of FNS documents; they match the names the flash getters
    /// give the same values.
    /// </summary>
    public static class PropertiesMain
    {
        public const string FioPodp = "FioPodp";
        /// <summary>
        /// These two keys reuse the Cyrillic element names held in Paths.PrPodpUP and
        /// Paths.PrizOtprUP, so the key and the place spell the same text.
        /// </summary>
        public const string PrPodp = "ПрПодп";
        public const string PrOtpr = "ПризОтпрУП";
        public const string BossName = "BossName";
        public const string FormWithRepresentative = "FormWithRepresentative";
        public const string NaimOrgUpPred = "NaimOrgUpPred";
        public const string NaimDocUpPred = "naimDocUpPred";
        public const string Okved = "okved";
        public const string Okpo = "Okpo";
        public const string Phone = "phone";

        #region Information-service request

        /// <summary>
        /// IonDocument reads several of these keys by identical string literals (FileId,
        /// CreateDate, ServiceId, ServiceDescription, ResponseFormat, SenderName, SenderInnInside,
        /// SenderKppInside), not through these constants. A change here must be repeated there.
        /// </summary>
        public const string FileId = "FileId";
        public const string CreateDate = "CreateDate";
        public const string ServiceId = "ServiceId";
        public const string ServiceDescription = "ServiceDescription";
        public const string ResponseFormat = "ResponseFormat";
        public const string SenderName = "SenderName";
        public const string SenderInnInside = "SenderInnInside";
        public const string SenderKppInside = "SenderKppInside";

        #endregion

        #region Power of attorney

        /// <summary>
        /// Prefix: each power in the document gives the key PrOblPoln + its code.
        /// </summary>
        public const string PrOblPoln = "ПрОблПолн";
        /// <summary>
        /// Most of these keys start with a lowercase letter while the first three do not.
        /// SvRukOrgInn holds the value read through Paths.P1110104.SvPredstRukInn, even though the
        /// two are named differently.
        /// </summary>
        public const string UpPredFio = "UpPredFio";
        public const string SvPredstFio = "SvPredstFio";
        public const string SvPredstInn = "SvPredstInn";
        public const string SvPredstOgrn = "svPredstOgrn";
        public const string SvPredstOgrnIp = "svPredstOgrnIp";
        public const string SvPredstAdrRf = "svPredstAdrRf";
        public const string SvPredstGrazhd = "svPredstGrazhd";
        public const string SvPredstDataRozhd = "svPredstDataRozhd";
        public const string SvPredstRukFio = "svPredstRukFio";
        public const string SvPredstUdLichn = "svPredstUdLichn";
        public const string SvPredstUdLichnDataDok = "svPredstUdLichnDataDok";
        public const string SvPredstUdLichnVydDoc = "svPredstUdLichnVydDoc";
        public const string SvPredstUdLichnKodVydDoc = "svPredstUdLichnKodVydDoc";
        public const string SvRukOrgInn = "svRukOrgInn";
        public const string SvPredSvFlInn = "svPredSvFlInn";
        public const string SvPredSvFlAdrRf = "svPredSvFlAdrRf";
        public const string SvPredSvFlDataRozhd = "svPredSvFlDataRozhd";
        public const string SvPredSvFlUdLichn = "svPredSvFlUdLichn";
        public const string SvPredSvFlUdLichnDataDok = "svPredSvFlUdLichnDataDok";
        public const string SvPredSvFlUdLichnVydDok = "svPredSvFlUdLichnVydDok";
        public const string SvPredSvFlUdLichnKodVydDoc = "svPredSvFlUdLichnKodVydDoc";

        #endregion
    }
}
