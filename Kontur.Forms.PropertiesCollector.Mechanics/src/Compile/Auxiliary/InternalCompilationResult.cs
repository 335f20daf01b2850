/*
 * Immutable pair of a scenario string and a root type, set once in the constructor and only read
 * afterwards.
 */
using System;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal class InternalCompilationResult
    {
        public InternalCompilationResult(string scenario, Type rootType)
        {
            Scenario = scenario;
            RootType = rootType;
        }

        public string Scenario { get; }

        public Type RootType { get; }
    }
}
