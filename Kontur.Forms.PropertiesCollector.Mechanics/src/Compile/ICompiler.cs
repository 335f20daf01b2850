/*
 * Compiles a property set, under an id and settings, into a GetResult delegate that produces an
 * ITreeNode.
 */
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile
{
    internal interface ICompiler
    {
        GetResult<ITreeNode> Compile(string id, IPropertySet propertySet, CompilerSettings settings);
    }
}
