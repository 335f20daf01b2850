/*
 * Holds a sorted list of per-circulation package groups. Raw packages are put into buckets by
 * circulation id, one group per bucket. The list-taking constructor, Join and JoinRange all sort
 * Groups, so the groups stay ordered by their first package time. LatestDateTime relies on that
 * order when it reads the last package of the last group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public class PackageInfoList
    {
        public PackageInfoList()
        {
            Groups = new List<PackageInfoDCGroup>();
        }

        public PackageInfoList(IEnumerable<PackageInfo> packageInfos)
            : this(Group(packageInfos))
        {
        }

        public PackageInfoList(List<PackageInfoDCGroup> packageInfoDCGroups)
        {
            // Sorts the caller's list in place and keeps that same list as Groups, so changes
            // through either reference are shared.
            packageInfoDCGroups.Sort();
            Groups = packageInfoDCGroups;
        }

        public List<PackageInfoDCGroup> Groups { get; }

        /// <summary>
        /// Null is ignored. Groups are appended rather than merged, so two groups for the same
        /// circulation can sit side by side.
        /// </summary>
        internal void Join([CanBeNull] PackageInfoList anotherPackageInfoList)
        {
            if(anotherPackageInfoList != null)
                Join(anotherPackageInfoList.Groups);
        }

        internal void Join(IEnumerable<PackageInfoDCGroup> groups)
        {
            Groups.AddRange(groups);
            Groups.Sort();
        }

        /// <summary>
        /// Sorts once after all batches are appended, not after each batch.
        /// </summary>
        internal void JoinRange(IEnumerable<IEnumerable<PackageInfoDCGroup>> groupsRange)
        {
            foreach(var groups in groupsRange)
                Groups.AddRange(groups);
            Groups.Sort();
        }

        public DateTime LatestDateTime
        {
            get
            {
                // An empty list, or an empty last group, gives MinimalDbDateTime instead of
                // throwing.
                if(Groups.Count == 0)
                    return DateTimeExtensions.MinimalDbDateTime;
                var packageInfos = Groups.Last().PackageInfos;
                if(packageInfos.Length == 0)
                    return DateTimeExtensions.MinimalDbDateTime;
                // Take groups whose first packages are at 10:00 and 12:00, where the 12:00 group's
                // last package is at 12:30. This returns 12:30.
                return packageInfos.Last().PackageDateTime;
            }
        }

        private static List<PackageInfoDCGroup> Group(IEnumerable<PackageInfo> packageInfos)
        {
            var dcGroups = new Dictionary<Guid, List<PackageInfo>>();
            foreach(var info in packageInfos)
            {
                var dcId = info.DCId;
                if(!dcGroups.ContainsKey(dcId))
                    dcGroups.Add(dcId, new List<PackageInfo>());
                dcGroups[dcId].Add(info);
            }
            // Each bucket becomes one PackageInfoDCGroup. The dictionary's order does not matter,
            // because the list constructor sorts the groups.
            return dcGroups.Select(pair => new PackageInfoDCGroup(pair.Key, pair.Value.ToArray())).ToList();
        }
    }
}
