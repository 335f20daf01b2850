/*
 * Maps a DC type to its ExternDocFlowEnum value.
 */
using System;

using KE.API.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi
{
    public interface IExternDocflowEnumDetector
    {
        ExternDocFlowEnum GetDocflowEnumFor(Type dcType);
    }
}
