/*
 * Returns locally known warrant info for a DC, preferring the DC's own warrant and then the
 * organisation's cached info. It throws when the searcher returns nothing.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class WarrantLocalInfoGetter : IWarrantLocalInfoGetter
    {
        public WarrantLocalInfoGetter([NotNull] IWarrantLocalInfoSearcher warrantLocalInfoSearcher)
        {
            this.warrantLocalInfoSearcher = warrantLocalInfoSearcher ?? throw new ArgumentNullException(nameof(warrantLocalInfoSearcher));
        }

        public WarrantInfoData Get(IFns534DC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            // With WarrantLocalInfoSearcher, null means the organisation's cache says a warrant is
            // needed but holds no content; that case becomes the exception.
            return warrantLocalInfoSearcher.FindInDCOrOrganization(dc) ?? throw new ApplicationException(incorrectWarrantMessage);
        }

        private readonly IWarrantLocalInfoSearcher warrantLocalInfoSearcher;

        private const string incorrectWarrantMessage = "Неверная информация о доверенности.";
    }
}
