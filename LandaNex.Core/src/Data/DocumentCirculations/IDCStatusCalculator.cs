/*
 * Works out a status of type TStatus for a circulation; the result is nullable.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public interface IDCStatusCalculator<TStatus> where TStatus : struct, IComparable
    {
        TStatus? Calculate(IDC dc);
    }
}
