/*
 * Grades how close the database is to its size limits. GetCurrentState reads the database info on
 * each call and logs it only on the first call across all detectors. It maps the server type and
 * edition string to a DBEdition, then grades the size either against a forced limit from the core
 * settings or against the per-edition table. Any exception is logged and yields an OK size state,
 * so a failed check never produces Embargo.
 */
using System;
using System.Collections.Generic;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.DBSizeState
{
    public class DBStateDetector : IDBStateDetector
    {
        public DBStateDetector(IDatabaseInfoProvider databaseInfoProvider, IKELiteCoreSettingsProvider coreSettingsProvider)
        {
            this.databaseInfoProvider = databaseInfoProvider;
            this.coreSettingsProvider = coreSettingsProvider;
        }

        #region IDBStateDetector Members

        /// <summary>
        /// If Get or the edition lookup throws, the edition stays Unknown; if only GetSizeState
        /// throws, the already resolved edition is kept and paired with OK.
        /// </summary>
        public DBState GetCurrentState()
        {
            var edition = DBEdition.Unknown;
            try
            {
                var dbInfo = databaseInfoProvider.Get();
                LogDbInfo(dbInfo);
                edition = GetEdition(dbInfo.Type, dbInfo.Edition);
                var sizeState = GetSizeState(edition, dbInfo.Size);
                return new DBState(edition, sizeState);
            }
            catch (Exception e)
            {
                rootLog.Error(e);
                return new DBState(edition, DBSizeState.OK);
            }
        }

        #endregion

        /// <summary>
        /// The flag is static, so only the first call across all detectors logs. Tabs become
        /// spaces, carriage returns are dropped and line feeds become " ;", which keeps the entry
        /// on one line.
        /// </summary>
        private static void LogDbInfo(DatabaseInfo info)
        {
            if (!dbInfoWasLoged)
            {
                var infoString = info.ToString().Replace("\t", " ").Replace("\r", "").Replace("\n", " ;");
                dbLog.Info("db info: " + infoString);
                dbInfoWasLoged = true;
            }
        }

        /// <summary>
        /// A null size grades OK. A positive forced size replaces the table and skips the warning
        /// stages: with a forced size of 5000, a size of 5000 is OK and 5001 is Embargo.
        /// </summary>
        private DBSizeState GetSizeState(DBEdition edition, int? size)
        {
            if (!size.HasValue)
                return DBSizeState.OK;

            var dbSize = size.Value;

            long forcedEmbargoSize = coreSettingsProvider.Settings.ForcedEmbargoSize;
            if (forcedEmbargoSize > 0)
            {
                if (dbSize <= forcedEmbargoSize)
                    return DBSizeState.OK;
                return DBSizeState.Embargo;
            }

            // Unknown and StandartOrHigher map to NoLimits, so only CE and Express are actually
            // graded; an edition missing from the table is logged and treated as OK.
            SizeLimits sizeLimits;
            if (!sizes.TryGetValue(edition, out sizeLimits))
            {
                rootLog.Error(string.Format("Unknown DBEdition: {0}", edition));
                return DBSizeState.OK;
            }

            if (sizeLimits.IgnoreLimits)
                return DBSizeState.OK;
            // Checks run from the highest threshold down, so the most severe state wins. For CE,
            // 3800 is above 3789 but not above 3994, giving LastWarning. For Express both warning
            // limits are 9626, so FirstWarning is never returned and sizes from 9627 to 10138 give
            // LastWarning.
            if (dbSize > sizeLimits.Embargo)
                return DBSizeState.Embargo;
            if (dbSize > sizeLimits.LastWarning)
                return DBSizeState.LastWarning;
            if (dbSize > sizeLimits.FirstWarning)
                return DBSizeState.FirstWarning;
            return DBSizeState.OK;
        }

        /// <summary>
        /// An SQL Server edition string containing "express" in any case means Express; an empty or
        /// other string means StandartOrHigher. MSSqlCE means CE, anything else Unknown.
        /// </summary>
        private DBEdition GetEdition(ServerTypes? type, string editionString)
        {
            // A null server type falls through to Unknown, as does any type other than MSSql or
            // MSSqlCE.
            if (type.HasValue)
            {
                switch (type.GetValueOrDefault())
                {
                case ServerTypes.MSSql:
                    if (string.IsNullOrEmpty(editionString))
                        return DBEdition.StandartOrHigher;
                    if (editionString.IndexOf("express", StringComparison.OrdinalIgnoreCase) >= 0)
                        return DBEdition.Express;
                    else
                        return DBEdition.StandartOrHigher;
                case ServerTypes.MSSqlCE:
                        return DBEdition.CE;
                }
            }
            return DBEdition.Unknown;
        }

        #region SizeLimits

        /// <summary>
        /// Thresholds are compared with strict greater-than, so a size equal to a limit stays in
        /// the lower state. The public constructor always sets IgnoreLimits to false; only NoLimits
        /// sets it to true.
        /// </summary>
        private class SizeLimits
        {
            public SizeLimits(long firstWarning, long lastWarning, long embargo) : this(false, firstWarning, lastWarning, embargo) {}

            private SizeLimits(bool ignoreLimits, long firstWarning, long lastWarning, long embargo)
            {
                IgnoreLimits = ignoreLimits;
                FirstWarning = firstWarning;
                LastWarning = lastWarning;
                Embargo = embargo;
            }

            public bool IgnoreLimits { get; private set; }
            public long FirstWarning { get; private set; }
            public long LastWarning { get; private set; }
            public long Embargo { get; private set; }
            public static SizeLimits NoLimits { get; } = new SizeLimits(true, long.MaxValue, long.MaxValue, long.MaxValue);
        }

        #endregion

        /// <summary>
        /// Shared by all instances and fixed when the type loads; a positive forced embargo size in
        /// settings takes precedence over it.
        /// </summary>
        private static readonly Dictionary<DBEdition, SizeLimits> sizes = new Dictionary<DBEdition, SizeLimits>
                                                                          {
                                                                              {DBEdition.Unknown, SizeLimits.NoLimits},
                                                                              {DBEdition.CE, new SizeLimits(2048, 3789, 3994)},
                                                                              {DBEdition.Express, new SizeLimits(9626, 9626, 10138)},
                                                                              {DBEdition.StandartOrHigher, SizeLimits.NoLimits}
                                                                          };

        private static readonly ILog dbLog = LogManager.GetLogger("DbService");
        private readonly ILog rootLog = LogManager.GetLogger("");
        private readonly IDatabaseInfoProvider databaseInfoProvider;
        private readonly IKELiteCoreSettingsProvider coreSettingsProvider;
        /// <summary>
        /// Set after the first log entry and never reset.
        /// </summary>
        private static bool dbInfoWasLoged;
    }
}
