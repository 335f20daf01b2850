/*
 * Lazily caches a single database state reading. The first access to either InEmbargoMode or
 * DBEdition calls GetCurrentState and stores whether the size is Embargo, along with the edition.
 * Later reads return those cached values for the life of the instance, so size changes after that
 * are not seen. The first state read across all instances is also logged.
 */
using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.DBSizeState
{
    public class EmbargoDetector : IEmbargoDetector
    {
        public EmbargoDetector(IDBStateDetector dbStateDetector)
        {
            this.dbStateDetector = dbStateDetector;
        }

        #region IEmbargoDetector Members

        public bool InEmbargoMode
        {
            get
            {
                if (!propsFilled)
                    FillProps();
                return inEmbargoMode;
            }
        }

        public DBEdition DBEdition
        {
            get
            {
                if (!propsFilled)
                    FillProps();
                return dbEdition;
            }
        }

        #endregion

        /// <summary>
        /// propsFilled is set before logging, so if logging throws, the next access returns the
        /// cached values instead of querying again.
        /// </summary>
        private void FillProps()
        {
            var dbState = dbStateDetector.GetCurrentState();
            inEmbargoMode = dbState.Size == DBSizeState.Embargo;
            dbEdition = dbState.Edition;
            propsFilled = true;
            LogCurrentDBState(dbState);
        }

        private static void LogCurrentDBState(DBState currentState)
        {
            if (!dbStateWasLoged)
            {
                log.Info(string.Format("current db state is {0}", currentState));
                dbStateWasLoged = true;
            }
        }

        private static readonly ILog log = LogManager.GetLogger("DbService");
        private bool propsFilled;
        private readonly IDBStateDetector dbStateDetector;
        private bool inEmbargoMode;
        private DBEdition dbEdition;
        private static bool dbStateWasLoged;
    }
}
