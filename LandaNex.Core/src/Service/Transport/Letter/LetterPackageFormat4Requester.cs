/*
 * Downloads a letter package as raw bytes by filling in the letter-specific request step of the
 * shared Format4 requester base.
 */
using JetBrains.Annotations;
using System.Windows.Forms;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter
{
    public class LetterPackageFormat4Requester : PackageFormat4RequesterBase, ILetterPackageFormat4Requester, IPackageFormat4Requester
    {
        /// <summary>
        /// Both NotNull dependencies go straight to the base constructor, and this class keeps no
        /// state of its own.
        /// </summary>
        public LetterPackageFormat4Requester([NotNull] IWebTransportFactory webTransportFactory, [NotNull] IPackageTransformerFormat4 packageTransformer)
            : base(webTransportFactory, packageTransformer)
        {
        }

        /// <summary>
        /// Only the package id is sent, as a numeric string, and the account argument is not read.
        /// </summary>
        protected override byte[] RequestPackage(IKEWebService webService, IAccount account, PackageInfo packageInfo)
            => webService.GetLetterPackage(packageInfo.PackageId.ToNumericString());
    }
}
