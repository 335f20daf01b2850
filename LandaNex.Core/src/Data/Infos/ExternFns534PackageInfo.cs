/*
 * Package info for the Fns534 report docflow as read from an external news item; it inherits all
 * behaviour from Fns534PackageInfo and only adds a factory.
 */
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class ExternFns534PackageInfo : Fns534PackageInfo
    {
        public ExternFns534PackageInfo(PackageInfoParams packageInfoParams)
            : base(packageInfoParams)
        {
        }

        public static ExternFns534PackageInfo Create(ExternNewsItem newsItem)
        {
            return new ExternFns534PackageInfo(PackageInfoParams.Create(newsItem, null));
        }
    }
}
