/*
 * Takes sized data and a Guid identifier and returns sized data.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public interface IBigDataComplexSaver
    {
        IDataWithSize CompressAndSave(Guid id, IDataWithSize data);
    }
}
