using System;
using System.Windows.Controls;
using Configurer.CommonObjects.Host;
using Configurer.CommonObjects.ProjectClasses;

namespace Configurer.CommonObjects.Plugin
{
    /// <summary>
    /// A plugin instance holding its project, host, views, and the action that opens it.
    /// </summary>
    public interface IPluginObject
    {
        Project Project { get; set; }
        IHost Host { get; }
        System.Windows.Window Window { get; }
        ContentControl ContentControl { get; }
        UserControl UserControl { get; }
        Action OpenPlugin { get; }
    }
}
