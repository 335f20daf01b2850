/*
 * Holds Knd and Gfv code constants, information-type strings and a form name, plus the two deny
 * lists that FormsClassification.IsDeniedFnsForm checks.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data
{
    public static class FormsClassificationConstants
    {
        public static class Knd
        {
            public const string Ion = "1166101";
            public const string Rsv2017 = "1151111";
            public const string Ndfl2 = "1151078";
            public const string NDFL6_1151099 = "1151099";
            public const string NDFL6_1151100 = "1151100";
            public const string Envd = "1152016";
            public const string Nds = "1151001";
            public const string BuhOtch = "0710099";
            public const string BuhOtch_SmallBusiness = "0710098";
            public const string BuhOtch_Social = "0710097";
            public const string BuhOtch_Simplified = "0710096";
            private const string zvlrpok = "1110017";

            /// <summary>
            /// These codes are compared by exact string match in FormsClassification. The private
            /// zvlrpok code is reachable only through this list.
            /// </summary>
            public static readonly string[] DeniedFnsForms = {Knd.Ion, zvlrpok };
        }

        /// <summary>
        /// Private, like zvlrpok, so it is usable only through DeniedInfTypes, unlike
        /// SubmissionsInfType.
        /// </summary>
        private const string notificationInfType = "УВЕДОМЛЕНИЕ";

        public static string SubmissionsInfType => "ПРЕДСТАВЛЕНИЯ";

        /// <summary>
        /// These are compared case-insensitively, through EqualsIgnoreCase, against a document's
        /// InfType.
        /// </summary>
        public static readonly string[] DeniedInfTypes = { SubmissionsInfType, notificationInfType };

        public static class Gfv
        {
            /// <summary>
            /// Gfv values are ints, unlike the Knd codes, which are strings.
            /// </summary>
            public const int Nds2015 = 101012;
            public const int Ndfl2_4_00 = 105701;
            public const int Ndfl2_4_00001 = 105702;
            public const int Ndfl2_5_01 = 105703;
        }

        public class FormName
        {
            public const string IONRequest = "Запрос ИОН";
        }
    }
}
