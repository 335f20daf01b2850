/*
 * Orders bad transaction infos by comparing their PackageInfo values with PackageInfoComparer;
 * BadDCInfo.Sort uses it.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class BadTransactionInfoComparer : IComparer<IBadTransactionInfo>
    {
        public int Compare(IBadTransactionInfo x, IBadTransactionInfo y)
        {
            return packageInfoComparer.Compare(x.PackageInfo, y.PackageInfo);
        }

        private readonly PackageInfoComparer packageInfoComparer = new PackageInfoComparer();
    }
}
