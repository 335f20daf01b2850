/*
 * Holds the routing subjects used by PackageBuilder.Build. The public constructor wraps the local
 * subject in a ProxySubject and sets both provider and recipient to one shared static subject
 * built from "Provider" and an empty string. All three are read-only after construction.
 */
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using Subject = TelnoVik.GARLENOR.Channel.Subject;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public class TransportInfo
    {
        public TransportInfo([NotNull] ISubject self)
            : this(ToChannelSubject(self), EmptyProvider, EmptyProvider)
        {
        }

        private TransportInfo(Subject self, Subject provider, Subject recipient)
        {
            Self = self;
            Provider = provider;
            Recipient = recipient;
        }

        public Subject Self { get; }
        public Subject Provider { get; }
        public Subject Recipient { get; }

        private static Subject ToChannelSubject(ISubject subject)
        {
            return new ProxySubject(subject);
        }

        private static readonly Subject EmptyProvider = new ProxySubject("Provider", string.Empty);
    }
}
