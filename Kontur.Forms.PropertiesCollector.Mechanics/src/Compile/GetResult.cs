/*
 * Delegate shapes of compiled results. GetResult yields a TResult from a plugin instance provider,
 * a global container and a scenario, while GetTreeNodeByGfv yields an ITreeNode for a gfv and a
 * classification snapshot.
 */
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile
{
    public delegate TResult GetResult<out TResult>(IPluginInstanceProvider pluginInstanceProvider,
        GlobalContainer globalContainer, string scenario);
    
    public delegate ITreeNode GetTreeNodeByGfv(int gfv, object classificationSnapshot,
        GlobalContainer globalContainer, string scenario);
}
