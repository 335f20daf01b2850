/*
 * Runs a create action that is declared non-null; there is no comment argument.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public interface IAddPfrReportDCWrapper
    {
        void CreateSafely([NotNull] Action create);
    }
}
