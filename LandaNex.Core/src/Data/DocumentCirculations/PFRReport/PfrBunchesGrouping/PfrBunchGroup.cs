/*
 * Holds one group of bunch items that share a group type and key, together with the problems found
 * for the group. The type and key come from the first item given to the constructor. Items added
 * later must match both, and single-bunch items cannot join an existing group. Problems are
 * replaced by clearing and then adding.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping
{
    public class PfrBunchGroup : IPfrBunchGroup
    {
        /// <summary>
        /// Needs at least one item; the remaining items passed here are copied without comparing
        /// their type or key to the first.
        /// </summary>
        internal PfrBunchGroup([NotNull] params IPfrBunchGroupItem[] groupItems)
        {
            if (groupItems == null)
                throw new ArgumentNullException("groupItems");
            if (groupItems.Length == 0)
                throw new ArgumentException("groupItems");
            var firstItem = groupItems[0];
            GroupType = firstItem.GroupType;
            GroupKey = firstItem.GroupKey;

            items.AddRange(groupItems);
        }

        #region IPfrBunchGroup

        public string GroupKey { get; private set; }
        public PfrBunchGroupType GroupType { get; private set; }

        /// <summary>
        /// AsReadOnly wraps the live list, so later AddProblems or ClearProblems calls show through
        /// the returned view.
        /// </summary>
        public IList<Problem> Problems
        {
            get { return problems.AsReadOnly(); }
        }

        public IList<IPfrBunchGroupItem> Items
        {
            get { return items.AsReadOnly(); }
        }

        public void Add([NotNull] IPfrBunchGroupItem item)
        {
            // Checked first, so a single-bunch item is refused even when its key would match.
            if (item.GroupType == PfrBunchGroupType.SingleBunch)
                throw new ApplicationException("Пачки такого типа могут быть строго по одной в группе");

            if (item.GroupType != GroupType)
                throw new ApplicationException("Тип пачки и группы не совпадают");

            if (item.GroupKey != GroupKey)
                throw new ApplicationException("Расчитанное значение ключа для пачки не совпадает с ключом группы");

            items.Add(item);
        }

        public void AddProblems(IEnumerable<Problem> addedProblems)
        {
            // A null sequence is ignored; it does not clear the existing problems.
            if (addedProblems != null)
                problems.AddRange(addedProblems);
        }

        public void ClearProblems()
        {
            problems.Clear();
        }

        #endregion

        private readonly List<IPfrBunchGroupItem> items = new List<IPfrBunchGroupItem>();
        private readonly List<Problem> problems = new List<Problem>();
    }
}
