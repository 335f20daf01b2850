/*
 * String keys for docflow requisites, grouped into tax-secret keys, traceability keys and a few
 * top-level keys for employee and correction fields. The values mix hyphenated names, PascalCase
 * names and paths starting with forms/ or traceability/, so each must be matched exactly as
 * written. Several names differ from their values: InnSvUl holds receiver-inn, INN holds PayerInn
 * and PersonSecondName holds forms/EmployeeLastName. These are const fields, so their values are
 * compiled into referencing assemblies, which must be rebuilt after any value changes. TaxSecret
 * is a non-static class, unlike Traceability.
 */
namespace KE.API.ExternDocflowServiceV2
{
    public static class DocflowRequisites
    {
        public class TaxSecret
        {
            public const string AgreementType = "agreement-type";
            public const string PrPredSved = "prPredSved";
            public const string YearBegin = "YearBegin";
            public const string YearEnd = "YearEnd";
            public const string StartDate = "start-date";
            public const string EndDate = "end-date";
            public const string SetInform = "SetInform";
            public const string NameOrgSvUl = "NameOrgSvUl";
            public const string InnSvUl = "receiver-inn";
            public const string INN = "PayerInn";
        }

        public static class Traceability
        {
            public const string NotificationNumber = "traceability/uved-numb";
            public const string NotificationDate = "traceability/uved-date";
            public const string FormName = "forms/FormName";
            public const string GoodsName = "forms/goodsName";
            public const string Tnved = "forms/tnved";
            public const string Okpd = "forms/okpd";
            public const string GoodsQuantity = "forms/goodsQuantity";
            public const string GoodsUnit = "forms/goodsUnit";
            public const string GoodsPriceNoNds = "forms/goodsPriceNoNds";
            public const string NotificationRnpt = "forms/notificRnpt";
            public const string DocumentInfo = "forms/documentInfo";
            public const string Seller = "forms/seller";
        }
        public const string PolicyNumber = "forms/EmployeePolicyNumber";
        public const string PersonSecondName = "forms/EmployeeLastName";
        public const string PersonFirstName = "forms/EmployeeFirstName";
        public const string PersonMiddleName = "forms/EmployeeMiddleName";
        public const string PersonInn = "forms/EmployeeInn";
        public const string CorrectionNumber = "correction-number";
    }
}
