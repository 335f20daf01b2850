/*
 * Gets a form's period and checks a date period against it, returning either a bool or a
 * CheckResultSppfd. A separate internal finder returns matching forms from a form dictionary.
 */
using System.Collections.Generic;

namespace Kontur.FormsClassification
{
    public interface ISppfd
    {
        /// <summary>
        /// Получить период отчётного периода/второй даты формы.
        /// </summary>
        FormPeriod GetPeriod(int gfv);

        /// <summary>
        /// Получить период отчётного периода/второй даты формы.
        /// </summary>
        [System.Obsolete("Пользуйтесь GFV")]
        FormPeriod GetPeriod(string allFormsFileName);

        bool IsValidPeriod(int gfv, DatePeriod checkingDatePeriod);

        [System.Obsolete("Use method with gfv")]
        CheckResultSppfd IsValidPeriod(string allFormsName, DatePeriod checkingDatePeriod, bool checkYearOnly = false);

        /// <summary>
        /// This is the only non-obsolete overload that returns CheckResultSppfd, and it has no
        /// defaults for checkYearOnly or the external message.
        /// </summary>
        CheckResultSppfd IsValidPeriod(int gfv, DatePeriod checkingDatePeriod, bool checkYearOnly, string externalErrorMessage);
    }

    internal interface IFormFinder
    {
        int PropertiesCount { get; }
        IList<Form> FindAllForms(Dictionary<int, Form> formsDict);
        Resolver.FileReaders.IFileReaderInfo GetUsedReaderInfo();
    }
}
