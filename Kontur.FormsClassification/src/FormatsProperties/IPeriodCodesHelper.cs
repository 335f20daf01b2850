/*
 * Declares helpers that parse period codes into flag enums, parse and normalise title instances,
 * and build date periods for a gfv. The file also defines the flag enums and the struct that these
 * helpers exchange.
 */
using System;
using System.Collections.Generic;
using Kontur.FormsClassification.Core.FormatsProperties;

namespace Kontur.FormsClassification.FormatsProperties
{
    /// <summary>
    /// Each member is a distinct bit, so one value can combine several period kinds with |.
    /// </summary>
    [Flags]
    public enum PeriodsEnum
    {
        NullPeriod = 0,
        Year = 1,
        Quarter = 2,
        Month = 4,
        Halfyear = 8,
        Decade = 16,
        Week = 32,
        OtherPeriods = 64,
        Date = 128,
        /// <summary>
        /// This is the sum of eight distinct bits, 1+2+4+...+128 = 255, so addition gives the same
        /// result as OR.
        /// </summary>
        AllPeriods = Year + Quarter + Month + Halfyear + Decade + Week + OtherPeriods + Date
    };

    [Flags]
    public enum PeriodModifiersEnum
    {
        NullPeriodModifier = 0,
        Cumulative = 1,
        Reorganization = 2,
        ConsolidatedGroup = 4,
        Partnership = 8,
        IntermidiateOrFinal = 16,
        LastPeriodForLikvidation = 32,
        /// <summary>
        /// 1+2+4+8+16+32 = 63, which sets every modifier bit.
        /// </summary>
        AllPeriodModifiers = Cumulative + Reorganization + ConsolidatedGroup + Partnership + IntermidiateOrFinal + LastPeriodForLikvidation
    };

    /// <summary>
    /// This is a mutable struct: copies are independent, but the three lists inside are references
    /// shared between copies.
    /// </summary>
    public struct TitleNormalizeInfo
    {
        //Готовится при нормализации
        public PeriodsEnum Period;
        public PeriodModifiersEnum PeriodModifiers;
        public FormModifiersEnum FormModifiers;

        //Нужны для нормализации 
        public List<int> PeriodNumberRestrictions;
        public List<int> YearRestrictions;
        public List<int> CorrectionNumberRestrictions;
    }

    public interface IPeriodCodesHelper
    {
        #region Расшифровка и применение титула

        bool AreCodesEqual(string code1, string code2);
        /// <summary>
        /// Parse and TryParse split a code into period kind, modifiers and period number; the Try
        /// form reports failure through its bool result.
        /// </summary>
        void ParsePeriodsString(string code, out PeriodsEnum period, out PeriodModifiersEnum periodModifiers, out int periodNumber);
        int GetPeriodNumberFromCode(string code);

        bool TryParsePeriodsString(string code, out PeriodsEnum period, out PeriodModifiersEnum periodModifiers, out int periodNumber);

        #endregion

        #region Сериализация и десериализация TitleInstance

        /// <summary>
        /// Разбор сериализованной строки титула
        /// </summary>
        /// <param name="serializedTitleInstane">Сериализованная строка титула</param>
        /// <returns>Объект строки титула</returns>
        TitleInstance ParseTitleInstance(string serializedTitleInstane);

        /// <summary>
        /// Разбор сериализованной строки титула
        /// </summary>
        /// <param name="serializedTitleInstane">Сериализованная строка титула</param>
        /// <param name="titleInstance">Объект строки титула</param>
        /// <returns>true, если удалось разобрать, иначе - false</returns>
        bool TryParseTitleInstance(string serializedTitleInstane, out TitleInstance titleInstance);

        #endregion

        #region Нормализация TitleInstance

        /// <summary>
        /// NormalizeTitleInstance uses a TitleDescription, while HardNormalizeTitleInstance takes
        /// only the instance.
        /// </summary>
        TitleInstance NormalizeTitleInstance(TitleInstance titleInstance, TitleDescription titleDescription);
        TitleInstance HardNormalizeTitleInstance(TitleInstance titleInstance);
        DatePeriod BuildDatePeriod(TitleInstance titleInstance);

        /// <summary>
        /// All the date inputs arrive as strings, including the custom begin and end.
        /// </summary>
        PeriodsInstance InitPeriodsDate(int gfv, string year, string period, string date,
            string customPeriodBegin, string customPeriodEnd);
        
        /// <summary>
        /// The period value overloads accept an int or a string, and the DateTime overload builds
        /// the period from a single date.
        /// </summary>
        DatePeriod BuildDatePeriod(int gfv, int year, int periodValue);
        DatePeriod BuildDatePeriod(int gfv, int year, string periodValue);
        DatePeriod BuildDatePeriod(int gfv, DateTime dateTime);

        #endregion

        /// <summary>
        /// Each use of these five members raises an obsolete warning at build time.
        /// </summary>
        [Obsolete("Use EnumParser")]
        T ParseEnumFromBitsString<T>(string code, string exceptionMessage = null, bool checkSingle = false);

        [Obsolete("Use EnumParser")]
        bool TryParseEnumFromBitsString<T>(string code, out T value, bool checkSingle = false);

        /// <summary>
        /// numBase defaults to 10 unless the caller passes another base.
        /// </summary>
        [Obsolete("Use EnumParser")]
        bool TryParseEnum<T>(string code, out T value, int numBase = 10, bool checkSingle = false);

        [Obsolete("Use EnumParser")]
        bool TryParseEnum<T>(int code, out T value, bool checkSingle = false);

        [Obsolete("Use EnumParser")]
        T InverseEnumNS<T>(T value);
        bool CheckPeriod(int gfv, string period);
        bool IsLiquidation(int gfv, string period);
    }
}
