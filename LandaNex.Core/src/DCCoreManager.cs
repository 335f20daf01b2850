/*
 * Picks one registered IDCCore, either by its DCType or by its .NET type, from the fixed array
 * given at construction.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class DCCoreManager : IDCCoreManager
    {
        public DCCoreManager(params IDCCore[] dcCores)
        {
            cores = dcCores;
        }

        public IDCCore GetCore(DCType dcType)
        {
            // With several cores of the same DCType, the first in constructor order wins; when
            // none matches, ArgumentOutOfRangeException is thrown.
            var foundCore = cores.FirstOrDefault(core => core.DCType == dcType);
            if (foundCore == null)
                throw new ArgumentOutOfRangeException("dcType", string.Format("Ядро с DCType = {0} не зарегистрировано", dcType));
            return foundCore;
        }

        public TCore GetCore<TCore>() where TCore : IDCCore
        {
            // Unlike the DCType lookup, this one demands exactly one match: for example, two cores
            // that both implement the requested interface make the call throw ArgumentException.
            var coresByType = cores.Where(core => core is TCore).ToList();
            if (!coresByType.Any())
                throw new ArgumentOutOfRangeException("<TCore>", string.Format("Ядро с типом {0} не зарегистрировано", typeof(TCore)));
            if (coresByType.Count() == 1)
                return (TCore)coresByType.First();
            throw new ArgumentException("<TCore>", string.Format("Ядер с типом {0} больше одного", typeof(TCore)));
        }

        private readonly IDCCore[] cores;
    }
}
