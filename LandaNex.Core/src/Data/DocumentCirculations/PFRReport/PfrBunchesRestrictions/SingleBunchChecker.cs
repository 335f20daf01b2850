/*
 * Limits how many bunches of given types a set may hold: within each group of types, at most one
 * bunch is allowed across all its members. Groups come from the constructor (one per type) and
 * from AddGroup, which returns the checker for chaining.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public class SingleBunchChecker : IPfrBunchesRestrictionChecker
    {
        public SingleBunchChecker([NotNull]params PfrBunchType[] bunchTypes)
        {
            groups.AddRange(bunchTypes.Select(type => new PfrBunchTypeGroup(type)));
        }

        public SingleBunchChecker AddGroup(PfrBunchType[] bunchTypes)
        {
            groups.Add(new PfrBunchTypeGroup(bunchTypes));
            return this;
        }

        public IList<Problem> CheckBunches(IList<IPfrBunchDescriptor> bunches, IList<IFileDocumentProxy> attachments = null)
        {
            if (bunches == null)
                throw new System.ArgumentNullException("bunches");

            foreach (var group in groups)
            {
                var count = bunches.Count(bunch => group.IsMatch(bunch.PfrBunchType));
                // Only the first over-full group is reported, as an error naming that group's
                // first type. E.g. two bunches from one family fail even when their types differ.
                if (count > 1)
                {
                    var message = "Должно быть не более одной пачки с типом «" + PfrBunchTypeCaption.GetShortName(group.Items.First()) + "»";
                    return new[] {Problem.CreateError(message)};
                }
            }
            return null;
        }

        private readonly List<PfrBunchTypeGroup> groups = new List<PfrBunchTypeGroup>();
    }
}
