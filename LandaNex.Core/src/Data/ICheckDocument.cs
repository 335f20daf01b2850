/*
 * Check document contract: check time, a non-null program id, optional program name and version,
 * and nullable error and warning counts.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface ICheckDocument : IDocument
  {
    DateTime CheckDateTime { get; }

    [NotNull]
    string ProgramId { get; }

    [CanBeNull]
    string ProgramName { get; }

    [CanBeNull]
    string ProgramVersion { get; }

    [CanBeNull]
    int? Errors { get; }

    [CanBeNull]
    int? Warnings { get; }
  }
}
