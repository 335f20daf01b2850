/*
 * Lets compiled rules ask for a plugin instance by its type.
 */
namespace Kontur.Forms.PropertiesCollector.Common
{
    public interface IPluginInstanceProvider
    {
        T Get<T>();
    }
}
