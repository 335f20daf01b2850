using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    // Обратите внимание, если вы делаете изменения в существующих констатнах в данном файле, то
    // в базе данных уже могут быть документы с устаревшими параметрами, из чего будут возникать проблемы.
    // При необходимости - вручную прогоните метод SetAdditionalMeta для документов Fns534SubmissionDocument в базе данных.

    public static class SubmissionMetaNames
    {
        // для ECP и и для форм 18 и 11
        public const String NotificationNumber = "subm_NumUved";

        // для ECP и и для форм 18 и 11
        public const String NotificationDate = "subm_DateUved";

        // для ECP и и для новых форм уведомлений об уточнении
        public const String CorrectionNumber = "subm_CorrectionNumber";

        // для ECP и и для форм 18 и 11
        public const String FormName = "subm_FormName";

        // параметры для форм 18 и 11:
        // Форма №18
        public const String GoodsName = "subm_goodsName";
        /// <summary>
        /// Key for form No. 18, stored beside GoodsName.
        /// </summary>
        public const String Tnved = "subm_tnved";

        // Форма №11
        public const String Okpd = "subm_okpd";
        /// <summary>
        /// Keys for form No. 11 from here down to EndDate; the note at the top of this file also
        /// covers them, because documents already in the database keep the old key strings.
        /// </summary>
        public const String GoodsQuantity = "subm_goodsQuantity";
        public const String GoodsUnit = "subm_goodsUnit";
        public const String GoodsPriceNoNds = "subm_goodsPriceNoNds";
        /// <summary>
        /// Each key string keeps the "subm_" prefix and a fixed letter case; changing either one
        /// hides the value from documents already saved under the old key.
        /// </summary>
        public const String NotificationRnpt = "subm_notificRnpt";
        public const String DocumentInfo = "subm_documentInfo";
        public const String Seller = "subm_seller";
        public const String AgreementType = "subm_agreementType";
        /// <summary>
        /// The name is kept as it stands, because it mirrors the key string.
        /// </summary>
        public const String PrPredSved = "subm_prPredSved";
        public const String YearBegin = "subm_yearBegin";
        public const String YearEnd = "subm_yearEnd";
        public const String StartDate = "subm_startDate";
        public const String EndDate = "subm_endDate";

        // параметры для новых форм уведомлений об уточнении
        // Сведения о контроле внешнеторговых сделок
        // Сведения о полученных счетах
        public const String SetInform = "subm_setInform";

        // Сведения о предшествующих сделках в отношениях с нерезидентами
        // Сведения об использовании банковской гарантии в процедурах таможенного контроля
        public const String NameOrgSvUl = "subm_NameOrgSvUl";

        // Сведения об использовании банковской гарантии в процедурах таможенного контроля
        // Сведения по внешнеэкономической операции об отправке (поставке) товара без таможенного оформления
        public const String InnSvUl = "subm_innSvUl";

        // Сведения по внешнеэкономической операции об отправке (поставке) товара без таможенного оформления
        // Сведения об источнике поступления товара
        public const String INN = "subm_INN";
    }
}
