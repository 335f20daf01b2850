/*
 * Runs a create action through CreateSafely, with no further arguments.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public interface IAddStatDCWrapper
    {
        void CreateSafely(Action create);
    }
}
