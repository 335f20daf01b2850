/*
 * Declares a fluent builder for the list of update commands. ForVersion and both AddUpdates
 * overloads return the builder, so calls can be chained; SQL updates are given either by name or
 * as Update objects. AddCommands returns nothing, so it ends a chain, and GetUpdates hands back
 * the collected commands as a read-only collection.
 */
using System;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    internal interface IUpdateCollectionBuilder
    {
        IUpdateCollectionBuilder ForVersion([NotNull] IDbService dbServiceDefault, Version nextTargetVersion);
        IUpdateCollectionBuilder AddUpdates(params string[] sqlUpdateNames);
        IUpdateCollectionBuilder AddUpdates(params Update[] updates);
        void AddCommands(params ICommand[] commands);
        ReadOnlyCollection<ICommand> GetUpdates();
        Version TargetVersion { get; }
    }
}
