/*
 * Kinds of attachment that can go with an Fns534 report. Each member's
 * ReportAttachmentTypeDescription gives a Russian display name and, for every member except
 * Unknown, one or more code strings. Every code shown ends in an underscore.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public enum ReportAttachmentType
    {
        [ReportAttachmentTypeDescription("Приложение к отчету")]
        Unknown = 0,
        /// <summary>
        /// Members after Unknown are numbered by their position, from ExplanatoryNote = 1 through
        /// MeansForActivities = 15, so inserting a member shifts the values of all later ones.
        /// </summary>
        [ReportAttachmentTypeDescription("Пояснительная записка", "NO_BUHPZ")]
        ExplanatoryNote,
        [ReportAttachmentTypeDescription("Аудиторское заключение", "NO_BUHAZ")]
        AuditReport,
        [ReportAttachmentTypeDescription("Заявление ревизионного союза сельскохозяйственных производителей", "NO_BUHZSHP")]
        AuditingUnionsStatement,
        /// <summary>
        /// The trailing underscore keeps the codes distinct when compared as prefixes. For example,
        /// NO_NDS.81_ does not begin with NO_NDS.8_, because its ninth character is 1 rather than
        /// an underscore.
        /// </summary>
        [ReportAttachmentTypeDescription("Книга покупок", "NO_NDS.8_")]
        PurchaseBook,
        [ReportAttachmentTypeDescription("Дополнительные листы книги покупок", "NO_NDS.81_")]
        AdditionalPurchaseBook,
        [ReportAttachmentTypeDescription("Книга продаж", "NO_NDS.9_")]
        SalesBook,
        [ReportAttachmentTypeDescription("Дополнительные листы книги продаж", "NO_NDS.91_")]
        AdditionalSalesBook,
        [ReportAttachmentTypeDescription("Сведения из журнала выставленных счетов-фактур", "NO_NDS.10_")]
        InvoiceLog,
        [ReportAttachmentTypeDescription("Сведения из журнала полученных счетов-фактур", "NO_NDS.11_")]
        ReceivedInvoiceLog,
        [ReportAttachmentTypeDescription("Сведения из счетов-фактур, выставленных лицами, указанными в п. 5 ст. 173 НК РФ", "NO_NDS.12_")]
        PersonIssuedInvoice,
        /// <summary>
        /// Annotation lists twelve codes: NKFO 1 to 4, SO 1 to 4, and OVS 1, 2, 4 and 5, which
        /// skips 3.
        /// </summary>
        [ReportAttachmentTypeDescription("Примечания", "NO_PBONKFO1_", "NO_PBONKFO2_", "NO_PBONKFO3_", "NO_PBONKFO4_",
                                         "NO_PBOSO1_", "NO_PBOSO2_", "NO_PBOSO3_", "NO_PBOSO4_",
                                         "NO_PBOOVS1_", "NO_PBOOVS2_", "NO_PBOOVS4_", "NO_PBOOVS5_")]
        Annotation,
        /// <summary>
        /// EquityChange lists eight codes, two each for the NKFO, SO, OVS and NPFAO groups.
        /// </summary>
        [ReportAttachmentTypeDescription("Отчет об изменениях собственного капитала", "NO_OISKNKFO1_", "NO_OISKNKFO2_",
                                         "NO_OISKSO1_", "NO_OISKSO2_",
                                         "NO_OISKOVS1_", "NO_OISKOVS2_",
                                         "NO_OISKNPFAO1_", "NO_OISKNPFAO2_")]
        EquityChange,
        /// <summary>
        /// CashFlow lists ten codes, two each for the NKFO, SO, OVS, NPFAO and NPFNO groups.
        /// </summary>
        [ReportAttachmentTypeDescription("Отчет о потоках денежных средств", "NO_OPDSNKFO1_", "NO_OPDSNKFO2_",
                                         "NO_OPDSSO1_", "NO_OPDSSO2_",
                                         "NO_OPDSOVS1_", "NO_OPDSOVS2_",
                                         "NO_OPDSNPFAO1_", "NO_OPDSNPFAO2_",
                                         "NO_OPDSNPFNO1_", "NO_OPDSNPFNO2_")]
        CashFlow,
        /// <summary>
        /// Clarification lists eight codes: NPFAO 1 to 4, and NPFNO 1, 2, 4 and 5, which skips 3.
        /// </summary>
        [ReportAttachmentTypeDescription("Пояснения", "NO_PBONPFAO1_", "NO_PBONPFAO2_", "NO_PBONPFAO3_", "NO_PBONPFAO4_",
                                         "NO_PBONPFNO1_", "NO_PBONPFNO2_", "NO_PBONPFNO4_", "NO_PBONPFNO5_")]
        Clarification,
        /// <summary>
        /// MeansForActivities has only the two NPFNO codes, 1 and 2.
        /// </summary>
        [ReportAttachmentTypeDescription("Отчет о движении средств, предназначенных для обеспечения уставной деятельности", "NO_ODSNPFNO1_", "NO_ODSNPFNO2_")]
        MeansForActivities
    }
}
