using System.Collections.Generic;
using System.Text;

namespace Kontur.FormsClassification.Trash
{
    /// <summary>
    /// Содержит методы, которые ранее добавлялись в .cs файл Talons.Classifications,
    /// когда были необходимы для конкретного гфв и каких-то случаях. Цель при
    /// рефакенере - эти методы удалить, разрешив перегрузками и Handling
    /// </summary>
    public interface IClassificationTrash
    {
        /// <summary>
        /// Gets a gfv from an allforms file name.
        /// </summary>
        int GetGFV(string allformsFileName);

        /// <summary>
        ///     Вернуть gfv по коду формы (который заканчивается на "0"). Нужен для формы SPARK.
        /// </summary>
        [System.Obsolete] 
        int GetGfvFromFormCode(string formCode);

        /// <summary>
        /// Содержит ошибки кодировок, использовать
        /// следует методы с указанием действительной кодировки, эта реализована
        /// ради обратной совместимости со старым кодом, который работал с ошибочными кодировками
        /// </summary>
        Encoding GetEncoding(int gfv);

        /// <summary>
        /// Если кодировка отличается от фактической кодировки атрибута edoc__Content, то
        /// результат парсинга с ошибкой - содержащая менедже письма пробелы заменены на 
        /// непечатные символы
        /// </summary>
        Encoding GetEncodingForXmlPresentment(int gfv);

        /// <summary>
        ///     Получить имя файла по gfv.
        /// </summary>
        string GetFileName(int gfv);

        /// <summary>
        ///     По гфв ищем имя пустого шаблона в приложении (в формах здесь может быть много файлов с одним GFV).
        /// </summary>
        string FindFileName(int gfv);

        /// <summary>
        ///     Получить код формы из контекста по gfv.
        /// </summary>
        string GetAllformsFormCode(int gfv);

        /// <summary>
        ///     Получить код формы из контекста по gfv.
        ///     Специально сделан отдельный метод, где ищем через всю форму (форму) - на случай форм с несколькими гфв.
        /// </summary>
        string FindAllformsFormCode(int gfv);

        /// <summary>
        /// Использовалось в ObligesFormsChecker.IsFeedbackEnabled,
        /// уточнить предназначение среди каких форм
        /// </summary>
        bool IsFeedbackEnabled(int gfv);
        /// <summary>
        /// Feature checks by gfv.
        /// </summary>
        bool IsCandyTourAvailable(int gfv);
        bool IsEmbeddedLogEnabled(int gfv);
        bool IsSendFromCandy(int gfv);
        
        /// <summary>
        /// Да, если она находится в пакете форм ФНС
        /// </summary>
        bool IsFSForm(int gfv);
        
        /// <summary>
        /// Да, если ЦБРФ
        /// </summary>
        bool IsCbrfForm(int gfv);
        
        /// <summary>
        /// Да, если форма МВД
        /// </summary>
        bool IsMvdForm(int gfv);
        
        /// <summary>
        /// Да, если форма ЦЗН
        /// </summary>
        bool IsCznForm(int gfv);

        /// <summary>
        /// Form kind checks by gfv; each answers for one gfv.
        /// </summary>
        bool Is2Ndfl(int gfv);
        bool IsSomeWarrant(int gfv);
        bool IsWarrant(int gfv);
        bool IsRepresentationWarrant(int gfv);
        bool IsFormat5(int gfv);
        bool IsBuhOtch(int gfv);
        bool IsFormat4(int gfv);
        bool IsFormat3(int gfv);
        bool IsFormat2(int gfv);

        /// <summary>
        /// Да, если это форма для ФТС. Использовался в ObligesFormsChecker
        /// </summary>
        bool IsCustomsForm(int gfv);
        
        /// <summary>
        /// Да, если это шаг для внедрения чего-либо(остатки, патенты и т.п.)
        /// </summary>
        bool IsImplementedForm(int gfv);

