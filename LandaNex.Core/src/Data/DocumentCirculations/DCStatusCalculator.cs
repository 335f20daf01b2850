/*
 * Derives one status for a document circulation: its documents are sorted by creation time, mapped
 * through a DocumentAndStatusMap to optional StatusInfo values, and grouped by document group, and
 * the last entry of one group supplies the result.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class DCStatusCalculator<TStatus> : IDCStatusCalculator<TStatus>
        where TStatus : struct, IComparable
    {
        internal DCStatusCalculator(DocumentAndStatusMap<TStatus> map)
        {
            this.map = map;
        }

        public TStatus? Calculate(IDC dc)
        {
            // Не можем доверять порядку документов в dc, надо просто отсортировать по дате создания
            var dcDocuments = from document in dc.GetDocuments()
                              orderby document.CreateTime
                              select document;

            // A circulation with no documents is an error, unlike one whose documents all lack a
            // mapping, which yields null below.
            if (dcDocuments.IsEmpty())
                throw new ArgumentException("Документооборот не содержит документов");

            var statuses = from document in dcDocuments.Select(map.FindStatusInfo).NotNulls()
                           group document by document.DocumentGroup
                           into g
                           select g;

            if (statuses.IsNullOrEmpty())
                return null;

            // Groups are compared by their highest StatusInfo, that is by Status alone. Within the
            // chosen group, GroupBy keeps the creation-time order, so Last is the newest mapped
            // document of that group, not necessarily the one with the highest status.
            return statuses
                .FindMaxGroup(min => min.Max())
                .Last().Status;
        }

        private readonly DocumentAndStatusMap<TStatus> map;
    }

    public class StatusInfo<TStatus> : IComparable
        where TStatus : struct, IComparable
    {
        public StatusInfo(string documentGroup, TStatus status)
        {
            DocumentGroup = documentGroup;
            Status = status;
        }

        public int CompareTo(object obj)
        {
            var other = obj as StatusInfo<TStatus>;
            if (other != null)
                return Status.CompareTo(other.Status);

            // Anything that is not a StatusInfo, null included, compares as smaller than this
            // instance.
            return 1;
        }

        public string DocumentGroup { get; private set; }

        public TStatus Status { get; private set; }
    }
}
