using Configurer.CommonObjects.Host;
using Configurer.CommonObjects.ProjectClasses;

namespace Configurer.CommonObjects.Plugin
{
    /// <summary>
    /// Creates plugin objects for a project and host, optionally bound to an element.
    /// </summary>
    public interface IPluginFactory
    {
        string PluginName { get; }
        PluginPurpose PluginPurpose { get; }
        IPluginObject GetNewPluginObject(Project project, IHost host, object element = null);
    }
}
