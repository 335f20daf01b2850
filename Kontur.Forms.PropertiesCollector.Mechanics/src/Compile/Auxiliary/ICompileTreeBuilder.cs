/*
 * Builds the CompileTreeNode tree that compilation walks from a sequence of used paths.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal interface ICompileTreeBuilder
    {
        CompileTreeNode Build(IEnumerable<string> usedPath);
    }
}