        /// <summary>
        /// The Form overloads answer the same question as the gfv ones.
        /// </summary>
        bool IsFns534Form(int gfv);
        bool IsFns534Form(Form form);
        bool Is0409192(int gfv);
        bool IsLargeSmallBuhStatForm(int gfv);
        bool IsBuhStatForm(int gfv);
        bool IsFssForm(int gfv);
        bool IsPoved(int gfv);
        bool IsBuhStatFormat(int gf);
        bool IsBuhStatActualForm(int gfv);
        bool IsStatForm(int gfv);
        bool IsAttachmentWithTwoTitles(int gfv);
        /// <summary>
        /// Separate from IsFSForm.
        /// </summary>
        bool IsFNSForm(int gfv);
        bool IsSpirtForm(int gfv);
        bool IsIonForm(int gfv);
        bool IsAlcForm(int gfv);
        bool IsRarForm(int gfv);

        /// <summary>
        /// Да, если форма из пакета ФСТ. Считаем, что это форма из пакета ФСТ, 
        /// если она находится в пакете форм из пакета ФСТ
        /// </summary>
        bool IsFstForm(int gfv);

        /// <summary>
        /// Form kind checks by gfv or by Form.
        /// </summary>
        bool IsPfrForm(int gfv);
        bool IsPfrForm(Form form);
        bool IsSfrForm(int gfv);
        bool IsSfrForm(Form form);
        bool IsApplication(int gfv);
        bool IsApplication(Form form);
        /// <summary>
        /// Tells whether the IdPol property must be checked for the gfv.
        /// </summary>
        bool NeedsIdPolCheck(int gfv);
        bool IsControlAndSendDepricated(int gfv);
        bool FormIsTransferedToMri(int gfv);

        /// <summary>
        /// Для этих форм перезапись файла с таким же регномером не требуется
        /// Изначально находится в ObligesFormsChecker
        /// </summary>
        bool IsNotRewriteIdFile(int gfv);
        
        /// <summary>
        /// Да для форм, для которых в некоторых случаях нужна
        /// доверенность в машиночитаемом формате. Находится в ObligesFormsChecker
        /// </summary>
        bool FormMayNeedSomeWarrant(int gfv);
        
        /// <summary>
        /// Да для форм, для которых в некоторых случаях нужна
        /// доверенность в представителя. Изначально находится в ObligesFormsChecker
        /// </summary>
        bool FormMayNeedARepresentationWarrant(int gfv);

        /// <summary>
        /// Returns false when the form has no warrant gfv.
        /// </summary>
        bool TryGetWarrantGfv(int gfv, out int outGfv);
        /// <summary>
        /// Representation kind checks.
        /// </summary>
        bool IsRepresentation(int gfv);
        bool IsRepresentation(Form form);

        /// <summary>
        /// Завпованы без описи
        /// </summary>
        bool IsRepresentationLikeNormal(int gfv);

        /// <summary>
        /// С описью вложений
        /// </summary>
        bool IsRepresentationInventory(int gfv);

        /// <summary>
        /// Ходатайства
        /// </summary>
        bool IsRepresentationDealings(int gfv);

        /// <summary>
        /// Используется в ObligesFormsChecker - уточнить где
        /// </summary>
        bool IsNotificationBank(int gfv);
        /// <summary>
        /// The same check taking a Form.
        /// </summary>
        bool IsNotificationBank(Form form);

        /// <summary>
        /// Form kind check by gfv.
        /// </summary>
        bool IsEsndsnp(int gfv);

        /// <summary>
        /// Письмо о недобросовестности
        /// </summary>
        bool IsRepresentationBehavior(int gfv);

        /// <summary>
        /// Да для форм, которые не надо выводить без преобразования.
        /// (Конечно это костыли, но согласовано с представителями ФТС и ФНС).
        /// Изначально находится в ObligesFormsChecker
        /// </summary>
        bool FormNeedTransformBeforePrint(int gfv);

        /// <summary>
        /// Использовался в ObligesFormsChecker
        /// </summary>
        bool FormHasAttachments(int gfv);

        /// <summary>
        ///     Получить тип формы из контекста по gfv.
        /// </summary>
        string GetTypeInf(int gfv);

        /// <summary>
        /// Storage kind of the form's content.
        /// </summary>
        ContentType GetContentType(int gfv);

        /// <summary>
        /// Name of the form.
        /// </summary>
        string GetFormName(int gfv);

