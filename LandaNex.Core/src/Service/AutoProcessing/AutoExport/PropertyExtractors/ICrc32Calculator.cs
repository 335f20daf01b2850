/*
 * Declares an internal contract that computes a CRC-32 value over a document content and returns
 * it as an Int32.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    internal interface ICrc32Calculator
    {
        Int32 GetCrc32(IDocumentContent content);
    }
}
