/*
 * Generates a directory path string from a Guid id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface IDirectoryPathGenerator
    {
        string Generate(Guid id);
    }
}
