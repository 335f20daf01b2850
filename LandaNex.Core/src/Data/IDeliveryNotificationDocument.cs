/*
 * IDocument subtype with no members of its own; it differs only by type.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IDeliveryNotificationDocument : IDocument
    {
    }
}
