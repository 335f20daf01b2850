/*
 * Builds bunch groups from a list of files and validates them. BuildGroups asks the item factory
 * for one item per file. It puts each single or invalid item in a group of its own and collects
 * multi items by key, so items with equal keys end up in one group. ValidateGroups replaces each
 * group's problems with what the validator reports for the group's descriptors. The two calls are
 * independent, and validation can be repeated without problems piling up.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping
{
    public class PfrBunchGroupProcessor : IPfrBunchGroupProcessor
    {
        private readonly IPfrBunchGroupItemFactory pfrBunchGroupItemFactory;
        private readonly IPfrBunchesValidator validator;

        public PfrBunchGroupProcessor(IPfrBunchGroupItemFactory pfrBunchGroupItemFactory, IPfrBunchesValidator validator)
        {
            this.pfrBunchGroupItemFactory = pfrBunchGroupItemFactory;
            this.validator = validator;
        }

        #region IPfrBunchGroupProcessor

        public List<IPfrBunchGroup> BuildGroups(IList<File> files)
        {
            var perfLogger = Tool.Performance.Logger("BunchGroupProcessor");
            // One session label per call, so the per-file timings of a call are logged under the
            // same key.
            var sessionKey = string.Format("Session {0:u}", DateTime.Now);

            var bunchGroups = new List<IPfrBunchGroup>();
            var singleBunchesGroups = new List<IPfrBunchGroup>();

            var multiAdv11BunchesDictionary = new Dictionary<string, IPfrBunchGroup>();
            var multiAdv6BunchesDictionary = new Dictionary<string, IPfrBunchGroup>();

            foreach (var file in files)
            {
                using (perfLogger.Logger(sessionKey).Measure())
                {
                    var bunchGroupItem = pfrBunchGroupItemFactory.Create(file);

                    // A group type not listed in this switch puts the item in no group.
                    switch (bunchGroupItem.GroupType)
                    {
                    case PfrBunchGroupType.SingleBunch:
                    case PfrBunchGroupType.Invalid:
                        singleBunchesGroups.Add(new PfrBunchGroup(bunchGroupItem));
                        break;
                    case PfrBunchGroupType.MultiAdv11:
                    case PfrBunchGroupType.MultiAdv10:
                        // MultiAdv11 and MultiAdv10 share one dictionary, but their keys start
                        // with different type names, so they never meet in one group.
                        AddGroupItemTo(bunchGroupItem, multiAdv11BunchesDictionary);
                        break;
                    case PfrBunchGroupType.MultiAdv6:
                        AddGroupItemTo(bunchGroupItem, multiAdv6BunchesDictionary);
                        break;
                    }
                }
            }

            Tool.Performance.Log("BunchGroupProcessor: Processed {0} files", files.Count());

            using (perfLogger.Logger(sessionKey).Measure())
            {
                // Result order: single and invalid groups in file order, then the MultiAdv11 and
                // MultiAdv10 groups, then the MultiAdv6 groups, each of the last two sets in
                // dictionary enumeration order.
                bunchGroups.AddRange(singleBunchesGroups);
                bunchGroups.AddRange(multiAdv11BunchesDictionary.Values);
                bunchGroups.AddRange(multiAdv6BunchesDictionary.Values);
            }

            Tool.Performance.Log("BunchGroupProcessor: Created {0} packets", bunchGroups.Count);
            return bunchGroups;
        }

        public void ValidateGroups(IEnumerable<IPfrBunchGroup> groups)
        {
            if (groups == null) return;

            foreach (var bunchGroup in groups)
            {
                // Cleared first, so each call leaves only the latest validator result.
                bunchGroup.ClearProblems();
                var bunchesDescriptors = bunchGroup.Items
                                                   .Select(groupItem => groupItem.BunchDescriptorWithFile)
                                                   .ToList();

                bunchGroup.AddProblems(validator.Check(bunchesDescriptors));
            }
        }

        #endregion

        private static void AddGroupItemTo([NotNull] IPfrBunchGroupItem item, [NotNull] Dictionary<string, IPfrBunchGroup> groupsDictionary)
        {
            // The first item for a key creates the group; later items go through
            // PfrBunchGroup.Add, which throws if their type or key differ.
            if (groupsDictionary.ContainsKey(item.GroupKey))
                groupsDictionary[item.GroupKey].Add(item);
            else
                groupsDictionary.Add(item.GroupKey, new PfrBunchGroup(item));
        }
    }
}
