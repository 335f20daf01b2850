/*
 * A command that also exposes the source version and the target version of its update.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Commands;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates
{
    public interface IUpdateCommand : ICommand
    {
        Version SourceVersion { get; }
        Version TargetVersion { get; }
    }
}
