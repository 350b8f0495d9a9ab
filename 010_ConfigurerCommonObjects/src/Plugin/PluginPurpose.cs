namespace Configurer.CommonObjects.Plugin
{
    /// <summary>
    /// Plugin purpose, where Default is the only value.
    /// </summary>
    public enum PluginPurpose
    {
        Default
    }
}
