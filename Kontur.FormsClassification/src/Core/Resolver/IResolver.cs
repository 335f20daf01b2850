/*
 * Identifies a form from a stream, returning either a Form or an extended ResolvingResult. Some
 * overloads add an int restrictions list, and every method takes an optional scenario name that
 * defaults to null.
 */
using System.Collections.Generic;
using System.IO;
using Kontur.FormsClassification.Resolver;

namespace Kontur.FormsClassification.Core.Resolver
{
    public interface IResolver
    {
        Form Resolve(Stream stream, string scenarioName = null);
        Form Resolve(Stream stream, List<int> restrictions, string scenarioName = null);
        ResolvingResult ExtendResolve(Stream stream, string scenarioName = null);
        ResolvingResult ExtendResolve(Stream stream, List<int> restrictions, string scenarioName = null);
    }
}
