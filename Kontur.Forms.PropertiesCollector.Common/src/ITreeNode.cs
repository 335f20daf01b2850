using System.Collections.Generic;
using System.Xml;

namespace Kontur.Forms.PropertiesCollector.Common
{
    /// <summary>
    /// A compiled rule tree bound to its context: reads documents one after another and then
    /// gives the properties they produced.
    /// </summary>
    public interface ITreeNode
    {
        void Read(XmlReader reader);
        IEnumerable<IProperty> Complete();
    }
}
