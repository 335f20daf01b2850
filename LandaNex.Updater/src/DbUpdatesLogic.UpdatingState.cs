using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    public partial class DbUpdatesLogic
    {
        /// <summary>
        /// A database whose last update was started and never finished cannot be updated further.
        /// </summary>
        private static void CheckDbIsUpdatingState([NotNull] IDbService dbService)
        {
            if(SetUpdateFlagCommand.IsSet(dbService))
                throw new DbApplicationException(cannotRepairDbMessage, null);
        }
    }
}
