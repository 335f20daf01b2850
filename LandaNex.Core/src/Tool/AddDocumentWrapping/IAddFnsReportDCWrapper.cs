/*
 * Has the same shape as the ION wrapper: a create action plus an account resolution comment.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public interface IAddFnsReportDCWrapper
    {
        void CreateSafely(Action create, string accountResolutionComment);
    }
}
