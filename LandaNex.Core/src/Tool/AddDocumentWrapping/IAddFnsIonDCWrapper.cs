/*
 * Runs a create action and also passes a string comment on account resolution.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public interface IAddFnsIonDCWrapper
    {
        void CreateSafely(Action create, string accountResolutionComment);
    }
}
