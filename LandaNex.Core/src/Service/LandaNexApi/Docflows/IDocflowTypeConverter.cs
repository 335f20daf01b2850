/*
 * Converts to the API's DocflowType either from the legacy DCType enum, through an overload marked
 * obsolete, or from a docflow type string; both return non-null.
 */
using System;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Docflows
{
    public interface IDocflowTypeConverter
    {
        [Obsolete("ivanov. Этот метод должен умереть, когда полностью перейдем на landanex.api")]
        [NotNull]
        DocflowType ToDocflowType(DCType dcType);

        [NotNull]
        DocflowType ToDocflowType(string docflowType);
    }
}
