/*
 * Declares the common letter view. It exposes an optional receive time, topic, category,
 * AttachsCount, whether a reply is allowed, and organization INN and KPP.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
    public interface ILetterDCViewDescriptor : IDCViewDescriptor
    {
        DateTime? ReceiveDateTime { get; }

        string Topic { get; }

        string Category { get; }

        int AttachsCount { get; }

        bool CanReply { get; }

        string OrganizationInn { get; }

        string OrganizationKpp { get; }
    }
}
