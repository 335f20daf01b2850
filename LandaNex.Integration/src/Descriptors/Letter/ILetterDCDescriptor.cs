/*
 * Service-side letter container data, not exposed to COM. ReceiveTime is a nullable DateTime here,
 * unlike the string used on the COM side.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ILetterDCDescriptor : IDCDescriptor, IIdentifiedEntity
    {
        bool CanReply { get; }
        [CanBeNull]
        DateTime? ReceiveTime { get; }
        [NotNull]
        string LetterDirection { get; }
        [NotNull]
        ILetterContactDescriptor CounterParty { get; }
    }
}
