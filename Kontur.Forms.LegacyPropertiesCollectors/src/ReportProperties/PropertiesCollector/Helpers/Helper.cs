/*
 * Base contract for report helpers. Each derived helper builds a period description, a format
 * code, and a date range with a period code, and formats periods from dates or ticks.
 */
using System;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public abstract class Helper
    {
        public abstract string BuildPeriodDescription(string годПериодОтч, string периодОтч);

        public abstract string GetFormatCode(int gfv);

        public abstract void InitPeriods(string годПериодОтч, string периодОтч, 
            out DateTime begin, out DateTime end, out int periodCode);

        public abstract string PreparePeriod(DateTime value1, DateTime value2, bool includeYear = true);

        public abstract string PreparePeriod(long ticks1, long ticks2, bool includeYear = true);

        #region --Misc--

        protected Helper()
        {
            
        }

        /// <summary>
        /// Quarter codes equal the months covered since 1 January (3, 6, 9, 12). 0 marks a full
        /// year, and -1 marks a period that could not be resolved.
        /// </summary>
        protected const int Q1PeriodCode = 3;
        protected const int Q2PeriodCode = 6;
        protected const int Q3PeriodCode = 9;
        protected const int Q4PeriodCode = 12;
        protected const int YearPeriodCode = 0;
        protected const int UnknownPeriodCode = -1;
        #endregion
    }
}
