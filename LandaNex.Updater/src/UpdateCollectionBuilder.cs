/*
 * Builds the ordered list of commands that makes up a database update chain. The constructor sets
 * the starting version. Each ForVersion call raises the current target and keeps the previous
 * target as the source. Script names passed to AddUpdates after that become ScriptUpdate steps
 * from that source to the new target, using the service given to ForVersion. Ready Update objects
 * and other commands are appended exactly as given, and GetUpdates exposes the list in insertion
 * order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    /// <summary>
    /// Collects the update commands in the order they are added; script updates added after ForVersion move
    /// the database from the previous target version to the new one.
    /// </summary>
    internal class UpdateCollectionBuilder : IUpdateCollectionBuilder
    {
        public UpdateCollectionBuilder(Version minimalVersion)
        {
            TargetVersion = minimalVersion ?? throw new ArgumentNullException(nameof(minimalVersion));
        }

        public IUpdateCollectionBuilder ForVersion(IDbService dbServiceDefault, Version nextTargetVersion)
        {
            // Targets must rise strictly. Starting from 4.25.0, a call with 4.25.0 or 4.20.0
            // throws before any field is touched, so the builder stays as it was.
            if(nextTargetVersion <= TargetVersion)
                throw new ArgumentException(string.Format("Версия {0} должна быть больше {1}.", nextTargetVersion, TargetVersion), nameof(nextTargetVersion));
            dbService = dbServiceDefault ?? throw new ArgumentNullException(nameof(dbServiceDefault));
            // The old target becomes the source of the scripts added next, so consecutive
            // ForVersion calls chain 4.25.0→4.28.0→5.2.0 without gaps.
            sourceVersion = TargetVersion;
            TargetVersion = nextTargetVersion;
            return this;
        }

        public IUpdateCollectionBuilder AddUpdates(params string[] sqlUpdateNames)
        {
            // Script updates need both the service and a source version, and only ForVersion sets
            // them.
            if(dbService == null)
                throw new InvalidOperationException("ForVersion must be called before AddUpdates.");
            foreach(var name in sqlUpdateNames)
                commands.Add(new ScriptUpdate(dbService, sourceVersion, TargetVersion, name));
            return this;
        }

        public IUpdateCollectionBuilder AddUpdates(params Update[] updates)
        {
            // Ready updates carry their own versions; nothing checks them against TargetVersion.
            commands.AddRange(updates);
            return this;
        }

        public void AddCommands(params ICommand[] newCommands)
        {
            commands.AddRange(newCommands);
        }

        public ReadOnlyCollection<ICommand> GetUpdates()
        {
            // AsReadOnly wraps the live list, so commands added later still show through an
            // earlier result.
            return commands.AsReadOnly();
        }

        public Version TargetVersion { get; private set; }

        private readonly List<ICommand> commands = new List<ICommand>();
        private IDbService dbService;
        private Version sourceVersion;
    }
}