        /// <summary>
        /// Да, если в форме есть реквизиты, которые можно редактировать
        /// </summary>
        bool IsFormWithEditableRequisitesInside(int gfv);

        /// <summary>
        /// Tells whether the form needs an SPPFD period check.
        /// </summary>
        bool NeedSPPFDCheck(int gfv);

        /// <summary>
        /// Стоп слоты - автоматическая установка актуального наименования
        /// Применяется в форматах (1600014|1600015|1600016|1600021|1600022|1600025|1600026)
        /// </summary>
        bool NeedPopdCheck(int gfv);
        /// <summary>
        /// Send and edit checks by gfv.
        /// </summary>
        bool SendForbidden(int gfv);
        bool IsRepresentationLike_109500(int gfv);
        bool IsRepresentationLike_113600(int gfv);
        bool IsRepresentationLike_TaxSecret(int gfv);
        bool IsLiquidateOrg(int gfv);
        /// <summary>
        /// The Form overload answers the same question as the gfv one.
        /// </summary>
        bool FormMayHaveCorrections(Form form);
        bool FormMayHaveCorrections(int gfv);
        /// <summary>
        /// Tells whether the form has templates.
        /// </summary>
        bool IsFormHasTemplates(int gfv);

        /// <summary>
        /// Данные о представителей есть в форме
        /// </summary>
        bool RequisitesInRepresentation(int gfv);

        /// <summary>
        /// Where the requisites are taken from for the gfv.
        /// </summary>
        bool RequisitesInTaxForms(int gfv);
        bool RequisitesInBankForms(int gfv);
        bool IfnsKppInForms(int gfv);
        bool SwitchOrganizationOnlyInn(int gfv);
        bool IsRpnForm(int gfv);
        bool IsFormat3InFS(int gfv);
        /// <summary>
        /// Format check by gfv.
        /// </summary>
        bool FufIsTxtFormat(int gfv);

        /// <summary>
        /// Да, для форм где есть ИНН и КПП плательщика
        /// </summary>
        bool IsReportWithPayerInnKpp(int gfv);

        /// <summary>
        /// VAT form checks.
        /// </summary>
        bool IsNds2015Attachment(int gfv);
        bool IsNdsDeclaration(int gfv);
        bool IsNdsReport(int gfv);

        /// <summary>
        /// По имени файла получить gfv
        /// </summary>
        int GetGfvByFormFileName(string templateName);
        /// <summary>
        /// Paths at which the properties reader stops for the gfv.
        /// </summary>
        string[] GetStoppedPathsForPropertiesReader(int gfv);
        /// <summary>
        /// Each Can check pairs with a message method that gives the text to show.
        /// </summary>
        bool CanEdit(int gfv);
        string GetEditingMessage(int gfv);
        bool CanSend(int gfv);
        string GetSendingMessage(int gfv);
        /// <summary>
        /// Representative check by format.
        /// </summary>
        bool HasNoRepresentativeByFormat(int gfv);

        /// <summary>
        /// Признак "Форма содержит представителя".
        /// </summary>
        /// <param name="gfv">Код вида формы.</param>
        /// <param name="prPodp">Признак лица, подписавшего документ.</param>
        /// <returns>True, если форма содержит представителя.</returns>
        bool FormWithRepresentative(int gfv, string prPodp);

        /// <summary>
        /// Необходимость наличия ФИО руководителя.
        /// </summary>
        /// <param name="gfv">Код вида формы.</param>
        /// <param name="prPodp">Признак лица, подписавшего документ.</param>
        /// <returns>True, если необходимо.</returns>
        bool NeedBossName(int gfv, string prPodp);

        /// <summary>
        /// Получение числа дней в месяце
        /// </summary>
        /// <param name="year">Год</param>
        /// <param name="month">Месяц</param>
        /// <returns>Количество дней</returns>
        int? GetDaysInMonth(int year, int month);
        /// <summary>
        /// Lookup by a file name with a prefix; several results are possible.
        /// </summary>
        IEnumerable<Form> GetFormsByFileNameWithPrefix(string fileName);
        IEnumerable<int> GetGFByFileNameWithPrefix(string fileName);
    }
}
