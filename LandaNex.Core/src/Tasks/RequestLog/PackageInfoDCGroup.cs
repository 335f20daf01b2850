/*
 * Holds the packages of a single circulation, sorted with PackageInfoComparer, and keeps the
 * earliest package time as FirstDocDateTime. Groups compare by the time of their first sorted
 * package, which lets lists of groups be sorted.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public class PackageInfoDCGroup : IComparable, IComparable<PackageInfoDCGroup>
    {
        internal PackageInfoDCGroup(Guid dcId, PackageInfo[] packageInfos)
        {
            // Rejects a package from another circulation. The message says the package's
            // circulation id does not match the group's.
            if(packageInfos.Any(x => x.DCId != dcId))
                throw new ArgumentException("Идентификатор документооборота пакета не совпадает с идентификатором документооборота", "packageInfos");
            // Sorts the caller's array in place, and that same array is then kept as PackageInfos.
            Array.Sort(packageInfos, new PackageInfoComparer());
            DCId = dcId;
            FirstDocDateTime = GetMinPackageDateTime(packageInfos);
            PackageInfos = packageInfos;
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as PackageInfoDCGroup);
        }

        public int CompareTo(PackageInfoDCGroup other)
        {
            // A null or empty group compares equal to every group, so its position after a sort is
            // not defined.
            if(other == null)
                return 0;
            if(PackageInfos.Length == 0 || other.PackageInfos.Length == 0)
                return 0;
            return PackageInfos[0].PackageDateTime.CompareTo(other.PackageInfos[0].PackageDateTime);
        }

        public Guid DCId { get; }
        public DateTime? FirstDocDateTime { get; }
        public PackageInfo[] PackageInfos { get; }

        private DateTime? GetMinPackageDateTime(PackageInfo[] infos)
        {
            if(infos.Length == 0)
                return null;
            // Uses Min instead of the first element, so the value does not depend on how
            // PackageInfoComparer orders packages.
            return infos.Min(x => x.PackageDateTime);
        }
    }
}
