/*
 * Describes a period as text for a gfv from several kinds of input.
 * GetPeriodDescriptionByStimeCode takes no gfv and has a cumulative flag that defaults to false.
 */
using System;

namespace Kontur.FormsClassification.FormatsProperties
{
    public interface IDescriptionPeriodHelper
    {
        string GetPeriodDescription(int gfv, int year, string period);
        string GetPeriodDescription(int gfv, DateTime date);
        string GetPeriodDescription(int gfv, string period);
        string GetPeriodDescription(int gfv, string periodBegin, string periodEnd);
        string GetPeriodDescriptionByStimeCode(string year, string period, bool isCumulative = false);
    }
}
