/*
 * Contract for sending a letter package, with the same parameters as the Format4 sender.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter
{
    public interface ILetterSender
    {
        SendPackageFormat4Response Send(IAccount account, ISubject sender, [NotNull] Package package, [NotNull] IDC packageDC, bool updateSendTime);
    }
}
