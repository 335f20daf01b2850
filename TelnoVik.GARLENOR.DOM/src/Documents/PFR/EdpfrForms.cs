/*
 * Form names that EdPfrFilenameGenerator uses as prefixes to decide which parts an EDPFR file name
 * carries.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    public static class EdpfrForms
    {
        public const string Rsv2 = "РСВ-2";
        public const string Rv3 = "РВ-3";
        public const string SzvM = "СЗВ-М";
        public const string SzvStag = "СЗВ-СТАЖ";
        public const string SzvKorr = "СЗВ-КОРР";
        public const string SzvIsh = "СЗВ-ИСХ";
        public const string Odv1 = "ОДВ-1";
        public const string SzvTd = "СЗВ-ТД";
    }
}
