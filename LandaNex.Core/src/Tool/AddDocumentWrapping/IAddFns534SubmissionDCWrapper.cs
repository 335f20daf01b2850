/*
 * Runs a caller's create action through a wrapper method named CreateSafely.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public interface IAddFns534SubmissionDCWrapper
    {
        void CreateSafely(Action create);
    }
}
