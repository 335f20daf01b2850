/*
 * Decides whether a reporting period lies within the validity range of a classification form. The
 * constructor loads a gfv-keyed FormPeriod table once through SppfdReader, and every check reads
 * only that table. The CheckResultSppfd overloads first resolve the record with GetItem; a
 * non-null result from GetItem ends the check early through ??. Otherwise they compare dates and
 * build the message from Reason or Description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.FormsClassification.Trash;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification
{
    public class Sppfd : ISppfd
    {
        /// <summary>
        /// Filled once in the constructor. A form without parsable dates has no entry.
        /// </summary>
        private readonly Dictionary<int, FormPeriod> periods;
        private readonly IClassificationTrash classificationTrash;

        public Sppfd(IClassification classification, IClassificationTrash classificationTrash, ILog log)
        {
            log.Info("Sppfd.ctor.");
            this.classificationTrash = classificationTrash;
            this.periods = SppfdReader.ReadFromFormProperties(classification, this.classificationTrash, log);
        }
        public FormPeriod GetPeriod( int gfv )
        {
            return this.periods.ContainsKey(gfv) ? this.periods[gfv] : null;
        }

        [Obsolete("Пользуйтесь GFV")]
        public FormPeriod GetPeriod( string allFormsFileName )
        {
            return GetPeriod(classificationTrash.GetGFV(allFormsFileName));
        }
        
        public bool IsValidPeriod( int gfv, DatePeriod checkingDatePeriod )
        {
            var formPeriod = GetPeriod(gfv);
            // A form without a period record always passes. A form that has a record but no period
            // to compare fails.
            if( formPeriod == null )
            {
                return true;
            }
            if( checkingDatePeriod == null )
            {
                return false;
            }
            var datePeriod = formPeriod.Period;
            // Uses the full-date rule. Unlike the CheckResultSppfd overloads, a stored End of
            // DateTime.MinValue is not widened here.
            return CheckForInclusion(checkingDatePeriod, datePeriod);
        }

        public CheckResultSppfd IsValidPeriod( string allFormsName, DatePeriod checkingDatePeriod,
                                               bool checkYearOnly = false)
        {
            // GetItem yields a warning when the name matches zero or several records; the date
            // comparison runs only when it returns null.
            return GetItem(allFormsName, out var item) ?? IsValidPeriodInternal(checkingDatePeriod, checkYearOnly, null, item);
        }

        public CheckResultSppfd IsValidPeriod( int gfv, DatePeriod checkingDatePeriod, bool checkYearOnly, string externalErrorMessage )
        {
            return GetItem(gfv, out var item) ?? IsValidPeriodInternal(checkingDatePeriod, checkYearOnly, externalErrorMessage, item);
        }

        private CheckResultSppfd IsValidPeriodInternal(DatePeriod checkingDatePeriod, bool checkYearOnly,
                                                       string externalErrorMessage, FormPeriod item )
        {
            if( checkingDatePeriod == null )
            {
                // A missing period is only a warning with WasError false, so the form is not
                // rejected.
                return new CheckResultSppfd(false, "Период не задан в реквизитах формы", ErrorLevelClassification.Warning);
            }

            var period = item.Period;
            // An End equal to DateTime.MinValue counts as open and is widened to
            // DateTime.MaxValue.
            if( period.End == DateTime.MinValue )
            {
                period = new DatePeriod(period.Begin, DateTime.MaxValue);
            }
            if( period.Begin == DateTime.MinValue )
            {
                // An unset begin means the form has no lower limit.
                period = new DatePeriod(DateTime.MinValue, period.End);
            }

            return CheckForInclusion(checkingDatePeriod, period, checkYearOnly) ? GetCheckInfo(item, externalErrorMessage) : GetCheckError(item, externalErrorMessage);
        }

        /// <summary>
        /// Full-date mode needs the checked End to lie inside the form range, while year-only mode
        /// needs only an overlap. For example, checked 2020-01-01..2020-03-31 against form
        /// 2019-01-01..2020-02-01 fails in full-date mode because 2020-03-31 is past the form End.
        /// It passes in year-only mode because 2020-01-01 is not after 2020-02-01.
        /// </summary>
        private bool CheckForInclusion(DatePeriod checkingDatePeriod, DatePeriod formPeriod, bool checkYearOnly = false)
        {
            return checkYearOnly
                ? checkingDatePeriod.End >= formPeriod.Begin && checkingDatePeriod.Begin <= formPeriod.End
                : checkingDatePeriod.End >= formPeriod.Begin && checkingDatePeriod.End <= formPeriod.End;
        }

        /// <summary>
        /// Null means found, with item set. A non-null result is the warning to return, and item
        /// stays null.
        /// </summary>
        private CheckResultSppfd GetItem( int gfv, out FormPeriod item )
        {
            item = null;
            if( !this.periods.ContainsKey(gfv) )
            {
                return new CheckResultSppfd(true, "Невозможно установить период действия формы (не найдено записей в справочнике периодов)", ErrorLevelClassification.Warning);
            }
            
            item = this.periods[gfv];
            return null;
        }

        private CheckResultSppfd GetItem( string allFormsName, out FormPeriod item )
        {
            item = null;
            var col = this.periods.Values;
            // Take(2) stops after a second match, which is enough to tell a unique record from
            // duplicates. Duplicates arise when several gfv entries share one file name.
            var select = col.Where(i => i.AllFormsFileName == allFormsName).Take(2).ToList();
            if( select.IsEmpty() )
            {
                return new CheckResultSppfd(true, "Невозможно установить период действия формы (не найдено записей в справочнике периодов)", ErrorLevelClassification.Warning);
            }

            if( select.IsMultiple() )
            {
                return new CheckResultSppfd(true, "Невозможно установить период действия формы (найдено несколько записей в справочнике периодов)", ErrorLevelClassification.Warning);
            }

            item = select.Single();
            return null;
        }

        private CheckResultSppfd GetCheckError( FormPeriod item, string externalErrorMessage = null )
        {
            // A non-empty Reason always wins, then the caller's message, then the description. A
            // failure is WasError true at Error level.
            return string.IsNullOrEmpty(item.Reason)
                       ? new CheckResultSppfd(true, externalErrorMessage ?? "Период действия формы: " + item.Description, ErrorLevelClassification.Error)
                       : new CheckResultSppfd(true, item.Reason, ErrorLevelClassification.Error);
        }

        private CheckResultSppfd GetCheckInfo( FormPeriod item, string externalErrorMessage = null )
        {
            // A pass uses the same message choice but is WasError false at Warning level.
            return string.IsNullOrEmpty(item.Reason)
                       ? new CheckResultSppfd(false, externalErrorMessage ?? "Период действия формы: " + item.Description, ErrorLevelClassification.Warning)
                       : new CheckResultSppfd(false, item.Reason, ErrorLevelClassification.Warning);
        }
    }
}
