/*
 * Template for checkers that test a bunch set against the Szv count stated in an Adv bunch. The
 * public CheckBunches finds the first bunch the subclass accepts through IsSuitableBunchType,
 * stops when it has no SzvCount, and otherwise passes the stated count to the protected overload,
 * wrapping a non-null Problem in a one-element array.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public abstract class AdvCheckerBase : IPfrBunchesRestrictionChecker
    {
        private const string SzvCountInAdvUnknownMessage = "Неверный формат пачки АДВ. Не указано количество пачек СЗВ";

        public IList<Problem> CheckBunches(IList<IPfrBunchDescriptor> bunches, IList<IFileDocumentProxy> attachments = null)
        {
            // A hard cast: a matching descriptor that does not implement IAdvPfrBunchDescriptor
            // throws InvalidCastException. Later matches are ignored.
            var advBunch = (IAdvPfrBunchDescriptor)bunches.FirstOrDefault(bunch => IsSuitableBunchType(bunch.PfrBunchType));

            // With no Adv bunch there is nothing to check, and the caller gets null rather than an
            // empty list.
            if (advBunch == null)
                return null;

            if (!advBunch.SzvCount.HasValue)
                return new[] {Problem.CreateWarning(SzvCountInAdvUnknownMessage, advBunch)};

            var problem = CheckBunches(bunches, advBunch, advBunch.SzvCount.Value);
            if (problem != null)
                return new[] {problem};

            return null;
        }

        /// <summary>
        /// Проверка пачек в соответствии с требованием правила.
        /// </summary>
        /// <param name="szvCountFromAdv">Количество СЗВ в пачке АДВ.</param>
        [CanBeNull]
        protected abstract Problem CheckBunches(IEnumerable<IPfrBunchDescriptor> bunches, IAdvPfrBunchDescriptor advBunch, int szvCountFromAdv);
        protected abstract bool IsSuitableBunchType(PfrBunchType bunchType);

        protected static string GetWrongCountMessage(int szvCountExpected, int szvCount)
        {
            // The order is swapped against the parameters: the actual count fills {0} and the
            // expected count fills {1}.
            return string.Format("Количество пачек СЗВ ({0}) не совпадает с количеством, указанным в пачке АДВ ({1})", szvCount, szvCountExpected);
        }
    }
}
