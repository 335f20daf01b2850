/*
 * Contract for sending a Format4 package on behalf of an account and sender subject.
 * Implementations may also update the package's document-circulation send time.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public interface IPackageFormat4Sender
    {
        SendPackageFormat4Response Send(IAccount account, ISubject sender, [NotNull] Package package, [NotNull] IDC packageDC, bool updateSendTime);
    }
}
